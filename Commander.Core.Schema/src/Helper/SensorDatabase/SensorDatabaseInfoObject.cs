/*
 * Holds editable metadata for one sensor database entry and reports changes to bound views through
 * MvvmCross property-change notifications. The ID, Manufacturer and ParamType setters act only on
 * a real change: they set Modified to true and then raise their own notification, so Modified
 * stays true until a caller clears it. Label and Description are worked out on every read from
 * per-language dictionaries. Changing ParamType ends by calling the virtual UpdateUnitList, which
 * does nothing here and lets a subclass react.
 */
using System.Collections.Generic;
using Commander.Core.Base.Model.Config;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.SensorDatabase
{
    public class SensorDatabaseInfoObject: MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Starts at ushort.MaxValue, so assigning that same value before any other value does not
        /// set Modified.
        /// </summary>
        private ushort _id = ushort.MaxValue;
        public ushort ID {
            get { return _id; }
            set {
                if (_id != value) {
                    _id = value;
                    Modified = true;
                    RaisePropertyChanged(() => ID);
                }
            }
        }

        /// <summary>
        /// Keyed by language code; edits made through LabelList neither set Modified nor raise a
        /// notification, and Label never notifies when the text it returns changes.
        /// </summary>
        private readonly Dictionary<string, string> _labellist = new Dictionary<string, string>();
        public Dictionary<string, string> LabelList => _labellist;

        public string Label
        {
            get
            {
                // Lookup order is the configured language, then "en", then an empty string; for
                // example, with language "de" and only an "en" entry, the "en" text is returned.
                if (_labellist.ContainsKey(ConfigObject.Instance.Language))
                {
                    return _labellist[ConfigObject.Instance.Language];
                }
                if (_labellist.ContainsKey("en"))
                {
                    return _labellist["en"];
                }
                return "";
            }
        }

        private readonly Dictionary<string, string> _descriptionlist = new Dictionary<string, string>();
        public Dictionary<string, string> DescriptionList => _descriptionlist;

        public string Description
        {
            get
            {
                // Same fallback order as Label: configured language, then "en", then an empty
                // string.
                if (_descriptionlist.ContainsKey(ConfigObject.Instance.Language))
                {
                    return _descriptionlist[ConfigObject.Instance.Language];
                }
                if (_descriptionlist.ContainsKey("en"))
                {
                    return _descriptionlist["en"];
                }
                return "";
            }
        }

        private string _manufacturer = "";
        public string Manufacturer {
            get { return _manufacturer; }
            set {
                if (_manufacturer != value) {
                    _manufacturer = value;
                    Modified = true;
                    RaisePropertyChanged(() => Manufacturer);
                }
            }
        }

        private SensorDatabaseParamTypes _paramtype;
        public SensorDatabaseParamTypes ParamType {
            get { return _paramtype; }
            set {
                if (_paramtype != value) {
                    _paramtype = value;
                    Modified = true;
                    RaisePropertyChanged(() => ParamType);
                    // Runs after the ParamType notification, so listeners see the new type before
                    // any unit list change that an override makes.
                    UpdateUnitList(value);
                }
            }
        }

        /// <summary>
        /// Created empty in the constructor and not filled anywhere in this class.
        /// </summary>
        private readonly List<SensorDatabaseParamTypes> _paramtypes;
        public List<SensorDatabaseParamTypes> ParamTypes => _paramtypes;

        private readonly SensorDatabaseSettingsTypes _analogtypes = new SensorDatabaseSettingsTypes();
        public SensorDatabaseSettingsTypes AnalogTypes => _analogtypes;

        private readonly SensorDatabaseSettingsTypes _sbptypes = new SensorDatabaseSettingsTypes();
        public SensorDatabaseSettingsTypes SBPTypes => _sbptypes;

        private readonly SensorDatabaseSettingsTypes _sdi12types = new SensorDatabaseSettingsTypes();
        public SensorDatabaseSettingsTypes SDI12Types => _sdi12types;

        private readonly SensorDatabaseSettingsTypes _externalprotocoltypes = new SensorDatabaseSettingsTypes();
        public SensorDatabaseSettingsTypes ExternalProtocolTypes => _externalprotocoltypes;

        private bool _modified;
        public bool Modified {
            get { return _modified; }
            set {
                if (_modified != value) {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        /// <summary>
        /// Unlike the other settable members, Filename neither sets Modified nor raises a change
        /// notification.
        /// </summary>
        private string _filename;
        public string Filename {
            get { return _filename; }
            set { _filename = value; }
        }

        public SensorDatabaseInfoObject()
        {
            _paramtypes = new List<SensorDatabaseParamTypes>();
        }

        /// <summary>
        /// Called by the ParamType setter only when the value actually changes; the base version is
        /// empty.
        /// </summary>
        internal virtual void UpdateUnitList(SensorDatabaseParamTypes value)
        {}
    }
}
