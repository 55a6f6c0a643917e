/*
 * Holds the parameter groups of one device schema and creates, fills, refreshes and empties them
 * together. UpdateItems first has CreateItems decide which groups exist, based on the program
 * session and the schema's device type, and leaves all others null. It then asks each existing
 * group to build its parameters or table rows from the schema, and any exception empties
 * everything instead. UpdateValues later refreshes only the groups that exist, without creating
 * new ones. Every method null-checks each group because the MRL types, the MAE type and the radar
 * types each receive a different subset.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Model.Config;
using Commander.Core.Schema.Helper.Parameter.AdditionalTimeSettings;
using Commander.Core.Schema.Helper.Parameter.CameraSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.LookupTable;
using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MessagesTable;
using Commander.Core.Schema.Helper.Parameter.ModemSettings;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarAux;
using Commander.Core.Schema.Helper.Parameter.RadarCommon;
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable;
using Commander.Core.Schema.Helper.Parameter.RadarLevel;
using Commander.Core.Schema.Helper.Parameter.RadarOutput;
using Commander.Core.Schema.Helper.Parameter.RadarUnits;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Helper.Parameter.StorageIntervalTable;
using Commander.Core.Schema.Helper.ParameterInfo;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Schema.Models
{
    /// <summary>
    /// Each group property returns the current object, or null when the device type has no such
    /// group, so callers need the same null checks that the methods here use.
    /// </summary>
    public class ParameterObject : MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set to true only after CreateItems has built the groups for a listed device type in one
        /// of the four listed sessions. Clear and each CreateItems call reset it first, and
        /// UpdateItems leaves it false when any step throws.
        /// </summary>
        private bool _initialized;

        private OutputSettingsObject _outputsettings;

        private CommonSettingsObject _commonsettings;

        private MeasurementTableListObject _measurementtablelist;

        private MessagesTableListObject _messagestablelist;

        private StorageIntervalTableListObject _storageintervaltablelist;

        private LookupTableListObject _lookuptablelista;

        private LookupTableListObject _lookuptablelistb;

        private ModemSettingsObject _modemsettings;

        private AdditionalTimeSettingsObject _additionaltimesettings;

        private CameraSettingsObject _camerasettings;

        private InputSettingsObject _inputsettings;

        private RadarCommonObject _radarcommon;

        private RadarUnitsObject _radarunits;

        private RadarAuxObject _radaraux;

        private RadarLevelObject _radarlevel;

        private RadarVelocityObject _radarvelocity;

        public RadarDischargeTableListObject _radardischargetablelist;

        private RadarOutputObject _radaroutput;

        /// <summary>
        /// Built by CreateItems for every schema regardless of session or device type; Clear and
        /// UpdateValues never touch it.
        /// </summary>
        private ParameterInfoList _parameterinfolist;

        #endregion

        #region Properties

        public bool Initialized => _initialized;

        public OutputSettingsObject OutputSettings => _outputsettings;

        public CommonSettingsObject CommonSettings => _commonsettings;

        public MeasurementTableListObject MeasurementTableList => _measurementtablelist;

        public MessagesTableListObject MessagesTableList => _messagestablelist;

        public StorageIntervalTableListObject StorageIntervalTableList => _storageintervaltablelist;

        public LookupTableListObject LookupTableListA => _lookuptablelista;

        public LookupTableListObject LookupTableListB => _lookuptablelistb;

        public ModemSettingsObject ModemSettings => _modemsettings;

        public AdditionalTimeSettingsObject AdditionalTimeSettings => _additionaltimesettings;

        public CameraSettingsObject CameraSettings => _camerasettings;

        /// <summary>
        /// This is the only group that can be replaced from outside. Clear and UpdateValues then
        /// act on the assigned object, and the next UpdateItems in one of the four listed sessions
        /// replaces it or sets it to null.
        /// </summary>
        public InputSettingsObject InputSettings
        {
            get { return _inputsettings; }
            set { _inputsettings = value; }
        }

        public RadarCommonObject RadarCommon => _radarcommon;

        public RadarUnitsObject RadarUnits => _radarunits;

        public RadarAuxObject RadarAux => _radaraux;

        public RadarLevelObject RadarLevel => _radarlevel;

        public RadarVelocityObject RadarVelocity => _radarvelocity;

        public RadarDischargeTableListObject RadarDischargeTableList => _radardischargetablelist;

        public RadarOutputObject RadarOutput => _radaroutput;

        public ParameterInfoList ParameterInfoList => _parameterinfolist;

        #endregion

        #region Methoden

        /// <summary>
        /// Empties each existing group through its own Clear but keeps the objects, so the
        /// properties still return them afterwards; the parameter info list stays as it is.
        /// </summary>
        public void Clear()
        {
            _initialized = false;

            if (_outputsettings != null) _outputsettings.Clear();
            if (_commonsettings != null) _commonsettings.Clear();
            if (_measurementtablelist != null) _measurementtablelist.Clear();
            if (_messagestablelist != null) _messagestablelist.Clear();
            if (_storageintervaltablelist != null) _storageintervaltablelist.Clear();
            if (_lookuptablelista != null) _lookuptablelista.Clear();
            if (_lookuptablelistb != null) _lookuptablelistb.Clear();
            if (_modemsettings != null) _modemsettings.Clear();
            if (_additionaltimesettings != null) _additionaltimesettings.Clear();
            if (_camerasettings != null) _camerasettings.Clear();
            if (_inputsettings != null) _inputsettings.Clear();
            if (_radarcommon != null) _radarcommon.Clear();
            if (_radarunits != null) _radarunits.Clear();
            if (_radaraux != null) _radaraux.Clear();
            if (_radarlevel != null) _radarlevel.Clear();
            if (_radarvelocity != null) _radarvelocity.Clear();
            if (_radardischargetablelist != null) _radardischargetablelist.Clear();
            if (_radaroutput != null) _radaroutput.Clear();
        }

        /// <summary>
        /// Only chooses and constructs the group objects for the schema; filling them with
        /// parameters or table rows is left to UpdateItems.
        /// </summary>
        private void CreateItems(SchemaObject schema)
        {
            _initialized = false;

            // Only the four listed sessions build groups. For any other session, the groups
            // already present are emptied by Clear without being replaced or set to null, and
            // _initialized stays false.
            switch (ConfigObject.Instance.ProgramSession)
            {
                case ProgramSession.Commander:
                case ProgramSession.Environment:
                case ProgramSession.Profiler:
                case ProgramSession.Station:
                    // Output settings are created for every device type in these sessions,
                    // including types that the inner switch does not list.
                    _outputsettings = new OutputSettingsObject(schema);

                    // Groups made for an earlier schema are reset here, so only the groups of
                    // this device type are filled by UpdateItems.
                    _commonsettings = null;
                    _measurementtablelist = null;
                    _messagestablelist = null;
                    _storageintervaltablelist = null;
                    _lookuptablelista = null;
                    _lookuptablelistb = null;
                    _modemsettings = null;
                    _additionaltimesettings = null;
                    _camerasettings = null;
                    _inputsettings = null;
                    _radarcommon = null;
                    _radarunits = null;
                    _radaraux = null;
                    _radarlevel = null;
                    _radarvelocity = null;
                    _radardischargetablelist = null;
                    _radaroutput = null;
                    // For a device type not listed below, every group except output settings stays
                    // null and Initialized stays false.
                    switch (schema.DeviceTypeID)
                    {
                        // These three types get all ten non-radar groups, including messages,
                        // modem and camera settings.
                        case DeviceConstants.DEV_BYTE_MRL6:
                        case DeviceConstants.DEV_BYTE_MRL7:
                        case DeviceConstants.DEV_BYTE_MRL8:
                            _commonsettings = new CommonSettingsObject(schema);
                            _measurementtablelist = new MeasurementTableListObject(schema);
                            _messagestablelist = new MessagesTableListObject(schema);
                            _storageintervaltablelist = new StorageIntervalTableListObject(schema);
                            _lookuptablelista = new LookupTableListObject(schema, LookupTableType.A);
                            _lookuptablelistb = new LookupTableListObject(schema, LookupTableType.B);
                            _modemsettings = new ModemSettingsObject(schema);
                            _additionaltimesettings = new AdditionalTimeSettingsObject(schema);
                            _camerasettings = new CameraSettingsObject(schema);
                            _inputsettings = new InputSettingsObject(schema);
                            _initialized = true;
                            break;
                        // This type gets seven of those groups. Messages, modem and camera
                        // settings stay null, so UpdateItems and UpdateValues skip them.
                        case DeviceConstants.DEV_BYTE_MAE:
                            _commonsettings = new CommonSettingsObject(schema);
                            _measurementtablelist = new MeasurementTableListObject(schema);
                            _storageintervaltablelist = new StorageIntervalTableListObject(schema);
                            _lookuptablelista = new LookupTableListObject(schema, LookupTableType.A);
                            _lookuptablelistb = new LookupTableListObject(schema, LookupTableType.B);
                            _additionaltimesettings = new AdditionalTimeSettingsObject(schema);
                            _inputsettings = new InputSettingsObject(schema);
                            _initialized = true;
                            break;
                        // These types get only the seven radar groups besides output settings, and
                        // every non-radar group stays null.
                        case DeviceConstants.DEV_BYTE_RX30:
                        case DeviceConstants.DEV_BYTE_RXEX:
                        case DeviceConstants.DEV_BYTE_RXFW4:
                            _radarcommon = new RadarCommonObject(schema);
                            _radarunits = new RadarUnitsObject(schema);
                            _radaraux = new RadarAuxObject(schema);
                            _radarlevel = new RadarLevelObject(schema);
                            _radarvelocity = new RadarVelocityObject(schema);
                            _radardischargetablelist = new RadarDischargeTableListObject(schema);
                            _radaroutput = new RadarOutputObject(schema);
                            _initialized = true;
                            break;
                    }
                    break;
                default:
                    Clear();
                    break;
            }

            // Created after the switch, so it is built even in the default branch, from the
            // schema's device type, config ID and overlay number.
            _parameterinfolist = new ParameterInfoList(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber);
        }

        /// <summary>
        /// Replaces the groups for a new schema and then fills them. CreateItems must run first
        /// because the calls below act on the objects it has just created. Lookup tables A and B
        /// receive the same schema and differ only in the LookupTableType given when they were
        /// created.
        /// </summary>
        public void UpdateItems(SchemaObject schema)
        {
            try
            {
                CreateItems(schema);

                if (_outputsettings != null) _outputsettings.CreateParameter(schema);
                if (_commonsettings != null) _commonsettings.CreateParameter(schema);
                if (_measurementtablelist != null) _measurementtablelist.CreateTableItems(schema);
                if (_messagestablelist != null) _messagestablelist.CreateTableItems(schema);
                if (_storageintervaltablelist != null) _storageintervaltablelist.CreateTableItems(schema);
                if (_lookuptablelista != null) _lookuptablelista.CreateTableItems(schema);
                if (_lookuptablelistb != null) _lookuptablelistb.CreateTableItems(schema);
                if (_modemsettings != null) _modemsettings.CreateParameter(schema);
                if (_additionaltimesettings != null) _additionaltimesettings.CreateParameter(schema);
                if (_camerasettings != null) _camerasettings.CreateParameter(schema);
                if (_inputsettings != null) _inputsettings.CreateParameter(schema);
                if (_radarcommon != null) _radarcommon.CreateParameter(schema);
                if (_radarunits != null) _radarunits.CreateParameter(schema);
                if (_radaraux != null) _radaraux.CreateParameter(schema);
                if (_radarlevel != null) _radarlevel.CreateParameter(schema);
                if (_radarvelocity != null) _radarvelocity.CreateParameter(schema);
                if (_radardischargetablelist != null) _radardischargetablelist.CreateTableItems(schema);
                if (_radaroutput != null) _radaroutput.CreateParameter(schema);
            }
            catch
            {
                // Any failure while building or filling is swallowed. The groups are emptied and
                // Initialized is false, so callers can see the failure only through that flag.
                Clear();
            }
        }

        /// <summary>
        /// Refreshes the values of groups that already exist from the given schema. It creates
        /// nothing and does not check Initialized, and groups that UpdateItems left null are
        /// skipped.
        /// </summary>
        public void UpdateValues(SchemaObject schema)
        {
            if (_outputsettings != null) _outputsettings.UpdateParameter(schema);
            if (_commonsettings != null) _commonsettings.UpdateParameter(schema);
            if (_measurementtablelist != null) _measurementtablelist.UpdateTableItems(schema);
            if (_messagestablelist != null) _messagestablelist.UpdateTableItems(schema);
            if (_storageintervaltablelist != null) _storageintervaltablelist.UpdateTableItems(schema);
            // Unlike the other table lists, both lookup tables are refreshed without the schema
            // argument.
            if (_lookuptablelista != null) _lookuptablelista.UpdateTableItems();
            if (_lookuptablelistb != null) _lookuptablelistb.UpdateTableItems();
            if (_modemsettings != null) _modemsettings.UpdateParameter(schema);
            if (_additionaltimesettings != null) _additionaltimesettings.UpdateParameter(schema);
            if (_camerasettings != null) _camerasettings.UpdateParameter(schema);
            if (_inputsettings != null) _inputsettings.UpdateParameter(schema);
            if (_radarcommon != null) _radarcommon.UpdateParameter(schema);
            if (_radarunits != null) _radarunits.UpdateParameter(schema);
            if (_radaraux != null) _radaraux.UpdateParameter(schema);
            if (_radarlevel != null) _radarlevel.UpdateParameter(schema);
            if (_radarvelocity != null) _radarvelocity.UpdateParameter(schema);
            if (_radardischargetablelist != null) _radardischargetablelist.UpdateTableItems(schema);
            if (_radaroutput != null) _radaroutput.UpdateParameter(schema);
        }

        #endregion
    }
}
