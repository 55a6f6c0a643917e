/*
 * Keeps one shared session for moving database items between the program's lists and external zip
 * archives, folders, and single XML or CSV files, in either import or export direction. The public
 * methods get a path from the resolved file dialog. A private loader then fills the seven typed
 * lists, sets SynchronizeMode, SynchronizeType and Filename, picks an initial selection, and
 * returns a status code that ErrorMessage turns into an alert. Import and Export later pass the
 * chosen items to SynchronizeHelper. A real mode change empties every list, so each loader
 * switches the mode before it reads anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Synchronize;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.Synchronize;
using Commander.Core.Database.Helper.TQ.Measurement.Fendeza;
using Commander.Core.Database.Helper.Synchronize;
using Commander.Core.Database.Helper.Synchronize.ImportTQDatabase;
using Commander.Core.Database.Helper.Synchronize.Lists;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;

namespace Commander.Core.Database.Models
{
    /// <summary>
    /// Derives from MvxNotifyPropertyChanged so views can bind to it. Several methods here also
    /// raise notifications on DatabaseListModel.Instance, so views bound to either object refresh
    /// together after an import or export.
    /// </summary>
    public class SynchronizeObject : MvxNotifyPropertyChanged
    {
        #region Declarations

        /// <summary>
        /// Singletons fetched once when the object is built. LngMng supplies every dialog and
        /// message text by key. Config holds the persisted directories, the platform and the
        /// session. ConfigSession holds the data type that every type-dependent switch in this
        /// class reads.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;

        /// <summary>
        /// Starts as Import. Assigning Import through the property before any other mode has been
        /// set therefore clears nothing; any other value goes through the clearing setter.
        /// </summary>
        private Commander.Core.Base.Helpers.Synchronize.SynchronizeModes _synchronizemode = Commander.Core.Base.Helpers.Synchronize.SynchronizeModes.Import;
        /// <summary>
        /// Keeps the enum's default until a loader sets it. The SynchronizeMode setter resets it to
        /// None on every real mode change.
        /// </summary>
        private Commander.Core.Base.Helpers.Synchronize.SynchronizeTypes _synchronizetype;
        private string _filename;
        /// <summary>
        /// Extension of the last file imported successfully through a dialog. OpenImportFile uses
        /// it to preselect the matching filter, and UpdateDataType sets it back to null.
        /// </summary>
        private string _extension;

        #endregion


        #region Instance

        /// <summary>
        /// Backing field for the lazily created shared object returned by Instance.
        /// </summary>
        private static SynchronizeObject instance;

        #endregion


        #region Constructors

        /// <summary>
        /// Private, so the object can only be obtained through Instance. The seven typed lists are
        /// built here once and kept for the object's lifetime; Clear only empties them.
        /// </summary>
        private SynchronizeObject()
        {
            StationsList = new DatabaseStationsListObject(false);
            TQMeasurementsList = new TQMeasurementsListObject(false);
            TQCalibrationSetupsList = new TQCalibrationSetupsListObject(false);
            TQSensorCalibrationsList = new TQSensorCalibrationsListObject(false);
            TQSensorsList = new TQSensorsListObject(false);
            ProfilerMeasurementsList = new ProfilerMeasurementsListObject(false);
            ProfilerProfilesList = new ProfilerProfilesListObject(false);
        }

        #endregion


        #region Properties

        public SynchronizeModes SynchronizeMode
        {
            get
            {
                return _synchronizemode;
            }

            set
            {
                // Only a real change does anything. It empties the lists and SelectedItems, sets
                // Filename to empty and sets SynchronizeType to None. Assigning the current mode
                // again keeps all loaded data, and ImportZipStationFolder and
                // OpenExportZipStationFolder rely on that when they repeat the mode after loading.
                if (_synchronizemode != value)
                {
                    _synchronizemode = value;

                    Clear();

                    Filename = "";

                    SynchronizeType = SynchronizeTypes.None;

                    RaisePropertyChanged(() => SynchronizeMode);
                    // FilteredItems is raised too, because the emptied lists change what the bound
                    // list shows.
                    RaisePropertyChanged(() => FilteredItems);
                }
            }
        }

        public SynchronizeTypes SynchronizeType
        {
            get
            {
                return _synchronizetype;
            }

            set
            {
                // There is no equality check here, so every assignment raises a notification, even
                // when the value is unchanged.
                _synchronizetype = value;

                RaisePropertyChanged(() => SynchronizeType);
            }
        }

        public Dictionary<SynchronizeModes, string> SynchronizeModesComboList
        {
            get
            {
                return SynchronizeModesList.Instance;
            }
        }

        /// <summary>
        /// Connects the combo box, which works with key-value pairs, to the SynchronizeModes enum
        /// behind SynchronizeMode.
        /// </summary>
        public KeyValuePair<SynchronizeModes, string> SelectedSynchronizeMode
        {
            get
            {
                // Returns the combo entry whose key equals the current mode, so the binding
                // receives the pair held by the combo list.
                foreach (KeyValuePair<SynchronizeModes, string> kvp in SynchronizeModesComboList)
                {
                    if (kvp.Key == _synchronizemode)
                    {
                        return kvp;
                    }
                }

                // When the mode is not in the combo list, for example None after a failed load, a
                // pair is built here with text from SynchronizeModesValueConverter. The getter
                // therefore always returns a pair with the current mode as key.
                var converter = new SynchronizeModesValueConverter();

                return new KeyValuePair<SynchronizeModes, string>(_synchronizemode, (string)converter.Convert(_synchronizemode, null, null, null));
            }

            set
            {
                // Goes through SynchronizeMode, so choosing a different entry clears the loaded
                // data exactly as a direct mode change does.
                SynchronizeMode = value.Key;
            }
        }

        /// <summary>
        /// The typed lists are created in the constructor. The private setters keep callers from
        /// replacing them, so every method here works on the same seven instances.
        /// </summary>
        public TQMeasurementsListObject TQMeasurementsList { get; private set; }

        public TQCalibrationSetupsListObject TQCalibrationSetupsList { get; private set; }

        public TQSensorCalibrationsListObject TQSensorCalibrationsList { get; private set; }

        public TQSensorsListObject TQSensorsList { get; private set; }

        public ProfilerMeasurementsListObject ProfilerMeasurementsList { get; private set; }

        public ProfilerProfilesListObject ProfilerProfilesList { get; private set; }

        public DatabaseStationsListObject StationsList { get; private set; }

        /// <summary>
        /// Multi-selection used by Import and DeleteItems. ImportTQDatabase refills it with every
        /// item of each type in turn, and CheckSelectedItem toggles single entries.
        /// </summary>
        private ObservableCollection<DatabaseBaseObject> _selecteditems = new ObservableCollection<DatabaseBaseObject>();
        public ObservableCollection<DatabaseBaseObject> SelectedItems
        {
            get
            {
                return _selecteditems;
            }

            set
            {
                // Replacing the collection is allowed. The methods here act on whatever instance
                // is current, so bindings need the notification below to follow the new one.
                _selecteditems = value;

                RaisePropertyChanged(() => SelectedItems);
            }
        }

        /// <summary>
        /// Typed as object because each data type exposes a differently typed filtered collection.
        /// The view binds to whichever one the current ConfigSession data type selects; an
        /// unhandled data type yields null.
        /// </summary>
        public object FilteredItems
        {
            get
            {
                switch (ConfigSession.DataType)
                {
                    case DataTypes.TQMeasurement: return TQMeasurementsList.FilteredMeasurementInfos;
                    case DataTypes.TQCalibrationSetup: return TQCalibrationSetupsList.FilteredCalibrationSetupInfos;
                    case DataTypes.TQSensorCalibration: return TQSensorCalibrationsList.FilteredSensorCalibrationInfos;
                    case DataTypes.TQSensor: return TQSensorsList.FilteredSensors;
                    case DataTypes.ProfilerMeasurement: return ProfilerMeasurementsList.FilteredMeasurementInfos;
                    case DataTypes.ProfilerProfile: return ProfilerProfilesList.FilteredProfileInfos;
                    case DataTypes.Station: return StationsList.FilteredStations;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Reads the single selection of the list that matches the current data type, so one
        /// binding serves all seven lists.
        /// </summary>
        public DatabaseBaseObject SelectedItem
        {
            get
            {
                switch (ConfigSession.DataType)
                {
                    case DataTypes.TQMeasurement: return TQMeasurementsList.SelectedMeasurementInfo;
                    case DataTypes.TQCalibrationSetup: return TQCalibrationSetupsList.SelectedCalibrationSetupInfo;
                    case DataTypes.TQSensorCalibration: return TQSensorCalibrationsList.SelectedSensorCalibrationInfo;
                    case DataTypes.TQSensor: return TQSensorsList.SelectedSensor;
                    case DataTypes.ProfilerMeasurement: return ProfilerMeasurementsList.SelectedMeasurementInfo;
                    case DataTypes.ProfilerProfile: return ProfilerProfilesList.SelectedProfileInfo;
                    case DataTypes.Station: return StationsList.SelectedStation;
                    default: return null;
                }
            }

            // Each case assigns only when the value has that list's element type. A value of
            // another type is ignored and the old selection stays. Null is ignored as well,
            // because a type test on null is false.
            set
            {
                switch (ConfigSession.DataType)
                {
                    case DataTypes.TQMeasurement:
                        if (value is TQMeasurementInfoObject)
                        {
                            TQMeasurementsList.SelectedMeasurementInfo = (TQMeasurementInfoObject)value;
                        }
                        break;
                    case DataTypes.TQCalibrationSetup:
                        if (value is TQCalibrationSetupInfoObject)
                        {
                            TQCalibrationSetupsList.SelectedCalibrationSetupInfo = (TQCalibrationSetupInfoObject)value;
                        }
                        break;
                    case DataTypes.TQSensorCalibration:
                        if (value is TQSensorCalibrationInfoObject)
                        {
                            TQSensorCalibrationsList.SelectedSensorCalibrationInfo = (TQSensorCalibrationInfoObject)value;
                        }
                        break;
                    case DataTypes.TQSensor:
                        if (value is TQSensorObject)
                        {
                            TQSensorsList.SelectedSensor = (TQSensorObject)value;
                        }
                        break;
                    case DataTypes.ProfilerMeasurement:
                        if (value is ProfilerMeasurementInfoObject)
                        {
                            ProfilerMeasurementsList.SelectedMeasurementInfo = (ProfilerMeasurementInfoObject)value;
                        }
                        break;
                    case DataTypes.ProfilerProfile:
                        if (value is ProfilerProfileInfoObject)
                        {
                            ProfilerProfilesList.SelectedProfileInfo = (ProfilerProfileInfoObject)value;
                        }
                        break;
                    case DataTypes.Station:
                        if (value is DatabaseStationObject)
                        {
                            StationsList.SelectedStation = (DatabaseStationObject)value;
                        }
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Write-only. The same filter text is pushed into all seven lists, not only the visible
        /// one, so switching the data type later shows a list that is already filtered.
        /// </summary>
        public string FilterAll
        {
            set
            {
                TQMeasurementsList.FilterAll = value;
                TQCalibrationSetupsList.FilterAll = value;
                TQSensorCalibrationsList.FilterAll = value;
                TQSensorsList.FilterAll = value;
                ProfilerMeasurementsList.FilterAll = value;
                ProfilerProfilesList.FilterAll = value;
                StationsList.FilterAll = value;

                // Runs after every list has applied the filter, because FilterSelectedItems
                // compares SelectedItems with the newly filtered collections.
                FilterSelectedItems();

                RaisePropertyChanged(() => FilteredItems);
                RaisePropertyChanged(() => SelectedItem);
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        public string Filename
        {
            get
            {
                return _filename;
            }

            // Every assignment also notifies FilenameOut, which is derived from this value.
            set
            {
                _filename = value;

                RaisePropertyChanged(() => Filename);
                RaisePropertyChanged(() => FilenameOut);
            }
        }

        /// <summary>
        /// Display form of Filename. Outside UWP, or when the name is null or empty, the stored
        /// value is returned unchanged.
        /// </summary>
        public string FilenameOut
        {
            get
            {
                string filename = _filename;

                if (Config.ProgramPlatform == ProgramPlatform.UWP && !string.IsNullOrEmpty(filename))
                {
                    // On UWP the name can hold percent-encoded separators, and each block below
                    // keeps only the text after the last occurrence. Example:
                    // "root%3Adocs%2Fdata.zip" loses everything up to and including "%2F", giving
                    // "data.zip". The "%3A" step then finds nothing to remove.
                    filename = Path.GetFileName(filename);

                    string sep2F = "%2F"; // "/"
                    if (filename.Contains(sep2F))
                    {
                        filename = filename.Remove(0, filename.LastIndexOf(sep2F) + sep2F.Length);
                    }

                    string sep3A = "%3A"; // ":"
                    if (filename.Contains(sep3A))
                    {
                        filename = filename.Remove(0, filename.LastIndexOf(sep3A) + sep3A.Length);
                    }
                }

                return filename;
            }
        }

        /// <summary>
        /// Created on first access and returned on every later access. The private constructor
        /// makes this the only way to get the object.
        /// </summary>
        public static SynchronizeObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SynchronizeObject();
                }

                return instance;
            }
        }

        #endregion


        #region Methods

        #region Public

        // Open Zip
        public void OpenImportZip()
        {
            // The dialog service is resolved from the MvvmCross IoC container on every call and
            // cleared first, so titles and filters from an earlier dialog do not carry over.
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Title(LngMng.GetString("DlgTitleOpenImportZip"));
            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");

            // The tqz filter is offered only in the TQ session. ImportFile reads Tqz files through
            // the same branch as Zip files.
            if (Config.ProgramSession == ProgramSession.TQ)
            {
                fileDialog.AddFilter(LngMng.GetString("DlgFileFilterTqz") + " (*.tqz)", "*.tqz");
            }

            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            // The zip filter is preselected by its extension, not by a position index.
            fileDialog.FilterIndex(".zip");

            string path = Config.ImportDirectory;

            path = fileDialog.OpenFile(path);

            // A null or empty result from the dialog skips both the import and the message.
            if (!string.IsNullOrEmpty(path))
            {
                int result = ImportFile(path, null);

                // Extension and directory are stored only on success, so a failed attempt keeps
                // the previous start folder and filter.
                if (result == 0)
                {
                    _extension = System.IO.Path.GetExtension(path);

                    Config.ImportDirectory = Path.GetDirectoryName(path);
                }

                // Called for every outcome. ErrorMessage is silent for 0, 2 and the cancel code,
                // so only failures show an alert.
                ErrorMessage(result, path);
            }
        }

        // Open Folder
        public void OpenImportFolder()
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Description(LngMng.GetString("DlgTitleOpenImportFolder"));
            fileDialog.NewFolderButton(true);

            string path = Config.ImportDirectory;

            path = fileDialog.OpenFolder(path);

            if (!string.IsNullOrEmpty(path))
            {
                // The folder path itself is loaded and, on success, becomes the next import
                // directory. The file variants store the containing directory instead.
                int result = ImportFolder(path);

                if (result == 0)
                {
                    Config.ImportDirectory = path;
                }

                ErrorMessage(result, path);
            }

            // Raises every property even when the dialog returned nothing, so bindings reflect
            // whatever state ImportFolder left behind.
            RaiseAllPropertiesChanged();
        }

        public void OpenImportFile()
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Title(LngMng.GetString("DlgTitleOpenImportFile"));

            // Filters depend on the current data type. Both Profiler types first get a combined
            // filter that matches plain .xml together with their own extension. An unhandled data
            // type gets only the catch-all filter added below.
            switch (ConfigSession.DataType)
            {
                case DataTypes.TQMeasurement:
                case DataTypes.TQCalibrationSetup:
                case DataTypes.TQSensorCalibration:
                case DataTypes.TQSensor:
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
                    break;
                case DataTypes.ProfilerMeasurement:
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXmlMeasurement") + " (*.xmlw ,*.xmlw)", "*.xml;*.xmlw");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfiler") + " (*.xmlw)", "*.xmlw");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
                    break;
                case DataTypes.ProfilerProfile:
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfile") + " (*.xmlp ,*.xmlp)", "*.xml;*.xmlp");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfile") + " (*.xmlp)", "*.xmlp");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
                    break;
                case DataTypes.Station:
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                    fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
                    break;
                default: break;
            }

            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            // Preselects the filter of the last successfully imported extension when it is .xmlw,
            // .xmlp or .csv. Anything else falls back to .xml, including null after UpdateDataType
            // and .zip left by OpenImportZip.
            switch (_extension)
            {
                case ".xmlw":
                case ".xmlp":
                case ".csv":
                    fileDialog.FilterIndex(_extension);
                    break;
                default:
                    fileDialog.FilterIndex(".xml");
                    break;
            }

            string path = Config.ImportDirectory;

            path = fileDialog.OpenFile(path);

            if (!string.IsNullOrEmpty(path))
            {
                int result = ImportFile(path, null);

                if (result == 0)
                {
                    _extension = System.IO.Path.GetExtension(path);

                    Config.ImportDirectory = Path.GetDirectoryName(path);
                }

                ErrorMessage(result, path);
            }
        }

        public void ImportStationFolder()
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Title(LngMng.GetString("DlgTitleOpenImportZip"));
            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            fileDialog.FilterIndex(".zip");

            string path = Config.ImportDirectory;

            path = fileDialog.OpenFile(path);

            if (!string.IsNullOrEmpty(path))
            {
                int result;

                // The choice is checked again by file type, because the dialog also offers all
                // files. A path that is not a zip gets -19, which ErrorMessage shows as
                // MsgFileErrorUnknownType.
                if (FileTypesHelper.FileType(path) == FileTypes.Zip)
                {
                    result = ImportZipStationFolder(path);
                }
                else
                {
                    result = -19;
                }

                if (result == 0)
                {
                    _extension = System.IO.Path.GetExtension(path);

                    Config.ImportDirectory = Path.GetDirectoryName(path);
                }

                ErrorMessage(result, path);
            }
        }

        /// <summary>
        /// Loads a whole TQ database in one of two forms, chosen by param. Param 1 reads a fixed
        /// archive path through ImportFile. Param 2 reads a directory from ImportTQDataBaseHelpers
        /// through the string overload of ImportDatabase. Outside the TQ session, and for any other
        /// param, nothing happens. The method returns false only when the directory load returns
        /// -61; every other outcome returns true, including a missing file or folder.
        /// </summary>
        public bool ImportDatabase(int param)
        {
            if (Config.ProgramSession == ProgramSession.TQ)
            {
                string fileName, path;
                switch (param)
                {
                    case 1:
                    {
                        fileName = "C:\\DME\\TQ-Commander\\Database.tqz";

                        int importresultV16;

                        // A missing archive gets a localized not-found alert naming only the file,
                        // not one of the status codes.
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(fileName))
                        {
                            importresultV16 = ImportFile(fileName, null);

                            // The list model switches to stations even when the import failed; the
                            // message follows afterwards.
                            DatabaseListModel.Instance.DataType = DataTypes.Station;

                            ErrorMessage(importresultV16, fileName);
                        }
                        else
                        {
                            string message = string.Format(LngMng.GetString("MsgFileErrorNotFoundSpecific"), Path.GetFileName(fileName));

                            IUserInteraction UserInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                            UserInteraction.Alert(message, null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                        }

                        break;
                    }
                    case 2:
                    {
                        path = ImportTQDataBaseHelpers.ImportDatabaseDirectory(param);

                        if (Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(path))
                        {
                            int importresultV22 = ImportDatabase(path);

                            // On -61 the method returns before the data type change and the
                            // message, so the caller stops without an alert.
                            if (importresultV22 == -61)
                            {
                                return false;
                            }

                            DatabaseListModel.Instance.DataType = DataTypes.Station;

                            ErrorMessage(importresultV22, path);
                        }
                        else
                        {
                            IUserInteraction UserInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                            UserInteraction.Alert(LngMng.GetString("MsgDataErrorNotFound"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                        }

                        break;
                    }
                    default:
                        break;
                }
            }

            return true;
        }

        // Profiler Profiles
        public void OpenImportCommanderProfile()
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Title(LngMng.GetString("DlgTitleOpenImportFile"));

            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfile") + " (*.xmlp)", "*.xmlp");
            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            fileDialog.FilterIndex(".xmlp");

            string path = Config.ProfileCommanderDirectory;
            
            path = fileDialog.OpenFile(path);

            if (!string.IsNullOrEmpty(path))
            {
                int result = ImportFile(path, null);

                if (result == 0)
                {
                    Config.ProfileCommanderDirectory = Path.GetDirectoryName(path);
                }

                ErrorMessage(result, path);
            }
        }

        // Import
        public async Task ImportTQDatabase(IMvxNavigationService navigationservice, int param)
        {
            // Saved so the finally block can restore the data type the user had before the
            // stepwise import, however the method exits.
            DataTypes saveddatatype = ConfigSession.DataType;

            try
            {
                IUserInteraction UserInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

                // The wait indicator stays on during the database load and is turned off before
                // the first question. The finally block turns it off again after an early return.
                UserInteraction.WaitInfo(true);

                // False means the load must not continue. The finally block still restores the
                // data type and hides the indicator.
                if (!ImportDatabase(param))
                {
                    return;
                }

                UserInteraction.WaitInfo(false);

                // Stations, sensors, measurements and calibration setups follow the same four
                // steps: switch the list model's data type, select every loaded item of that type,
                // ask, and import on Yes. Cancel in the question, or the cancel code from
                // ImportObjects, ends the whole sequence. No skips to the next type, and a result
                // of 0 refreshes the views.
                DatabaseListModel.Instance.DataType = DataTypes.Station;

                SelectedItems.Clear();
                foreach (var stationitem in StationsList.StationObjects)
                {
                    SelectedItems.Add(stationitem.Value);
                }

                // With no items of this type, the question is skipped and Yes is returned.
                // ImportObjects then returns -1050 for the empty selection, which matches neither
                // case, so the sequence moves on to the next type.
                ConfirmThreeButtonsResponse result = await ImportDataTypeQuestion();
                switch (result)
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        // SynchronizeType was set by the load above, so the objects are imported
                        // from the same kind of source they were read from.
                        switch (await ImportObjects(SynchronizeType, navigationservice))
                        {
                            case Base.Helpers.Error.ErrorConstants.ERR_CANCEL: // Cancel                        
                                return;
                            case 0:
                                UpdateItems();
                                break;
                        }
                        break;
                    case ConfirmThreeButtonsResponse.Cancel:
                        return;
                    default:
                        break;
                }

                // Sensors come second. The selection is rebuilt from the full, unfiltered sensor
                // collection.
                DatabaseListModel.Instance.DataType = DataTypes.TQSensor;

                SelectedItems.Clear();
                foreach (var sensoritem in TQSensorsList.SensorObjects)
                {
                    SelectedItems.Add(sensoritem.Value);
                }

                result = await ImportDataTypeQuestion();
                switch (result)
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        switch (await ImportObjects(SynchronizeType, navigationservice))
                        {
                            case Base.Helpers.Error.ErrorConstants.ERR_CANCEL: // Cancel                        
                                return;
                            case 0:
                                UpdateItems();
                                break;
                        }
                        break;
                    case ConfirmThreeButtonsResponse.Cancel:
                        return;
                    default:
                        break;
                }

                // Measurements come third, again selecting every loaded entry regardless of the
                // current filter.
                DatabaseListModel.Instance.DataType = DataTypes.TQMeasurement;

                SelectedItems.Clear();
                foreach (var guidmeasurementitem in TQMeasurementsList.MeasurementInfoObjects)
                {
                    SelectedItems.Add(guidmeasurementitem.Value);
                }

                result = await ImportDataTypeQuestion();
                switch (result)
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        switch (await ImportObjects(SynchronizeType, navigationservice))
                        {
                            case Base.Helpers.Error.ErrorConstants.ERR_CANCEL: // Cancel                        
                                return;
                            case 0:
                                UpdateItems();
                                break;
                        }
                        break;
                    case ConfirmThreeButtonsResponse.Cancel:
                        return;
                    default:
                        break;
                }

                // Calibration setups come last. Sensor calibrations are not offered in this
                // sequence.
                DatabaseListModel.Instance.DataType = DataTypes.TQCalibrationSetup;

                SelectedItems.Clear();
                foreach (var guidcalibrationsetupitem in TQCalibrationSetupsList.CalibrationSetupInfoObjects)
                {
                    SelectedItems.Add(guidcalibrationsetupitem.Value);
                }

                result = await ImportDataTypeQuestion();
                switch (result)
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        switch (await ImportObjects(SynchronizeType, navigationservice))
                        {
                            case Base.Helpers.Error.ErrorConstants.ERR_CANCEL: // Cancel                        
                                return;
                            case 0:
                                UpdateItems();
                                break;
                        }
                        break;
                    case ConfirmThreeButtonsResponse.Cancel:
                        return;
                    default:
                        break;
                }

                // Reached only when no step was cancelled. The user is then asked whether to hide
                // the database import button.
                await HideButtonImportTQDatabase();
            }
            finally
            {
                DatabaseListModel.Instance.DataType = saveddatatype;

                IUserInteraction UserInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                UserInteraction.WaitInfo(false);
            }
        }

        /// <summary>
        /// Asks whether to import the current selection. The question shows the plural type name
        /// and the count, for example a plural name followed by ": 12", with the import question on
        /// a new line. The answer of the three-button dialog is returned. When nothing is selected,
        /// Yes is returned without asking.
        /// </summary>
        private async Task<ConfirmThreeButtonsResponse> ImportDataTypeQuestion()
        {
            if (SelectedItems.Count > 0)
            {
                var datatypepluralconverter = new DataTypePluralValueConverter();
                string questionText = string.Format("{0}: {1}", (string)datatypepluralconverter.Convert(DatabaseListModel.Instance.DataType, null, null, null), SelectedItems.Count);
                questionText += System.Environment.NewLine + LngMng.GetString("MsgImportQuestionImportData");

                return await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(questionText, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
            }

            return ConfirmThreeButtonsResponse.Yes;
        }

        /// <summary>
        /// On UWP the label in the question is composed from the import word and two fixed texts;
        /// other platforms use the assistant's title text. Only Yes changes the persisted Config
        /// flag, and No leaves the button visible.
        /// </summary>
        public async Task HideButtonImportTQDatabase()
        {
            string message;

            switch (Config.ProgramPlatform)
            {
                case ProgramPlatform.UWP:
                    message = string.Format(LngMng.GetString("QstBaseHideButtonWithLabel"), string.Format("{0} {1} {2}", LngMng.GetString("BaseImport"), "TQ-Commander", "2.0"));
                    break;
                default:
                    message = string.Format(LngMng.GetString("QstBaseHideButtonWithLabel"), LngMng.GetString("AssistantTitleDataImportImport"));
                    break;
            }
            
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(message, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo")))
            {
                Config.ShowImportTQDatabase = false;
            }
        }

        // Export
        public void ExportToZip()
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Title(LngMng.GetString("DlgTitleExportToZip"));

            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            // The overwrite prompt is off because an existing archive is not replaced here.
            // OpenExportZip is called with create false and reads the archive's current content
            // into the lists.
            fileDialog.OverwritePrompt(false);

            string path = Config.ExportDirectory;
            
            path = fileDialog.SaveFile(path);

            if (!string.IsNullOrEmpty(path))
            {
                // The chosen zip becomes the export target; nothing is written until Export runs.
                int result = OpenExportZip(path, false);

                ErrorMessage(result, path);
            }

            // Refreshes every binding, whether or not a file was chosen.
            RaiseAllPropertiesChanged();
        }

        public void ExportToFolder()
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Description(LngMng.GetString("DlgTitleExportToFolder"));
            fileDialog.NewFolderButton(true);

            string path = Config.ExportDirectory;
            
            path = fileDialog.OpenFolder(path);

            if (!string.IsNullOrEmpty(path))
            {
                // The chosen folder's existing XML files are read into the lists, so the user sees
                // what the folder already holds.
                int result = OpenExportFolder(path);

                ErrorMessage(result, path);
            }

            RaiseAllPropertiesChanged();
        }

        public async Task ExportStationFolder(Commander.Core.Database.Models.Items.Database.DatabaseStationObject station)
        {
            IFileDialogs fileDialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialog.Clear();

            fileDialog.Title(LngMng.GetString("DlgTitleExportToZip"));

            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterZip") + " (*.zip)", "*.zip");
            fileDialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            fileDialog.OverwritePrompt(false);

            // The suggested name is the station folder with a .zip extension, placed in the export
            // directory. Example: Folder "North" becomes "North.zip" below Config.ExportDirectory.
            // If Folder is already a rooted path, Path.Combine returns that path unchanged.
            string fileName = Path.ChangeExtension(station.Folder, ".zip");
            fileName = Path.Combine(Config.ExportDirectory, fileName);

            string filename = fileDialog.SaveFile(fileName);

            if (!string.IsNullOrEmpty(filename))
            {
                int result;

                // Checked again after the dialog, because the all-files filter allows any name. A
                // target that is not a zip gets -19.
                if (FileTypesHelper.FileType(filename) == FileTypes.Zip)
                {
                    result = await OpenExportZipStationFolder(filename);
                }
                else
                {
                    result = -19;
                }

                ErrorMessage(result, filename);
            }

            // Refreshes every binding after the dialog, whether or not a file was chosen.
            await RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Imports the current SelectedItems from the source opened last, using the SynchronizeType
        /// set by that load. Only a zero result refreshes the views. No message is shown here for
        /// other results.
        /// </summary>
        public async Task Import(IMvxNavigationService navigationservice)
        {
            if (await ImportObjects(SynchronizeType, navigationservice) == 0)
            {
                UpdateItems();
            }
        }

        /// <summary>
        /// Exports the list model's selection to the opened target, using the current
        /// SynchronizeType. Only a zero result refreshes the views.
        /// </summary>
        public async Task Export()
        {
            if (await ExportObjects(SynchronizeType) == 0)
            {
                UpdateItems();
            }
        }

        /// <summary>
        /// Deletes the selected items of the given data type from the opened source. Import mode
        /// supports only zip archives. Export mode supports zip archives and folders. Every other
        /// combination, including mode None, returns -19 without touching anything.
        /// </summary>
        public async Task<int> DeleteItems(DataTypes datatype)
        {
            switch (SynchronizeMode)
            {
                case SynchronizeModes.Import:
                    switch (SynchronizeType)
                    {
                        case SynchronizeTypes.ZipFile: return await DeleteItemsZip(SelectedItems, Filename, datatype);
                        default: break;
                    }
                    break;
                case SynchronizeModes.Export:
                    switch (SynchronizeType)
                    {
                        case SynchronizeTypes.ZipFile: return await DeleteItemsZip(SelectedItems, Filename, datatype);
                        case SynchronizeTypes.Folder: return await DeleteItemsFolder(SelectedItems, Filename, datatype);
                        default: break;
                    }
                    break;
            }

            return -19;
        }

        /// <summary>
        /// Empties the selection and all seven lists, but leaves SynchronizeMode, SynchronizeType
        /// and Filename as they are. The SynchronizeMode setter calls this on every real mode
        /// change.
        /// </summary>
        public void Clear()
        {
            SelectedItems.Clear();

            SelectedItems.Clear();
            TQMeasurementsList.Clear();
            TQCalibrationSetupsList.Clear();
            TQSensorCalibrationsList.Clear();
            TQSensorsList.Clear();
            ProfilerMeasurementsList.Clear();
            ProfilerProfilesList.Clear();
            StationsList.Clear();
        }

        /// <summary>
        /// Chooses a data type that has content and sets an initial selection after a load.
        /// </summary>
        private void InitSelection()
        {
            bool firstitemfound = false;

            switch (ConfigSession.DataType)
            {
                case DataTypes.TQMeasurement:
                    if (TQMeasurementsList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                case DataTypes.TQCalibrationSetup:
                    if (TQCalibrationSetupsList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                case DataTypes.TQSensorCalibration:
                    if (TQSensorCalibrationsList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                case DataTypes.TQSensor:
                    if (TQSensorsList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                case DataTypes.ProfilerMeasurement:
                    if (ProfilerMeasurementsList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                case DataTypes.ProfilerProfile:
                    if (ProfilerProfilesList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                case DataTypes.Station:
                    if (StationsList.Count > 0)
                    {
                        firstitemfound = true;
                    }
                    break;
                default: break;
            }

            // When the current data type has no items, the first non-empty TQ type is chosen. The
            // Profiler and station chain then runs on its own and overrides that choice if any of
            // its lists has items. Example: with only sensors and stations loaded, TQSensor is set
            // first and then replaced by Station. If every list is empty, the data type stays
            // unchanged.
            if (!firstitemfound)
            {
                if (TQMeasurementsList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.TQMeasurement;
                }
                else if (TQCalibrationSetupsList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.TQCalibrationSetup;
                }
                else if (TQSensorCalibrationsList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.TQSensorCalibration;
                }
                else if (TQSensorsList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.TQSensor;
                }

                if (ProfilerMeasurementsList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.ProfilerMeasurement;
                }
                else if (ProfilerProfilesList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.ProfilerProfile;
                }
                else if (StationsList.Count > 0)
                {
                    DatabaseListModel.Instance.DataType = DataTypes.Station;
                }
            }

            // Windows supports multi-selection. Each list gets its first filtered item selected,
            // or null when it is empty. Platforms other than Windows and UWP leave all selections
            // as they are.
            switch (Config.ProgramPlatform)
            {
                case ProgramPlatform.Windows:
                {
                    if (TQMeasurementsList.FilteredMeasurementInfos.Count > 0)
                    {
                        TQMeasurementsList.SelectedMeasurementInfo = TQMeasurementsList.FilteredMeasurementInfos.First();
                    }
                    else
                    {
                        TQMeasurementsList.SelectedMeasurementInfo = null;
                    }

                    if (TQCalibrationSetupsList.FilteredCalibrationSetupInfos.Count > 0)
                    {
                        TQCalibrationSetupsList.SelectedCalibrationSetupInfo = TQCalibrationSetupsList.FilteredCalibrationSetupInfos.First();
                    }
                    else
                    {
                        TQCalibrationSetupsList.SelectedCalibrationSetupInfo = null;
                    }

                    if (TQSensorCalibrationsList.FilteredSensorCalibrationInfos.Count > 0)
                    {
                        TQSensorCalibrationsList.SelectedSensorCalibrationInfo = TQSensorCalibrationsList.FilteredSensorCalibrationInfos.First();
                    }
                    else
                    {
                        TQSensorCalibrationsList.SelectedSensorCalibrationInfo = null;
                    }

                    if (TQSensorsList.FilteredSensors.Count > 0)
                    {
                        TQSensorsList.SelectedSensor = TQSensorsList.FilteredSensors.First();
                    }
                    else
                    {
                        TQSensorsList.SelectedSensor = null;
                    }

                    if (ProfilerMeasurementsList.FilteredMeasurementInfos.Count > 0)
                    {
                        ProfilerMeasurementsList.SelectedMeasurementInfo = ProfilerMeasurementsList.FilteredMeasurementInfos.First();
                    }
                    else
                    {
                        ProfilerMeasurementsList.SelectedMeasurementInfo = null;
                    }

                    if (ProfilerProfilesList.FilteredProfileInfos.Count > 0)
                    {
                        ProfilerProfilesList.SelectedProfileInfo = ProfilerProfilesList.FilteredProfileInfos.First();
                    }
                    else
                    {
                        ProfilerProfilesList.SelectedProfileInfo = null;
                    }

                    if (StationsList.FilteredStations.Count > 0)
                    {
                        StationsList.SelectedStation = StationsList.FilteredStations.First();
                    }
                    else
                    {
                        StationsList.SelectedStation = null;
                    }

                    // SelectedItems is rebuilt to hold only the selection of the current data
                    // type, so nothing from the previously loaded source remains.
                    SelectedItems.Clear();
                    switch (ConfigSession.DataType)
                    {
                        case DataTypes.TQMeasurement:
                            if (TQMeasurementsList.SelectedMeasurementInfo != null)
                            {
                                SelectedItems.Add(TQMeasurementsList.SelectedMeasurementInfo);
                            }
                            break;
                        case DataTypes.TQCalibrationSetup:
                            if (TQCalibrationSetupsList.SelectedCalibrationSetupInfo != null)
                            {
                                SelectedItems.Add(TQCalibrationSetupsList.SelectedCalibrationSetupInfo);
                            }
                            break;
                        case DataTypes.TQSensorCalibration:
                            if (TQSensorCalibrationsList.SelectedSensorCalibrationInfo != null)
                            {
                                SelectedItems.Add(TQSensorCalibrationsList.SelectedSensorCalibrationInfo);
                            }
                            break;
                        case DataTypes.TQSensor:
                            if (TQSensorsList.SelectedSensor != null)
                            {
                                SelectedItems.Add(TQSensorsList.SelectedSensor);
                            }
                            break;
                        case DataTypes.ProfilerMeasurement:
                            if (ProfilerMeasurementsList.SelectedMeasurementInfo != null)
                            {
                                SelectedItems.Add(ProfilerMeasurementsList.SelectedMeasurementInfo);
                            }
                            break;
                        case DataTypes.ProfilerProfile:
                            if (ProfilerProfilesList.SelectedProfileInfo != null)
                            {
                                SelectedItems.Add(ProfilerProfilesList.SelectedProfileInfo);
                            }
                            break;
                        case DataTypes.Station:
                            if (StationsList.SelectedStation != null)
                            {
                                SelectedItems.Add(StationsList.SelectedStation);
                            }
                            break;
                        default: break;
                    }

                    break;
                }
                // Keine SelectedItems Auswahl, nur ein Item kann hier ausgewählt werden
                case ProgramPlatform.UWP:
                {
                    // Every single selection is reset and SelectedItems is emptied, so nothing is
                    // preselected on UWP.
                    TQMeasurementsList.SelectedMeasurementInfo = null;
                    TQCalibrationSetupsList.SelectedCalibrationSetupInfo = null;
                    TQSensorCalibrationsList.SelectedSensorCalibrationInfo = null;
                    TQSensorsList.SelectedSensor = null;
                    ProfilerMeasurementsList.SelectedMeasurementInfo = null;
                    ProfilerProfilesList.SelectedProfileInfo = null;
                    StationsList.SelectedStation = null;
                    SelectedItems.Clear();

                    break;
                }
            }
        }

        // Datentyp wird umgeschaltet
        public void UpdateDataType()
        {
            // Forgetting the extension makes the next OpenImportFile fall back to the .xml filter.
            _extension = null;

            // Adds the single selection of the newly shown type to SelectedItems; the Contains
            // test keeps it from being added twice.
            if (SelectedItem != null && !SelectedItems.Contains(SelectedItem))
            {
                SelectedItems.Add(SelectedItem);
            }
        }

        /// <summary>
        /// Toggles one item's membership, so calling it twice with the same item leaves
        /// SelectedItems as it was. The collection raises its own change events; the property
        /// notification also refreshes bindings to the property itself.
        /// </summary>
        public void CheckSelectedItem(DatabaseBaseObject item)
        {
            if (SelectedItems.Contains(item))
            {
                SelectedItems.Remove(item);
            }
            else
            {
                SelectedItems.Add(item);
            }

            RaisePropertyChanged(() => SelectedItems);
        }

        #endregion


        #region Private

        // Löschen von nicht sichtbare Item aus der selectedlist
        private void FilterSelectedItems()
        {
            // Items to drop are collected first and removed afterwards, because changing an
            // ObservableCollection while enumerating it throws.
            List<DatabaseBaseObject> list = new List<DatabaseBaseObject>();

            foreach (DatabaseBaseObject databaseitem in SelectedItems)
            {
                // An item is kept only when it has the element type of the current data type and
                // is still in that list's filtered collection. Items of any other type are dropped
                // as well. For an unhandled data type nothing is removed.
                switch (ConfigSession.DataType)
                {
                    case DataTypes.TQMeasurement:
                        if (databaseitem is TQMeasurementInfoObject guidmeasurement)
                        {
                            if (!TQMeasurementsList.FilteredMeasurementInfos.Contains(guidmeasurement))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    case DataTypes.TQCalibrationSetup:
                        if (databaseitem is TQCalibrationSetupInfoObject guidcalibrationsetup)
                        {
                            if (!TQCalibrationSetupsList.FilteredCalibrationSetupInfos.Contains(guidcalibrationsetup))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    case DataTypes.TQSensorCalibration:
                        if (databaseitem is TQSensorCalibrationInfoObject guidsensorcalibration)
                        {
                            if (!TQSensorCalibrationsList.FilteredSensorCalibrationInfos.Contains(guidsensorcalibration))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    case DataTypes.TQSensor:
                        if (databaseitem is TQSensorObject sensor)
                        {
                            if (!TQSensorsList.FilteredSensors.Contains(sensor))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    case DataTypes.ProfilerMeasurement:
                        if (databaseitem is ProfilerMeasurementInfoObject guidprofilermeasurement)
                        {
                            if (!ProfilerMeasurementsList.FilteredMeasurementInfos.Contains(guidprofilermeasurement))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    case DataTypes.ProfilerProfile:
                        if (databaseitem is ProfilerProfileInfoObject guidprofilerprofilemeasurement)
                        {
                            if (!ProfilerProfilesList.FilteredProfileInfos.Contains(guidprofilerprofilemeasurement))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    case DataTypes.Station:
                        if (databaseitem is DatabaseStationObject station)
                        {
                            if (!StationsList.FilteredStations.Contains(station))
                            {
                                list.Add(databaseitem);
                            }
                        }
                        else
                        {
                            list.Add(databaseitem);
                        }
                        break;
                    default: break;
                }
            }

            foreach (DatabaseBaseObject filteritem in list)
            {
                SelectedItems.Remove(filteritem);
            }

            RaisePropertyChanged(() => SelectedItems);
        }

        // Importieren
        public int ImportFile(string filename, Stream stream)
        {
            // Loads one file, or a supplied stream, into the lists and returns a status code where
            // 0 means success. The branch is chosen by FileTypesHelper from the name. A stream is
            // read only in the zip branch; the XML and CSV branches then run no loader, so the
            // result stays 0 and only the type is set. On success InitSelection runs and Filename
            // is stored.
            int result = 0;

            if (string.IsNullOrEmpty(filename))
            {
                result = -16; // Schreibfehler
            }

            if (result == 0)
            {
                // Switched before the file is read, as the mode change clears the lists, Filename
                // and SynchronizeType.
                SynchronizeMode = SynchronizeModes.Import;

                switch (FileTypesHelper.FileType(filename))
                {
                    case FileTypes.Zip:
                    case FileTypes.Tqz:
                        result = ImportFileZip(filename, stream);
                        if (result == 0)
                        {
                            // Set only after a successful unpack; ImportFileZip has already filled
                            // the lists by then.
                            SynchronizeType = SynchronizeTypes.ZipFile;
                        }
                        break;
                    case FileTypes.Xml:
                        if (stream == null)
                        {
                            // Direct loading clears the lists first and switches the list model's
                            // data type to the type of the loaded item.
                            result = ImportFileXml(filename, true);
                        }

                        // In the TQSd300 session, the Fendeza check picks the type only after a
                        // successful load. In other sessions the type is set regardless, and a
                        // failure resets it to None further down.
                        if (Config.ProgramSession == ProgramSession.TQ)
                        {
                            if (result == 0)
                            {
                                // CheckXmlFendezaFile receives the file name, so this check also
                                // runs when a stream was passed and no loader read the file.
                                if (FendezaTQMeasurementOpen.CheckXmlFendezaFile(filename))
                                {
                                    SynchronizeType = SynchronizeTypes.XmlFendezaFile;
                                }
                                else
                                {
                                    SynchronizeType = SynchronizeTypes.XmlFile;
                                }
                            }
                        }
                        else
                        {
                            SynchronizeType = SynchronizeTypes.XmlFile;
                        }
                        break;
                    case FileTypes.XmlProfiler:
                    case FileTypes.XmlProfile:
                        if (stream == null)
                        {
                            result = ImportFileXml(filename, true);
                        }

                        if (result == 0)
                        {
                            SynchronizeType = SynchronizeTypes.XmlFile;
                        }
                        break;
                    case FileTypes.Csv:
                        if (stream == null)
                        {
                            // CSV is accepted only while stations are shown. For every other data
                            // type it is reported as -19.
                            if (ConfigSession.DataType == DataTypes.Station)
                            {
                                result = ImportFileCsv(filename);
                            }
                            else
                            {
                                result = -19; // Unbekanntes Dateiformat
                            }
                        }

                        if (result == 0)
                        {
                            SynchronizeType = SynchronizeTypes.CsvFile;
                        }
                        break;
                    default:
                        result = -19; // Unbekanntes Dateiformat
                        break;
                }
            }

            // ImportFileXml returns 2 when a recognised file could not be loaded directly. That
            // also takes the failure branch here, while ErrorMessage shows no alert for 2.
            if (result == 0)
            {
                InitSelection();

                Filename = filename;
            }
            else
            {
                // Switching to None empties the lists through the mode setter, so a failed load
                // leaves nothing half filled.
                SynchronizeMode = SynchronizeModes.None;

                SynchronizeType = SynchronizeTypes.None;
            }

            // Raised for both outcomes, because the lists change either way.
            RaisePropertyChanged(() => FilteredItems);
            RaisePropertyChanged(() => SelectedItem);

            return result;
        }

        /// <summary>
        /// Unpacks the archive, or the stream when one is given, into the configured temp
        /// directory. Every XML, Profiler XML and profile XML file found there is loaded with
        /// direct false, so no single file switches the data type, and individual load failures are
        /// ignored.
        /// </summary>
        private int ImportFileZip(string filename, Stream stream)
        {
            int result = 2;

            if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileName(filename)) // check Filename
            {
                return -16; // Falscher Dateiname
            }

            // A stream does not need an openable file, so the open check applies only when reading
            // by path.
            if (stream == null && !Melvato.Core.Common.Helpers.File.FileHelper.CheckFileOpen(filename))  // check Fileopen
            {
                return -11; // Fehler beim Öffnen der Datei
            }

            string tmpdir = Config.TempDirectory; // Tempdir -> extract Zip

            try
            {
                if (stream != null)
                {
                    // ExtractZipFile reads from the stream and ExtractZipFileToDirectory reads
                    // from the path. A false from either returns -18, which ErrorMessage shows as
                    // MsgFileErrorUnzipFile.
                    if (!Mvx.IoCProvider.Resolve<IFileFunctions>().ExtractZipFile(stream, tmpdir))
                    {
                        return -18; // Fehler beim Entpacken
                    }
                }
                else
                {
                    if (!Mvx.IoCProvider.Resolve<IFileFunctions>().ExtractZipFileToDirectory(filename, tmpdir))
                    {
                        return -18; // Fehler beim Entpacken
                    }
                }

                // The lists are emptied only after extraction succeeded, so an archive that cannot
                // be unpacked leaves the earlier content in place.
                Clear();

                foreach (string file in Melvato.Core.Common.Helpers.File.FileHelper.GetFilesIn(tmpdir))
                {
                    FileTypes filetype = FileTypesHelper.FileType(file);

                    if (filetype == FileTypes.Xml || filetype == FileTypes.XmlProfiler ||
                        filetype == FileTypes.XmlProfile)
                    {
                        ImportFileXml(file, false);
                    }
                }

                result = 0;
            }
            finally
            {
                // The temp directory is removed on every exit, including the -18 returns and
                // exceptions, because all of them leave through this finally block.
                SynchronizeHelper.DeleteTempDirectory(tmpdir);
            }

            return result;
        }

        /// <summary>
        /// Finds the target list for an XML file by its name prefix and loads the file there. With
        /// direct true, the file must be openable, all lists are cleared first, and the first
        /// successful load must pass SynchronizeHelper.CheckDataType before the list model's data
        /// type changes. With direct false, every matching loader runs, and the callers ignore the
        /// result.
        /// </summary>
        private int ImportFileXml(string filename, bool direct)
        {
            // The value -22 survives only when no prefix matched; the fallback below uses that to
            // know it must try every loader.
            int result = -22; // Dateiinhalt fehlerhaft

            if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileName(filename)) // check Filename
            {
                return -16; // Falscher Dateiname
            }

            if (direct)
            {
                if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileOpen(filename)) // check Fileopen
                {
                    return -11; // Fehler beim Öffnen der Datei
                }
            }

            if (direct)
            {
                Clear();
            }

            string filenameWithoutPath = Path.GetFileName(filename);

            // The M_ prefix is shared. The TQ measurement loader runs first; when it does not
            // return here, the Profiler measurement branch further down loads the same file.
            if (filenameWithoutPath.StartsWith("M_"))
            {
                result = TQMeasurementsList.LoadMeasurementInfo(filename, true);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQMeasurement))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQMeasurement;
                    return result;
                }

                // Reached when not direct, or when the load failed. The value 2 marks the file as
                // recognised, so the prefix-free fallback is skipped.
                result = 2;
            }

            if (filenameWithoutPath.StartsWith("CS_"))
            {
                result = TQCalibrationSetupsList.LoadCalibrationSetupInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQCalibrationSetup))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQCalibrationSetup;
                    return result;
                }

                result = 2;
            }

            if (filenameWithoutPath.StartsWith("SC_"))
            {
                result = TQSensorCalibrationsList.LoadSensorCalibrationInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQSensorCalibration))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQSensorCalibration;
                    return result;
                }

                result = 2;
            }

            if (filenameWithoutPath.StartsWith("SE_"))
            {
                result = TQSensorsList.LoadSensor(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQSensor))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQSensor;
                    return result;
                }

                result = 2;
            }

            if (filenameWithoutPath.StartsWith("M_"))
            {
                result = ProfilerMeasurementsList.LoadMeasurementInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.ProfilerMeasurement))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.ProfilerMeasurement;
                    return result;
                }

                result = 2;
            }

            if (filenameWithoutPath.StartsWith("P_"))
            {
                result = ProfilerProfilesList.LoadProfileInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.ProfilerProfile))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.ProfilerProfile;
                    return result;
                }

                result = 2;
            }

            if (filenameWithoutPath.StartsWith("ST_"))
            {
                result = StationsList.LoadStation(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.Station))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.Station;
                    return result;
                }

                result = 2;
            }

            // No prefix matched, so every loader is tried in turn. With direct true, the first one
            // that succeeds and passes the data type check wins. With direct false, all seven run
            // and the station loader's result is returned.
            if (result == -22) // Dateiinhalt fehlerhaft, kein Test auf richtigen Inhalt
            {
                result = TQMeasurementsList.LoadMeasurementInfo(filename, true);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQMeasurement))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQMeasurement;
                    return result;
                }

                result = TQCalibrationSetupsList.LoadCalibrationSetupInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQCalibrationSetup))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQCalibrationSetup;
                    return result;
                }

                result = TQSensorCalibrationsList.LoadSensorCalibrationInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQSensorCalibration))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQSensorCalibration;
                    return result;
                }

                result = TQSensorsList.LoadSensor(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.TQSensor))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.TQSensor;
                    return result;
                }

                result = ProfilerMeasurementsList.LoadMeasurementInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.ProfilerMeasurement))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.ProfilerMeasurement;
                    return result;
                }

                result = ProfilerProfilesList.LoadProfileInfo(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.ProfilerProfile))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.ProfilerProfile;
                    return result;
                }

                result = StationsList.LoadStation(filename);

                if (direct && result == 0)
                {
                    if (!SynchronizeHelper.CheckDataType(DataTypes.Station))
                    {
                        return -19; // Unbekanntes Dateiformat
                    }

                    DatabaseListModel.Instance.DataType = DataTypes.Station;
                    return result;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Importiert Stations aus einem CSV
        /// Nur in LngMng DataType Station
        /// </summary>
        private int ImportFileCsv(string filename)
        {
            if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileName(filename)) // check Filename
            {
                return -16; // Falscher Dateiname
            }

            if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileOpen(filename)) // check Fileopen
            {
                return -11; // Fehler beim Öffnen der Datei
            }

            // Only the name and openability are checked. The lists are then emptied and success is
            // returned, and ImportFile records the CsvFile type.
            Clear();

            return 0;
        }

        /// <summary>
        /// Loads the archive through ImportFile and, on success, marks the source as a station
        /// folder for later imports and deletes. Setting Import again changes nothing, because
        /// ImportFile already switched to Import, so the loaded lists survive.
        /// </summary>
        private int ImportZipStationFolder(string filename)
        {
            int result = ImportFile(filename, null);

            if (result == 0)
            {
                DatabaseListModel.Instance.DataType = DataTypes.Station;
                SynchronizeType = SynchronizeTypes.ZipStationFolder;
                SynchronizeMode = SynchronizeModes.Import;
            }

            return result;
        }

        public int ImportFolder(string path)
        {
            int result = 0;

            if (string.IsNullOrEmpty(path))
            {
                result = -16; // Schreibfehler
            }

            if (result == 0)
            {
                // Switched before the folder is read, as the mode change clears the lists,
                // Filename and SynchronizeType.
                SynchronizeMode = SynchronizeModes.Import;

                // Cleared explicitly, because the mode switch above clears only when the mode
                // actually changes.
                Clear();

                // Only XML, Profiler XML and profile XML files are read, each without direct mode.
                // Their results are ignored, so a folder without readable files still succeeds,
                // with empty lists.
                foreach (string file in Melvato.Core.Common.Helpers.File.FileHelper.GetFilesIn(path))
                {
                    switch (FileTypesHelper.FileType(file))
                    {
                        case FileTypes.Xml:
                        case FileTypes.XmlProfiler:
                        case FileTypes.XmlProfile:
                            ImportFileXml(file, false);
                            break;
                        default:
                            break;
                    }
                }

                SynchronizeType = SynchronizeTypes.Folder;
            }

            if (result == 0)
            {
                InitSelection();

                // The folder path itself becomes Filename, which ImportObjects later passes to
                // SynchronizeHelper as the source.
                Filename = path;
            }
            else
            {
                SynchronizeMode = SynchronizeModes.None;

                SynchronizeType = SynchronizeTypes.None;
            }

            RaisePropertyChanged(() => FilteredItems);
            RaisePropertyChanged(() => SelectedItem);

            return result;
        }

        /// <summary>
        /// Collects the files of the Stations, Measurements, CalibrationSetups and Sensors
        /// subfolders below path, in that order, and loads them without direct mode. Only the TQ
        /// session is handled. Any other session returns -1120 at once, skipping the status reset
        /// and notifications at the end; ErrorMessage shows MsgFileErrorUnknown for that code.
        /// </summary>
        private int ImportDatabase(string path)
        {
            int result = 0;

            if (string.IsNullOrEmpty(path))
            {
                result = -16; 
            }

            if (result == 0)
            {
                // Cleared before any file is read, so a database folder without files still leaves
                // the lists empty.
                Clear();

                List<string> files = new List<string>();

                if (Config.ProgramSession == ProgramSession.TQ)
                {
                    // Stations
                    string folder = System.IO.Path.Combine(path, "Stations");
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(folder))
                    {
                        ImportTQDataBaseHelpers.AddFilesFromFolder(files, folder);
                    }

                    // Measurements
                    folder = System.IO.Path.Combine(path, "Measurements");
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(folder))
                    {
                        ImportTQDataBaseHelpers.AddFilesFromFolder(files, folder);
                    }

                    // CalibrationSetups
                    folder = System.IO.Path.Combine(path, "CalibrationSetups");
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(folder))
                    {
                        ImportTQDataBaseHelpers.AddFilesFromFolder(files, folder);
                    }

                    // Sensors
                    folder = System.IO.Path.Combine(path, "Sensors");
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(folder))
                    {
                        ImportTQDataBaseHelpers.AddFilesFromFolder(files, folder);
                    }
                }
                else
                {
                    return -1120;
                }

                // The mode is switched only when there is something to load. An empty set returns
                // -1050, which ErrorMessage reports as no data selected, and keeps the previous
                // mode.
                if (files.Count > 0)
                {
                    // Switched before the files are read, as the mode change clears the lists,
                    // Filename and SynchronizeType.
                    SynchronizeMode = SynchronizeModes.Import;

                    foreach (string file in files)
                    {
                        FileTypes filetype = FileTypesHelper.FileType(file);
                        if (filetype == FileTypes.Xml || filetype == FileTypes.XmlProfiler ||
                            filetype == FileTypes.XmlProfile)
                        {
                            ImportFileXml(file, false);
                        }
                    }

                    SynchronizeType = SynchronizeTypes.Folder;
                }
                else
                {
                    result = -1050;
                }
            }

            if (result == 0)
            {
                InitSelection();

                Filename = path;
            }
            else
            {
                // Only the type is reset on failure. SynchronizeMode stays, unlike in ImportFile
                // and ImportFolder.
                SynchronizeType = SynchronizeTypes.None;
            }

            RaisePropertyChanged(() => FilteredItems);
            RaisePropertyChanged(() => SelectedItem);

            return result;
        }

        // Exportieren
        private int OpenExportZip(string filename, bool create)
        {
            // Opens a zip as the export target. With create true an existing file is deleted, so
            // the export writes a fresh archive. With create false the archive's current content
            // is loaded into the lists. A file that does not exist yet is accepted in both cases.
            int result = 0;

            if (string.IsNullOrEmpty(filename))
            {
                result = -16; // Schreibfehler
            }

            if (result == 0 && FileTypesHelper.FileType(filename) != FileTypes.Zip)
            {
                result = -19; // Unbekanntes Dateiformat
            }

            // The mode is switched before the target is read: a real mode change clears the
            // lists, Filename and SynchronizeType, which must not wipe what is set below.
            if (result == 0)
            {
                SynchronizeMode = SynchronizeModes.Export;
            }

            if (result == 0 && Melvato.Core.Common.Helpers.File.FileHelper.FileExists(filename))
            {
                if (create)
                {
                    // The delete result becomes the status, so any nonzero value from DeleteFile
                    // takes the failure branch below.
                    result = Melvato.Core.Common.Helpers.File.FileHelper.DeleteFile(filename);
                }
                else
                {
                    // ImportFileZip changes neither the mode nor the type, so reading the archive
                    // keeps the Export mode set above.
                    result = ImportFileZip(filename, null);
                }
            }

            if (result == 0)
            {
                InitSelection();

                Filename = filename;

                // The export directory is stored only on success. ZipFile is set last, after every
                // step that could reset the type.
                Config.ExportDirectory = Path.GetDirectoryName(filename);

                SynchronizeType = SynchronizeTypes.ZipFile;
            }
            else
            {
                SynchronizeMode = SynchronizeModes.None;

                SynchronizeType = SynchronizeTypes.None;
            }

            return result;
        }

        private int OpenExportFolder(string path)
        {
            int result = 0;

            if (string.IsNullOrEmpty(path))
            {
                result = -16; // Schreibfehler
            }

            if (result == 0)
            {
                // Switched before the folder is read, as the mode change clears the lists,
                // Filename and SynchronizeType.
                SynchronizeMode = SynchronizeModes.Export;

                Clear();

                // Existing XML files in the target folder are loaded so the lists show what is
                // already there; nothing is written here.
                foreach (string file in Melvato.Core.Common.Helpers.File.FileHelper.GetFilesIn(path))
                {
                    switch (FileTypesHelper.FileType(file))
                    {
                        case FileTypes.Xml:
                        case FileTypes.XmlProfiler:
                        case FileTypes.XmlProfile:
                            ImportFileXml(file, false);
                            break;
                        default:
                            break;
                    }
                }
            }

            if (result == 0)
            {
                InitSelection();

                Filename = path;

                Config.ExportDirectory = path;

                SynchronizeType = SynchronizeTypes.Folder;
            }
            else
            {
                SynchronizeMode = SynchronizeModes.None;

                SynchronizeType = SynchronizeTypes.None;
            }

            return result;
        }

        private async Task<int> OpenExportZipStationFolder(string filename)
        {
            // With create true, an existing archive of that name is deleted, so each station
            // export starts with a new file.
            int result = OpenExportZip(filename, true);

            if (result == 0)
            {
                DatabaseListModel.Instance.DataType = DataTypes.Station;
                // The mode is already Export after OpenExportZip, so this assignment clears
                // nothing. ExportObjects reopens the archive only for ZipFile, so with the
                // ZipStationFolder type the lists stay as they are after the export.
                SynchronizeType = SynchronizeTypes.ZipStationFolder;
                SynchronizeMode = SynchronizeModes.Export;

                await Export();

                // If the list model has no selection after the export, its single selected item is
                // added back and both of its selection properties are refreshed.
                if (DatabaseListModel.Instance.SelectedItems.Count < 1)
                {
                    DatabaseListModel.Instance.CheckSelectedItem(DatabaseListModel.Instance.SelectedItem);
                    await DatabaseListModel.Instance.RaisePropertyChanged(() => DatabaseListModel.Instance.SelectedItem);
                    await DatabaseListModel.Instance.RaisePropertyChanged(() => DatabaseListModel.Instance.SelectedItems);
                }
            }

            return result;
        }

        // Import Objects
        private async Task<int> ImportObjects(SynchronizeTypes synchronizetype, IMvxNavigationService navigationservice)
        {
            // An empty selection returns -1050 before anything is passed on.
            if (SelectedItems.Count == 0)
            {
                return -1050;
            }

            // On UWP a zip source is imported with the XmlFile type instead.
            if (Config.ProgramPlatform == ProgramPlatform.UWP && synchronizetype == SynchronizeTypes.ZipFile)
            {
                synchronizetype = SynchronizeTypes.XmlFile;
            }

            DataTypes datatype = ConfigSession.DataType;

            // SynchronizeHelper first turns the selected items into import entries for the data
            // type and source type. It then imports them from _filename, using the current mode
            // and the navigation service.
            return await SynchronizeHelper.ImportObjects(
                            SynchronizeHelper.ImportFilesFromItems(
                                SelectedItems, datatype, synchronizetype), _filename, datatype, synchronizetype, SynchronizeMode, navigationservice);
        }

        // Export Objects
        private async Task<int> ExportObjects(SynchronizeTypes synchronizetype)
        {
            // The items to export come from DatabaseListModel's selection, not from SelectedItems.
            // An empty selection there returns -1050.
            int result = -1050;

            if (DatabaseListModel.Instance.SelectedItems.Count == 0)
            {
                return result;
            }

            DataTypes datatype = ConfigSession.DataType;

            ObservableCollection<SynchronizeItemObject> itemslist = SynchronizeHelper.ExportItemsFromItems(DatabaseListModel.Instance.SelectedItems, datatype, synchronizetype);

            // For zip targets, the names already in the archive are passed along with the items.
            List<string> ziplist = FilesInZip(datatype, synchronizetype);

            result = await SynchronizeHelper.ExportObjects(itemslist, ziplist, _filename, datatype, synchronizetype, SynchronizeMode);

            // Nachdem Export die Datei neu öffnen
            if (result == 0 && synchronizetype == SynchronizeTypes.ZipFile)
            {
                // Reopening reads the archive into the lists again, so they show the new content.
                // The result of this call is discarded.
                OpenExportZip(_filename, false);
            }

            return result;
        }

        // ZipListe für Export und Löschen
        private List<string> FilesInZip(DataTypes datatype, SynchronizeTypes synchronizetype)
        {
            // Alle Eintraege aus der ZIP Datei
            List<string> ziplist = new List<string>();

            // Only the zip-based types need names; for folders and single files an empty list is
            // returned. Names come from the unfiltered collections, so entries hidden by FilterAll
            // are included.
            if (synchronizetype == SynchronizeTypes.ZipFile || synchronizetype == SynchronizeTypes.ZipStationFolder)
            {
                switch (datatype)
                {
                    case DataTypes.TQMeasurement:
                        foreach (DatabaseBaseObject item in TQMeasurementsList.MeasurementInfos)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                    case DataTypes.TQCalibrationSetup:
                        foreach (DatabaseBaseObject item in TQCalibrationSetupsList.CalibrationSetupInfos)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                    case DataTypes.TQSensorCalibration:
                        foreach (DatabaseBaseObject item in TQSensorCalibrationsList.SensorCalibrationInfos)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                    case DataTypes.TQSensor:
                        foreach (DatabaseBaseObject item in TQSensorsList.Sensors)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                    case DataTypes.ProfilerMeasurement:
                        foreach (ProfilerMeasurementInfoObject item in ProfilerMeasurementsList.MeasurementInfos)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                    case DataTypes.ProfilerProfile:
                        foreach (DatabaseBaseObject item in ProfilerProfilesList.ProfileInfos)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                    case DataTypes.Station:
                        foreach (DatabaseStationObject item in StationsList.Stations)
                        {
                            ziplist.Add(item.FileName);
                        }
                        break;
                }
            }

            return ziplist;
        }

        // Delete Objects
        private async Task<int> DeleteItemsZip(ObservableCollection<DatabaseBaseObject> items, string filename, DataTypes datatype)
        {
            List<string> list = new List<string>();

            // Items of another data type in the selection are skipped. Only the file names of the
            // requested type go to SynchronizeHelper, which removes them from the archive at
            // filename.
            foreach (DatabaseBaseObject item in items)
            {
                if (item.DataType == datatype
                   )
                {
                    list.Add(item.FileName);
                }
            }

            return await SynchronizeHelper.DeleteObjectsFromZip(list, filename, datatype);
        }

        private async Task<int> DeleteItemsFolder(ObservableCollection<DatabaseBaseObject> items, string foldername, DataTypes datatype)
        {
            List<string> list = new List<string>();

            // Same filtering as for zips. SynchronizeHelper receives only the file names of the
            // requested type and removes them from the folder.
            foreach (DatabaseBaseObject item in items)
            {
                if (item.DataType == datatype)
                {
                    list.Add(item.FileName);
                }
            }

            return await SynchronizeHelper.DeleteObjectsFromFolder(list, foldername, datatype);
        }

        /// <summary>
        /// Maps status codes to localized alerts. The codes 0, 2 and the cancel constant show
        /// nothing. -16 is the only message that includes the file name. Any code not listed, such
        /// as -1120, shows MsgFileErrorUnknown.
        /// </summary>
        private void ErrorMessage(int result, string filename)
        {
            switch (result)
            {
                case -11:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -15:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorDelete"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -13:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -19:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknownType"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -18:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnzipFile"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -17:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorEmpty"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -16:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgFileErrorInvalidFileNameWithName"), Path.GetFileName(filename)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -22:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorContent"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -1050:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("AssistantTitleFinishNoDataImportFilesSelected"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case 0:
                    break;
                case 2:
                    break;
                case Base.Helpers.Error.ErrorConstants.ERR_CANCEL:
                    break;
                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknown"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }
        }

        /// <summary>
        /// Raises the list, single selection and multi-selection properties on this object and on
        /// DatabaseListModel, so views bound to either refresh after an import or export.
        /// </summary>
        public void UpdateItems()
        {
            RaisePropertyChanged(() => FilteredItems);
            RaisePropertyChanged(() => SelectedItem);
            RaisePropertyChanged(() => SelectedItems);

            DatabaseListModel.Instance.RaisePropertyChanged(() => DatabaseListModel.Instance.FilteredItems);
            DatabaseListModel.Instance.RaisePropertyChanged(() => DatabaseListModel.Instance.SelectedItem);
            DatabaseListModel.Instance.RaisePropertyChanged(() => DatabaseListModel.Instance.SelectedItems);
        }

        /// <summary>
        /// Refreshes only the lists used by the current session; the stations list belongs to both
        /// sessions. Any other session does nothing.
        /// </summary>
        public void UpdateLists()
        {
            if (Config.ProgramSession == ProgramSession.Profiler)
            {
                ProfilerMeasurementsList.UpdateLists();
                ProfilerProfilesList.UpdateLists();
                StationsList.UpdateLists();
            }
            else if (Config.ProgramSession == ProgramSession.TQ)
            {
                TQMeasurementsList.UpdateLists();
                TQCalibrationSetupsList.UpdateLists();
                TQSensorCalibrationsList.UpdateLists();
                StationsList.UpdateLists();
                TQSensorsList.UpdateLists();
            }
        }

        /// <summary>
        /// Ignores any argument that is not a DataTypes value, and any program mode other than
        /// Data. Otherwise only the list of the given data type refreshes its properties.
        /// </summary>
        public void UpdateFilter(object args)
        {
            if (args is DataTypes datatype)
            {
                if (Config.ProgramMode == ProgramMode.Data)
                {
                    switch (datatype)
                    {
                        case DataTypes.ProfilerMeasurement:
                            ProfilerMeasurementsList.UpdateProperties();
                            break;
                        case DataTypes.ProfilerProfile:
                            ProfilerProfilesList.UpdateProperties();
                            break;
                        case DataTypes.TQMeasurement:
                            TQMeasurementsList.UpdateProperties();
                            break;
                        case DataTypes.TQCalibrationSetup:
                            TQCalibrationSetupsList.UpdateProperties();
                            break;
                        case DataTypes.TQSensorCalibration:
                            TQSensorCalibrationsList.UpdateProperties();
                            break;
                        case DataTypes.TQSensor:
                            TQSensorsList.UpdateProperties();
                            break;
                        case DataTypes.Station:
                            StationsList.UpdateProperties();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
