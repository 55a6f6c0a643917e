/*
 * Defines a flat catalogue of string keys in which every value is its own field name spelled out,
 * so the values are all distinct because the names are. The fields are static but neither const
 * nor readonly. Other code therefore reads the current value at run time rather than a compiled-in
 * copy, and the fields cannot serve as switch case labels or attribute arguments. Many keys share
 * stems and some are whole prefixes of others, so only exact string equality tells those apart.
 */
namespace Commander.Core.Base.Helpers.Mediators
{
    /// <summary>
    /// A static class, so it can be neither instantiated nor derived from; every key is reached as
    /// MediatorConstants plus the field name.
    /// </summary>
    public static class MediatorConstants
    {
        /// <summary>
        /// This value is a whole prefix of MEDIATOR_UPDATE_MAINWINDOW_PROPERTIES below, so a
        /// StartsWith test on it would match both keys; only full equality separates them.
        /// </summary>
        public static string MEDIATOR_UPDATE_MAINWINDOW = "MEDIATOR_UPDATE_MAINWINDOW";

        public static string MEDIATOR_UPDATE_MAINWINDOW_PROPERTIES = "MEDIATOR_UPDATE_MAINWINDOW_PROPERTIES";

        /// <summary>
        /// Distinct from MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS further down; under ordinal equality
        /// a check for one of the two never matches the other.
        /// </summary>
        public static string MEDIATOR_UPDATE_LISTS = "MEDIATOR_UPDATE_LISTS";

        public static string MEDIATOR_CLOSING = "MEDIATOR_CLOSING";

        /// <summary>
        /// A whole prefix of MEDIATOR_STARTUPPAGE_ARRANGE, the same pattern as the main window pair
        /// above: only equal strings keep the two keys apart.
        /// </summary>
        public static string MEDIATOR_STARTUPPAGE = "MEDIATOR_STARTUPPAGE";

        public static string MEDIATOR_STARTUPPAGE_ARRANGE = "MEDIATOR_STARTUPPAGE_ARRANGE";

        /// <summary>
        /// A new key should follow the same pattern, value equal to field name, which keeps it
        /// unique without any separate check across this long list.
        /// </summary>
        public static string MEDIATOR_WINDOWSTATE = "MEDIATOR_WINDOWSTATE";

        public static string MEDIATOR_SWITCHMODE = "MEDIATOR_SWITCHMODE";

        public static string MEDIATOR_SHOWPAGES = "MEDIATOR_SHOWPAGES";

        public static string MEDIATOR_VERSIONINFO = "MEDIATOR_VERSIONINFO";

        public static string MEDIATOR_PERFORMUPDATE = "MEDIATOR_PERFORMUPDATE";

        public static string MEDIATOR_OPENOPTIONS = "MEDIATOR_OPENOPTIONS";

        public static string MEDIATOR_OPENINFO = "MEDIATOR_OPENINFO";

        /// <summary>
        /// MEDIATOR_OPENHELP is a whole prefix of MEDIATOR_OPENHELPTOPIC on the next entry, so the
        /// two differ only in their trailing TOPIC.
        /// </summary>
        public static string MEDIATOR_OPENHELP = "MEDIATOR_OPENHELP";

        public static string MEDIATOR_OPENHELPTOPIC = "MEDIATOR_OPENHELPTOPIC";

        public static string MEDIATOR_OPENLICENSE = "MEDIATOR_OPENLICENSE";

        /// <summary>
        /// MEDIATOR_UPDATEPLOTS shares nothing beyond MEDIATOR_UPDATE with the
        /// MEDIATOR_UPDATEOXYPLOT keys further down, so each must be matched by its full value.
        /// </summary>
        public static string MEDIATOR_UPDATEPLOTS = "MEDIATOR_UPDATEPLOTS";

        /// <summary>
        /// Both firmware keys share the stem MEDIATOR_FIRMWARE_ and neither contains the other;
        /// they are the only two values a match on that stem would take.
        /// </summary>
        public static string MEDIATOR_FIRMWARE_CHECKFIRMWARESERVER = "MEDIATOR_FIRMWARE_CHECKFIRMWARESERVER";

        public static string MEDIATOR_FIRMWARE_UPDATEFIRMWARELOCAL = "MEDIATOR_FIRMWARE_UPDATEFIRMWARELOCAL";

        /// <summary>
        /// MEDIATOR_CONNECT is a whole prefix of MEDIATOR_CONNECTIONMODECHANGED, so a StartsWith
        /// test on it would also fire for the connection mode key; it is not a prefix of
        /// MEDIATOR_DISCONNECT.
        /// </summary>
        public static string MEDIATOR_CONNECT = "MEDIATOR_CONNECT";

        /// <summary>
        /// A whole prefix of MEDIATOR_DISCONNECT_BACKGROUND on the next entry; the two keys differ
        /// only by the trailing _BACKGROUND.
        /// </summary>
        public static string MEDIATOR_DISCONNECT = "MEDIATOR_DISCONNECT";

        public static string MEDIATOR_DISCONNECT_BACKGROUND = "MEDIATOR_DISCONNECT_BACKGROUND";

        public static string MEDIATOR_CHECKBLUETOOTH = "MEDIATOR_CHECKBLUETOOTH";

        /// <summary>
        /// Differs from MEDIATOR_LOADPARAMDEVICES only by the final S and is a whole prefix of it,
        /// so a dropped or added letter in a literal selects the other valid key instead of
        /// failing.
        /// </summary>
        public static string MEDIATOR_LOADPARAMDEVICE = "MEDIATOR_LOADPARAMDEVICE";

        public static string MEDIATOR_LOADPARAMDEVICES = "MEDIATOR_LOADPARAMDEVICES";

        /// <summary>
        /// The two SENDPARAMDEVICE keys share everything up to MODIFIED or COMPLETE; neither is a
        /// prefix of the other.
        /// </summary>
        public static string MEDIATOR_SENDPARAMDEVICEMODIFIED = "MEDIATOR_SENDPARAMDEVICEMODIFIED";

        public static string MEDIATOR_SENDPARAMDEVICECOMPLETE = "MEDIATOR_SENDPARAMDEVICECOMPLETE";

        public static string MEDIATOR_SETUPDEVICE = "MEDIATOR_SETUPDEVICE";

        public static string MEDIATOR_SENDDISCHARGETABLE = "MEDIATOR_SENDDISCHARGETABLE";

        public static string MEDIATOR_ITEMCOMMAND = "MEDIATOR_ITEMCOMMAND";

        public static string MEDIATOR_SENDDATETIME = "MEDIATOR_SENDDATETIME";

        public static string MEDIATOR_OPENPARAMFILE = "MEDIATOR_OPENPARAMFILE";

        /// <summary>
        /// MEDIATOR_SAVEPARAMFILE and MEDIATOR_SAVEPARAMDEVICESFILE differ only in the inserted
        /// DEVICES, while MEDIATOR_OPENPARAMFILE has no DEVICES counterpart among these keys.
        /// </summary>
        public static string MEDIATOR_SAVEPARAMFILE = "MEDIATOR_SAVEPARAMFILE";

        public static string MEDIATOR_SAVEPARAMDEVICESFILE = "MEDIATOR_SAVEPARAMDEVICESFILE";

        public static string MEDIATOR_PERFORMMEASUREMENT = "MEDIATOR_PERFORMMEASUREMENT";

        public static string MEDIATOR_REQUESTVALUES = "MEDIATOR_REQUESTVALUES";

        public static string MEDIATOR_STARTVALUESPOLLINGDIALOG = "MEDIATOR_STARTVALUESPOLLINGDIALOG";

        /// <summary>
        /// MEDIATOR_STARTVALUESPOLLING is a whole prefix of MEDIATOR_STARTVALUESPOLLINGDIALOG,
        /// MEDIATOR_STARTVALUESPOLLINGASYNC and MEDIATOR_STARTVALUESPOLLINGSTORAGE around it, while
        /// MEDIATOR_STOPVALUESPOLLING has no such variants.
        /// </summary>
        public static string MEDIATOR_STARTVALUESPOLLING = "MEDIATOR_STARTVALUESPOLLING";

        public static string MEDIATOR_STARTVALUESPOLLINGASYNC = "MEDIATOR_STARTVALUESPOLLINGASYNC";

        public static string MEDIATOR_STARTVALUESPOLLINGSTORAGE = "MEDIATOR_STARTVALUESPOLLINGSTORAGE";

        public static string MEDIATOR_STOPVALUESPOLLING = "MEDIATOR_STOPVALUESPOLLING";

        public static string MEDIATOR_STARTSPECTRUMMODE = "MEDIATOR_STARTSPECTRUMMODE";

        public static string MEDIATOR_STOPSPECTRUMMODE = "MEDIATOR_STOPSPECTRUMMODE";

        /// <summary>
        /// The open and save spectrum keys differ from the param, data and profile file keys only
        /// in their middle word, so a slip in a literal lands on another valid key rather than an
        /// unknown one.
        /// </summary>
        public static string MEDIATOR_OPENSPECTRUMFILE = "MEDIATOR_OPENSPECTRUMFILE";

        public static string MEDIATOR_SAVESPECTRUMFILE = "MEDIATOR_SAVESPECTRUMFILE";

        public static string MEDIATOR_CLEARSPECTRUMS = "MEDIATOR_CLEARSPECTRUMS";

        public static string MEDIATOR_STARTLOADCAMERAIMAGES = "MEDIATOR_STARTLOADCAMERAIMAGES";

        /// <summary>
        /// The three MEDIATOR_LOADDATA_ keys share that stem and end in ARCHIVE, MAINTENANCE or
        /// DUMP; none is a prefix of another.
        /// </summary>
        public static string MEDIATOR_LOADDATA_ARCHIVE = "MEDIATOR_LOADDATA_ARCHIVE";

        public static string MEDIATOR_LOADDATA_MAINTENANCE = "MEDIATOR_LOADDATA_MAINTENANCE";

        public static string MEDIATOR_LOADDATA_DUMP = "MEDIATOR_LOADDATA_DUMP";

        public static string MEDIATOR_DELETEALLDATAPOINTERS = "MEDIATOR_DELETEALLDATAPOINTERS";

        public static string MEDIATOR_RESETDATAMEMORY = "MEDIATOR_RESETDATAMEMORY";

        public static string MEDIATOR_OPENDATAFILE = "MEDIATOR_OPENDATAFILE";

        public static string MEDIATOR_IMPORTDATAFILE = "MEDIATOR_IMPORTDATAFILE";

        public static string MEDIATOR_IMPORTDATAFOLDER = "MEDIATOR_IMPORTDATAFOLDER";
        
        /// <summary>
        /// MEDIATOR_DATETIMEFROMARCHIVE and MEDIATOR_SENDDATETIME both contain DATETIME but start
        /// differently, so neither a prefix nor an exact test on one reaches the other.
        /// </summary>
        public static string MEDIATOR_DATETIMEFROMARCHIVE = "MEDIATOR_DATETIMEFROMARCHIVE";

        /// <summary>
        /// Begins with the whole of MEDIATOR_CONNECT, the key declared near the top of the class;
        /// see the note there on StartsWith tests.
        /// </summary>
        public static string MEDIATOR_CONNECTIONMODECHANGED = "MEDIATOR_CONNECTIONMODECHANGED";

        public static string MEDIATOR_CHECKCONNECTIONPOSSIBLE = "MEDIATOR_CHECKCONNECTIONPOSSIBLE";

        public static string MEDIATOR_UPDATECONNECTIONPORTSLIST = "MEDIATOR_UPDATECONNECTIONPORTSLIST";

        /// <summary>
        /// Distinct from MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED further down, which carries an
        /// extra OVERLAY_ segment; matching one never matches the other.
        /// </summary>
        public static string MEDIATOR_SELECTEDDEVICECHANGED = "MEDIATOR_SELECTEDDEVICECHANGED";

        public static string MEDIATOR_SCANDEVICES = "MEDIATOR_SCANDEVICES";

        public static string MEDIATOR_UPDATESELECTEDSTATION = "MEDIATOR_UPDATESELECTEDSTATION";

        public static string MEDIATOR_SAVESTATION = "MEDIATOR_SAVESTATION";

        public static string MEDIATOR_SAVECONNECTION = "MEDIATOR_SAVECONNECTION";

        /// <summary>
        /// MEDIATOR_CLEARSCHEMALIST and MEDIATOR_UPDATESCHEMALIST share only the SCHEMALIST ending.
        /// MEDIATOR_UPDATESCHEMAITEMSENABLED below shares MEDIATOR_UPDATESCHEMA with the list key,
        /// but neither contains the other.
        /// </summary>
        public static string MEDIATOR_CLEARSCHEMALIST = "MEDIATOR_CLEARSCHEMALIST";

        public static string MEDIATOR_UPDATESCHEMALIST = "MEDIATOR_UPDATESCHEMALIST";

        public static string MEDIATOR_UPDATEOXYPLOTMEASUREMENT = "MEDIATOR_UPDATEOXYPLOTMEASUREMENT";

        public static string MEDIATOR_UPDATEOXYPLOTSPECTRUM = "MEDIATOR_UPDATEOXYPLOTSPECTRUM";

        public static string MEDIATOR_UPDATEOXYPLOTDATA = "MEDIATOR_UPDATEOXYPLOTDATA";

        public static string MEDIATOR_UPDATEOXYPLOTPROFILE = "MEDIATOR_UPDATEOXYPLOTPROFILE";

        /// <summary>
        /// Starts with MEDIATOR_REMOVE_ rather than MEDIATOR_UPDATEOXYPLOT, so a StartsWith test on
        /// MEDIATOR_UPDATEOXYPLOT takes the four keys above but not this one.
        /// </summary>
        public static string MEDIATOR_REMOVE_UPDATEOXYPLOT = "MEDIATOR_REMOVE_UPDATEOXYPLOT";

        public static string MEDIATOR_UPDATESCHEMAITEMSENABLED = "MEDIATOR_UPDATESCHEMAITEMSENABLED";

        public static string MEDIATOR_SWITCHLOGGINGSTATUS = "MEDIATOR_SWITCHLOGGINGSTATUS";

        public static string MEDIATOR_VELOCITYCHANGED_SPECTRUM = "MEDIATOR_VELOCITYCHANGED_SPECTRUM";

        public static string MEDIATOR_OPENPROFILEFILE = "MEDIATOR_OPENPROFILEFILE";

        public static string MEDIATOR_SAVEPROFILEFILE = "MEDIATOR_SAVEPROFILEFILE";

        /// <summary>
        /// MEDIATOR_PROFILE is also the start of every MEDIATOR_PROFILER_ key further down, so a
        /// stem test meant for this key alone needs the underscore, MEDIATOR_PROFILE_. The open and
        /// save profile file keys start with MEDIATOR_OPEN and MEDIATOR_SAVE instead.
        /// </summary>
        public static string MEDIATOR_PROFILE_SELECT_ITEM = "MEDIATOR_PROFILE_SELECT_ITEM";

        /// <summary>
        /// Separate from MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR further down; the two share
        /// MEASUREMENT_SELECT_ only in the middle.
        /// </summary>
        public static string MEDIATOR_MEASUREMENT_SELECT_STATION = "MEDIATOR_MEASUREMENT_SELECT_STATION";

        public static string MEDIATOR_DATA_UPDATE_MODIFIED = "MEDIATOR_DATA_UPDATE_MODIFIED";

        public static string MEDIATOR_DATA_UPDATE_FILTER = "MEDIATOR_DATA_UPDATE_FILTER";

        /// <summary>
        /// The MEDIATOR_TQ_ keys run from here to MEDIATOR_TQ_CONNECT_MODE_CHANGED.
        /// MEDIATOR_BLUETOOTH_CONNECTED sits among them without that stem, so a MEDIATOR_TQ_
        /// StartsWith test leaves it out.
        /// </summary>
        public static string MEDIATOR_TQ_SENSOR_ACTIVATION = "MEDIATOR_TQ_SENSOR_ACTIVATION";

        public static string MEDIATOR_TQ_SENSOR_BACKGROUNDSHIFT = "MEDIATOR_TQ_SENSOR_BACKGROUNDSHIFT";

        /// <summary>
        /// MEDIATOR_TQ_SENSOR_UPDATE and MEDIATOR_TQ_SENSOR_PARAM_UPDATE share their start and end
        /// but differ in the middle, so neither is a prefix of the other.
        /// </summary>
        public static string MEDIATOR_TQ_SENSOR_UPDATE = "MEDIATOR_TQ_SENSOR_UPDATE";

        public static string MEDIATOR_TQ_SENSOR_PARAM_UPDATE= "MEDIATOR_TQ_SENSOR_PARAM_UPDATE";
        
        public static string MEDIATOR_TQ_MEASUREMENT_SENSOR_ACTIVATION = "MEDIATOR_TQ_MEASUREMENT_SENSOR_ACTIVATION";

        public static string MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR = "MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR";

        public static string MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS = "MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS";

        public static string MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT = "MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT";

        /// <summary>
        /// This key and its SENSORCALIBRATION neighbour differ only by the inserted SENSOR, and
        /// neither is a prefix of the other.
        /// </summary>
        public static string MEDIATOR_TQ_MEASUREMENT_UPDATE_CALIBRATION = "MEDIATOR_TQ_MEASUREMENT_UPDATE_CALIBRATION";

        public static string MEDIATOR_TQ_MEASUREMENT_UPDATE_SENSORCALIBRATION = "MEDIATOR_TQ_MEASUREMENT_UPDATE_SENSORCALIBRATION";

        public static string MEDIATOR_TQ_DATATYPE_CHANGED = "MEDIATOR_TQ_DATATYPE_CHANGED";

        public static string MEDIATOR_TQ_DATA_UPDATE_LIST = "MEDIATOR_TQ_DATA_UPDATE_LIST";

        public static string MEDIATOR_TQ_DATA_UPDATE_PLOT = "MEDIATOR_TQ_DATA_UPDATE_PLOT";
        
        /// <summary>
        /// Four keys share MEDIATOR_TQ_DATA_: the two update keys above, this one and the
        /// calibration table key below. MEDIATOR_TQ_DATATYPE_CHANGED is not among them, though a
        /// test on MEDIATOR_TQ_DATA without the underscore would also take it.
        /// </summary>
        public static string MEDIATOR_TQ_DATA_UNDOREDO = "MEDIATOR_TQ_DATA_UNDOREDO";

        public static string MEDIATOR_TQ_DATA_CALIBRATIONTABLE_DELETELINE = "MEDIATOR_TQ_DATA_CALIBRATIONTABLE_DELETELINE";

        /// <summary>
        /// The TQ sensor connect and disconnect keys are separate from the general MEDIATOR_CONNECT
        /// and MEDIATOR_DISCONNECT near the top; none of the four is a prefix of another.
        /// </summary>
        public static string MEDIATOR_TQ_SENSOR_CONNECT = "MEDIATOR_TQ_SENSOR_CONNECT";

        public static string MEDIATOR_TQ_SENSOR_DISCONNECT = "MEDIATOR_TQ_SENSOR_DISCONNECT";

        public static string MEDIATOR_TQ_SENSOR_EDIT = "MEDIATOR_TQ_SENSOR_EDIT";

        public static string MEDIATOR_TQ_SENSOR_RESTART = "MEDIATOR_TQ_SENSOR_RESTART";

        public static string MEDIATOR_BLUETOOTH_CONNECTED = "MEDIATOR_BLUETOOTH_CONNECTED";

        /// <summary>
        /// MEDIATOR_TQ_CONNECT_MODE_CHANGED and MEDIATOR_CONNECTIONMODECHANGED are different
        /// strings, underscores included, so each must be written exactly as declared.
        /// </summary>
        public static string MEDIATOR_TQ_CONNECT_MODE_CHANGED = "MEDIATOR_TQ_CONNECT_MODE_CHANGED";


        /// <summary>
        /// Nine keys share MEDIATOR_TRACER_, and the first three also share
        /// MEDIATOR_TRACER_COMMUNICATION_; none of the nine is a prefix of another.
        /// </summary>
        public static string MEDIATOR_TRACER_COMMUNICATION_EDIT_SENSOR = "MEDIATOR_TRACER_COMMUNICATION_EDIT_SENSOR";

        public static string MEDIATOR_TRACER_COMMUNICATION_LOAD_MEASUREMENT_ID = "MEDIATOR_TRACER_COMMUNICATION_LOAD_MEASUREMENT_ID";

        public static string MEDIATOR_TRACER_COMMUNICATION_ADD_SENSOR_MEASUREMENT = "MEDIATOR_TRACER_COMMUNICATION_ADD_SENSOR_MEASUREMENT"; 

        public static string MEDIATOR_TRACER_CONFIRM = "MEDIATOR_TRACER_CONFIRM";

        public static string MEDIATOR_TRACER_DELETE = "MEDIATOR_TRACER_DELETE";

        public static string MEDIATOR_TRACER_SKIP = "MEDIATOR_TRACER_SKIP";

        public static string MEDIATOR_TRACER_NEXT = "MEDIATOR_TRACER_NEXT";

        public static string MEDIATOR_TRACER_ADDITIONS_CHECK = "MEDIATOR_TRACER_ADDITIONS_CHECK";

        public static string MEDIATOR_TRACER_SAVE_ENABLED = "MEDIATOR_TRACER_SAVE_ENABLED";

        /// <summary>
        /// The five MEDIATOR_PROFILER_ keys are also caught by a MEDIATOR_PROFILE StartsWith test,
        /// as noted at MEDIATOR_PROFILE_SELECT_ITEM.
        /// </summary>
        public static string MEDIATOR_PROFILER_UPDATE_CALCULATIONS = "MEDIATOR_PROFILER_UPDATE_CALCULATIONS";

        public static string MEDIATOR_PROFILER_UPDATE_VIEWS = "MEDIATOR_PROFILER_UPDATE_VIEWS";

        public static string MEDIATOR_PROFILER_UPDATE_SECTION = "MEDIATOR_PROFILER_UPDATE_SECTION";

        public static string MEDIATOR_PROFILER_UPDATE_FOCUS = "MEDIATOR_PROFILER_UPDATE_FOCUS";

        public static string MEDIATOR_PROFILER_PDF_REPORT = "MEDIATOR_PROFILER_PDF_REPORT";

        public static string MEDIATOR_ASSISTANT_CONNECTION = "MEDIATOR_ASSISTANT_CONNECTION";

        /// <summary>
        /// Eight keys start with MEDIATOR_ASSISTANT_. MEDIATOR_ASSISTANT_RADAR is a whole prefix of
        /// both RADARASSESSMENT keys, and MEDIATOR_ASSISTANT_RADARASSESSMENT is a prefix of its
        /// NEWSPECTRUM variant.
        /// </summary>
        public static string MEDIATOR_ASSISTANT_RADAR = "MEDIATOR_ASSISTANT_RADAR";

        /// <summary>
        /// Starts with MEDIATOR_ASSISTANT_, not MEDIATOR_PROFILER_, so it falls outside the
        /// profiler stem despite the PROFILER in its name.
        /// </summary>
        public static string MEDIATOR_ASSISTANT_PROFILER_RADARMEASUREMENT = "MEDIATOR_ASSISTANT_PROFILER_RADARMEASUREMENT";

        public static string MEDIATOR_ASSISTANT_DATAIMPORT = "MEDIATOR_ASSISTANT_DATAIMPORT";

        public static string MEDIATOR_ASSISTANT_DATAUPLOAD = "MEDIATOR_ASSISTANT_DATAUPLOAD";

        public static string MEDIATOR_ASSISTANT_RADARASSESSMENT = "MEDIATOR_ASSISTANT_RADARASSESSMENT";
                
        public static string MEDIATOR_ASSISTANT_RADARASSESSMENT_NEWSPECTRUM = "MEDIATOR_ASSISTANT_RADARASSESSMENT_NEWSPECTRUM";
                
        public static string MEDIATOR_ASSISTANT_SCHEMACOMMAND = "MEDIATOR_ASSISTANT_SCHEMACOMMAND";

        /// <summary>
        /// The three MEDIATOR_SETUPASSISTANTSTEP_ keys do not start with MEDIATOR_ASSISTANT_ and so
        /// fall outside that stem.
        /// </summary>
        public static string MEDIATOR_SETUPASSISTANTSTEP_MODIFIED = "MEDIATOR_SETUPASSISTANTSTEP_MODIFIED";

        public static string MEDIATOR_SETUPASSISTANTSTEP_UPDATE = "MEDIATOR_SETUPASSISTANTSTEP_UPDATE";

        public static string MEDIATOR_SETUPASSISTANTSTEP_STEPCHANGED = "MEDIATOR_SETUPASSISTANTSTEP_STEPCHANGED";

        public static string MEDIATOR_SETOBFUSCATION_SCHEMA = "MEDIATOR_SETOBFUSCATION_SCHEMA";

        public static string MEDIATOR_SETOBFUSCATION_TERMINAL = "MEDIATOR_SETOBFUSCATION_TERMINAL";


        /// <summary>
        /// Five keys start with MEDIATOR_DROID_, four of them ending in SELECTPAGE and differing
        /// only in the fragment word before it; the MEDIATOR_OVERLAY_DROID_ keys further down are
        /// not among them.
        /// </summary>
        public static string MEDIATOR_DROID_SCHEMAFRAGMENT_SELECTPAGE = "MEDIATOR_DROID_SCHEMAFRAGMENT_SELECTPAGE";

        public static string MEDIATOR_DROID_SCHEMAINFOFRAGMENT_SELECTPAGE = "MEDIATOR_DROID_SCHEMAINFOFRAGMENT_SELECTPAGE";

        public static string MEDIATOR_DROID_MEASUREMENTFRAGMENT_SELECTPAGE = "MEDIATOR_DROID_MEASUREMENTFRAGMENT_SELECTPAGE";

        public static string MEDIATOR_DROID_STATIONDETAILSFRAGMENT_SELECTPAGE = "MEDIATOR_DROID_STATIONDETAILSFRAGMENT_SELECTPAGE";

        public static string MEDIATOR_DROID_UPDATEFRAGMENT = "MEDIATOR_DROID_UPDATEFRAGMENT";

        /// <summary>
        /// Thirteen keys start with MEDIATOR_OVERLAY_, three of them with MEDIATOR_OVERLAY_DROID_.
        /// </summary>
        public static string MEDIATOR_OVERLAY_BACKCOMMAND = "MEDIATOR_OVERLAY_BACKCOMMAND";

        public static string MEDIATOR_OVERLAY_HOMECOMMAND = "MEDIATOR_OVERLAY_HOMECOMMAND";

        public static string MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED = "MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED";

        /// <summary>
        /// This key and MEDIATOR_OVERLAY_DROID_STATIONOVERVIEWVIEW differ only inside the last
        /// word, and neither is a prefix of the other.
        /// </summary>
        public static string MEDIATOR_OVERLAY_DROID_STATIONVIEW = "MEDIATOR_OVERLAY_DROID_STATIONVIEW";

        public static string MEDIATOR_OVERLAY_DROID_STATIONOVERVIEWVIEW = "MEDIATOR_OVERLAY_DROID_STATIONOVERVIEWVIEW";

        public static string MEDIATOR_OVERLAY_DROID_UPDATEDEVICECOLOR = "MEDIATOR_OVERLAY_DROID_UPDATEDEVICECOLOR";
                
        public static string MEDIATOR_OVERLAY_MEASUREMENTITEM = "MEDIATOR_OVERLAY_MEASUREMENTITEM";

        public static string MEDIATOR_OVERLAY_MESSAGECODE = "MEDIATOR_OVERLAY_MESSAGECODE";

        public static string MEDIATOR_OVERLAY_APNSELECTION = "MEDIATOR_OVERLAY_APNSELECTION";

        /// <summary>
        /// The two ANALOG overlay keys share MEDIATOR_OVERLAY_ANALOG and end in CALCULATION or
        /// SETTINGS, while MEDIATOR_OVERLAY_SDI12SETTINGS shares only the SETTINGS ending.
        /// </summary>
        public static string MEDIATOR_OVERLAY_ANALOGCALCULATION = "MEDIATOR_OVERLAY_ANALOGCALCULATION";

        public static string MEDIATOR_OVERLAY_ANALOGSETTINGS = "MEDIATOR_OVERLAY_ANALOGSETTINGS";

        public static string MEDIATOR_OVERLAY_SDI12SETTINGS = "MEDIATOR_OVERLAY_SDI12SETTINGS";

        public static string MEDIATOR_OVERLAY_LOOKUPTABLE = "MEDIATOR_OVERLAY_LOOKUPTABLE";

        /// <summary>
        /// MEDIATOR_CALLBACK is a whole prefix of MEDIATOR_CALLBACK_2, which differs only by the _2
        /// suffix.
        /// </summary>
        public static string MEDIATOR_CALLBACK = "MEDIATOR_CALLBACK";

        public static string MEDIATOR_CALLBACK_2 = "MEDIATOR_CALLBACK_2";

        /// <summary>
        /// Five MEDIATOR_DIALOG_ keys close the class, ending in STEP, NEXT, BACK, UPDATE or
        /// SHORTCUT; none contains another.
        /// </summary>
        public static string MEDIATOR_DIALOG_STEP = "MEDIATOR_DIALOG_STEP";

        public static string MEDIATOR_DIALOG_NEXT = "MEDIATOR_DIALOG_NEXT";

        public static string MEDIATOR_DIALOG_BACK = "MEDIATOR_DIALOG_BACK";

        public static string MEDIATOR_DIALOG_UPDATE = "MEDIATOR_DIALOG_UPDATE";

        public static string MEDIATOR_DIALOG_SHORTCUT = "MEDIATOR_DIALOG_SHORTCUT";


    }
}
