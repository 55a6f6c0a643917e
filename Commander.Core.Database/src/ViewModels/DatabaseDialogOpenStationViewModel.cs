/*
 * A dialog view model that lets the user pick a station from the shared stations list, narrow it
 * with five text filters and order it by one of four columns. Prepare takes the preselected
 * station ID and an optional station; if a station is given, the dialog can also save it through
 * Create. FilteredStations is rebuilt on every read by filtering and then sorting, and each filter
 * and sort setter raises a change for it so bound views read it again. Every command closes the
 * dialog with a pair: Confirm gives (true, selected ID), Create gives (true, saved ID), Ignore
 * gives (true, null) and Back gives (false, null).
 */
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Helper.Database.Parameter;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static Commander.Core.Base.Defaults.Defaults;

namespace Commander.Core.Database.ViewModels
{
    /// <summary>
    /// The close result is a pair whose key is false only for Back and whose value is a station ID
    /// or null.
    /// </summary>
    public class DatabaseDialogOpenStationViewModel : ViewModelBase, IMvxViewModel<DatabaseStationNestedParameter, ValueReference<KeyValuePair<bool, string>>>
    {
        public DatabaseStationObject Station { get { return _station; } }
        /// <summary>
        /// Holds the station passed to Prepare, or null when none was given; Create saves this
        /// object.
        /// </summary>
        private DatabaseStationObject _station = null;

        /// <summary>
        /// Prepare sets this to true exactly when a station was passed in.
        /// </summary>
        public bool StationEdit { get; set; } = false;
        private bool _edittypecreate = true;
        public bool EditTypeCreate
        {
            set
            {
                _edittypecreate = value;

                RaisePropertyChanged(() => EditTypeCreate);
            }
            get
            {
                // Because of the AND with StationEdit, this reads false whenever no station was
                // supplied, whatever was last assigned.
                return StationEdit && _edittypecreate;
            }
        }

        /// <summary>
        /// Each read copies the list's dictionary values into a new collection, filters it and
        /// sorts it, so every change notification hands the view a fresh instance.
        /// </summary>
        public ObservableCollection<DatabaseStationObject> FilteredStations { get { return GetSortedStations(GetFilteredStations(new ObservableCollection<DatabaseStationObject>(StationsList.StationObjects.Values))); } }
        public DatabaseStationObject SelectedStation
        {
            set
            {
                // Null values and IDs not in the list are ignored and the previous selection is
                // kept, but the change is still raised so the view returns to the stored
                // selection.
                if (value != null && StationsList.StationObjects.ContainsKey(value.StationID))
                    _selectedstationid = value.StationID;
                RaisePropertyChanged(() => SelectedStation);
            }
            get
            {
                // The station is looked up by ID on each read, so this returns null if nothing was
                // chosen or that ID has since left the list.
                if (!String.IsNullOrEmpty(_selectedstationid) && StationsList.StationObjects.ContainsKey(_selectedstationid))
                    return StationsList.StationObjects[_selectedstationid];
                else
                    return null;
            }
        }

        /// <summary>
        /// Only the ID is stored, so the selection follows whatever object the list currently holds
        /// under that key.
        /// </summary>
        private string _selectedstationid = string.Empty;

        /// <summary>
        /// The list is the singleton's shared instance; saves from this dialog change it for every
        /// other user of DatabaseListModel.
        /// </summary>
        public DatabaseStationsListObject StationsList { get { return DatabaseListModel.Instance.StationsList; } }

        public int Count { get { return StationsList.Count; } }

        public DatabaseDialogOpenStationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// MvvmCross calls this before Initialize, so Prepare sets the starting selection and the
        /// create mode before the view binds.
        /// </summary>
        public void Prepare(DatabaseStationNestedParameter parameter)
        {
            _selectedstationid = parameter.StationID;
            _station = parameter.Station;
            StationEdit = _station != null;
            // This restores the default, so EditTypeCreate reads true whenever a station was
            // supplied.
            _edittypecreate = true;
        }
        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
                
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The pending close task is cancelled only when the view is finishing and the task is
            // still pending, so a caller awaiting the result is released when the view is
            // dismissed without a command.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }

        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                // Each read of the property creates a new command instance.
                return new MvxAsyncCommand(() => Confirm());
            }
        }
        private async Task Confirm()
        {
            // With no selection made, the value is the ID given in Prepare, which may be an empty
            // string.
            await NavigationService.Close(this, new ValueReference<KeyValuePair<bool, string>>(new KeyValuePair<bool, string>(true, _selectedstationid)));
        }
        public IMvxAsyncCommand CreateCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Create());
            }
        }
        private async Task Create()
        {
            // The dialog closes only when the list reports RET_OK; on any other result it stays
            // open and nothing is returned.
            if (await StationsList.Save(_station) == RET_OK)
                await NavigationService.Close(this, new ValueReference<KeyValuePair<bool, string>>(new KeyValuePair<bool, string>(true, _station.StationID)));
        }
        public IMvxAsyncCommand IgnoreCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Ignore());
            }
        }
        private async Task Ignore()
        {
            // The key stays true here, unlike Back, but no station ID is returned.
            await NavigationService.Close(this, new ValueReference<KeyValuePair<bool, string>>(new KeyValuePair<bool, string>(true, null)));
        }
        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Back());
            }
        }
        private async Task Back()
        {
            await NavigationService.Close(this, new ValueReference<KeyValuePair<bool, string>>(new KeyValuePair<bool, string>(false, null)));
        }

        /// <summary>
        /// Every filter starts empty, and an empty filter lets every station through.
        /// </summary>
        private string _filterstationid = "";
        public string FilterStationID
        {
            set
            {
                _filterstationid = value;
                RaisePropertyChanged(() => FilterStationID);
                // FilteredStations is computed from these fields, so it must be raised as well;
                // otherwise the list would not refresh.
                RaisePropertyChanged(() => FilteredStations);
            }
            get
            {
                return _filterstationid;
            }
        }
        private string _filterlocation = "";
        public string FilterLocation
        {
            set
            {
                _filterlocation = value;
                RaisePropertyChanged(() => FilterLocation);
                RaisePropertyChanged(() => FilteredStations);
            }
            get
            {
                return _filterlocation;
            }
        }
        private string _filterwater = "";
        public string FilterWater
        {
            set
            {
                _filterwater = value;
                RaisePropertyChanged(() => FilterWater);
                RaisePropertyChanged(() => FilteredStations);
            }
            get
            {
                return _filterwater;
            }
        }
        private string _filtersite = "";
        public string FilterSite
        {
            set
            {
                _filtersite = value;
                RaisePropertyChanged(() => FilterSite);
                RaisePropertyChanged(() => FilteredStations);
            }
            get
            {
                return _filtersite;
            }
        }
        private string _filterall = "";
        public string FilterAll
        {
            set
            {
                _filterall = value;
                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredStations);
            }
            get
            {
                return _filterall;
            }
        }

        /// <summary>
        /// A null station or filter excludes the station, and an empty filter keeps it. Otherwise
        /// the match is a case-insensitive substring test done by upper-casing both sides; for
        /// example, "ab" matches the ID "XAB1". The next three methods apply the same rules to
        /// Location, Water and Site.
        /// </summary>
        private bool FilterStationIDMethod(DatabaseStationObject station, string stationid)
        {
            if (station == null)
                return false;

            if (stationid == null)
                return false;

            if (stationid.Equals(string.Empty))
                return true;

            return station.StationID.ToUpper().Contains(stationid.ToUpper());
        }
        private bool FilterLocationMethod(DatabaseStationObject station, string location)
        {
            if (station == null)
                return false;

            if (location == null)
                return false;

            if (location.Equals(string.Empty))
                return true;

            return station.Location.ToUpper().Contains(location.ToUpper());
        }
        private bool FilterWaterMethod(DatabaseStationObject station, string water)
        {
            if (station == null)
                return false;

            if (water == null)
                return false;

            if (water.Equals(string.Empty))
                return true;

            return station.Water.ToUpper().Contains(water.ToUpper());
        }
        private bool FilterSiteMethod(DatabaseStationObject station, string site)
        {
            if (station == null)
                return false;

            if (site == null)
                return false;

            if (site.Equals(string.Empty))
                return true;

            return station.Site.ToUpper().Contains(site.ToUpper());
        }
        /// <summary>
        /// This matches if any one of the four fields contains the text, so "ab" keeps a station
        /// whose Site contains "AB" even when its ID does not.
        /// </summary>
        private bool FilterAllMethod(DatabaseStationObject station, string filter)
        {
            if (station == null)
                return false;

            if (filter == null)
                return false;

            if (filter.Equals(string.Empty))
                return true;

            if (station.StationID.ToUpper().Contains(filter.ToUpper()))
                return true;
            if (station.Location.ToUpper().Contains(filter.ToUpper()))
                return true;
            if (station.Water.ToUpper().Contains(filter.ToUpper()))
                return true;
            if (station.Site.ToUpper().Contains(filter.ToUpper()))
                return true;

            return false;
        }
        private ObservableCollection<DatabaseStationObject> GetFilteredStations(ObservableCollection<DatabaseStationObject> stations)
        {
            ObservableCollection<DatabaseStationObject> result = new ObservableCollection<DatabaseStationObject>();
        
            // A station must pass all five filters. With FilterStationID "1" and FilterAll "lake",
            // only stations whose ID contains "1" and that have "LAKE" in some field remain.
            foreach (DatabaseStationObject station in stations.Where(p => FilterStationIDMethod(p, FilterStationID) && FilterLocationMethod(p, FilterLocation) && FilterWaterMethod(p, FilterWater) && FilterSiteMethod(p, FilterSite) && FilterAllMethod(p, FilterAll)))
                result.Add(station);
        
            return result;
        }
        /// <summary>
        /// Each assignment raises its own notifications, so FilteredStations is rebuilt five times
        /// here.
        /// </summary>
        public void ResetFilter()
        {
            FilterStationID = "";
            FilterLocation = "";
            FilterWater = "";
            FilterSite = "";
            FilterAll = "";
        }

        /// <summary>
        /// Only StationID starts as Ascending, so the list is first shown sorted by ID.
        /// </summary>
        private SortOrder _sortstationid = SortOrder.Ascending;
        public SortOrder SortStationID
        {
            set
            {
                // Only Ascending and Descending are taken. Any other value, such as None, leaves
                // every sort field as it was but still raises the notifications. Clearing all four
                // fields first keeps at most one column active.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortstationid = value;
                }
                SortPropertyChanged();
            }
            get
            {
                return _sortstationid;
            }
        }
        private SortOrder _sortlocation = SortOrder.None;
        public SortOrder SortLocation
        {
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortlocation = value;
                }
                SortPropertyChanged();
            }
            get
            {
                return _sortlocation;
            }
        }
        private SortOrder _sortwater = SortOrder.None;
        public SortOrder SortWater
        {
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortwater = value;
                }
                SortPropertyChanged();
            }
            get
            {
                return _sortwater;
            }
        }
        private SortOrder _sortsite = SortOrder.None;
        public SortOrder SortSite
        {
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortsite = value;
                }
                SortPropertyChanged();
            }
            get
            {
                return _sortsite;
            }
        }
        /// <summary>
        /// Only the fields are cleared; the caller raises the notifications afterwards through
        /// SortPropertyChanged.
        /// </summary>
        private void SortPropertyReset()
        {
            _sortstationid = SortOrder.None;
            _sortlocation = SortOrder.None;
            _sortwater = SortOrder.None;
            _sortsite = SortOrder.None;
        }
        private void SortPropertyChanged()
        {
            // All four are raised because setting one column clears the other three.
            RaisePropertyChanged(() => SortStationID);
            RaisePropertyChanged(() => SortLocation);
            RaisePropertyChanged(() => SortWater);
            RaisePropertyChanged(() => SortSite);

            RaisePropertyChanged(() => FilteredStations);
        }
        private ObservableCollection<DatabaseStationObject> GetSortedStations(ObservableCollection<DatabaseStationObject> stations)
        {
            // The columns are checked in the order StationID, Location, Water, Site, and the first
            // one that is not None decides the order. If all four are None, the filtered stations
            // keep the order in which the dictionary's values were enumerated.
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
    }
}
