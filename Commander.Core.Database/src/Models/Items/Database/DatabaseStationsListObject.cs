/*
 * Keeps an in-memory set of station objects keyed by station ID, loaded from XML files, and
 * exposes sorted and filtered views of it for data binding. The selection is held as an ID in
 * SelectedID, and CopiedStation is the editable copy of the selected station. Before the selection
 * changes or a new station is added, CheckModifiedAsync asks whether to save, discard or cancel
 * unsaved edits in that copy. InitStations rebuilds the set from the stations directory and can
 * create station files from measurement folders that no loaded station refers to; a loading flag
 * blocks selection changes while it runs. The five filters are combined with AND, and only one
 * sort column is active at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Database.Station;
using Commander.Core.Database.Helper.Profiler.Measurement.Xml;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.Measurement.Xml;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;

namespace Commander.Core.Database.Models.Items.Database
{
    public class DatabaseStationsListObject : MvxNotifyPropertyChanged
    {
        // -----------
        // - Private -
        // -----------

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Shared configuration. It supplies the data directories, the program mode and session,
        /// and which station columns are shown; the shown columns change how the filters behave.
        /// </summary>
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// Keyed by StationID. AddStation replaces an entry whose ID already exists instead of
        /// adding a second one.
        /// </summary>
        private readonly Dictionary<string, DatabaseStationObject> _stationobjects = new Dictionary<string, DatabaseStationObject>();

        /// <summary>
        /// Set only during the restore sequence in CheckModifiedThenSelect. While it is true, the
        /// SelectedID setter keeps the copy's unsaved edits, and CheckModifiedAsync does not
        /// prompt.
        /// </summary>
        private bool _keepcopied;

        /// <summary>
        /// Null when the selection is empty or names an ID that is not loaded; otherwise it holds
        /// the edits for the selected station or for a new one.
        /// </summary>
        private DatabaseStationObject _copiedstation;

        /// <summary>
        /// True only while InitStations runs. During that time the SelectedID setter ignores every
        /// assignment, including the ones made by AddStation.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Records that the user chose Cancel. The next CheckModifiedAsync call reports cancel once
        /// and clears it, and a successful selection of a known ID also clears it.
        /// </summary>
        private bool _cancelled;

        private string _selectedid = string.Empty;




        // ----------
        // - Public -
        // ----------

        public Dictionary<string, DatabaseStationObject> StationObjects { get { return _stationobjects; } }

        /// <summary>
        /// A new collection is built and sorted on every read. Bindings only see a new order when
        /// Stations is raised.
        /// </summary>
        public ObservableCollection<DatabaseStationObject> Stations { get { return GetSortedStations(new ObservableCollection<DatabaseStationObject>(StationObjects.Values)); } }

        /// <summary>
        /// Filtering runs over the already sorted Stations, so the filtered list keeps the sort
        /// order.
        /// </summary>
        public ObservableCollection<DatabaseStationObject> FilteredStations { get { return GetFilteredStations(Stations); } }

        public int Count { get { return _stationobjects.Count; } }



        public string SelectedID
        {
            get { return _selectedid; }
            set
            {
                // While InitStations is loading, the assignment is dropped completely, even a
                // clear to the empty string.
                if (_loading) return;

                // Assigning the current ID again returns here, so the copy is not refreshed and
                // nothing is raised.
                if (_selectedid == value) return;

                if (StationObjects.ContainsKey(value))
                {
                    // Selecting a loaded station drops any pending cancel from an earlier prompt.
                    _cancelled = false;

                    _selectedid = value;

                    // In the restore sequence the copy keeps its unsaved edits; only bindings are
                    // refreshed.
                    if (_keepcopied)
                    {
                        RaiseAllPropertiesChanged();
                    }
                    else
                    {
                        if (CopiedStation == null) CopiedStation = new DatabaseStationObject();

                        // SelectedStation already resolves to the new ID because _selectedid was
                        // assigned above. Outside the Stations program mode the copy is not
                        // refreshed here and keeps its previous content.
                        if (Config.ProgramMode == ProgramMode.Stations)
                        {
                            SelectedStation.UpdateLists();

                            CopiedStation.CopyFromUpdateRatingCurve(SelectedStation);
                        }

                        // The select argument is true, but no auto-selection happens, because
                        // SelectedStation is not null for a loaded ID.
                        UpdateProperties();
                    }

                    // Back to changed values 
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_MEASUREMENT_SELECT_STATION, false);
                }
                else
                {
                    // An empty or unknown ID clears the selection and drops the copy. This is how
                    // Add and Clear end up with no selected station.
                    _selectedid = value;

                    CopiedStation = null;

                    RaiseAllPropertiesChanged();
                }
            }
        }





        public DatabaseStationObject SelectedStation
        {
            // Returns null for an empty ID or an ID that is not loaded.
            get { return StationObjects.ContainsKey(SelectedID) ? StationObjects[SelectedID] : null; }
            set
            {
                // Null clears the selection directly, without checking for unsaved edits.
                if (value == null)
                {
                    SelectedID = string.Empty;
                }
                else
                {
                    // Re-selecting the current station or an ID that is not loaded does nothing.
                    if (SelectedID != value.StationID && StationObjects.ContainsKey(value.StationID))
                    {
                        // This call is async void, so the setter returns before the selection
                        // actually changes. The change happens after the user answers the save
                        // prompt, if one appears.
                        CheckModifiedThenSelect(value.StationID);
                    }
                }
            }
        }

        private async void CheckModifiedThenSelect(string selectid)
        {
            // ERR_OK covers three cases: the edits were saved, they were discarded, or nothing was
            // modified.
            if (await CheckModifiedAsync() == Base.Helpers.Error.ErrorConstants.ERR_OK)
            {
                SelectedID = selectid;
            }
            else
            {
                // On cancel the code selects the clicked station and then the original one again,
                // with _keepcopied set. Each step raises all property changes, so any binding that
                // has already moved to the clicked item is pointed back to the original. The
                // copy's edits are not overwritten during these steps.
                if (!string.IsNullOrEmpty(SelectedID))
                {
                    var stationid = SelectedID;

                    _keepcopied = true;

                    SelectedID = selectid;

                    SelectedID = stationid;

                    // This is reset only after both assignments, so neither step refreshes the
                    // copy or triggers a prompt.
                    _keepcopied = false;
                }
            }
        }


        public DatabaseStationObject CopiedStation
        {
            get { return _copiedstation; }
            set { _copiedstation = value; RaisePropertyChanged(() => CopiedStation); }
        }



        /// <summary>
        /// Write-only. It lets callers set or clear the pending cancel state that
        /// CheckModifiedAsync consumes.
        /// </summary>
        public bool Cancelled { set { _cancelled = value; } }



        


        // -------------
        // - Filtering -
        // -------------

        private string _filterstationid = "";
        private string _filterlocation = "";
        private string _filterwater = "";
        private string _filtersite = "";
        private string _filterall = "";

        /// <summary>
        /// Each filter setter also raises FilteredStations, because that list is only recomputed
        /// when it is read.
        /// </summary>
        public string FilterStationID
        {
            get { return _filterstationid; }
            set
            {
                _filterstationid = value;

                RaisePropertyChanged(() => FilterStationID);
                RaisePropertyChanged(() => FilteredStations);
            }
        }


        public string FilterLocation
        {
            get { return _filterlocation; }
            set
            {
                _filterlocation = value;

                RaisePropertyChanged(() => FilterLocation);
                RaisePropertyChanged(() => FilteredStations);
            }
        }

        public string FilterWater
        {
            get { return _filterwater; }
            set
            {
                _filterwater = value;

                RaisePropertyChanged(() => FilterWater);
                RaisePropertyChanged(() => FilteredStations);
            }
        }

        public string FilterSite
        {
            get { return _filtersite; }
            set
            {
                _filtersite = value;

                RaisePropertyChanged(() => FilterSite);
                RaisePropertyChanged(() => FilteredStations);
            }
        }



        public string FilterAll
        {
            get { return _filterall; }
            set
            {
                _filterall = value;

                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredStations);
            }
        }



        /// <summary>
        /// Case-insensitive substring match made by upper-casing both sides. For example, the
        /// filter "ab" matches the ID "XAB1". An empty filter passes every station, and a null
        /// filter passes none.
        /// </summary>
        private bool FilterStationIDMethod(DatabaseStationObject station, string stationid)
        {
            if (station == null) return false;

            if (stationid == null) return false;

            if (stationid.Equals(string.Empty)) return true;



            return station.StationID.ToUpper().Contains(stationid.ToUpper());


        }





        /// <summary>
        /// If the Location column is hidden in the Profiler or TQ session, this filter is ignored
        /// even when it holds text. In any other session the filter always applies.
        /// </summary>
        private bool FilterLocationMethod(DatabaseStationObject station, string location)
        {
            if (station == null) return false;

            if (location == null) return false;



            switch (Config.ProgramSession)
            {
                case ProgramSession.Profiler: if (!Config.ProfilerStationColumnLocation) return true;
                    break;
                case ProgramSession.TQ: if (!Config.TQStationColumnLocation) return true;
                    break;
            }

            if (location.Equals(string.Empty)) return true;


            // Same upper-cased substring match as the ID filter. For example, "berg" matches the
            // location "Hamberg".
            return station.Location.ToUpper().Contains(location.ToUpper());
        }

        /// <summary>
        /// Follows the same rules as the Location filter, using the Water column and its visibility
        /// setting.
        /// </summary>
        private bool FilterWaterMethod(DatabaseStationObject station, string water)
        {
            if (station == null) return false;

            if (water == null) return false;



            switch (Config.ProgramSession)
            {
                case ProgramSession.Profiler: if (!Config.ProfilerStationColumnWater) return true;
                    break;
                case ProgramSession.TQ: if (!Config.TQStationColumnWater) return true;
                    break;
            }

            if (water.Equals(string.Empty)) return true;


            return station.Water.ToUpper().Contains(water.ToUpper());
        }

        /// <summary>
        /// Follows the same rules as the Location filter, using the Site column and its visibility
        /// setting.
        /// </summary>
        private bool FilterSiteMethod(DatabaseStationObject station, string site)
        {
            if (station == null) return false;

            if (site == null) return false;



            switch (Config.ProgramSession)
            {
                case ProgramSession.Profiler: if (!Config.ProfilerStationColumnSite) return true;
                    break;
                case ProgramSession.TQ: if (!Config.TQStationColumnSite) return true;
                    break;
            }

            if (site.Equals(string.Empty)) return true;


            return station.Site.ToUpper().Contains(site.ToUpper());
        }




        private bool FilterAllMethod(DatabaseStationObject station, string filter)
        {
            if (station == null) return false;

            if (filter == null) return false;

            if (filter.Equals(string.Empty)) return true;



            // The combined filter matches the ID first, then each column of the current session
            // that is shown.
            if (station.StationID.ToUpper().Contains(filter.ToUpper())) return true;

            // In sessions other than Profiler and TQ, only the ID is searched, so a station that
            // fails the ID check ends with false.
            switch (Config.ProgramSession)
            {
                case ProgramSession.Profiler:

                    if (Config.ProfilerStationColumnLocation && station.Location.ToUpper().Contains(filter.ToUpper())) return true;

                    if (Config.ProfilerStationColumnWater && station.Water.ToUpper().Contains(filter.ToUpper())) return true;

                    if (Config.ProfilerStationColumnSite && station.Site.ToUpper().Contains(filter.ToUpper())) return true;

                    break;


                case ProgramSession.TQ:

                    if (Config.TQStationColumnLocation && station.Location.ToUpper().Contains(filter.ToUpper())) return true;

                    if (Config.TQStationColumnWater && station.Water.ToUpper().Contains(filter.ToUpper())) return true;

                    if (Config.TQStationColumnSite && station.Site.ToUpper().Contains(filter.ToUpper())) return true;

                    break;
            }


            return false;
        }






        /// <summary>
        /// A station is kept only if it passes all five filters. For example, with FilterStationID
        /// "12" and FilterAll "river", the ID must contain "12", and "river" must appear in the ID
        /// or in a shown column.
        /// </summary>
        private ObservableCollection<DatabaseStationObject> GetFilteredStations(ObservableCollection<DatabaseStationObject> stations)
        {
            var filteredstations = new ObservableCollection<DatabaseStationObject>();

            foreach (var station in stations.Where(p =>
                                                   FilterStationIDMethod(p, FilterStationID) &&
                                                   FilterLocationMethod(p, FilterLocation) &&
                                                   FilterWaterMethod(p, FilterWater) &&
                                                   FilterSiteMethod(p, FilterSite) &&
                                                   FilterAllMethod(p, FilterAll))) filteredstations.Add(station);


            return filteredstations;
        }


        /// <summary>
        /// Each assignment raises its own notifications, so FilteredStations is raised five times
        /// during a reset.
        /// </summary>
        public void ResetFilter()
        {

            FilterStationID = "";
            FilterLocation = "";
            FilterWater = "";
            FilterSite = "";
            FilterAll = "";
        }



        // -----------
        // - Sorting -
        // -----------

        private SortOrder _sortstationid = SortOrder.Ascending;
        /// <summary>
        /// Ascending or Descending makes this column the only active sort key by resetting the
        /// others first. Any other value changes no order but still raises the notifications. At
        /// start the list is sorted by ID ascending.
        /// </summary>
        public SortOrder SortStationID
        {
            get { return _sortstationid; }
            set { if(value == SortOrder.Ascending || value == SortOrder.Descending) { SortPropertyReset(); _sortstationid = value; } SortPropertyChanged(); }
        }


        private SortOrder _sortlocation = SortOrder.None;
        public SortOrder SortLocation
        {
            get { return _sortlocation; }
            set { if (value == SortOrder.Ascending || value == SortOrder.Descending) { SortPropertyReset(); _sortlocation = value; } SortPropertyChanged(); }
        }

        private SortOrder _sortwater = SortOrder.None;
        public SortOrder SortWater
        {
            get { return _sortwater; }
            set { if (value == SortOrder.Ascending || value == SortOrder.Descending) { SortPropertyReset(); _sortwater = value; } SortPropertyChanged(); }
        }

        private SortOrder _sortsite = SortOrder.None;
        public SortOrder SortSite
        {
            get { return _sortsite; }
            set { if (value == SortOrder.Ascending || value == SortOrder.Descending) { SortPropertyReset(); _sortsite = value; } SortPropertyChanged(); }
        }




        /// <summary>
        /// Sets all four orders to None, so the setter that calls it is left as the single active
        /// column.
        /// </summary>
        private void SortPropertyReset()
        {
            _sortstationid = SortOrder.None;
            _sortlocation = SortOrder.None;
            _sortwater = SortOrder.None;
            _sortsite = SortOrder.None;
        }

        /// <summary>
        /// Stations and FilteredStations are raised as well, because both are sorted when they are
        /// read.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortStationID);
            RaisePropertyChanged(() => SortLocation);
            RaisePropertyChanged(() => SortWater);
            RaisePropertyChanged(() => SortSite);

            RaisePropertyChanged(() => Stations);
            RaisePropertyChanged(() => FilteredStations);
        }

        /// <summary>
        /// The first column whose order is not None decides, checked in the order ID, Location,
        /// Water, Site. When all four are None, the input is returned as given, in the dictionary's
        /// enumeration order. OrderBy uses the default string comparison.
        /// </summary>
        private ObservableCollection<DatabaseStationObject> GetSortedStations(ObservableCollection<DatabaseStationObject> stations)
        {
            switch (SortStationID)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<DatabaseStationObject>(stations.OrderBy(x => x.StationID)); 
                case SortOrder.Descending:
                    return new ObservableCollection<DatabaseStationObject>(stations.OrderByDescending(x => x.StationID));

                default:
                    switch (SortLocation)
                    {
                        case SortOrder.Ascending:
                            return new ObservableCollection<DatabaseStationObject>(stations.OrderBy(x => x.Location));
                        case SortOrder.Descending:
                            return new ObservableCollection<DatabaseStationObject>(stations.OrderByDescending(x => x.Location));

                        default:
                            switch (SortWater)
                            {
                                case SortOrder.Ascending:
                                    return new ObservableCollection<DatabaseStationObject>(stations.OrderBy(x => x.Water));
                                case SortOrder.Descending:
                                    return new ObservableCollection<DatabaseStationObject>(stations.OrderByDescending(x => x.Water));

                                default:
                                    switch (SortSite)
                                    {
                                        case SortOrder.Ascending:
                                            return new ObservableCollection<DatabaseStationObject>(stations.OrderBy(x => x.Site));
                                        case SortOrder.Descending:
                                            return new ObservableCollection<DatabaseStationObject>(stations.OrderByDescending(x => x.Site));

                                        default:
                                            return stations;
                                    }
                            }
                    }
            }
        }






        // -------------------
        // - Internal Method -
        // -------------------

        internal DatabaseStationsListObject(bool init)
        {
            UpdateLists();

            // With init false the object starts empty, and a caller loads it later through
            // InitStations or LoadStations.
            if (init) InitStations(false);
        }




        /// <summary>
        /// Init Stations
        /// </summary>
        internal void InitStations(bool initfolders)
        {
            _loading = true;

            // The ID is saved so the finally block can restore the selection if that station is
            // still loaded after the rebuild.
            var id = _selectedid;

            SelectedID = string.Empty;

            try
            {
                #region Stations

                // The set is cleared before reloading, so stations whose files are gone disappear.
                _stationobjects.Clear();

                FileHelper.EnsureFolderExists(Config.MelvatoDataStationsDirectory);

                foreach (var file in FileHelper.GetFilesIn(Config.MelvatoDataStationsDirectory))
                {
                    var extension = Path.GetExtension(file);

                    // The extension is compared case-insensitively by upper-casing both sides, so
                    // ".XML" is accepted too.
                    if (extension.ToUpper() == ".xml".ToUpper() || extension.ToUpper() == ".xml".ToUpper())
                    {
                        LoadStation(file);
                    }
                }

                #endregion Stations


                #region Stations without StationFile exist New

                // For each data folder that no loaded station refers to, the code tries that
                // folder's measurement files in turn. It stops at the first file that loads and
                // whose station saves, then passes that same file to LoadStation.
                if (initfolders)
                {
                    FileHelper.EnsureFolderExists(Config.MelvatoDataDataDirectory);

                    foreach (var directory in FileHelper.GetFoldersIn(Config.MelvatoDataDataDirectory))
                    {
                        var folder = Path.GetFileName(directory);

                        var exists = false;

                        // Folder names are compared case-insensitively with a linear scan over
                        // every loaded station for each data folder.
                        foreach (var stationobject in _stationobjects) if (stationobject.Value.Folder.Equals(folder, StringComparison.OrdinalIgnoreCase)) { exists = true; break; }
                        
                        // If folder does not already exist
                        if (!exists)
                        {
                            switch (Config.ProgramSession)
                            {
                                case ProgramSession.Profiler:

                                    #region Profiler

                                    // Builds the path of this folder's Profiler measurement
                                    // subfolder. If that subfolder is missing, the folder is
                                    // skipped.
                                    var foldermeasurementprofiler = MelvatoDataHelpers.Folder(folder, Config.ProgramSession, DataTypes.ProfilerMeasurement);

                                    if (FileHelper.FolderExists(foldermeasurementprofiler))
                                    {
                                        foreach (var file in FileHelper.GetFilesIn(foldermeasurementprofiler))
                                        {
                                            var measurement = new ProfilerMeasurementObject();

                                            if (XmlProfilerMeasurementLoad.LoadMeasurementXmlFile(file, measurement) == Base.Helpers.Error.ErrorConstants.ERR_OK)
                                            {

                                                if (DatabaseStationHelper.Save(measurement.Station) == Base.Helpers.Error.ErrorConstants.ERR_OK)
                                                {

                                                    LoadStation(file);
                                                    // At most one station is created per folder. Files
                                                    // whose measurement fails to load, or whose station
                                                    // fails to save, are skipped.
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    #endregion Profiler
                                    break;

                                case ProgramSession.TQ:

                                    #region TQ

                                    // Mirrors the Profiler branch, but takes the station from the
                                    // measurement setup.
                                    var foldermeasurementtq = MelvatoDataHelpers.Folder(folder, Config.ProgramSession, DataTypes.TQMeasurement);

                                    if (FileHelper.FolderExists(foldermeasurementtq))
                                    {
                                        foreach (var file in FileHelper.GetFilesIn(foldermeasurementtq))
                                        {
                                            var measurement = new TQMeasurementObject();

                                            if (XmlTQMeasurementLoad.LoadMeasurementXmlFile(file, measurement) == Base.Helpers.Error.ErrorConstants.ERR_OK)
                                            {

                                                if (DatabaseStationHelper.Save(measurement.MeasurementSetup.Station) == Base.Helpers.Error.ErrorConstants.ERR_OK)
                                                {
                                                    LoadStation(file);
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    #endregion TQ
                                    break;
                            }
                        }

                    }
                }

                #endregion Stations without StationFile exist New
            }
            finally
            {
                // Keep old selected station
                if (_stationobjects.ContainsKey(id)) SelectedID = id;

                // This runs in finally, so loading ends even when a file or folder operation
                // throws.
                _loading = false;
            }
        }


        // ----------
        // - Update -
        // ----------

        /// <summary>
        /// Check whether the current data are saved or not
        /// </summary>
        /// <returns>0 .. Saved | OK or 98 .. User cancel</returns>
        public int CheckModified()
        {
            // Blocks the calling thread until the prompt is answered and the async check
            // completes. GetResult rethrows any exception without wrapping it.
            return CheckModifiedAsync().GetAwaiter().GetResult();
        }



        /// <summary>
        /// Check whether the current data are saved or not
        /// </summary>
        /// <returns>0 .. Saved | OK or 98 .. User cancel</returns>
        public async Task<int> CheckModifiedAsync()
        {
            // A prompt is needed only when there is a modified copy, no restore sequence is
            // running, and no earlier cancel is pending.
            if (CopiedStation != null && CopiedStation.Modified && !_keepcopied && !_cancelled)
            {

                // A copy flagged with Error skips the dialog and is treated as No, so its edits
                // are discarded. Otherwise the dialog comes from the IUserInteraction service
                // resolved through the MvvmCross IoC container.
                var answer = CopiedStation.Error ? ConfirmThreeButtonsResponse.No : await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgProfilerSaveChangesStation"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));


                switch (answer)
                {
                    case ConfirmThreeButtonsResponse.Yes:

                        // Saves the copy over the selected station, including its activity list.
                        // The helper's result is passed back, so a failed save keeps
                        // CheckModifiedThenSelect from switching stations.
                        return await Save(CopiedStation, SelectedStation, true);


                    case ConfirmThreeButtonsResponse.No:

                        // Discards the edits by reloading the copy from the selected station. For
                        // a new station there is nothing to reload from, so the copy is dropped.
                        if (SelectedStation != null)
                        {
                            CopiedStation.LoadMeasurementListStationActivity();

                            CopiedStation.CopyFrom(SelectedStation);


                            UpdateProperties();
                        }
                        else
                        {
                            CopiedStation = null;
                        }

                        return Base.Helpers.Error.ErrorConstants.ERR_OK;


                    // Cancel, and any response other than Yes or No, leaves the edits in place and
                    // sets the cancel flag.
                    default:

                        // User cancel
                        _cancelled = true;

                        return Base.Helpers.Error.ErrorConstants.ERR_CANCEL;
                }
            }

            // User cancel action
            if (_cancelled)
            {
                // A pending cancel with nothing modified still reports cancel once, then it is
                // cleared.
                _cancelled = false;

                return Base.Helpers.Error.ErrorConstants.ERR_CANCEL;
            }

            _cancelled = false;

            return Base.Helpers.Error.ErrorConstants.ERR_OK;
        }































        // -----------------
        // - Handle Events -
        // -----------------

        /// <summary>
        /// Add
        /// </summary>
        public async Task<int> Add()
        {
            // The selection is cleared and a blank copy is created only if the modified check
            // succeeds. The check's result is returned either way.
            var val = await CheckModifiedAsync();

            if (val == Base.Helpers.Error.ErrorConstants.ERR_OK)
            {
                // Clearing the selection drops the old copy, and the next line replaces it with an
                // empty one for the new station.
                SelectedStation = null;

                CopiedStation = new DatabaseStationObject();
            }

            return val;
        }





        /// <summary>
        /// Delete
        /// </summary>
        public async Task<int> Delete(DatabaseStationObject station)
        {
            // Return
            return await DatabaseStationHelper.Delete(station, true);
        }



        /// <summary>
        /// Delete
        /// </summary>
        public async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            // Passes the items straight to the helper and returns its result.
            return await DatabaseStationHelper.DeleteItems(items);
        }



        /// <summary>
        /// Save
        /// </summary>
        public async Task<int> Save(DatabaseStationObject station, DatabaseStationObject selectedstation = null)
        {
            // Return
            return await Save(station, selectedstation, false);
        }




        /// <summary>
        /// Save
        /// </summary>
        public async Task<int> Save(DatabaseStationObject station, DatabaseStationObject selectedstation, bool saveactivity)
        {
            // The Yes path of CheckModifiedAsync saves the activity list before saving the station
            // itself.
            if (saveactivity)
            {
                station.SaveMeasurementListStationActivity();
            }


            // Return
            return await DatabaseStationHelper.SaveStation(station, selectedstation);
        }









        public void Clear()
        {
            StationObjects.Clear();

            // Clearing the ID after emptying the set drops the copy and raises all properties,
            // unless the ID is already empty or a load is running.
            SelectedID = string.Empty;
        }

        public void UpdateProperties()
        {
            UpdateProperties(true);
        }

        /// <summary>
        /// The set, its sorted and filtered views and the count are always raised. After that there
        /// are two paths, described below.
        /// </summary>
        public void UpdateProperties(bool select)
        {
            RaisePropertyChanged(() => StationObjects);

            RaisePropertyChanged(() => Stations);
            RaisePropertyChanged(() => FilteredStations);

            RaisePropertyChanged(() => Count);


            // With nothing selected and at least one visible station, the first filtered station
            // is chosen through the SelectedStation setter, which goes through the async modified
            // check. Otherwise only the selection properties are raised.
            if (select && SelectedStation == null && FilteredStations.Count > 0)
            {
                SelectedStation = FilteredStations.First();
            }
            else
            {
                RaisePropertyChanged(() => SelectedID);

                RaisePropertyChanged(() => SelectedStation);


                RaisePropertyChanged(() => CopiedStation);

            }
        }



        /// <summary>
        /// Load StationObject
        /// </summary>
        public int LoadStation(string file)
        {
            // Returns the load result code. A station is added only when the load succeeds.
            var stationobject = new DatabaseStationObject();

            var val = stationobject.Load(file);

            // If station load successful
            if (val == Base.Helpers.Error.ErrorConstants.ERR_OK)
            {
                AddStation(stationobject);
            }

            return val;
        }

        /// <summary>
        /// Load StationObjects
        /// </summary>
        public void LoadStations(List<string> files)
        {

            // The file type comes from FileTypesHelper rather than the extension. The properties
            // are raised once, after all files are processed.
            foreach (var file in files)
            {
                if (FileTypesHelper.FileType(file) == FileTypes.Xml)
                {
                    LoadStation(file);
                }
            }

            UpdateProperties();
        }



        /// <summary>
        /// Add StationObject
        /// </summary>

        public bool AddStation(DatabaseStationObject station)
        {
            // For an ID that already exists, the old entry is replaced by a copy of the given
            // station and the method returns false. For a new ID, the given instance itself is
            // stored and the method returns true. Either way the station becomes selected.
            if (StationObjects.ContainsKey(station.StationID))
            {
                StationObjects.Remove(station.StationID);

                // The backing field is cleared without going through the setter. This stops the
                // following SelectedID assignment from hitting the equality check, so the copy is
                // refreshed from the replacement.
                _selectedid = string.Empty;


                var stationobject = new DatabaseStationObject();
                stationobject.CopyFrom(station);

                StationObjects.Add(stationobject.StationID, stationobject);

                SelectedID = stationobject.StationID;
                SelectedID = stationobject.StationID;

                return false;
            }
            else
            {
                StationObjects.Add(station.StationID, station);

                SelectedID = station.StationID;
                SelectedID = station.StationID;

                return true;
            }
        }






        /// <summary>
        /// Delete StationObject
        /// </summary>
        public void Delete(string id, bool deletefolder)
        {
            // File and folder for deleting
            if (StationObjects.ContainsKey(id))
            {
                // The value -1 means the deleted station was not selected. Otherwise the index is
                // taken in the filtered list before the station is removed.
                var selected = -1;

                // If station is selected
                if (id == _selectedid) selected = FilteredStations.IndexOf(SelectedStation);

                // Folder to delete
                var foldertodelete = Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, StationObjects[id].Folder);

                // The station file is moved to the recycle bin; if that move reports failure, the
                // file is deleted directly.
                if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveToRecycleBin(StationObjects[id].FileName)) FileHelper.DeleteFile(StationObjects[id].FileName);

                // Delete measurement folder
                if (deletefolder && FileHelper.FolderExists(foldertodelete)) if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveDirectoryToRecycleBin(foldertodelete)) FileHelper.DeleteFolder(foldertodelete, true);


                // The entry is removed only after the file operations, because they read its
                // FileName and Folder.
                StationObjects.Remove(id);



                // If the filtered list is empty, the selection is cleared. If the deleted station
                // was selected, its predecessor is selected instead. For example, deleting the
                // station at index 3 selects the new index 2; deleting index 0 selects the station
                // that followed it.
                if (FilteredStations.Count == 0)
                {
                    SelectedID = string.Empty;
                }
                else
                {
                    if (selected >= 0)
                    {
                        selected--;

                        if (selected < 0) selected = 0;

                        SelectedStation = FilteredStations[selected];
                        SelectedStation = FilteredStations[selected];
                    }
                }
            }
        }










        public void UpdateLists()
        {
        }





        /// <summary>
        /// Returns true when the ID is already used by a different station in the shared stations
        /// list. Stations are told apart by CreationTime, so the station being edited does not
        /// conflict with its own ID. For example, renaming station A to B's ID returns true.
        /// </summary>
        public bool CheckStationIDExists(string stationid, DatabaseStationObject station)
        {
            if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(stationid))
            {
                if (DatabaseListModel.Instance.StationsList.StationObjects[stationid].CreationTime != station.CreationTime)
                {
                    return true;
                }
            }

            return false;
        }












        /// <summary>
        /// Only the first station whose folder matches case-insensitively is examined. The method
        /// returns true when that station has a different CreationTime from the given one. With no
        /// match, or when the match is the same station, it returns false.
        /// </summary>
        public bool CheckFolderExists(string folder, DatabaseStationObject station)
        {
            foreach (var stationobject in _stationobjects)
            {
                if (stationobject.Value.Folder.Equals(folder, StringComparison.OrdinalIgnoreCase))
                {
                    if (stationobject.Value.CreationTime != station.CreationTime)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }
    }
}
