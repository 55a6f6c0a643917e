/*
 * Keeps the profiler measurements for a list view in two dictionaries keyed by the same ID:
 * lightweight infos read from XML files, and the subset of fully loaded measurements. Selection
 * runs through SelectedID, which loads the full measurement on demand and makes an editable copy
 * in CopiedMeasurement. Before another row is taken, CheckModifiedAsync asks whether unsaved edits
 * in that copy should be saved. The list offered to the view is rebuilt on each read: the info
 * values are sorted by the one active sort column and then passed through six text filters.
 * Loading, saving, deleting and PDF output are handed to helper classes or the mediator, and
 * changes reach bindings through property-changed events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Profiler.Measurement;
using Commander.Core.Database.Helper.Profiler.Measurement.Xml;
using Commander.Core.Database.Helper.Profiler.Pdf;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Database;

namespace Commander.Core.Database.Models.Items.Profiler
{
    /// <summary>
    /// Derives from MvxNotifyPropertyChanged so that each RaisePropertyChanged call reaches
    /// MvvmCross bindings; several getters build fresh collections, so raising them is what makes a
    /// view re-read them.
    /// </summary>
    public class ProfilerMeasurementsListObject : MvxNotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Fully loaded measurements, a subset of the infos: an entry is added only by
        /// AddMeasurement with a non-null measurement, which also stores the matching info under
        /// the same key.
        /// </summary>
        private readonly Dictionary<Guid, ProfilerMeasurementObject> _measurementobjects = new Dictionary<Guid, ProfilerMeasurementObject>();
        public Dictionary<Guid, ProfilerMeasurementObject> MeasurementObjects => _measurementobjects;

        /// <summary>
        /// Header data for every known measurement file; this is the master list that the view
        /// shows and that selection checks against.
        /// </summary>
        private readonly Dictionary<Guid, ProfilerMeasurementInfoObject> _measurementinfoobjects = new Dictionary<Guid, ProfilerMeasurementInfoObject>();
        public Dictionary<Guid, ProfilerMeasurementInfoObject> MeasurementInfoObjects => _measurementinfoobjects;

        /// <summary>
        /// Built anew on every read from the dictionary values and never updated in place, so
        /// callers must re-read it after a change, which is why the sort and update methods raise
        /// it.
        /// </summary>
        public ObservableCollection<ProfilerMeasurementInfoObject> MeasurementInfos => GetSortedMeasurementInfos(new ObservableCollection<ProfilerMeasurementInfoObject>(_measurementinfoobjects.Values));
        /// <summary>
        /// Filters the already sorted list, so rows keep the active sort order; like
        /// MeasurementInfos it is a new collection on each read, so each access repeats the sort
        /// and the filtering.
        /// </summary>
        public ObservableCollection<ProfilerMeasurementInfoObject> FilteredMeasurementInfos => GetFilteredMeasurementInfos(MeasurementInfos);
        /// <summary>
        /// Counts infos, not loaded measurements, and ignores the filters.
        /// </summary>
        public int Count => MeasurementInfoObjects.Count;

        private Guid _selectedid = Guid.Empty;
        public Guid SelectedID
        {
            get => _selectedid;
            set
            {
                // Assigning the current ID again does nothing: the edit copy is not rebuilt and no
                // events are raised, so code that needs a refresh has to raise the properties
                // itself.
                if (_selectedid == value)
                {
                    return;
                }

                if (MeasurementObjects.ContainsKey(value)) // Profil geladen
                {
                    _selectedid = value;
                    // Normally a fresh copy of the loaded measurement becomes the edit buffer,
                    // filters that would hide the new row are cleared, and the station list is
                    // told which profiler measurement is selected. While _keepcopied is set, the
                    // existing copy and its edits are kept and only the selection events are
                    // raised.
                    if (!_keepcopied)
                    {
                        CopiedMeasurement = new ProfilerMeasurementObject();
                        CopiedMeasurement.CopyFrom(SelectedMeasurement);
                        ApplyFilterReset(SelectedMeasurementInfo);
                        UpdateStation(SelectedMeasurement);
                        UpdateProperties();
                    }
                    else
                    {
                        RaisePropertyChanged(() => SelectedID);
                        RaisePropertyChanged(() => SelectedMeasurement);
                        RaisePropertyChanged(() => SelectedMeasurementInfo);
                    }
                }
                else if (MeasurementInfoObjects.ContainsKey(value)) // Profil nicht geladen
                {
                    if (Config.ProgramMode == ProgramMode.Profile)
                    {
                        // The full file is read only in profile mode, in the profiler session, on
                        // Windows, and not while a selection is being bounced back. After a
                        // successful load, the recursive assignment takes the loaded branch above,
                        // because _selectedid has not changed yet, and builds the edit copy there.
                        // If loading fails, the info is selected without a loaded measurement.
                        if (!_keepcopied && Config.ProgramSession == ProgramSession.Profiler && Config.ProgramPlatform == ProgramPlatform.Windows && LoadMeasurement(MeasurementInfoObjects[value]) == 0)
                        {
                            SelectedID = value;
                        }
                        else
                        {
                            _selectedid = value;
                            RaiseAllPropertiesChanged();
                        }
                    }
                    else
                    {
                        // Outside profile mode only the info is selected, and SelectedMeasurement
                        // stays null until CheckLoadMeasurement reads the file.
                        _selectedid = value;
                        RaiseAllPropertiesChanged();
                    }
                }
                else // nichts davon
                {
                    // An ID found in neither dictionary, such as Guid.Empty coming from Clear,
                    // drops the edit copy together with the selection.
                    _selectedid = value;
                    CopiedMeasurement = null;
                    RaiseAllPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Null while the selected item is only an info, or while nothing is selected.
        /// </summary>
        public ProfilerMeasurementObject SelectedMeasurement => MeasurementObjects.ContainsKey(SelectedID) ? MeasurementObjects[SelectedID] : null;

        public ProfilerMeasurementInfoObject SelectedMeasurementInfo
        {
            get => MeasurementInfoObjects.ContainsKey(SelectedID) ? MeasurementInfoObjects[SelectedID] : null;
            // The setter does not assign directly. Choosing another existing info goes through
            // CheckModifiedThenSelect, so unsaved edits are offered for saving first; an unknown
            // info or the current one is ignored, and null clears the selection.
            set
            {
                if (value != null)
                {
                    // Anderes MeasurementInfo wählen
                    if (SelectedID != value.ID && MeasurementInfoObjects.ContainsKey(value.ID))
                    {
                        CheckModifiedThenSelect(value.ID);
                    }
                }
                else
                {
                    SelectedID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Called from the SelectedMeasurementInfo setter, which cannot await, so the selection
        /// changes only after the save prompt has been answered.
        /// </summary>
        private async void CheckModifiedThenSelect(Guid id)
        {
            // A result of 0 means nothing was modified, the edits were saved, or they were
            // discarded; any other value is a cancel or a failed save.
            if (await CheckModifiedAsync() == 0)
            {
                SelectedID = id;
            }
            else
            {
                // The view may already show the new row as selected, so the ID is switched to the
                // target and straight back with _keepcopied set. Both changes raise events that
                // move the view back to the old row, while the flag keeps the edit copy from being
                // replaced and skips loading.
                var restoreid = SelectedID;
                _keepcopied = true;
                SelectedID = id;
                SelectedID = restoreid;
                _keepcopied = false;
            }
        }

        /// <summary>
        /// Editable copy of the selected measurement whose Modified flag triggers the save prompt;
        /// the original in MeasurementObjects is what the No answer of CheckModifiedAsync copies
        /// back from.
        /// </summary>
        private ProfilerMeasurementObject _copiedmeasurement;
        public ProfilerMeasurementObject CopiedMeasurement
        {
            get => _copiedmeasurement;
            set
            {
                _copiedmeasurement = value;
                RaisePropertyChanged(() => CopiedMeasurement);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// UpdateLists runs first. With init set the infos are read at once; otherwise the
        /// dictionaries stay empty until InitMeasurementInfos or InitMeasurementInfosStation is
        /// called.
        /// </summary>
        internal ProfilerMeasurementsListObject(bool init)
        {
            UpdateLists();
            if (init)
            {
                InitMeasurementInfos();
            }
        }

        /// <summary>
        /// Fills the info dictionary, preferring the saved info index and falling back to a scan of
        /// the measurement files; full measurements are not loaded here.
        /// </summary>
        internal void InitMeasurementInfos()
        {
            if (!LoadInfos())
            {
                // The selection is cleared during the rebuild and restored in the finally block,
                // but only if its ID is still among the reloaded infos.
                var restoreid = _selectedid;
                SelectedID = Guid.Empty;
                try
                {
                    // Both dictionaries are emptied so that infos of removed files, and
                    // measurements loaded from old file contents, do not survive the rescan.
                    _measurementobjects.Clear();
                    _measurementinfoobjects.Clear();

                    var files = MelvatoDataHelpers.FileList(ProgramSession.Profiler, DataTypes.ProfilerMeasurement);
                    foreach (var filename in files)
                    {
                        var ext = Path.GetExtension(filename);
                        // The extension test ignores letter case, so .xml and .xmlw files are read
                        // in any case and every other file in the folder is skipped.
                        if (ext.ToUpper() == ".xml".ToUpper() ||
                            ext.ToUpper() == ".xml".ToUpper() ||
                            ext.ToUpper() == ".xmlw".ToUpper())
                        {
                            // A file that fails to load returns a non-zero code that is ignored
                            // here, so one bad file does not stop the scan.
                            LoadMeasurementInfo(filename);
                        }
                    }
                }
                finally
                {
                    // Being in finally, this also runs when the scan throws, attaching station
                    // activity data to whatever infos were read; it runs only when the rating
                    // curve activation module is switched on.
                    if (ConfigSession.Instance.ModuleRatingCurveActivations) { XmlProfilerMeasurementInfos.XmlLoadInfosStationActivity(_measurementinfoobjects); }
                    if (_measurementinfoobjects.ContainsKey(restoreid)) { SelectedID = restoreid; }
                }
            }
        }

        /// <summary>
        /// Adds the infos from one station's folder to the existing ones without clearing either
        /// dictionary and without raising events; an info read again replaces its old entry through
        /// AddMeasurement.
        /// </summary>
        internal void InitMeasurementInfosStation(DatabaseStationObject station)
        {
            var files = MelvatoDataHelpers.StationFileList(ProgramSession.Profiler, DataTypes.ProfilerMeasurement, station);
            foreach (var filename in files)
            {
                var ext = Path.GetExtension(filename);
                if (ext.ToUpper() == ".xml".ToUpper() ||
                    ext.ToUpper() == ".xml".ToUpper() ||
                    ext.ToUpper() == ".xmlw".ToUpper())
                {
                    LoadMeasurementInfo(filename);
                }
            }
        }

        #endregion

        #region Methodes

        #region Language

        /// <summary>
        /// Source of the localized texts used by the save prompt and the PDF file dialog.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        #endregion

        #region Config

        /// <summary>
        /// Decides program mode, session and platform for on-demand loading, and which columns take
        /// part in filtering.
        /// </summary>
        private readonly ConfigObject Config = ConfigObject.Instance;

        #endregion

        #region ConfigSession
        /// <summary>
        /// Session settings instance cached for this list.
        /// </summary>
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;

        #endregion

        /// <summary>
        /// Synchronous wrapper for callers that cannot await: it blocks until the user answers the
        /// dialog and returns the same codes as CheckModifiedAsync.
        /// </summary>
        public int CheckModified()
        {
            return CheckModifiedAsync().GetAwaiter().GetResult();
        }

        public async Task<int> CheckModifiedAsync()
        {
            // The prompt appears only when an edit copy exists, is marked modified and no
            // selection bounce is in progress; otherwise 0 lets the caller go on.
            if (CopiedMeasurement != null && CopiedMeasurement.Modified && !_keepcopied)
            {
                var response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(
                    LngMng.GetString("MsgProfilerSaveChangesMeasurement"),
                    LngMng.GetString("MsgTitleConfirmation"),
                    LngMng.GetString("ButtonYes"),
                    LngMng.GetString("ButtonNo"),
                    LngMng.GetString("ButtonCancel"));
                switch (response)
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        // Yes saves the edit copy and passes the save helper's result through, so
                        // a failed save also keeps the current selection.
                        return await Save(CopiedMeasurement);

                    case ConfirmThreeButtonsResponse.No:
                        // No throws the edits away by copying the loaded original back into the
                        // edit copy and then returns 0; if no info is selected, the copy is
                        // dropped instead.
                        if (SelectedMeasurementInfo != null)
                        {
                            CopiedMeasurement.CopyFrom(SelectedMeasurement);
                            UpdateProperties();
                        }
                        else
                        {
                            CopiedMeasurement = null;
                        }
                        break;

                    default:
                        // Cancel, or any other response, returns the cancel code so the caller
                        // keeps the current item.
                        return Base.Helpers.Error.ErrorConstants.ERR_CANCEL; //Vorgang abgebrochen
                }
            }
            return 0;
        }

        /// <summary>
        /// These delete and save methods only forward to the measurement helper and return its
        /// result codes unchanged; they do not touch the dictionaries themselves.
        /// </summary>
        public async Task<int> Delete(ProfilerMeasurementObject measurement)
        {
            return await ProfilerMeasurementHelper.Delete(measurement);
        }

        public async Task<int> Delete(ProfilerMeasurementInfoObject measurementinfo)
        {
            return await ProfilerMeasurementHelper.Delete(measurementinfo);
        }
        
        public async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            return await ProfilerMeasurementHelper.DeleteItems(items);
        }

        public async Task<int> Save(ProfilerMeasurementObject measurement)
        {
            return await ProfilerMeasurementHelper.SaveMeasurement(measurement);
        }

        /// <summary>
        /// Asks for a PDF path and hands the measurement and that path to the mediator; the report
        /// is produced by whatever listens for the profiler PDF message.
        /// </summary>
        public void PdfReport(ProfilerMeasurementObject measurement)
        {
            var fc = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fc.Clear();
            fc.Title(LngMng.GetString("DlgTitlePdfProfiler"));
            fc.DefaultExtension(".pdf");
            fc.AddFilter(LngMng.GetString("DlgFileFilterPdf") + " (*.pdf)", "*.pdf");
            fc.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            // The dialog starts from the measurement's own PDF file name when it has one.
            // Otherwise it starts from the configured report directory joined with a file name
            // built by the helper, so the variable ends up holding a full path.
            var outputdirectory = Config.OutputReportDirectory;
            if (!string.IsNullOrEmpty(measurement.PdfFileName))
            {
                outputdirectory = measurement.PdfFileName;
            }
            else
            {
                outputdirectory = Path.Combine(outputdirectory, ProfilerMeasurementHelper.PdfReportFilename(measurement));
            }
            var filepath = fc.SaveFile(outputdirectory);
            // An empty result means the dialog was cancelled, and nothing is sent.
            if (!string.IsNullOrEmpty(filepath))
            {
                PdfProfilerNestedParameter parameter = new PdfProfilerNestedParameter () { Measurement = measurement, Filename = filepath };
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_PDF_REPORT, parameter);
            }
        }

        /// <summary>
        /// Both dictionaries are emptied before the selection is cleared, so the setter finds the
        /// old ID in neither and also drops the edit copy; if the selection was already empty, the
        /// setter returns early and the copy stays as it was.
        /// </summary>
        public void Clear()
        {
            MeasurementObjects.Clear();
            MeasurementInfoObjects.Clear();
            SelectedID = Guid.Empty;
        }

        /// <summary>
        /// Set only for the short bounce in CheckModifiedThenSelect. While it is true, the
        /// selection setter keeps the edit copy and skips loading, and CheckModifiedAsync skips its
        /// prompt.
        /// </summary>
        private bool _keepcopied;
        public void UpdateProperties()
        {
            UpdateProperties(true);
        }

        /// <summary>
        /// Raises every list property so the view re-reads the freshly built collections. With
        /// select set and no loaded measurement selected, the first filtered row is picked through
        /// SelectedMeasurementInfo, which may show the save prompt; otherwise only the selection
        /// properties are raised.
        /// </summary>
        public void UpdateProperties(bool select)
        {
            var restoreid = _selectedid;
            RaisePropertyChanged(() => MeasurementObjects);
            RaisePropertyChanged(() => MeasurementInfoObjects);
            RaisePropertyChanged(() => MeasurementInfos);
            RaisePropertyChanged(() => FilteredMeasurementInfos);
            RaisePropertyChanged(() => Count);
            if (_selectedid == Guid.Empty)
            {
                SelectedID = restoreid;
            }
            // For example, after LoadMeasurementInfos fills an empty list, SelectedMeasurement is
            // null, so the first row of the filtered list is picked; with the default
            // date-descending sort, that is the newest measurement.
            if (select && SelectedMeasurement == null && FilteredMeasurementInfos.Count > 0)
            {
                SelectedMeasurementInfo = FilteredMeasurementInfos.First();
            }
            else
            {
                RaisePropertyChanged(() => SelectedID);
                RaisePropertyChanged(() => SelectedMeasurement);
                RaisePropertyChanged(() => SelectedMeasurementInfo);
                RaisePropertyChanged(() => CopiedMeasurement); //zur Sicherheit bei geöffneter Bearbeitung wird der Zugriff blockiert. 
            }
        }

        #region filter/sort

        // filter
        private string _filterstationid = "";
        /// <summary>
        /// Each filter setter stores the text and raises FilteredMeasurementInfos so the view
        /// rebuilds the list; setting a filter to null hides every row, because each filter method
        /// rejects a null text.
        /// </summary>
        public string FilterStationID
        {
            get => _filterstationid;
            set
            {
                _filterstationid = value;
                RaisePropertyChanged(() => FilterStationID);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        private string _filterlocation = "";
        public string FilterLocation
        {
            get => _filterlocation;
            set
            {
                _filterlocation = value;
                RaisePropertyChanged(() => FilterLocation);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        private string _filterwater = "";
        public string FilterWater
        {
            get => _filterwater;
            set
            {
                _filterwater = value;
                RaisePropertyChanged(() => FilterWater);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        private string _filtersite = "";
        public string FilterSite
        {
            get => _filtersite;
            set
            {
                _filtersite = value;
                RaisePropertyChanged(() => FilterSite);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        private string _filterdatetime = "";
        public string FilterDateTime
        {
            get => _filterdatetime;
            set
            {
                _filterdatetime = value;
                RaisePropertyChanged(() => FilterDateTime);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        private string _filterall = "";
        public string FilterAll
        {
            get => _filterall;
            set
            {
                _filterall = value;
                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        /// <summary>
        /// Each filter method follows one pattern: a null info or null text rejects, an empty text
        /// accepts, and otherwise a case-insensitive substring test decides, so "ab" matches the
        /// station ID "XAB1". The station ID filter has no column switch and is always applied.
        /// </summary>
        private bool FilterStationIDMethod(ProfilerMeasurementInfoObject measurementinfo, System.String stationid)
        {
            if (measurementinfo == null) return false;
            if (stationid == null) return false;
            if (stationid.Equals(String.Empty)) return true;
            return measurementinfo.StationInfo.StationID.ToUpper().Contains(stationid.ToUpper());
        }

        private bool FilterLocationMethod(ProfilerMeasurementInfoObject measurementinfo, string location)
        {
            if (measurementinfo == null) return false;
            if (location == null) return false;
            // When the location column is switched off in the config, its filter accepts every
            // row, so text in a hidden column cannot hide rows; the water, site and date filters
            // follow the same rule.
            if (!Config.ProfilerMeasurementColumnLocation) return true;
            if (location.Equals(String.Empty)) return true;
            return measurementinfo.StationInfo.Location.ToUpper().Contains(location.ToUpper());
        }

        private bool FilterWaterMethod(ProfilerMeasurementInfoObject measurementinfo, string water)
        {
            if (measurementinfo == null) return false;
            if (water == null) return false;
            if (!Config.ProfilerMeasurementColumnWater) return true;
            if (water.Equals(String.Empty)) return true;
            return measurementinfo.StationInfo.Water.ToUpper().Contains(water.ToUpper());
        }

        private bool FilterSiteMethod(ProfilerMeasurementInfoObject measurementinfo, string site)
        {
            if (measurementinfo == null) return false;
            if (site == null) return false;
            if (!Config.ProfilerMeasurementColumnSite) return true;
            if (site.Equals(String.Empty)) return true;
            return measurementinfo.StationInfo.Site.ToUpper().Contains(site.ToUpper());
        }

        private bool FilterDateTimeMethod(ProfilerMeasurementInfoObject measurementinfo, string datetime)
        {
            if (measurementinfo == null) return false;
            if (datetime == null) return false;
            if (!Config.ProfilerMeasurementColumnDateTime) return true;
            if (datetime == "") return true;
            // Matches against the creation time formatted to minutes by the value helper, so any
            // part of that formatted text matches as a substring.
            return ValueHelper.DateTimeToMelvatoDateTimeMinutes(measurementinfo.CreationTime).ToUpper().Contains(datetime.ToUpper());
        }

        /// <summary>
        /// Accepts a row when any visible text column contains the text: the station ID always, and
        /// location, water and site only when their columns are switched on; the creation time is
        /// not searched.
        /// </summary>
        private bool FilterAllMethod(ProfilerMeasurementInfoObject measurementinfo, string filter)
        {
            if (measurementinfo == null) return false;
            if (filter == null) return false;
            if (filter.Equals(String.Empty)) return true;
            if (measurementinfo.StationInfo.StationID.ToUpper().Contains(filter.ToUpper())) return true;
            if (Config.ProfilerMeasurementColumnLocation && measurementinfo.StationInfo.Location.ToUpper().Contains(filter.ToUpper())) return true;
            if (Config.ProfilerMeasurementColumnWater && measurementinfo.StationInfo.Water.ToUpper().Contains(filter.ToUpper())) return true;
            if (Config.ProfilerMeasurementColumnSite && measurementinfo.StationInfo.Site.ToUpper().Contains(filter.ToUpper())) return true;
            return false;
        }

        /// <summary>
        /// Keeps the incoming order, so the result stays sorted the way MeasurementInfos was.
        /// </summary>
        private ObservableCollection<ProfilerMeasurementInfoObject> GetFilteredMeasurementInfos(ObservableCollection<ProfilerMeasurementInfoObject> measurementinfos)
        {
            var filteredinfos = new ObservableCollection<ProfilerMeasurementInfoObject>();
            foreach (var measurementinfo in measurementinfos.Where(measurementinfo => ApplyFilter(measurementinfo))) filteredinfos.Add(measurementinfo);
            return filteredinfos;
        }

        /// <summary>
        /// A row must pass all six filters, and evaluation stops at the first one that fails.
        /// </summary>
        private bool ApplyFilter(ProfilerMeasurementInfoObject measurementinfo)
        {
            return FilterStationIDMethod(measurementinfo, FilterStationID) &&
                   FilterLocationMethod(measurementinfo, FilterLocation) &&
                   FilterWaterMethod(measurementinfo, FilterWater) &&
                   FilterSiteMethod(measurementinfo, FilterSite) &&
                   FilterDateTimeMethod(measurementinfo, FilterDateTime) &&
                   FilterAllMethod(measurementinfo, FilterAll);
        }

        /// <summary>
        /// Clears only the filters that would hide the given info, so a newly selected row becomes
        /// visible while the other filters stay; with a null info every filter method returns
        /// false, and all six are cleared.
        /// </summary>
        public void ApplyFilterReset(ProfilerMeasurementInfoObject measurementinfo)
        {
            if (!FilterStationIDMethod(measurementinfo, FilterStationID)) FilterStationID = "";
            if (!FilterLocationMethod(measurementinfo, FilterLocation)) FilterLocation = "";
            if (!FilterWaterMethod(measurementinfo, FilterWater)) FilterWater = "";
            if (!FilterSiteMethod(measurementinfo, FilterSite)) FilterSite = "";
            if (!FilterDateTimeMethod(measurementinfo, FilterDateTime)) FilterDateTime = "";
            if (!FilterAllMethod(measurementinfo, FilterAll)) FilterAll = "";
        }

        /// <summary>
        /// Each assignment raises its own events, so the filtered list is announced six times.
        /// </summary>
        public void ResetFilter()
        {
            FilterStationID = "";
            FilterLocation = "";
            FilterWater = "";
            FilterSite = "";
            FilterDateTime = "";
            FilterAll = "";
        }

        // sort
        private SortOrder _sortstationid = SortOrder.None;
        /// <summary>
        /// Only one sort column is active at a time: an Ascending or Descending value resets all
        /// seven orders and then sets this one. Any other value changes nothing, but events are
        /// still raised, so a column cannot be switched off on its own.
        /// </summary>
        public SortOrder SortStationID
        {
            get => _sortstationid;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortstationid = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortlocation = SortOrder.None;
        public SortOrder SortLocation
        {
            get => _sortlocation;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortlocation = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortwater = SortOrder.None;
        public SortOrder SortWater
        {
            get => _sortwater;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortwater = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortsite = SortOrder.None;
        public SortOrder SortSite
        {
            get => _sortsite;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortsite = value;
                }
                SortPropertyChanged();
            }
        }

        /// <summary>
        /// Date descending is the starting order, so the newest measurement is listed first until
        /// another column is chosen.
        /// </summary>
        private SortOrder _sortdatetime = SortOrder.Descending;
        public SortOrder SortDateTime
        {
            get => _sortdatetime;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortdatetime = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortorigin = SortOrder.None;
        public SortOrder SortOrigin
        {
            get => _sortorigin;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortorigin = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortdischarge = SortOrder.None;
        public SortOrder SortDischarge
        {
            get => _sortdischarge;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortdischarge = value;
                }
                SortPropertyChanged();
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no events fire until SortPropertyChanged raises
        /// them all together.
        /// </summary>
        private void SortPropertyReset()
        {
            _sortstationid = SortOrder.None;
            _sortlocation = SortOrder.None;
            _sortwater = SortOrder.None;
            _sortsite = SortOrder.None;
            _sortdatetime = SortOrder.None;
            _sortorigin = SortOrder.None;
            _sortdischarge = SortOrder.None;
        }

        /// <summary>
        /// Raises every sort property so all column headers update, and both lists so the view
        /// rebuilds them in the new order.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortStationID);
            RaisePropertyChanged(() => SortLocation);
            RaisePropertyChanged(() => SortWater);
            RaisePropertyChanged(() => SortSite);
            RaisePropertyChanged(() => SortDateTime);
            RaisePropertyChanged(() => SortOrigin);
            RaisePropertyChanged(() => SortDischarge);
            RaisePropertyChanged(() => MeasurementInfos);
            RaisePropertyChanged(() => FilteredMeasurementInfos);
        }

        /// <summary>
        /// Checks the columns in a fixed order and returns at the first one that is not None; after
        /// SortPropertyReset, only one can be set. Each text or discharge sort breaks ties by
        /// creation time, newest first, so two measurements of station "A" list the newer one on
        /// top in either direction. If all are None, the input is returned in dictionary order.
        /// </summary>
        private ObservableCollection<ProfilerMeasurementInfoObject> GetSortedMeasurementInfos(ObservableCollection<ProfilerMeasurementInfoObject> measurementinfos)
        {
            switch (SortStationID)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderBy(x => x.StationInfo.StationID).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.StationInfo.StationID).ThenByDescending(x => x.CreationTime));
            }

            switch (SortLocation)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderBy(x => x.StationInfo.Location).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.StationInfo.Location).ThenByDescending(x => x.CreationTime));
            }

            switch (SortWater)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderBy(x => x.StationInfo.Water).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.StationInfo.Water).ThenByDescending(x => x.CreationTime));
            }

            switch (SortSite)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderBy(x => x.StationInfo.Site).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.StationInfo.Site).ThenByDescending(x => x.CreationTime));
            }

            // The date sort needs no tie-breaker, because it already orders by creation time.
            switch (SortDateTime)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderBy(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.CreationTime));
            }

            // A profiler measurement holds no origin, so all tie and are ordered newest first.
            switch (SortOrigin)
            {
                case SortOrder.Ascending:
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.CreationTime));
            }

            // Orders by each info's mean discharge value.
            switch (SortDischarge)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderBy(x => x.DischargeMean).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(
                        measurementinfos.OrderByDescending(x => x.DischargeMean).ThenByDescending(x => x.CreationTime));
            }
            return measurementinfos;
        }

        #endregion

        #region Load/Save

        /// <summary>
        /// Reads only the header data of a file and registers it as an info with no loaded
        /// measurement; if the XML reader returns a non-zero code, that code is returned and
        /// nothing is added.
        /// </summary>
        public int LoadMeasurementInfo(string filename)
        {
            var measurementinfo = new ProfilerMeasurementInfoObject();
            var result = XmlProfilerMeasurementLoad.LoadMeasurementInfoXmlFile(filename, measurementinfo);
            if (result == 0)
            {
                result = AddMeasurement(measurementinfo, null);
            }
            return result;
        }

        /// <summary>
        /// Reads the full file named by the info and stores it together with the info; Loading is
        /// true only while the XML reader fills the object and is cleared whether or not the read
        /// succeeded.
        /// </summary>
        public int LoadMeasurement(ProfilerMeasurementInfoObject measurementinfo)
        {
            var measurement = new ProfilerMeasurementObject() { Loading = true };
            var result = XmlProfilerMeasurementLoad.LoadMeasurementXmlFile(measurementinfo.FileName, measurement);
            measurement.Loading = false;
            if (result == 0)
            {
                // The info's ID is the key used by the list and the selection, so a file whose
                // stored ID differs is given the info's ID; without this, AddMeasurement would
                // reject the pair with -1120.
                if (!measurement.ID.Equals(measurementinfo.ID))
                {
                    measurement.ID = measurementinfo.ID;
                }
                result = AddMeasurement(measurementinfo, measurement);
            }
            return result;
        }

        /// <summary>
        /// Adds infos for a batch of files: files of other types are skipped silently and failed
        /// reads are ignored. Properties are raised once at the end, which may also select the
        /// first row.
        /// </summary>
        public void LoadMeasurementInfos(List<string> files)
        {
            foreach (var file in files)
            {
                var type = FileTypesHelper.FileType(file);
                switch (type)
                {
                    case FileTypes.Xml:
                    case FileTypes.XmlProfiler:
                        LoadMeasurementInfo(file);
                        break;
                }
            }
            UpdateProperties();
        }

        /// <summary>
        /// Stores an info alone, or an info with its full measurement, replacing any entries
        /// already under the same ID; removing first is needed because Dictionary.Add throws on an
        /// existing key. A pair with different IDs is refused with -1120 and changes neither
        /// dictionary.
        /// </summary>
        public int AddMeasurement(ProfilerMeasurementInfoObject measurementinfo, ProfilerMeasurementObject measurement)
        {
            if (measurement == null)
            {
                if (MeasurementInfoObjects.ContainsKey(measurementinfo.ID))
                {
                    MeasurementInfoObjects.Remove(measurementinfo.ID);
                }
                MeasurementInfoObjects.Add(measurementinfo.ID, measurementinfo);
                return 0;
            }
            else
            {
                if (measurement.ID == measurementinfo.ID)
                {
                    if (MeasurementObjects.ContainsKey(measurement.ID))
                    {
                        MeasurementObjects.Remove(measurement.ID);
                    }
                    MeasurementObjects.Add(measurement.ID, measurement);
                    if (MeasurementInfoObjects.ContainsKey(measurementinfo.ID))
                    {
                        MeasurementInfoObjects.Remove(measurementinfo.ID);
                    }
                    MeasurementInfoObjects.Add(measurementinfo.ID, measurementinfo);
                    return 0;
                }
                return -1120; // ungültig
            }
        }

        /// <summary>
        /// Makes sure the selected measurement is loaded, building a fresh edit copy when it had to
        /// be read, and returns true if it is loaded afterwards. If nothing is loaded for
        /// _selectedid, that ID must be an info key, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public bool CheckLoadMeasurement()
        {
            if (!MeasurementObjects.ContainsKey(_selectedid))
            {
                if (LoadMeasurement(MeasurementInfoObjects[_selectedid]) == 0)
                {
                    CopiedMeasurement = new ProfilerMeasurementObject();
                    CopiedMeasurement.CopyFrom(SelectedMeasurement);
                    UpdateProperties();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the current infos to the index that LoadInfos reads on a later
        /// InitMeasurementInfos.
        /// </summary>
        public void SaveInfos()
        {
            XmlProfilerMeasurementInfos.XmlSaveInfos(_measurementinfoobjects);
        }

        /// <summary>
        /// Uses the info index only when the config switches it on and it yields at least one info.
        /// When switched on, the dictionary is cleared first either way, and an empty result makes
        /// InitMeasurementInfos fall back to scanning the files.
        /// </summary>
        private bool LoadInfos()
        {
            if (Config.MelvatoDataInfos)
            {
                _measurementinfoobjects.Clear();
                XmlProfilerMeasurementInfos.XmlLoadInfos(_measurementinfoobjects);
                if (_measurementinfoobjects.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Removes the file and both dictionary entries for an ID. When the deleted row was
        /// selected, its position in the filtered list is taken before removal and the row above it
        /// is selected afterwards: deleting row 3 selects the new row 2, and deleting row 0 selects
        /// the new row 0. If no rows remain, the selection is cleared.
        /// </summary>
        public void Delete(Guid id)
        {
            if (MeasurementInfoObjects.ContainsKey(id))
            {
                var pos = -1; // keine Selektion
                if (id == _selectedid)
                {
                    pos = FilteredMeasurementInfos.IndexOf(SelectedMeasurementInfo);
                }

                // The file goes to the recycle bin when the platform service manages that, and is
                // deleted outright when the service reports failure.
                if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveToRecycleBin(MeasurementInfoObjects[id].FileName))
                {
                    FileHelper.DeleteFile(MeasurementInfoObjects[id].FileName);
                }
                MeasurementInfoObjects.Remove(id);
                if (MeasurementObjects.ContainsKey(id))
                {
                    MeasurementObjects.Remove(id);
                }
                // The edit copy belonged to the deleted measurement, so it is dropped; this also
                // keeps the selection change below from showing a save prompt.
                if (id == _selectedid) { CopiedMeasurement = null; }

                if (FilteredMeasurementInfos.Count == 0)
                {
                    SelectedID = Guid.Empty;
                }
                else 
                {
                    // When another row was deleted, pos stays -1 and the current selection is left
                    // as it is.
                    if (pos >= 0)
                    {
                        pos--;
                        if (pos < 0) { pos = 0; }
                        SelectedMeasurementInfo = FilteredMeasurementInfos[pos];
                        SelectedMeasurementInfo = FilteredMeasurementInfos[pos];
                    }
                }


            }
            else
            if (MeasurementObjects.ContainsKey(id))
            {
                // A measurement loaded without an info is deleted straight from its own file name,
                // without the recycle bin.
                FileHelper.DeleteFile(MeasurementObjects[id].FileName);
                MeasurementObjects.Remove(id);
                if (MeasurementInfoObjects.ContainsKey(id))
                {
                    MeasurementInfoObjects.Remove(id);
                }
            }

        }
        
        /// <summary>
        /// Rewrites the stored paths of a station's measurements and infos to its current folder,
        /// keeping each file name, so a.xml in the old folder becomes a.xml under the new station
        /// folder. Picture entries are cut down to bare file names.
        /// </summary>
        public void UpdateStationFolder(DatabaseStationObject station)
        {
            var stationfolder = MelvatoDataHelpers.Folder(station, ProgramSession.Profiler, DataTypes.ProfilerMeasurement);

            // The selected measurement is reloaded from its info's file name before the paths
            // below are rewritten, which replaces the loaded object; the edit copy is not touched
            // here.
            if (SelectedMeasurement != null)
            {
                LoadMeasurement(_measurementinfoobjects[SelectedID]);
            }

            foreach (var measurement in _measurementobjects)
            {
                // Station IDs are compared without regard to case, so every measurement of the
                // station is moved however its ID is written.
                if (measurement.Value.Station.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
                {
                    measurement.Value.FileName = Path.Combine(stationfolder, Path.GetFileName(measurement.Value.FileName));
                    measurement.Value.Station.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(measurement.Value.Station.Picture))
                    {
                        measurement.Value.Station.Picture = Path.GetFileName(measurement.Value.Station.Picture);
                    }
                    if (!string.IsNullOrEmpty(measurement.Value.Picture))
                    {
                        measurement.Value.Picture = Path.GetFileName(measurement.Value.Picture);
                    }
                }
            }
            foreach (var measurementinfo in _measurementinfoobjects)
            {
                if (measurementinfo.Value.StationInfo.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
                {
                    measurementinfo.Value.FileName = Path.Combine(stationfolder, Path.GetFileName(measurementinfo.Value.FileName));
                    measurementinfo.Value.StationInfo.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(measurementinfo.Value.StationInfo.Picture))
                    {
                        measurementinfo.Value.StationInfo.Picture = Path.GetFileName(measurementinfo.Value.StationInfo.Picture);
                    }
                    if (!string.IsNullOrEmpty(measurementinfo.Value.Picture))
                    {
                        measurementinfo.Value.Picture = Path.GetFileName(measurementinfo.Value.Picture);
                    }
                }
            }
        }

        public void UpdateLists()
        {
        }

        /// <summary>
        /// Refreshes the displayed values of both the original and the edit copy, then raises the
        /// list properties with select false, so no row is picked automatically.
        /// </summary>
        public void UpdateValues()
        {
            if (SelectedMeasurement != null)
            {
                SelectedMeasurement.RaiseAllPropertiesChanged();
                SelectedMeasurement.UpdateValues();
            }
            if (CopiedMeasurement != null)
            {
                CopiedMeasurement.RaiseAllPropertiesChanged();
                CopiedMeasurement.UpdateValues();
            }
            UpdateProperties(false);
        }

        /// <summary>
        /// Tells the shared station list which profiler measurement belongs to the station and
        /// clears its TQ measurement info selection; a measurement whose station ID is not in that
        /// list changes nothing.
        /// </summary>
        private void UpdateStation(ProfilerMeasurementObject measurement)
        {
            if (measurement != null && DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(measurement.Station.StationID))
            {
                var station = DatabaseListModel.Instance.StationsList.StationObjects[measurement.Station.StationID];

                station.SelectedProfilerId = measurement.ID;
                station.SelectedTQMeasurementInfo = null;

                // The copied station is updated as well only when it is the same station, compared
                // here case-sensitively.
                if (DatabaseListModel.Instance.StationsList.CopiedStation != null && DatabaseListModel.Instance.StationsList.CopiedStation.StationID.Equals(measurement.Station.StationID))
                {
                    DatabaseListModel.Instance.StationsList.CopiedStation.SelectedProfilerId = measurement.ID;
                    DatabaseListModel.Instance.StationsList.CopiedStation.SelectedTQMeasurementInfo = null;
                }
            }
        }

        #endregion
    }
}
