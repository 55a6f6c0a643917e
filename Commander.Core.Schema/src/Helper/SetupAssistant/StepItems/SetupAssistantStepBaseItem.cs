//****************************************************************************
namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems {
    using Commander.Core.Base.Model.Config;
    using Commander.Core.Connection;
    using Commander.Core.Lng;
    using Commander.Core.Schema.Helper.ParameterInfo.Items;
    using Commander.Core.Schema.Helper.SetupAssistant.Constants;
    using Commander.Core.Schema.Models;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System.Collections.Generic;
    using System.Linq.Expressions;


    /// <summary>
    /// Base for one page of the setup assistant. It holds the edited schema, an optional base
    /// schema and optional update schemas, and it handles selection, visibility, the advanced flags
    /// and parameter help. Derived steps override UpdateParameter to fill their editor objects from
    /// a schema, UpdateSchema to write them back, and GetModified/SetModified to report changes.
    /// </summary>
    public class SetupAssistantStepBaseItem : MvxNotifyPropertyChanged {
        //****************************************************************************
        private SetupAssistantSteps _step;
        internal readonly LanguageMng LngMng = LanguageMng.Instance;

        private bool _selected;
        private bool _advanced;
        private int _index = -99999999;
        private bool _advanced2;

        private bool _isvisible = true;
        private ParameterInfoItem _parameterinfo;


        public int Index {
            //*******************
            get {
                return _index;
            }
            // Unlike Selected, Advanced and Advanced2, this setter raises a change notification
            // even when the value has not changed.
            set {
                //-------
                _index = value;
                //-------
                RaisePropertyChanged(() => Index);
            }
        }


        public SetupAssistantSteps Step {
            //********************************
            get {
                return _step;
            }
            set {
                //----------
                _step = value;
                //----------
                RaisePropertyChanged(() => Step);
            }
        }


        public bool Selected {
            //******************************
            get {
                return _selected;
            }
            set {
                // The equality guard means assigning the current value raises no notification.
                if (_selected != value) {
                    //--------------
                    _selected = value;
                    //--------------
                    RaisePropertyChanged(() => Selected);
                }
            }
        }


        public bool Advanced {
            //******************************
            get {
                return _advanced;
            }
            set {
                if (_advanced != value) {
                    //--------------
                    _advanced = value;
                    // Switching Advanced off clears the shown parameter info. The ParameterInfo
                    // notification is raised before the Advanced notification.
                    if (!_advanced) {
                        ParameterInfo = null;
                    }
                    //--------------
                    RaisePropertyChanged(() => Advanced);
                }
            }
        }


        public bool Advanced2 {
            //******************************
            get {
                return _advanced2;
            }
            set {
                if (_advanced2 != value) {
                    //--------------
                    _advanced2 = value;
                    // Either flag going false clears ParameterInfo, even while the other flag is
                    // still true.
                    if (!_advanced2) {
                        ParameterInfo = null;
                    }
                    //--------------
                    RaisePropertyChanged(() => Advanced2);
                }
            }
        }


        public bool IsVisible {
            //*****************
            get {
                // The getter goes through the virtual GetIsVisible, so an override can ignore
                // _isvisible. The setter still compares against and stores the field.
                return GetIsVisible();
            }
            set {
                if (_isvisible != value) {
                    _isvisible = value;

                    RaisePropertyChanged(() => IsVisible);
                }
            }
        }
        public virtual bool GetIsVisible() {
            //************************
            return _isvisible;
        }


        public ParameterInfoItem ParameterInfo {
            //********************
            get {
                return _parameterinfo;
            }
            set {
                _parameterinfo = value;
                //----------
                RaisePropertyChanged(() => ParameterInfo);
            }
        }


        /// <summary>
        /// Modified has no storage of its own. In this base class GetModified returns false and
        /// SetModified does nothing, so here it always reads false and writes are dropped.
        /// </summary>
        public bool Modified {
            //****************
            get {
                return GetModified();
            }
            set {
                SetModified(value);
            }
        }
        public virtual bool GetModified() { return false; }
        public virtual void SetModified(bool value) { }


        public SchemaObject Schema {
            //******************
            get {
                return _schema;
            }
        }
        private readonly SchemaObject _schema;


        public SchemaObject BaseSchema {
            //********************
            get {
                return _baseschema;
            }
        }
        private readonly SchemaObject _baseschema;


        public List<SchemaObject> UpdateSchemas {
            //********************
            get {
                return _updateschemas;
            }
        }
        private readonly List<SchemaObject> _updateschemas;


        /// <summary>
        /// Connection, Config and ConfigSession return shared Instance objects, not per-step state.
        /// </summary>
        public ConnectionObject Connection {
            //************************
            get {
                return ConnectionObject.Instance;
            }
        }

        /// <summary>
        /// Indexer returning the localized text for a key from LanguageMng, so bindings can use
        /// item["key"].
        /// </summary>
        public string this[string index] {
            //**********************************
            get {
                return LngMng.GetString(index);
            }
        }

        public ConfigObject Config {
            //********************
            get {
                return ConfigObject.Instance;
            }
        }

        public ConfigSession ConfigSession {
            //*****************
            get {
                return ConfigSession.Instance;
            }
        }


        /// <summary>
        /// The constructor calls the virtual UpdateParameter(schema, true) before any derived
        /// constructor body runs. Derived fields assigned in those bodies still hold default values
        /// at that point; the lookup-table step calls it again after setting its table type.
        /// </summary>
        public SetupAssistantStepBaseItem(SchemaObject schema, SchemaObject baseschema) {
            //*****************************************************************
            _schema = schema;
            _baseschema = baseschema;

            UpdateParameter(schema, true);
        }


        /// <summary>
        /// This chains to the two-argument constructor, so UpdateParameter runs before
        /// _updateschemas is set. With the two-argument constructor, UpdateSchemas stays null.
        /// </summary>
        public SetupAssistantStepBaseItem(SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas)
            : this(schema, baseschema) {
            //*****************************************************************
            _updateschemas = updateschemas;
        }


        public virtual void UpdateParameter(SchemaObject schema, bool create) {
            //****************************************************************
        }


        /// <summary>
        /// Pushes schema.Parameter values into the schema via UpdateValues and ignores a null
        /// schema. Derived steps call this after copying their editor data back.
        /// </summary>
        public virtual void UpdateSchema(SchemaObject schema) {
            //************************************************
            if (schema != null) {
                schema.Parameter.UpdateValues(schema);
            }
        }


        public virtual void UpdateLists() {
            //*******************
        }


        /// <summary>
        /// Clears the backing field directly, so no ParameterInfo change notification is raised.
        /// The step change is always allowed.
        /// </summary>
        public virtual bool BeforeStepChange(SetupAssistantSteps nextstep) {
            //***************
            _parameterinfo = null;

            return true;
        }


        /// <summary>
        /// Each read of this property builds a new MvxCommand instance.
        /// </summary>
        public IMvxCommand<string> ParamInfoCommand {
            //*******************
            get {
                return new MvxCommand<string>((param) => {
                    //------------
                    ParamInfo(param);
                });
            }
        }
        private void ParamInfo(string id) {
            //*****************************
            if (!string.IsNullOrEmpty(id)) {
                if (_baseschema != null) {
                    ParameterInfo = _baseschema.Parameter.ParameterInfoList.ParameterInfo(id);
                    if (ParameterInfo == null) {
                        ParameterInfo = _schema.Parameter.ParameterInfoList.ParameterInfo(id);
                    }
                }
            }
            else {
                ParameterInfo = null;
            }
        }

    }
}
