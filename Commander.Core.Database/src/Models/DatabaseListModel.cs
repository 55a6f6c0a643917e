/*
 * Keeps the database lists of the TQ and profiler variants plus the shared stations list, and
 * routes view commands to the list that matches the current data type. The chosen data type and
 * display types are stored in the shared ConfigSession. Changing DataType first runs
 * CheckModified, so unsaved edits in the active session's lists can block the switch. Commands
 * such as Save, Delete and the picture, zoom and calculation helpers act on a list's copied
 * (edited) object and then go through DoUpdate, which restores the selection and raises change
 * notifications. Mediator messages registered in the constructor trigger recalculation, view
 * updates and filter refreshes.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.Database.Lists;
using Commander.Core.Database.Helper.Profiler.Lists;
using Commander.Core.Database.Helper.TQ.CalibrationSetup;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Commander.Core.Database.Models
{
    /// <summary>
    /// Reached only through the Instance singleton because the constructor is private. It derives
    /// from MvxNotifyPropertyChanged, so every RaisePropertyChanged call here notifies bound views
    /// about the named property. Many properties do not store their own state: they read and write
    /// ConfigSession or forward to the list that matches DataType. Because of that, a setter often
    /// raises changes for several dependent properties at once.
    /// </summary>
    public class DatabaseListModel : MvxNotifyPropertyChanged
    {
        #region members

        /// <summary>
        /// Multi-selection used by DeleteItems and the synchronize mode; kept separate from the
        /// single SelectedItem of each list. FilterSelectedItems prunes it whenever the filter
        /// changes, and UpdateDataType adds the current selection to it in synchronize mode.
        /// </summary>
        private ObservableCollection<DatabaseBaseObject> _selecteditems = new ObservableCollection<DatabaseBaseObject>();

        /// <summary>
        /// Display types offered for conductivity measurements. It is built by InitLists, which
        /// runs only in the TQ branch of Init, so it stays null until a TQ session has been
        /// initialised.
        /// </summary>
        private Dictionary<TQMeasurementDisplayTypes, string> _measurementdisplaytypesconductivitylist;

        /// <summary>
        /// Display types offered for fluorescence measurements. Like the conductivity dictionary,
        /// it is filled only by InitLists during a TQ session Init.
        /// </summary>
        private Dictionary<TQMeasurementDisplayTypes, string> _measurementdisplaytypesfluorescencelist;

        /// <summary>
        /// Cached reference to the language singleton; used for every dialog text and button
        /// caption in this class.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Persistent program configuration. Its ProgramSession and ProgramMode choose which lists
        /// and branches are used, and its MelvatoDataInfos flag is switched by Init, Closing and
        /// DataInitLists.
        /// </summary>
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// Session settings that hold the current DataType and the TQ display and edit types. The
        /// properties below read and write these values directly instead of keeping copies.
        /// </summary>
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;

        /// <summary>
        /// Index of the detail page shown for the current record. DataType resets it to 0 on every
        /// successful switch.
        /// </summary>
        private int _pageindex;

        /// <summary>
        /// Remembers a cancel returned by CheckModified during a call that did not reset it. The
        /// next CheckModified call with resetcancelled false then returns the cancel code at once,
        /// without asking the lists again.
        /// </summary>
        private bool _cancelled;

        #endregion

        #region list instance

        /// <summary>
        /// Runs once, on first access to Instance. Init is called before the mediator handlers are
        /// registered, so no UpdateCalculations, UpdateViews or UpdateFilter message can reach a
        /// half-built model from here.
        /// </summary>
        private DatabaseListModel()
        {
            // On this first call StationsList is still null, so Init only creates the stations
            // list and returns. The session-specific lists are created by a later Init call.
            Init();

            // Registers the message handlers that let other modules trigger a recalculation, a
            // view refresh or a filter refresh without a reference to this class.
            Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_CALCULATIONS, UpdateCalculations);
            Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_VIEWS, UpdateViews);
            Mediator.Register(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, UpdateFilter);
        }

        /// <summary>
        /// Backing field for the lazily created singleton.
        /// </summary>
        private static DatabaseListModel instance;

        /// <summary>
        /// Singleton.
        /// </summary>
        public static DatabaseListModel Instance
        {
            get
            {
                // Created on first access with a plain null check and no lock, so the first access
                // decides when Init and the mediator registration run.
                if (instance == null)
                {
                    instance = new DatabaseListModel();
                }

                return instance;
            }
        }

        #endregion

        #region list properties

        /// <summary>
        /// Each list property below is assigned only inside Init and stays null until the matching
        /// program session, or the other program's flag, has caused it to be created. Members that
        /// use them without a null check therefore rely on the right session being active.
        /// </summary>
        public TQMeasurementsListObject TQMeasurementsList { get; private set; }

        public TQCalibrationSetupsListObject TQCalibrationSetupsList { get; private set; }

        public TQSensorCalibrationsListObject TQSensorCalibrationsList { get; private set; }

        public TQSensorsListObject TQSensorsList { get; private set; }

        public ProfilerMeasurementsListObject ProfilerMeasurementsList { get; private set; }

        public ProfilerProfilesListObject ProfilerProfilesList { get; private set; }

        public DatabaseStationsListObject StationsList { get; private set; }

        /// <summary>
        /// The setter replaces the whole collection and raises a change. The helper methods in this
        /// class change the existing collection in place and raise SelectedItems themselves, so
        /// views see both kinds of change.
        /// </summary>
        public ObservableCollection<DatabaseBaseObject> SelectedItems
        {
            get
            {
                return _selecteditems;
            }
            set
            {
                _selecteditems = value;
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        /// <summary>
        /// Gibt die Liste des anzuzeigenden Datentyps zurück.
        /// </summary>
        public object FilteredItems
        {
            // Returns object because each list exposes its filtered items with a different type. A
            // view binds to this one property and gets whatever collection the current DataType
            // selects.
            get
            {
                switch (DataType)
                {
                    case DataTypes.TQMeasurement:
                        return TQMeasurementsList.FilteredMeasurementInfos;
                    case DataTypes.TQCalibrationSetup:
                        return TQCalibrationSetupsList.FilteredCalibrationSetupInfos;
                    case DataTypes.TQSensorCalibration:
                        return TQSensorCalibrationsList.FilteredSensorCalibrationInfos;
                    case DataTypes.TQSensor:
                        return TQSensorsList.FilteredSensors;
                    case DataTypes.ProfilerMeasurement:
                        return ProfilerMeasurementsList.FilteredMeasurementInfos;
                    case DataTypes.ProfilerProfile:
                        return ProfilerProfilesList.FilteredProfileInfos;
                    case DataTypes.Station:
                        return StationsList.FilteredStations;
                }

                // Reached for any DataType value not handled above, so such a view gets null
                // instead of a list.
                return null;
            }
        }

        /// <summary>
        /// Gibt den gewählten Wert des anzuzeigenden Datentyps zurück oder setzt ihn.
        /// </summary>
        public DatabaseBaseObject SelectedItem
        {
            get
            {
                // Reads the selection from the list that matches DataType, so the same binding
                // shows different records after a data type switch.
                switch (DataType)
                {
                    case DataTypes.TQMeasurement:
                        return TQMeasurementsList.SelectedMeasurementInfo;
                    case DataTypes.TQCalibrationSetup:
                        return TQCalibrationSetupsList.SelectedCalibrationSetupInfo;
                    case DataTypes.TQSensorCalibration:
                        return TQSensorCalibrationsList.SelectedSensorCalibrationInfo;
                    case DataTypes.TQSensor:
                        return TQSensorsList.SelectedSensor;
                    case DataTypes.ProfilerMeasurement:
                        return ProfilerMeasurementsList.SelectedMeasurementInfo;
                    case DataTypes.ProfilerProfile:
                        return ProfilerProfilesList.SelectedProfileInfo;
                    case DataTypes.Station:
                        return StationsList.SelectedStation;
                }

                return null;
            }
            set
            {
                // Each branch casts the value with as and assigns it only if the cast succeeds. A
                // null value, or an object of the wrong type for the current DataType, is silently
                // ignored, so this setter can never clear a list's selection.
                switch (DataType)
                {
                    case DataTypes.TQMeasurement:
                        TQMeasurementInfoObject measurementinfo = value as TQMeasurementInfoObject;
                        if (measurementinfo != null)
                        {
                            TQMeasurementsList.SelectedMeasurementInfo = measurementinfo;
                        }
                        break;
                    case DataTypes.TQCalibrationSetup:
                        TQCalibrationSetupInfoObject calibrationinfo = value as TQCalibrationSetupInfoObject;
                        if (calibrationinfo != null)
                        {
                            TQCalibrationSetupsList.SelectedCalibrationSetupInfo = calibrationinfo;
                        }
                        break;
                    case DataTypes.TQSensorCalibration:
                        TQSensorCalibrationInfoObject sensorinfo = value as TQSensorCalibrationInfoObject;
                        if (sensorinfo != null)
                        {
                            TQSensorCalibrationsList.SelectedSensorCalibrationInfo = sensorinfo;
                        }
                        break;
                    case DataTypes.TQSensor:
                        TQSensorObject sensor = value as TQSensorObject;
                        if (sensor != null)
                        {
                            TQSensorsList.SelectedSensor = sensor;
                        }
                        break;
                    case DataTypes.ProfilerMeasurement:
                        ProfilerMeasurementInfoObject minfo = value as ProfilerMeasurementInfoObject;
                        if (minfo != null)
                        {
                            ProfilerMeasurementsList.SelectedMeasurementInfo = minfo;
                        }
                        break;
                    case DataTypes.ProfilerProfile:
                        ProfilerProfileInfoObject pinfo = value as ProfilerProfileInfoObject;
                        if (pinfo != null)
                        {
                            ProfilerProfilesList.SelectedProfileInfo = pinfo;
                        }
                        break;
                    case DataTypes.Station:
                        DatabaseStationObject station = value as DatabaseStationObject;
                        if (station != null)
                        {
                            StationsList.SelectedStation = station;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Setzt den gesuchten Filter in den jeweiligen Listen.
        /// </summary>
        public string FilterAll
        {
            // Write-only: the same filter text is pushed into every list that exists, so switching
            // DataType later shows results already filtered with the same text.
            set
            {
                if (TQMeasurementsList != null)
                {
                    TQMeasurementsList.FilterAll = value;
                }
                if (TQCalibrationSetupsList != null)
                {
                    TQCalibrationSetupsList.FilterAll = value;
                }
                if (TQSensorCalibrationsList != null)
                {
                    TQSensorCalibrationsList.FilterAll = value;
                }
                if (TQSensorsList != null)
                {
                    TQSensorsList.FilterAll = value;
                }
                if (ProfilerMeasurementsList != null)
                {
                    ProfilerMeasurementsList.FilterAll = value;
                }
                if (ProfilerProfilesList != null)
                {
                    ProfilerProfilesList.FilterAll = value;
                }
                // The stations list is always built by the first Init, so it is updated here
                // without a null check.
                StationsList.FilterAll = value;

                // Runs after all lists have applied the filter, so that items in SelectedItems
                // that the new filter hides are dropped before the views refresh.
                FilterSelectedItems();

                // The filtered collection and possibly the selection have changed, so both
                // bindings are refreshed.
                RaisePropertyChanged(() => FilteredItems);
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        #endregion

        #region view binding

        /// <summary>
        /// Gibt den anzuzeigenden Datentyp zurück oder setzt ihn.
        /// </summary>
        public DataTypes DataType
        {
            // The data type is stored in ConfigSession rather than in a field, so every reader of
            // ConfigSession.DataType sees the same value.
            get
            {
                return ConfigSession.DataType;
            }
            set
            {
                // Assigning the current value again does nothing, so no modified check and no
                // notifications happen.
                if (ConfigSession.DataType != value)
                {
                    // Waits synchronously for CheckModified with resetcancelled true, which clears
                    // any earlier remembered cancel. Only a result of 0 (nothing pending, or the
                    // pending edits were resolved) lets the switch go ahead.
                    if (CheckModified(true).Result == 0)
                    {
                        ConfigSession.DataType = value;

                        // A new data type always starts on its first detail page.
                        PageIndex = 0;

                        RaisePropertyChanged(() => DataType);
                        RaisePropertyChanged(() => FilteredItems);
                        RaisePropertyChanged(() => SelectedItem);

                        // Must run after ConfigSession.DataType changes, because it reads
                        // SelectedItem, which is looked up through the new data type.
                        UpdateDataType();

                        // The synchronize view has its own FilteredItems and SelectedItem that
                        // depend on the same session data type, so it is refreshed here as well.
                        SynchronizeObject.Instance.RaisePropertyChanged(() => SynchronizeObject.Instance.FilteredItems);
                        SynchronizeObject.Instance.RaisePropertyChanged(() => SynchronizeObject.Instance.SelectedItem);
                        SynchronizeObject.Instance.UpdateDataType();

                        // When the new data type has no selection, a copied profile or station
                        // that was still being edited is discarded, so the detail view does not
                        // show a record that is unrelated to the empty selection.
                        if (SelectedItem == null)
                        {
                            switch (ConfigSession.DataType)
                            {
                                case DataTypes.ProfilerProfile:
                                    if (ProfilerProfilesList.CopiedProfile != null)
                                    {
                                        ProfilerProfilesList.CopiedProfile = null;
                                    }
                                    break;
                                case DataTypes.Station:
                                    if (StationsList.CopiedStation != null)
                                    {
                                        StationsList.CopiedStation = null;
                                    }
                                    break;
                            }
                        }

                        // Broadcasts that the visible list changed so other colleagues of the
                        // mediator can reload their displays.
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATA_UPDATE_LIST, null);
                    }
                    else
                    {
                        // The switch was refused. Raising DataType anyway makes a bound selector
                        // read the unchanged value from ConfigSession again and revert its
                        // display.
                        RaisePropertyChanged(() => DataType);
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den anzuzeigenden Weg der Detaildatei zurück oder setzt ihn.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return _pageindex;
            }
            set
            {
                // Raises a change only when the value really changes, so setting the same page
                // again does not re-trigger bindings.
                if (_pageindex != value)
                {
                    _pageindex = value;
                    RaisePropertyChanged(() => PageIndex);
                }
            }
        }

        /// <summary>
        /// Gibt den anzuzeigenden TQ-Eichungen Typ zurück oder setzt ihn.
        /// </summary>
        public TQCalibrationDisplayTypes TQCalibrationDisplayType
        {
            get
            {
                return ConfigSession.TQCalibrationDisplayType;
            }
            set
            {
                // Stores the new value in ConfigSession. It also raises
                // SelectedTQCalibrationDisplayType, because that pair is looked up from the same
                // session value.
                if (ConfigSession.TQCalibrationDisplayType != value)
                {
                    ConfigSession.TQCalibrationDisplayType = value;

                    RaisePropertyChanged(() => TQCalibrationDisplayType);
                    RaisePropertyChanged(() => SelectedTQCalibrationDisplayType);
                }
            }
        }

        /// <summary>
        /// Gibt den anzuzeigenden TQ-Messungen Typ zurück oder setzt ihn.
        /// </summary>
        public TQMeasurementDisplayTypes TQMeasurementDisplayType
        {
            get
            {
                return ConfigSession.TQMeasurementDisplayType;
            }
            set
            {
                // A change here affects the two combo selections and the edit type, so all three
                // are notified along with the property itself.
                if (ConfigSession.TQMeasurementDisplayType != value)
                {
                    ConfigSession.TQMeasurementDisplayType = value;

                    RaisePropertyChanged(() => TQMeasurementDisplayType);
                    RaisePropertyChanged(() => SelectedMeasurementDisplayTypeConductivity);
                    RaisePropertyChanged(() => SelectedMeasurementDisplayTypeFluorescence);
                    RaisePropertyChanged(() => TQMeasurementEditType);

                    // With the zoom option enabled, the new display type is zoomed straight away.
                    // Page index 0 is passed, and ZoomRange acts only when this matches the
                    // measurement page constant.
                    if (ConfigSession.ModuleTracerZoomRange)
                    {
                        ZoomRange(DataTypes.TQMeasurement, 0);
                    }
                    // Redraws the measurement plot with the new display type. This runs whether or
                    // not a zoom was applied.
                    UpdatePlotMeasurement();
                }
            }
        }

        /// <summary>
        /// Gibt den zu bearbeitenden TQ-Messungen Typ zurück oder setzt ihn.
        /// </summary>
        public TQMeasurementEditTypes TQMeasurementEditType
        {
            get
            {
                return ConfigSession.TQMeasurementEditType;
            }
            // Unlike the other setters, this one has no equality check, so every assignment raises
            // a change and redraws the copied measurement's plot, passing false.
            set
            {
                ConfigSession.TQMeasurementEditType = value;

                RaisePropertyChanged(() => TQMeasurementEditType);
                // Null-conditional call, so setting the edit type while no measurement is open
                // only updates the stored value.
                TQMeasurementsList.CopiedMeasurement?.UpdatePlot(false);
            }
        }

        /// <summary>
        /// Gibt die Liste der TQ-Eichungen zurück.
        /// </summary>
        public Dictionary<TQCalibrationDisplayTypes, string> TQCalibrationDisplayTypesComboList
        {
            get
            {
                // Returns the shared singleton dictionary itself, so refreshing it through
                // UpdateLists changes what every bound combo box shows.
                return TQCalibrationDisplayTypesList.Instance;
            }
        }

        /// <summary>
        /// Gibt den anzuzeigenden TQ-Eichungen Typ zurück oder setzt ihn.
        /// </summary>
        public KeyValuePair<TQCalibrationDisplayTypes, string> SelectedTQCalibrationDisplayType
        {
            get
            {
                // Finds the combo entry whose key matches the session value, so the combo
                // selection is the same object the combo box holds.
                foreach (KeyValuePair<TQCalibrationDisplayTypes, string> item in TQCalibrationDisplayTypesComboList)
                {
                    if (item.Key == ConfigSession.TQCalibrationDisplayType)
                    {
                        return item;
                    }
                }

                // Fallback when the session value is not in the combo list. A pair is built with
                // the converter's text, so the binding still gets a label instead of failing.
                TQCalibrationDisplayTypeValueConverter valueconverter = new TQCalibrationDisplayTypeValueConverter();
                return new KeyValuePair<TQCalibrationDisplayTypes, string>(ConfigSession.TQCalibrationDisplayType, (string)valueconverter.Convert(ConfigSession.TQCalibrationDisplayType, null, null, null));
            }
            set
            {
                // The calibration plots are recreated for the current data type before the new
                // display type is stored. The setter of TQCalibrationDisplayType then raises the
                // change notifications.
                if (ConfigSession.TQCalibrationDisplayType != value.Key)
                {
                    RecreateCalibrationPlots(ConfigSession.DataType);
                    TQCalibrationDisplayType = value.Key;
                }
            }
        }

        /// <summary>
        /// Gibt die Liste der TQ-Messwerte zurück.
        /// </summary>
        public Dictionary<TQMeasurementDisplayTypes, string> MeasurementDisplayTypesConductivityList
        {
            get
            {
                return _measurementdisplaytypesconductivitylist;
            }
        }

        /// <summary>
        /// Gibt den anzuzeigenden TQ-Messungen Typ zurück oder setzt ihn.
        /// </summary>
        public KeyValuePair<TQMeasurementDisplayTypes, string> SelectedMeasurementDisplayTypeConductivity
        {
            get
            {
                // Searches the conductivity dictionary for the current session display type.
                foreach (KeyValuePair<TQMeasurementDisplayTypes, string> item in MeasurementDisplayTypesConductivityList)
                {
                    if (item.Key == ConfigSession.TQMeasurementDisplayType)
                    {
                        return item;
                    }
                }
                // If the current type belongs only to the fluorescence list, the conductivity
                // combo shows its Conductivity entry instead. That key is always added by
                // InitLists, so the indexer finds it once InitLists has run. Example: with the
                // session type set to MeasurementValues, this combo shows Conductivity.
                return new KeyValuePair<TQMeasurementDisplayTypes, string>(TQMeasurementDisplayTypes.Conductivity, MeasurementDisplayTypesConductivityList[TQMeasurementDisplayTypes.Conductivity]);
            }
            set
            {
                // Selecting the pair already shown does nothing. Any other choice goes through
                // TQMeasurementDisplayType, which triggers the zoom and the plot refresh.
                if (ConfigSession.TQMeasurementDisplayType != value.Key)
                {
                    TQMeasurementDisplayType = value.Key;
                }
            }
        }

        /// <summary>
        /// Gibt die Liste der TQ-Messwerte zurück.
        /// </summary>
        public Dictionary<TQMeasurementDisplayTypes, string> MeasurementDisplayTypesFluorescenceList
        {
            get
            {
                return _measurementdisplaytypesfluorescencelist;
            }
        }

        /// <summary>
        /// Gibt den anzuzeigenden TQ-Messungen Typ zurück oder setzt ihn.
        /// </summary>
        public KeyValuePair<TQMeasurementDisplayTypes, string> SelectedMeasurementDisplayTypeFluorescence
        {
            get
            {
                // Searches the fluorescence dictionary for the current session display type.
                foreach (KeyValuePair<TQMeasurementDisplayTypes, string> item in MeasurementDisplayTypesFluorescenceList)
                {
                    if (item.Key == ConfigSession.TQMeasurementDisplayType)
                    {
                        return item;
                    }
                }
                // If the current type is conductivity-only, the fluorescence combo falls back to
                // its MeasurementValues entry, which InitLists always adds to this dictionary.
                return new KeyValuePair<TQMeasurementDisplayTypes, string>(TQMeasurementDisplayTypes.MeasurementValues, MeasurementDisplayTypesFluorescenceList[TQMeasurementDisplayTypes.MeasurementValues]);
            }
            set
            {
                // Same forwarding as the conductivity selection, so both combo boxes write to the
                // one session value.
                if (ConfigSession.TQMeasurementDisplayType != value.Key)
                {
                    TQMeasurementDisplayType = value.Key;
                }
            }
        }

        #endregion

        #region database access

        /// <summary>
        /// Initialisiert alle Listen.
        /// </summary>
        public void Init()
        {
            // On the first call, made from the constructor, only the stations list is built. The
            // argument says whether the stations folder exists, and the method returns before any
            // session list is touched.
            if (StationsList == null)
            {
                StationsList = new DatabaseStationsListObject(FileHelper.FolderExists(Config.MelvatoDataStationsDirectory));
                return;
            }
            else if (StationsList.Count == 0)
            {
                StationsList = new DatabaseStationsListObject(true);
            }

            // The active program session decides which lists are created with true. Lists of the
            // other program are created with false, and only when that program is flagged active
            // and its lists do not exist yet.
            switch (Config.ProgramSession)
            {
                case ProgramSession.TQ:
                    {
                        // The TQ lists are replaced with new instances on every TQ Init, so
                        // references held to the old lists no longer match the model.
                        TQMeasurementsList = new TQMeasurementsListObject(true);
                        TQCalibrationSetupsList = new TQCalibrationSetupsListObject(true);
                        TQSensorCalibrationsList = new TQSensorCalibrationsListObject(true);
                        TQSensorsList = new TQSensorsListObject(true);

                        // Builds the two display-type dictionaries before DataType is set, because
                        // the property changes raised by the DataType setter may read the combo
                        // selections.
                        InitLists();

                        // Goes through the DataType setter. If the session already has this type,
                        // nothing happens; otherwise CheckModified runs and the full switch
                        // sequence follows.
                        DataType = DataTypes.TQMeasurement;

                        if (ConfigSession.RPCommanderActive)
                        {
                            // Profiler lists are created only once here. A later TQ Init keeps
                            // existing ones.
                            if (ProfilerMeasurementsList == null)
                            {
                                ProfilerMeasurementsList = new ProfilerMeasurementsListObject(false);
                                ProfilerProfilesList = new ProfilerProfilesListObject(false);
                            }
                        }

                        // Clears the flag that Closing sets after saving the cached infos, and
                        // saves the configuration so the cleared state is stored.
                        Config.MelvatoDataInfos = false;
                        Config.Save();
                    }
                    break;

                case ProgramSession.Profiler:
                    {
                        // Profiler session: the profiler lists are rebuilt on every call, while
                        // the TQ sensors list is not created in this branch.
                        ProfilerMeasurementsList = new ProfilerMeasurementsListObject(true);
                        ProfilerProfilesList = new ProfilerProfilesListObject(true);

                        DataType = DataTypes.ProfilerMeasurement;

                        // The TQ measurement, calibration setup and sensor calibration lists are
                        // added only when the TQ program is flagged active and do not exist yet.
                        if (ConfigSession.TQCommanderActive)
                        {
                            if (TQMeasurementsList == null)
                            {
                                TQMeasurementsList = new TQMeasurementsListObject(false);
                                TQCalibrationSetupsList = new TQCalibrationSetupsListObject(false);
                                TQSensorCalibrationsList = new TQSensorCalibrationsListObject(false);
                            }
                        }

                        // Same flag handling as the TQ branch: cleared and saved after the lists
                        // are rebuilt.
                        Config.MelvatoDataInfos = false;
                        Config.Save();
                    }
                    break;
            }
        }

        /// <summary>
        /// Speichert die in den jeweiligen Listen gecachten Informationen.
        /// </summary>
        public void Closing()
        {
            // Only the lists of the active session write their cached infos. The sensors and
            // stations lists are not saved here. Config.MelvatoDataInfos is set to true but the
            // configuration is not saved in this method.
            switch (Config.ProgramSession)
            {
                case ProgramSession.TQ:
                    {
                        TQMeasurementsList.SaveInfos();
                        TQCalibrationSetupsList.SaveInfos();
                        TQSensorCalibrationsList.SaveInfos();
                        Config.MelvatoDataInfos = true;
                    }
                    break;

                case ProgramSession.Profiler:
                    {
                        ProfilerMeasurementsList.SaveInfos();
                        ProfilerProfilesList.SaveInfos();
                        Config.MelvatoDataInfos = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Initialisiert die anzuzeigenden Messwerte je nach Modus.
        /// </summary>
        private void InitLists()
        {
            // Goes through every value of the display-type enum and sorts it into the two
            // dictionaries. Each label comes from the value converter, so the texts match the rest
            // of the UI.
            TQMeasurementDisplayTypeValueConverter converter = new TQMeasurementDisplayTypeValueConverter();
            _measurementdisplaytypesconductivitylist = new Dictionary<TQMeasurementDisplayTypes, string>();
            _measurementdisplaytypesfluorescencelist = new Dictionary<TQMeasurementDisplayTypes, string>();

            foreach (TQMeasurementDisplayTypes type in Enum.GetValues(typeof(TQMeasurementDisplayTypes)))
            {
                switch (type)
                {
                    // Conductivity and Temperature go only into the conductivity list,
                    // MeasurementValues goes only into the fluorescence list, and every other enum
                    // value goes into both.
                    case TQMeasurementDisplayTypes.Conductivity:
                        _measurementdisplaytypesconductivitylist.Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                    case TQMeasurementDisplayTypes.MeasurementValues:
                        _measurementdisplaytypesfluorescencelist.Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                    case TQMeasurementDisplayTypes.Temperature:
                        _measurementdisplaytypesconductivitylist.Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                    // Any enum value not named above lands in both dictionaries, so a new display
                    // type shows up in both combo boxes unless it gets its own case.
                    default:
                        _measurementdisplaytypesconductivitylist.Add(type, (string)converter.Convert(type, null, null, null));
                        _measurementdisplaytypesfluorescencelist.Add(type, (string)converter.Convert(type, null, null, null));
                        break;
                }
            }
        }

        /// <summary>
        /// Löscht alle Listen.
        /// </summary>
        public void Clear()
        {
            // Null-conditional calls, because lists of the inactive program may never have been
            // created. StationsList is not cleared here.
            TQMeasurementsList?.Clear();
            TQCalibrationSetupsList?.Clear();
            TQSensorCalibrationsList?.Clear();
            TQSensorsList?.Clear();
            ProfilerMeasurementsList?.Clear();
            ProfilerProfilesList?.Clear();
        }

        /// <summary>
        /// Prüft, ob Änderungen vorhanden sind.
        /// Return: 0 = OK
        ///         98 = Abbruch
        ///         99 = Datensatz nicht mehr verfügbar
        /// </summary>
        public async Task<int> CheckModified(bool resetcancelled)
        {
            // A caller that starts a fresh check, such as the DataType setter, clears any cancel
            // left over from an earlier call.
            if (resetcancelled)
            {
                _cancelled = false;
            }
            // A cancel remembered from the previous call is returned once and then forgotten, so
            // the user is not asked again within the same operation.
            if (_cancelled)
            {
                _cancelled = false;
                return Base.Helpers.Error.ErrorConstants.ERR_CANCEL;
            }

            int result = 0;

            // Lists are checked one after another, and the first non-zero result stops the chain.
            // In a TQ session the order is measurements, calibration setups, sensor calibrations,
            // stations, then sensors. In a profiler session it is measurements, profiles, then
            // stations.
            switch (Config.ProgramSession)
            {
                case ProgramSession.TQ:
                    {
                        result = await TQMeasurementsList.CheckModifiedAsync();
                        if (result == 0)
                        {
                            result = await TQCalibrationSetupsList.CheckModifiedAsync();
                        }
                        if (result == 0)
                        {
                            result = await TQSensorCalibrationsList.CheckModifiedAsync();
                        }
                        if (result == 0)
                        {
                            result = await StationsList.CheckModifiedAsync();
                        }
                        if (result == 0)
                        {
                            result = await TQSensorsList.CheckModifiedAsync();
                        }
                    }
                    break;

                case ProgramSession.Profiler:
                    {
                        result = await ProfilerMeasurementsList.CheckModifiedAsync();
                        if (result == 0)
                        {
                            result = await ProfilerProfilesList.CheckModifiedAsync();
                        }
                        if (result == 0)
                        {
                            result = await StationsList.CheckModifiedAsync();
                        }
                    }
                    break;
            }

            // A cancel is remembered only when resetcancelled was false. Example: a first call
            // with false returns the cancel code and sets the flag; a second call with false
            // returns the cancel code at once and clears the flag; a third call with false checks
            // the lists again.
            if (result == Base.Helpers.Error.ErrorConstants.ERR_CANCEL)
            {
                if (!resetcancelled)
                {
                    _cancelled = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Methode für Datenbank-Hinzufügungen.
        /// </summary>
        public async Task Add(DataTypes type)
        {
            // Only TQ measurements, profiler profiles and stations support adding here. Other data
            // types do nothing.
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    await TQMeasurementsList.Add();
                    break;
                case DataTypes.ProfilerProfile:
                    await ProfilerProfilesList.Add();
                    break;
                case DataTypes.Station:
                    await StationsList.Add();
                    break;
            }
        }

        /// <summary>
        /// Methode für Datenbank-Kopierungen.
        /// </summary>
        public async Task Copy(DataTypes type)
        {
            // Copying is only wired up for TQ measurements.
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    await TQMeasurementsList.Copy();
                    break;
            }
        }

        /// <summary>
        /// Methode für Datenbank-Speicherungen.
        /// </summary>
        public async Task Save(DataTypes type, DataTypes datatype)
        {
            int result;
            switch (type)
            {
                // For a TQ measurement the second argument chooses what is saved: the measurement
                // itself, or the calibration setup embedded in its measurement setup.
                case DataTypes.TQMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.TQMeasurement:
                            // The copied measurement is passed to DoUpdate so that, on success,
                            // its ID becomes the list's selected ID.
                            result = await TQMeasurementsList.Save(TQMeasurementsList.CopiedMeasurement, true);
                            DoUpdate(type, TQMeasurementsList.CopiedMeasurement, result);
                            break;
                        case DataTypes.TQCalibrationSetup:
                            // An embedded calibration setup whose ID already exists in the
                            // database is not saved. The user only sees a warning, and DoUpdate is
                            // not called.
                            if (TQCalibrationSetupAsyncHelper.CheckIDExists(TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup))
                            {
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgCalibrationSetupExists"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
                            }
                            else
                            {
                                // Saved through the helper synchronously. The measurement setup is
                                // then marked as having a stored calibration setup, and the
                                // measurement is passed to DoUpdate to refresh its list.
                                result = TQCalibrationSetupAsyncHelper.Save(TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup);
                                TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetupExists = true;
                                DoUpdate(type, TQMeasurementsList.CopiedMeasurement, result);
                            }
                            break;
                    }
                    break;

                case DataTypes.TQCalibrationSetup:
                    result = await TQCalibrationSetupsList.Save(TQCalibrationSetupsList.CopiedCalibrationSetup);
                    DoUpdate(type, TQCalibrationSetupsList.CopiedCalibrationSetup, result);
                    break;

                case DataTypes.TQSensorCalibration:
                    result = await TQSensorCalibrationsList.Save(TQSensorCalibrationsList.CopiedSensorCalibration);
                    DoUpdate(type, TQSensorCalibrationsList.CopiedSensorCalibration, result);
                    break;

                case DataTypes.TQSensor:
                    result = await TQSensorsList.Save(TQSensorsList.CopiedSensor);
                    DoUpdate(type, TQSensorsList.CopiedSensor, result);
                    break;

                case DataTypes.ProfilerMeasurement:
                    result = await ProfilerMeasurementsList.Save(ProfilerMeasurementsList.CopiedMeasurement);
                    DoUpdate(type, ProfilerMeasurementsList.CopiedMeasurement, result);
                    break;

                case DataTypes.ProfilerProfile:
                    // Profiles and stations are saved from the copied object, but the selection is
                    // restored from the list's selected object passed to DoUpdate.
                    result = await ProfilerProfilesList.Save(ProfilerProfilesList.CopiedProfile, true);
                    DoUpdate(type, ProfilerProfilesList.SelectedProfile, result);
                    break;

                case DataTypes.Station:
                    // The station list's Save gets both the edited copy and the selected original.
                    result = await StationsList.Save(StationsList.CopiedStation, StationsList.SelectedStation, true);
                    DoUpdate(type, StationsList.SelectedStation, result);
                    break;
            }
        }

        /// <summary>
        /// Methode für Datenbank-Löschungen.
        /// </summary>
        public async Task Delete(DataTypes type)
        {
            int result;

            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Each branch deletes the list's selected object and passes null to DoUpdate,
                    // so on success the list only refreshes and no ID is reselected.
                    result = await TQMeasurementsList.Delete(TQMeasurementsList.SelectedMeasurement);
                    DoUpdate(type, null, result);
                    break;

                case DataTypes.TQCalibrationSetup:
                    result = await TQCalibrationSetupsList.Delete(TQCalibrationSetupsList.SelectedCalibrationSetup);
                    DoUpdate(type, null, result);
                    break;

                case DataTypes.TQSensorCalibration:
                    result = await TQSensorCalibrationsList.Delete(TQSensorCalibrationsList.SelectedSensorCalibration);
                    DoUpdate(type, null, result);
                    break;

                case DataTypes.TQSensor:
                    result = await TQSensorsList.Delete(TQSensorsList.SelectedSensor);
                    DoUpdate(type, null, result);
                    break;

                case DataTypes.ProfilerMeasurement:
                    result = await ProfilerMeasurementsList.Delete(ProfilerMeasurementsList.SelectedMeasurement);
                    DoUpdate(type, null, result);
                    break;

                case DataTypes.ProfilerProfile:
                    result = await ProfilerProfilesList.Delete(ProfilerProfilesList.SelectedProfile);
                    DoUpdate(type, null, result);
                    break;

                case DataTypes.Station:
                    result = await StationsList.Delete(StationsList.SelectedStation);
                    DoUpdate(type, null, result);
                    break;
            }
        }

        /// <summary>
        /// Methode für Datenbank-Items-Löschungen.
        /// </summary>
        public async Task DeleteItems(DataTypes type)
        {
            // Starts at a non-zero value so that a data type matching no case reaches DoUpdate as
            // a failure, and nothing is refreshed.
            int result = 2;

            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Each list receives the whole shared SelectedItems collection and decides
                    // itself which entries it can delete.
                    result = await TQMeasurementsList.DeleteItems(SelectedItems);
                    break;

                case DataTypes.TQCalibrationSetup:
                    result = await TQCalibrationSetupsList.DeleteItems(SelectedItems);
                    break;

                case DataTypes.TQSensorCalibration:
                    result = await TQSensorCalibrationsList.DeleteItems(SelectedItems);
                    break;

                case DataTypes.TQSensor:
                    result = await TQSensorsList.DeleteItems(SelectedItems);
                    break;

                case DataTypes.ProfilerMeasurement:
                    result = await ProfilerMeasurementsList.DeleteItems(SelectedItems);
                    break;

                case DataTypes.ProfilerProfile:
                    result = await ProfilerProfilesList.DeleteItems(SelectedItems);
                    break;

                case DataTypes.Station:
                    result = await StationsList.DeleteItems(SelectedItems);
                    break;
            }

            // A single DoUpdate after the switch, with null data, so a successful bulk delete
            // refreshes the list without selecting anything.
            DoUpdate(type, null, result);
        }

        /// <summary>
        /// Initialisiert die anzuzeigenden Daten der jeweiligen Listen in Abhängigkeit der jeweiligen Programmvariante bei Wechsel.
        /// </summary>
        public void DataInitLists()
        {
            // Cleared for the duration of the reload. The finally block sets it back to true even
            // when the reload is skipped.
            Config.MelvatoDataInfos = false;
            try
            {
                switch (Config.ProgramSession)
                {
                    case ProgramSession.TQ:
                        // Any copied record with unsaved changes stops the reload, so edits in
                        // progress are not overwritten. The notifications in finally still run.
                        if (StationsList.CopiedStation != null && StationsList.CopiedStation.Modified)
                        {
                            return;
                        }
                        if (TQMeasurementsList.CopiedMeasurement != null && TQMeasurementsList.CopiedMeasurement.Modified)
                        {
                            return;
                        }
                        if (TQCalibrationSetupsList.CopiedCalibrationSetup != null && TQCalibrationSetupsList.CopiedCalibrationSetup.Modified)
                        {
                            return;
                        }
                        if (TQSensorCalibrationsList.CopiedSensorCalibration != null && TQSensorCalibrationsList.CopiedSensorCalibration.Modified)
                        {
                            return;
                        }
                        if (TQSensorsList.CopiedSensor != null && TQSensorsList.CopiedSensor.Modified)
                        {
                            return;
                        }
                        // Stations are reloaded before the other lists. Each list is reinitialised
                        // and then refreshed with UpdateProperties(false).
                        StationsList.InitStations(true);
                        StationsList.UpdateProperties(false);
                        TQMeasurementsList.InitMeasurementInfos();
                        TQMeasurementsList.UpdateProperties(false);
                        TQCalibrationSetupsList.InitCalibrationSetupInfos();
                        TQCalibrationSetupsList.UpdateProperties(false);
                        TQSensorCalibrationsList.InitSensorCalibrationInfos();
                        TQSensorCalibrationsList.UpdateProperties(false);
                        TQSensorsList.InitSensors();
                        TQSensorsList.UpdateProperties(false);
                        break;

                    case ProgramSession.Profiler:
                        // Profiler session: the same guard against unsaved stations, measurements
                        // and profiles before reloading.
                        if (StationsList.CopiedStation != null && StationsList.CopiedStation.Modified)
                        {
                            return;
                        }
                        if (ProfilerMeasurementsList.CopiedMeasurement != null && ProfilerMeasurementsList.CopiedMeasurement.Modified)
                        {
                            return;
                        }
                        if (ProfilerProfilesList.CopiedProfile != null && ProfilerProfilesList.CopiedProfile.Modified)
                        {
                            return;
                        }
                        StationsList.InitStations(true);
                        StationsList.UpdateProperties(false);
                        ProfilerMeasurementsList.InitMeasurementInfos();
                        ProfilerMeasurementsList.UpdateProperties(false);
                        ProfilerProfilesList.InitProfileInfos();
                        ProfilerProfilesList.UpdateProperties(false);
                        break;
                }
            }
            finally
            {
                // Runs on every path, including an early return or an exception, so the flag is
                // always restored and the views always re-read the lists.
                Config.MelvatoDataInfos = true;
                RaisePropertyChanged(() => FilteredItems);
                RaisePropertyChanged(() => SelectedItem);
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        /// <summary>
        /// Führt Updates durch, sobald Bearbeitungen an Datensätzen vorgenommen wurden.
        /// </summary>
        public void DoUpdate(DataTypes type, DatabaseBaseObject data, int result)
        {
            // Any non-zero result, such as a cancel or a failed save, leaves the lists and the
            // views unchanged.
            if (result == 0)
            {
                switch (type)
                {
                    case DataTypes.TQMeasurement:
                        // Each branch works the same way: if the object has the matching type its
                        // ID becomes the list's SelectedID, then UpdateProperties refreshes the
                        // list. On deletes data is null, so only the refresh happens.
                        TQMeasurementObject measurement = data as TQMeasurementObject;
                        if (measurement != null)
                        {
                            TQMeasurementsList.SelectedID = measurement.ID;
                        }
                        TQMeasurementsList.UpdateProperties();
                        break;

                    case DataTypes.TQCalibrationSetup:
                        TQCalibrationSetupObject calibrationsetup = data as TQCalibrationSetupObject;
                        if (calibrationsetup != null)
                        {
                            TQCalibrationSetupsList.SelectedID = calibrationsetup.ID;
                        }
                        TQCalibrationSetupsList.UpdateProperties();
                        break;

                    case DataTypes.TQSensorCalibration:
                        TQSensorCalibrationObject sensorcalibration = data as TQSensorCalibrationObject;
                        if (sensorcalibration != null)
                        {
                            TQSensorCalibrationsList.SelectedID = sensorcalibration.ID;
                        }
                        TQSensorCalibrationsList.UpdateProperties();
                        break;

                    case DataTypes.TQSensor:
                        TQSensorObject sensor = data as TQSensorObject;
                        if (sensor != null)
                        {
                            // Sensors are matched by SensorID rather than ID.
                            TQSensorsList.SelectedID = sensor.SensorID;
                        }
                        TQSensorsList.UpdateProperties();
                        break;

                    case DataTypes.ProfilerMeasurement:
                        ProfilerMeasurementObject mmeasurement = data as ProfilerMeasurementObject;
                        if (mmeasurement != null)
                        {
                            ProfilerMeasurementsList.SelectedID = mmeasurement.ID;
                        }
                        ProfilerMeasurementsList.UpdateProperties();
                        break;

                    case DataTypes.ProfilerProfile:
                        ProfilerProfileObject profile = data as ProfilerProfileObject;
                        if (profile != null)
                        {
                            ProfilerProfilesList.SelectedID = profile.ID;
                        }
                        ProfilerProfilesList.UpdateProperties();
                        break;

                    case DataTypes.Station:
                        DatabaseStationObject station = data as DatabaseStationObject;
                        if (station != null)
                        {
                            // Stations are matched by StationID rather than ID.
                            StationsList.SelectedID = station.StationID;
                        }
                        StationsList.UpdateProperties();
                        break;
                }

                // Raised after the list refresh so the views read the updated filtered items and
                // selection.
                RaisePropertyChanged(() => FilteredItems);
                RaisePropertyChanged(() => SelectedItem);
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        /// <summary>
        /// Fügt einen neuen Qelle/Ziel-Abschnitt in Abhängigkeit des gewählten Abschnitts in die ausgewählten Listendaten ein.
        /// </summary>
        public void SectionAdd(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.ProfilerMeasurement:
                    // Acts only when a passage is selected. The new section is added both to the
                    // measurement's passages and to those of its profile, so the two stay in step.
                    if (ProfilerMeasurementsList.CopiedMeasurement.PassagesList.SelectedItem != null)
                    {
                        // The original Loading value is saved and restored instead of being set to
                        // false, so an outer loading state is kept. Calculations are then run once
                        // explicitly with null.
                        bool orgloading = ProfilerMeasurementsList.CopiedMeasurement.Loading;
                        ProfilerMeasurementsList.CopiedMeasurement.Loading = true;
                        ProfilerMeasurementsList.CopiedMeasurement.PassagesList.AddSectionItem(ProfilerMeasurementsList.CopiedMeasurement);
                        ProfilerMeasurementsList.CopiedMeasurement.Profile.PassagesList.AddSectionItem(ProfilerMeasurementsList.CopiedMeasurement);
                        ProfilerMeasurementsList.CopiedMeasurement.Loading = orgloading;
                        ProfilerMeasurementsList.CopiedMeasurement.UpdateCalculations(null);
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    // A profile has no separate parent profile, so only its own passages list gets
                    // the new section.
                    if (ProfilerProfilesList.CopiedProfile.PassagesList.SelectedItem != null)
                    {
                        bool orgloading = ProfilerProfilesList.CopiedProfile.Loading;
                        ProfilerProfilesList.CopiedProfile.Loading = true;
                        ProfilerProfilesList.CopiedProfile.PassagesList.AddSectionItem(ProfilerProfilesList.CopiedProfile);
                        ProfilerProfilesList.CopiedProfile.Loading = orgloading;
                        ProfilerProfilesList.CopiedProfile.UpdateCalculations(null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fügt einen neuen Qelle/Ziel-Abschnitt in Abhängigkeit des gewählten Abschnitts in die ausgewählten Listendaten ein.
        /// </summary>
        public void SectionInsert(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.ProfilerMeasurement:
                    // Same pattern as SectionAdd, but inserting at the selected position. For a
                    // measurement both its passages and its profile's passages are changed.
                    if (ProfilerMeasurementsList.CopiedMeasurement.PassagesList.SelectedItem != null)
                    {
                        bool orgloading = ProfilerMeasurementsList.CopiedMeasurement.Loading;
                        ProfilerMeasurementsList.CopiedMeasurement.Loading = true;
                        ProfilerMeasurementsList.CopiedMeasurement.PassagesList.InsertSectionItem(ProfilerMeasurementsList.CopiedMeasurement);
                        ProfilerMeasurementsList.CopiedMeasurement.Profile.PassagesList.InsertSectionItem(ProfilerMeasurementsList.CopiedMeasurement);
                        ProfilerMeasurementsList.CopiedMeasurement.Loading = orgloading;
                        ProfilerMeasurementsList.CopiedMeasurement.UpdateCalculations(null);
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    if (ProfilerProfilesList.CopiedProfile.PassagesList.SelectedItem != null)
                    {
                        // Loading is set during the insert, restored to its previous value, and
                        // then calculations run once.
                        bool orgloading = ProfilerProfilesList.CopiedProfile.Loading;
                        ProfilerProfilesList.CopiedProfile.Loading = true;
                        ProfilerProfilesList.CopiedProfile.PassagesList.InsertSectionItem(ProfilerProfilesList.CopiedProfile);
                        ProfilerProfilesList.CopiedProfile.Loading = orgloading;
                        ProfilerProfilesList.CopiedProfile.UpdateCalculations(null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Entfernt den einen Qelle/Ziel-Abschnitt in Abhängigkeit des gewählten Abschnitts in die ausgewählten Listendaten.
        /// </summary>
        public async Task SectionRemove(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.ProfilerMeasurement:
                    // The confirmation text shows the selected section's YPos. Only after the user
                    // confirms is the section removed from the measurement's passages and from its
                    // profile's passages.
                    if (ProfilerMeasurementsList.CopiedMeasurement.SectionsList != null)
                    {
                        if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LngMng.GetString("MsgProfilerRemoveSection"), ProfilerMeasurementsList.CopiedMeasurement.SectionsList.SelectedItem.YPos), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                        {
                            bool orgloading = ProfilerMeasurementsList.CopiedMeasurement.Loading;
                            ProfilerMeasurementsList.CopiedMeasurement.Loading = true;
                            ProfilerMeasurementsList.CopiedMeasurement.PassagesList.RemoveSectionItem();
                            ProfilerMeasurementsList.CopiedMeasurement.Profile.PassagesList.RemoveSectionItem();
                            ProfilerMeasurementsList.CopiedMeasurement.Loading = orgloading;
                            ProfilerMeasurementsList.CopiedMeasurement.UpdateCalculations(null);
                        }
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    if (ProfilerProfilesList.CopiedProfile.SectionsList != null)
                    {
                        // For a profile, the YPos shown in the confirmation is first converted
                        // with ProfileWidthConvert against the profile.
                        if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LngMng.GetString("MsgProfilerRemoveSection"), Commander.Core.Profile.Helper.Converter.ProfileConverterHelper.ProfileWidthConvert(ProfilerProfilesList.CopiedProfile.Profile, ProfilerProfilesList.CopiedProfile.SectionsList.SelectedItem.YPos)), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                        {
                            bool orgloading = ProfilerProfilesList.CopiedProfile.Loading;
                            ProfilerProfilesList.CopiedProfile.Loading = true;
                            ProfilerProfilesList.CopiedProfile.PassagesList.RemoveSectionItem();
                            ProfilerProfilesList.CopiedProfile.Loading = orgloading;
                            ProfilerProfilesList.CopiedProfile.UpdateCalculations(null);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Entfernt alle Qelle/Ziel-Abschnitte in Abhängigkeit des gewählten Abschnitts in die ausgewählten Listendaten.
        /// </summary>
        public async Task SectionRemoveAll(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.ProfilerMeasurement:
                    // Asks for confirmation. Unlike SectionRemove there is no null check of the
                    // sections list before the confirmation.
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgProfilerRemoveAllSections"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                    {
                        bool orgloading = ProfilerMeasurementsList.CopiedMeasurement.Loading;
                        ProfilerMeasurementsList.CopiedMeasurement.Loading = true;
                        // On confirmation, all sections are removed from the measurement and from
                        // its profile, followed by one recalculation.
                        ProfilerMeasurementsList.CopiedMeasurement.PassagesList.RemoveAllSectionItems();
                        ProfilerMeasurementsList.CopiedMeasurement.Profile.PassagesList.RemoveAllSectionItems();
                        ProfilerMeasurementsList.CopiedMeasurement.Loading = orgloading;
                        ProfilerMeasurementsList.CopiedMeasurement.UpdateCalculations(null);
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgProfilerRemoveAllSections"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                    {
                        bool orgloading = ProfilerProfilesList.CopiedProfile.Loading;
                        ProfilerProfilesList.CopiedProfile.Loading = true;
                        // For a profile only its own passages list is emptied, then calculations
                        // run once.
                        ProfilerProfilesList.CopiedProfile.PassagesList.RemoveAllSectionItems();
                        ProfilerProfilesList.CopiedProfile.Loading = orgloading;
                        ProfilerProfilesList.CopiedProfile.UpdateCalculations(null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Nimmt von dem aktuellen Datensatz (der datatype vom type) ein Bild auf.
        /// </summary>
        public void PictureTake(DataTypes type, DataTypes datatype)
        {
            // The first argument is the edited record type and the second picks the target: the
            // record itself or its station. Stations receive the record type as an argument.
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.TQMeasurement:
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.PictureTake();
                            break;
                        case DataTypes.Station:
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.Station.PictureTake(type);
                            break;
                    }
                    break;

                case DataTypes.ProfilerMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.ProfilerMeasurement:
                            ProfilerMeasurementsList.CopiedMeasurement.PictureTake();
                            break;
                        case DataTypes.Station:
                            ProfilerMeasurementsList.CopiedMeasurement.Station.PictureTake(type);
                            break;
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    // For profiles only the station picture is supported, whatever the second
                    // argument is.
                    ProfilerProfilesList.CopiedProfile.Station.PictureTake(type);
                    break;

                case DataTypes.Station:
                    StationsList.CopiedStation.PictureTake(type);
                    break;
            }
        }

        /// <summary>
        /// Wählt für den aktuellen Datensatz (der datatype vom type) ein Bild aus.
        /// </summary>
        public void PictureChoose(DataTypes type, DataTypes datatype)
        {
            // Same routing as PictureTake, but choosing an existing image instead of taking a new
            // one.
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.TQMeasurement:
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.PictureChoose();
                            break;
                        case DataTypes.Station:
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.Station.PictureChoose(type);
                            break;
                    }
                    break;

                case DataTypes.ProfilerMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.ProfilerMeasurement:
                            ProfilerMeasurementsList.CopiedMeasurement.PictureChoose();
                            break;
                        case DataTypes.Station:
                            ProfilerMeasurementsList.CopiedMeasurement.Station.PictureChoose(type);
                            break;
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    ProfilerProfilesList.CopiedProfile.Station.PictureChoose(type);
                    break;

                case DataTypes.Station:
                    StationsList.CopiedStation.PictureChoose(type);
                    break;
            }
        }

        /// <summary>
        /// Löscht von dem aktuellen Datensatz (der datatype vom type) ein Bild.
        /// </summary>
        public void PictureDelete(DataTypes type, DataTypes datatype)
        {
            // Deleting sets the picture to an empty string on the chosen target, using the same
            // routing as PictureTake.
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.TQMeasurement:
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.Picture = "";
                            break;
                        case DataTypes.Station:
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.Station.Picture = "";
                            break;
                    }
                    break;

                case DataTypes.ProfilerMeasurement:
                    switch (datatype)
                    {
                        case DataTypes.ProfilerMeasurement:
                            ProfilerMeasurementsList.CopiedMeasurement.Picture = "";
                            break;
                        case DataTypes.Station:
                            ProfilerMeasurementsList.CopiedMeasurement.Station.Picture = "";
                            break;
                    }
                    break;

                case DataTypes.ProfilerProfile:
                    ProfilerProfilesList.CopiedProfile.Station.Picture = "";
                    break;

                case DataTypes.Station:
                    StationsList.CopiedStation.Picture = "";
                    break;
            }
        }

        /// <summary>
        /// Gibt den aktuellen Datensatz (der datatype vom type) im Fendeza-Format aus.
        /// </summary>
        public void OutputFendeza(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Null-conditional, so exporting with no open measurement does nothing.
                    TQMeasurementsList.CopiedMeasurement?.OutputFendeza();
                    break;
            }
        }

        /// <summary>
        /// Gibt den aktuellen Datensatz (der datatype vom type) in CSV aus.
        /// </summary>
        public void OutputCsv(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    TQMeasurementsList.CopiedMeasurement?.OutputCsv();
                    break;
            }
        }

        /// <summary>
        /// Gibt den aktuellen Datensatz (der datatype vom type) in einen Bericht aus.
        /// </summary>
        public void OutputReport(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    TQMeasurementsList.CopiedMeasurement?.OutputReport();
                    break;

                case DataTypes.ProfilerMeasurement:
                    // Profiler measurements are reported through their list's PdfReport, which
                    // receives the copied measurement.
                    ProfilerMeasurementsList.PdfReport(ProfilerMeasurementsList.CopiedMeasurement);
                    break;
            }
        }

        /// <summary>
        /// Setzt beim aktuellen Datensatz (der datatype vom type) die letzte Änderung zurück.
        /// </summary>
        public void Undo(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Undo and Redo are only wired up for TQ measurements, and do nothing without
                    // an open measurement.
                    TQMeasurementsList.CopiedMeasurement?.Undo();
                    break;
            }
        }

        /// <summary>
        /// Setzt beim aktuellen Datensatz (der datatype vom type) die letzte Änderung wieder vor.
        /// </summary>
        public void Redo(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    TQMeasurementsList.CopiedMeasurement?.Redo();
                    break;
            }
        }

        /// <summary>
        /// Beendet beim aktuellen Datensatz (der datatype vom type) einen evtl. Zoom.
        /// </summary>
        public void Unzoom(DataTypes type, int pageindex)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    if (TQMeasurementsList.CopiedMeasurement != null)
                    {
                        // For TQ measurements the page index decides whether the measurement plot
                        // or the plot of the embedded calibration setup is unzoomed. Other pages
                        // do nothing.
                        switch (pageindex)
                        {
                            case TQMeasurementConstants.PAGEINDEX_TQMEASUREMENT_MEASUREMENT:
                                TQMeasurementsList.CopiedMeasurement.Unzoom();
                                break;
                            case TQMeasurementConstants.PAGEINDEX_TQMEASUREMENT_CALIBRATION:
                                TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup?.Unzoom();
                                break;
                        }
                    }
                    break;

                case DataTypes.TQCalibrationSetup:
                    TQCalibrationSetupsList.CopiedCalibrationSetup?.Unzoom();
                    break;

                case DataTypes.TQSensorCalibration:
                    TQSensorCalibrationsList.CopiedSensorCalibration?.Unzoom();
                    break;
            }
        }

        /// <summary>
        /// Nimmt beim aktuellen Datensatz (der datatype vom type) einen Zoom auf den gewünschten Bereich vor.
        /// </summary>
        public void ZoomRange(DataTypes type, int pageindex)
        {
            // Only acts on the measurement page of an open TQ measurement.
            // TQMeasurementDisplayType also calls this with page 0.
            if (type == DataTypes.TQMeasurement && TQMeasurementsList.CopiedMeasurement != null && pageindex == TQMeasurementConstants.PAGEINDEX_TQMEASUREMENT_MEASUREMENT)
            {
                TQMeasurementsList.CopiedMeasurement.ZoomRange();
            }
        }

        /// <summary>
        /// Erstellt und nimmt beim aktuellen Datensatz (der datatype vom type) einen Zoom auf den vorgegebenen Bereich vor.
        /// </summary>
        public void ZoomRangeDefine(DataTypes type, int pageindex)
        {
            // Same guard as ZoomRange, but defines the zoom range before applying it.
            if (type == DataTypes.TQMeasurement && TQMeasurementsList.CopiedMeasurement != null && pageindex == TQMeasurementConstants.PAGEINDEX_TQMEASUREMENT_MEASUREMENT)
            {
                TQMeasurementsList.CopiedMeasurement.ZoomRangeDefine();
            }
        }

        /// <summary>
        /// Führt die Basiswert-Berechnung vom gewünschten Typ mit den gewünschten Ausmaß in der aktuellen Messung (wenn datatype der type ist) durch.
        /// </summary>
        public void BaseValueCalculation(DataTypes datatype, TQMeasurementCalculationTypes calculationtype, bool all)
        {
            if (datatype == DataTypes.TQMeasurement)
            {
                // First, Median and Mode use the start-based calculation, while Line and
                // LinearRegression use the line calculation. Any other calculation type is
                // ignored.
                switch (calculationtype)
                {
                    case TQMeasurementCalculationTypes.First:
                    case TQMeasurementCalculationTypes.Median:
                    case TQMeasurementCalculationTypes.Mode:
                        TQMeasurementsList.CopiedMeasurement.CalculateBaseValueStart(calculationtype, all);
                        break;
                    case TQMeasurementCalculationTypes.Line:
                    case TQMeasurementCalculationTypes.LinearRegression:
                        TQMeasurementsList.CopiedMeasurement.CalculateBaseValueLine(calculationtype, all);
                        break;
                }
            }
        }

        /// <summary>
        /// Führt die Hintergrundwert-Berechnung vom gewünschten Typ mit den gewünschten Ausmaß in der aktuellen Messung (wenn datatype der type ist) durch.
        /// </summary>
        public void BackgroundValueCalculation(DataTypes datatype, TQMeasurementCalculationTypes calculationtype, bool all)
        {
            if (datatype == DataTypes.TQMeasurement)
            {
                switch (calculationtype)
                {
                    // Only First, End and Reset are passed on. Other calculation types leave the
                    // background values unchanged.
                    case TQMeasurementCalculationTypes.First:
                    case TQMeasurementCalculationTypes.End:
                    case TQMeasurementCalculationTypes.Reset:
                        TQMeasurementsList.CopiedMeasurement.CalculateBackgroundValueStart(calculationtype, all);
                        break;
                }
            }
        }

        /// <summary>
        /// Führt die Konstantratentemperatur-Berechnung vom gewünschten Typ mit den gewünschten Ausmaß in der aktuellen Messung (wenn datatype der type ist) durch.
        /// </summary>
        public void ConstantRateOffsetCalculation(DataTypes datatype, TQMeasurementCalculationTypes calculationtype, bool all)
        {
            if (datatype == DataTypes.TQMeasurement)
            {
                // Every calculation type is passed straight to the measurement. There is no switch
                // over the type here.
                TQMeasurementsList.CopiedMeasurement.CalculateConstantRateOffset(calculationtype, all);
            }
        }

        /// <summary>
        /// Führt die Hauptberechnung der Eichung beim aktuellen Datensatz (der datatype vom type) durch.
        /// </summary>
        public void CalibrationCalculate(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Before recalculating, the version string of each sensor calibration in the
                    // measurement's calibration setup is set to the same fixed value.
                    foreach (TQSensorCalibrationObject calibration in TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
                    {
                        calibration.Version = "2.1.1";
                    }
                    TQMeasurementsList.CopiedMeasurement.CalculateCalibration();
                    break;
                case DataTypes.TQCalibrationSetup:
                    foreach (TQSensorCalibrationObject calibration in TQCalibrationSetupsList.CopiedCalibrationSetup.SensorCalibrations)
                    {
                        calibration.Version = "2.1.1";
                    }
                    // A calibration setup recalculates all its sensor calibrations after they have
                    // been stamped.
                    TQCalibrationSetupsList.CopiedCalibrationSetup.CalculateCalibration();
                    break;
                case DataTypes.TQSensorCalibration:
                    // A single sensor calibration gets the same version stamp before its own
                    // calculation.
                    TQSensorCalibrationsList.CopiedSensorCalibration.Version = "2.1.1";
                    TQSensorCalibrationsList.CopiedSensorCalibration.CalculateCalibration();
                    break;
            }
        }

        /// <summary>
        /// Entfernt beim aktuellen Datensatz (der datatype vom type) aus der Eichtabelle eine Konzentration.
        /// </summary>
        public void CalibrationTableDeleteLine(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // The row at the setup's selected index is removed from each sensor
                    // calibration, so all sensors lose the same concentration row, and then the
                    // calibration is recalculated.
                    foreach (TQSensorCalibrationObject calibration in TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
                    {
                        calibration.DeleteListItem(TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList.SelectedIndex);
                    }
                    TQMeasurementsList.CopiedMeasurement.CalculateCalibration();
                    break;
                case DataTypes.TQCalibrationSetup:
                    foreach (TQSensorCalibrationObject calibration in TQCalibrationSetupsList.CopiedCalibrationSetup.SensorCalibrations)
                    {
                        calibration.DeleteListItem(TQCalibrationSetupsList.CopiedCalibrationSetup.CalibrationItemsList.SelectedIndex);
                    }
                    TQCalibrationSetupsList.CopiedCalibrationSetup.CalculateCalibration();
                    break;
                case DataTypes.TQSensorCalibration:
                    // A single sensor calibration uses the selected index of its own items list.
                    TQSensorCalibrationsList.CopiedSensorCalibration.DeleteListItem(TQSensorCalibrationsList.CopiedSensorCalibration.CalibrationItemsList.SelectedIndex);
                    TQSensorCalibrationsList.CopiedSensorCalibration.CalculateCalibration();
                    break;
            }
        }

        /// <summary>
        /// Erzeugt beim aktuellen Datensatz (der datatype vom type) die Eichkurven neu.
        /// </summary>
        public void RecreateCalibrationPlots(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Passing true forces the calibration plots to be rebuilt. Called by
                    // SelectedTQCalibrationDisplayType before the display type changes.
                    TQMeasurementsList.CopiedMeasurement?.MeasurementSetup.CalibrationSetup.UpdatePlots(true);
                    break;

                case DataTypes.TQCalibrationSetup:
                    TQCalibrationSetupsList.CopiedCalibrationSetup?.UpdatePlots(true);
                    break;

                case DataTypes.TQSensorCalibration:
                    TQSensorCalibrationsList.CopiedSensorCalibration?.UpdatePlots(true);
                    break;
            }
        }

        /// <summary>
        /// Führt die Bewertung der gewünschten Unsicherheitsprüfung in der aktuellen Messung (wenn datatype der type ist) durch.
        /// </summary>
        public void CalculateUncertainty(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Only TQ measurements support the uncertainty assessment. There is no null
                    // check, so a measurement must be open.
                    TQMeasurementsList.CopiedMeasurement.CalculateUncertainty();
                    break;
            }
        }

        /// <summary>
        /// Setzt die Unsicherheitsprüfung in der aktuellen Messung (wenn datatype der type ist) auf Standardwerte zurück.
        /// </summary>
        public void DefaultUncertaintyParam(DataTypes type)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Resets the uncertainty parameters of the open TQ measurement.
                    TQMeasurementsList.CopiedMeasurement.DefaultUncertaintyParam();
                    break;
            }
        }

        /// <summary>
        /// Reload.
        /// </summary>
        public void DataReloadSensor(IMvxNavigationService navigationservice, DataTypes type, TQConnectionTypes connectiontype)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // A reload needs an open measurement with a selected result that has a sensor.
                    // Otherwise the call does nothing.
                    if (TQMeasurementsList.CopiedMeasurement != null && TQMeasurementsList.CopiedMeasurement.SelectedMeasurementResult != null && TQMeasurementsList.CopiedMeasurement.SelectedMeasurementResult.Sensor != null)
                    {
                        TQMeasurementsList.CopiedMeasurement.DataReloadSensor(navigationservice, TQMeasurementsList.CopiedMeasurement.SelectedMeasurementResult.Sensor, connectiontype);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reload.
        /// </summary>
        public void DataReloadAddSensor(IMvxNavigationService navigationservice, DataTypes type, TQConnectionTypes connectiontype)
        {
            switch (type)
            {
                case DataTypes.TQMeasurement:
                    // Adds a sensor to the open measurement by loading data over the given
                    // connection type.
                    TQMeasurementsList.CopiedMeasurement?.DataReloadAddSensor(navigationservice, connectiontype);
                    break;
            }
        }

        /// <summary>
        /// Editiere den Sensor.
        /// </summary>
        public void EditSensor(IMvxNavigationService navigationservice, DataTypes type, TQConnectionTypes connectiontype)
        {
            switch (type)
            {
                case DataTypes.TQSensor:
                    // Editing is only offered for the sensors data type and needs a copied sensor.
                    TQSensorsList.CopiedSensor?.Edit(navigationservice, connectiontype);
                    break;
            }
        }

        /// <summary>
        /// Löscht alle selektierten Daten.
        /// </summary>
        public void ClearSelectedItems()
        {
            // Cleared in place, so a view bound to the existing collection sees the items
            // disappear.
            SelectedItems.Clear();
            RaisePropertyChanged(() => SelectedItems);
        }

        /// <summary>
        /// Selektiert/Deselektiert Daten.
        /// </summary>
        public void CheckSelectedItem(DatabaseBaseObject item)
        {
            // Toggles membership. Example: clicking an unselected item adds it, and clicking it
            // again removes it.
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

        /// <summary>
        /// Filtert gewählte aber nicht angezeigte Daten heraus.
        /// </summary>
        private void FilterSelectedItems()
        {
            // Items to remove are gathered first and removed after the loop, because changing an
            // ObservableCollection while enumerating it throws.
            List<DatabaseBaseObject> outlist = new List<DatabaseBaseObject>();
            foreach (DatabaseBaseObject item in SelectedItems)
            {
                switch (DataType)
                {
                    case DataTypes.TQMeasurement:
                        // An item is dropped when it is missing from the current filtered list, or
                        // when it has the wrong type for the current DataType. Example: a station
                        // left in SelectedItems after switching to TQ measurements is removed.
                        TQMeasurementInfoObject minfo = item as TQMeasurementInfoObject;
                        if (minfo != null)
                        {
                            if (!TQMeasurementsList.FilteredMeasurementInfos.Contains(minfo))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                    case DataTypes.TQCalibrationSetup:
                        TQCalibrationSetupInfoObject cinfo = item as TQCalibrationSetupInfoObject;
                        if (cinfo != null)
                        {
                            if (!TQCalibrationSetupsList.FilteredCalibrationSetupInfos.Contains(cinfo))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                    case DataTypes.TQSensorCalibration:
                        TQSensorCalibrationInfoObject sinfo = item as TQSensorCalibrationInfoObject;
                        if (sinfo != null)
                        {
                            if (!TQSensorCalibrationsList.FilteredSensorCalibrationInfos.Contains(sinfo))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                    case DataTypes.TQSensor:
                        TQSensorObject sensor = item as TQSensorObject;
                        if (sensor != null)
                        {
                            if (!TQSensorsList.FilteredSensors.Contains(sensor))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                    case DataTypes.ProfilerMeasurement:
                        ProfilerMeasurementInfoObject pminfo = item as ProfilerMeasurementInfoObject;
                        if (pminfo != null)
                        {
                            if (!ProfilerMeasurementsList.FilteredMeasurementInfos.Contains(pminfo))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                    case DataTypes.ProfilerProfile:
                        ProfilerProfileInfoObject ppinfo = item as ProfilerProfileInfoObject;
                        if (ppinfo != null)
                        {
                            if (!ProfilerProfilesList.FilteredProfileInfos.Contains(ppinfo))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                    case DataTypes.Station:
                        DatabaseStationObject station = item as DatabaseStationObject;
                        if (station != null)
                        {
                            if (!StationsList.FilteredStations.Contains(station))
                            {
                                outlist.Add(item);
                            }
                        }
                        else
                        {
                            outlist.Add(item);
                        }
                        break;
                }
            }

            // Second pass: removes the collected items now that enumeration is over.
            foreach (DatabaseBaseObject item in outlist)
            {
                SelectedItems.Remove(item);
            }

            RaisePropertyChanged(() => SelectedItems);
        }

        /// <summary>
        /// Aktualisiert das Modified-Property beim aktuellen Datensatz.
        /// </summary>
        public void UpdateModified()
        {
            switch (Config.ProgramSession)
            {
                case ProgramSession.TQ:
                    // Raises Modified on the copied records of the active session, so save
                    // indicators re-read their state. Sensors and stations are not included.
                    TQMeasurementsList.CopiedMeasurement?.RaisePropertyChanged(() => TQMeasurementsList.CopiedMeasurement.Modified);
                    TQCalibrationSetupsList.CopiedCalibrationSetup?.RaisePropertyChanged(() => TQCalibrationSetupsList.CopiedCalibrationSetup.Modified);
                    TQSensorCalibrationsList.CopiedSensorCalibration?.RaisePropertyChanged(() => TQSensorCalibrationsList.CopiedSensorCalibration.Modified);
                    break;

                case ProgramSession.Profiler:
                    ProfilerMeasurementsList.CopiedMeasurement?.RaisePropertyChanged(() => ProfilerMeasurementsList.CopiedMeasurement.Modified);
                    ProfilerProfilesList.CopiedProfile?.RaisePropertyChanged(() => ProfilerProfilesList.CopiedProfile.Modified);
                    break;
            }
        }

        /// <summary>
        /// Aktualisiert die Eigenschaftslisten ohne Neuladen.
        /// </summary>
        public void UpdateLists()
        {
            // Refreshes the shared lookup lists first, so the lists and copied records that
            // re-raise their properties below read the updated entries.
            StationFolderDefaultList.Instance.Update();
            TQAmplifierTypesList.Instance.Update();
            TQCalibrationCalculationTypesList.Instance.Update();
            TQCalibrationDisplayTypesList.Instance.Update();
            TQFluorescenceModesList.Instance.Update();
            TQMeasurementCurveTypesList.Instance.Update();
            TQMeasurementModesList.Instance.Update();
            TQMeasurementOriginTypesList.Instance.Update();
            TQUncertaintyAssessmentModesList.Instance.Update();
            TQUncertaintyLimitList.Instance.Update();
            TQUncertaintyOperatorList.Instance.Update();
            TQMeasurementGapModesList.Instance.Update();
            ProfilerCalculationTypesList.Instance.Update();
            ProfilerPlotTypesList.Instance.Update();
            ProfilerPassageDirectionsList.Instance.Update();
            ProfilerWaterLevelTypesList.Instance.Update();

            // Re-raises every property of this model, including the combo selections, after the
            // lookup lists have changed.
            RaiseAllPropertiesChanged();

            if (TQMeasurementsList != null)
            {
                TQMeasurementsList.UpdateLists();
                // The open measurement and its nested setup, station, calibration setup,
                // calibration parameters and calibration station all re-raise their properties,
                // because each is bound separately in the detail view.
                if (TQMeasurementsList.CopiedMeasurement != null)
                {
                    TQMeasurementsList.CopiedMeasurement.RaiseAllPropertiesChanged();
                    TQMeasurementsList.CopiedMeasurement.MeasurementSetup.RaiseAllPropertiesChanged();
                    TQMeasurementsList.CopiedMeasurement.MeasurementSetup.Station.RaiseAllPropertiesChanged();
                    TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.RaiseAllPropertiesChanged();
                    TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.CalibrationParam.RaiseAllPropertiesChanged();
                    TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.Station.RaiseAllPropertiesChanged();
                    TQMeasurementsList.CopiedMeasurement.UpdateLists();
                }
            }
            if (TQCalibrationSetupsList != null)
            {
                TQCalibrationSetupsList.UpdateLists();
                if (TQCalibrationSetupsList.CopiedCalibrationSetup != null)
                {
                    TQCalibrationSetupsList.CopiedCalibrationSetup.RaiseAllPropertiesChanged();
                    TQCalibrationSetupsList.CopiedCalibrationSetup.CalibrationParam.RaiseAllPropertiesChanged();
                    TQCalibrationSetupsList.CopiedCalibrationSetup.Station.RaiseAllPropertiesChanged();
                }
            }
            if (TQSensorCalibrationsList != null)
            {
                TQSensorCalibrationsList.UpdateLists();
                if (TQSensorCalibrationsList.CopiedSensorCalibration != null)
                {
                    TQSensorCalibrationsList.CopiedSensorCalibration.RaiseAllPropertiesChanged();
                    TQSensorCalibrationsList.CopiedSensorCalibration.CalibrationParam.RaiseAllPropertiesChanged();
                    TQSensorCalibrationsList.CopiedSensorCalibration.Station.RaiseAllPropertiesChanged();
                }
            }
            if (TQSensorsList != null)
            {
                TQSensorsList.UpdateLists();
                TQSensorsList.CopiedSensor?.RaiseAllPropertiesChanged();
            }

            if (ProfilerMeasurementsList != null)
            {
                ProfilerMeasurementsList.UpdateLists();
                if (ProfilerMeasurementsList.CopiedMeasurement != null)
                {
                    ProfilerMeasurementsList.CopiedMeasurement.RaiseAllPropertiesChanged();
                    ProfilerMeasurementsList.CopiedMeasurement.Station.RaiseAllPropertiesChanged();
                    ProfilerMeasurementsList.CopiedMeasurement.Profile.RaiseAllPropertiesChanged();
                    ProfilerMeasurementsList.CopiedMeasurement.Profile.Station.RaiseAllPropertiesChanged();
                    // Each passage of the open profiler measurement is refreshed one by one, since
                    // the passages are separate bound objects.
                    foreach (ProfilerPassageObject passage in ProfilerMeasurementsList.CopiedMeasurement.PassagesList.PassageItems)
                    {
                        passage.RaiseAllPropertiesChanged();
                    }
                }
            }
            if (ProfilerProfilesList != null)
            {
                ProfilerProfilesList.UpdateLists();
                if (ProfilerProfilesList.CopiedProfile != null)
                {
                    ProfilerProfilesList.CopiedProfile.RaiseAllPropertiesChanged();
                    ProfilerProfilesList.CopiedProfile.Station.RaiseAllPropertiesChanged();
                }
            }

            if (StationsList != null)
            {
                StationsList.UpdateLists();
                StationsList.CopiedStation?.RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Aktualisiert die Datenbankwerte ohne Neuladen (Umlaute + Steigung/Abfall).
        /// </summary>
        public void UpdateValues()
        {
            // The configuration values are updated before the lists, so the lists read the new
            // settings.
            ConfigObject.Instance.UpdateValues();
            if (ProfilerMeasurementsList != null)
            {
                ProfilerMeasurementsList.UpdateValues();
            }
            if (ProfilerProfilesList != null)
            {
                ProfilerProfilesList.UpdateValues();
            }

            if (TQMeasurementsList != null)
            {
                TQMeasurementsList.UpdateValues();
            }
            if (TQCalibrationSetupsList != null)
            {
                TQCalibrationSetupsList.UpdateValues();
            }
            if (TQSensorCalibrationsList != null)
            {
                TQSensorCalibrationsList.UpdateValues();
            }
        }

        /// <summary>
        /// Führt bei allen Listendaten Berechnungen durch.
        /// </summary>
        public void UpdateCalculations(object args)
        {
            // Density defaults to true and is overridden only when the mediator message carries a
            // bool.
            bool density = true;

            // Mediatorlogik
            if (args is bool)
            {
                bool localdensity = (bool)args;
                density = localdensity;
            }

            // Calculations of the TQ lists run whenever those lists exist, whatever the current
            // data type.
            if (TQMeasurementsList != null)
            {
                TQMeasurementsList.UpdateCalculations();
            }
            if (TQCalibrationSetupsList != null)
            {
                TQCalibrationSetupsList.UpdateCalculations();
            }
            if (TQSensorCalibrationsList != null)
            {
                TQSensorCalibrationsList.UpdateCalculations();
            }

            // Mediatorlogik
            switch (DataType)
            {
                case DataTypes.ProfilerMeasurement:
                    // The open profiler measurement gets the raw message argument, while the
                    // profiles list gets only the derived density flag.
                    ProfilerMeasurementsList.CopiedMeasurement?.UpdateCalculations(args);
                    break;
                case DataTypes.ProfilerProfile:
                    ProfilerProfilesList.UpdateCalculations(density);
                    break;
            }
        }

        /// <summary>
        /// Aktualisiert die Lage der Schnittlinie ab der Messzeit.
        /// </summary>
        public void UpdateViews(object args)
        {
            // View updates are passed on only in the Profile program mode, and only for the
            // profiler data types.
            if (Config.ProgramMode == ProgramMode.Profile)
            {
                // Mediatorlogik
                switch (DataType)
                {
                    case DataTypes.ProfilerMeasurement:
                        ProfilerMeasurementsList.CopiedMeasurement?.UpdateViews(args);
                        break;
                    case DataTypes.ProfilerProfile:
                        ProfilerProfilesList.UpdateViews(args);
                        break;
                }
            }
        }

        /// <summary> 
        /// Erzeugt neu die Grafiken in den einzelnen Listen.
        /// </summary>
        public void UpdateListsPlots()
        {
            if (ProfilerMeasurementsList != null)
            {
                if (ProfilerMeasurementsList.CopiedMeasurement != null)
                {
                    // The profiler records and the TQ calibration objects redraw with false. The
                    // TQ measurement uses its parameterless UpdatePlots, and a station rebuilds
                    // its plot with CreatePlot.
                    ProfilerMeasurementsList.CopiedMeasurement.UpdatePlots(false);
                }

            }
            if (ProfilerProfilesList != null)
            {
                if (ProfilerProfilesList.CopiedProfile != null)
                {
                    ProfilerProfilesList.CopiedProfile.UpdatePlots(false);
                }
            }

            if (TQMeasurementsList != null)
            {
                if (TQMeasurementsList.CopiedMeasurement != null)
                {
                    TQMeasurementsList.CopiedMeasurement.UpdatePlots();
                }
            }
            if (TQCalibrationSetupsList != null)
            {
                if (TQCalibrationSetupsList.CopiedCalibrationSetup != null)
                {
                    TQCalibrationSetupsList.CopiedCalibrationSetup.UpdatePlots(false);
                }
            }
            if (TQSensorCalibrationsList != null)
            {
                if (TQSensorCalibrationsList.CopiedSensorCalibration != null)
                {
                    TQSensorCalibrationsList.CopiedSensorCalibration.UpdatePlots(false);
                }
            }

            if (StationsList != null)
            {
                if (StationsList.CopiedStation != null)
                {
                    StationsList.CopiedStation.CreatePlot();
                }
            }
        }

        /// <summary>
        /// Erzeugt die Grafik in der Messungsliste neu.
        /// </summary>
        public void UpdatePlotMeasurement()
        {
            // Passes true, unlike UpdateListsPlots. Called whenever the TQ measurement display
            // type changes.
            TQMeasurementsList.CopiedMeasurement?.UpdatePlot(true);
        }

        /// <summary>
        /// Aktualisiert bei Datentypänderungen selektierte Datensätze.
        /// </summary>
        private void UpdateDataType()
        {
            // Only in synchronize mode is the current selection added to SelectedItems, and only
            // once, so the multi-selection there always includes the record in focus.
            if (Config.ProgramMode == ProgramMode.Synchronize)
            {
                if (SelectedItem != null && !SelectedItems.Contains(SelectedItem))
                {
                    SelectedItems.Add(SelectedItem);
                }
            }
        }

        /// <summary>
        /// Aktualisiert bei Filters-Zuweisung die jeweiligen Listen.
        /// </summary>
        private void UpdateFilter(object args)
        {
            // Messages whose argument is not a data type are ignored.
            if (args is DataTypes)
            {
                DataTypes type = (DataTypes)args;

                // Mediatorlogik
                switch (Config.ProgramMode)
                {
                    // Only the Profile and Synchronize modes refresh the list named in the
                    // message. Other program modes skip this step.
                    case ProgramMode.Profile:
                    case ProgramMode.Synchronize:
                        switch (type)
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
                        }
                        break;
                }

                // In synchronize mode the same filter message is also passed on to the synchronize
                // view.
                if (Config.ProgramMode == ProgramMode.Synchronize)
                {
                    SynchronizeObject.Instance.UpdateFilter(args);
                }
            }
        }

        /// <summary>
        /// Aktualisiert die Liste an Oxydiagrammen.
        /// </summary>
        public void UpdateOxyPlots(bool update)
        {
            if (update)
            {
                // With true, the sections plot of the copied profile is broadcast for display;
                // with false, null is sent. The true branch needs an open copied profile.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTPROFILE, ProfilerProfilesList.CopiedProfile.PlotModelSections.Plot);
            }
            else
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTPROFILE, null);
            }
        }

        /// <summary>
        /// Setzt den Abbruchstatus.
        /// </summary>
        public void ResetListCancelled()
        {
            // Clears the list-level cancel flag of the list shown now. Sensor calibrations and the
            // profiler types have no branch here.
            switch (DataType)
            {
                case DataTypes.TQMeasurement:
                    TQMeasurementsList.Cancelled = false;
                    break;
                case DataTypes.TQCalibrationSetup:
                    TQCalibrationSetupsList.Cancelled = false;
                    break;
                case DataTypes.TQSensor:
                    TQSensorsList.Cancelled = false;
                    break;
                case DataTypes.Station:
                    StationsList.Cancelled = false;
                    break;
            }
        }
        #endregion
    }
}
