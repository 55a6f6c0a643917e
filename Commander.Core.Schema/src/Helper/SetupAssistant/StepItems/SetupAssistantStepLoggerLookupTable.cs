//****************************************************************************
namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems {
    using Commander.Core.Schema.Helper.Parameter.LookupTable;
    using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
    using Commander.Core.Schema.Models;


    /// <summary>
    /// Step that edits one lookup table list, A or B, chosen by the type passed to the constructor.
    /// Edits go through a LookupTableListObject copy that is written back to the matching schema
    /// list.
    /// </summary>
    public class SetupAssistantStepLoggerLookupTable : SetupAssistantStepBaseItem {
        //****************************************************************************
        private readonly LookupTableType _tabletype;
        private LookupTableListObject _lookuptablelist;


        public LookupTableListObject LookupTableList {
            //******************************
            get {
                return _lookuptablelist;
            }
        }

        /// <summary>
        /// There is no SetModified override, so assigning Modified on this step does nothing.
        /// </summary>
        public override bool GetModified() {
            //*****************************
            return _lookuptablelist.Modified;
        }


        public SetupAssistantStepLoggerLookupTable(SchemaObject schema, SchemaObject baseschema, LookupTableType tabletype)
            : base(schema, baseschema) {
            //******************
            _tabletype = tabletype;

            // The base constructor already ran UpdateParameter(schema, true) while _tabletype held
            // its default. This second call with create true builds a new list object for the
            // requested type and replaces the first one.
            UpdateParameter(schema, true);
        }


        public override void UpdateParameter(SchemaObject schema, bool create) {
            //****************************************************************
            if (create) {
                _lookuptablelist = new LookupTableListObject(schema, _tabletype);
            }


            // The switch uses the list object's Type, not _tabletype. Any value other than A or B
            // copies nothing.
            switch (_lookuptablelist.Type) {
                //*****************************
                case LookupTableType.A:
                    _lookuptablelist.CopyParameterToEditor(schema.Parameter.LookupTableListA);
                    break;

                case LookupTableType.B:
                    _lookuptablelist.CopyParameterToEditor(schema.Parameter.LookupTableListB);
                    break;
            }
        }


        public override void UpdateSchema(SchemaObject schema) {
            //************************************************
            if (Modified) {
                if (_lookuptablelist.Modified) {
                    switch (_lookuptablelist.Type) {
                        //*****************************
                        case LookupTableType.A: {
                            schema.Parameter.LookupTableListA.CopyParameterFromEditor(_lookuptablelist);
                            schema.Parameter.LookupTableListA.UpdateSchema(schema);
                            break;
                        }
                        case LookupTableType.B: {
                            schema.Parameter.LookupTableListB.CopyParameterFromEditor(_lookuptablelist);
                            schema.Parameter.LookupTableListB.UpdateSchema(schema);
                            break;
                        }
                    }
                }
                base.UpdateSchema(schema);
            }
        }

    }
}
