/*
 * Lets the user pick one profiler profile from a shared list and returns its ID to the caller
 * through MvvmCross navigation. Prepare stores the incoming ID as the preselection. Confirm closes
 * the dialog with the selected ID, and Back closes it with Guid.Empty. FilteredProfiles is rebuilt
 * on every read: it copies the shared dictionary's values, keeps those that pass all five text
 * filters, then orders them by the active sort column. Every filter or sort setter raises a change
 * notification for FilteredProfiles so the bound list reads it again, and the sort setters keep at
 * most one column active at a time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Collections.ObjectModel;

using System.Linq.Expressions;

using Melvato.Core.Common.Helpers;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Sort;

using Commander.Core.Base.ViewModels;

using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Profiler;

using MvvmCross.Navigation;
using MvvmCross.Commands;
using MvvmCross.ViewModels;


namespace Commander.Core.Database.ViewModels
{
    /// <summary>
    /// The generic navigation interface makes the caller pass a ValueReference&lt;Guid&gt; into
    /// Prepare and get a ValueReference&lt;Guid&gt; back from Close.
    /// </summary>
    public class DatabaseDialogOpenProfileViewModel : ViewModelBase, IMvxViewModel<ValueReference<Guid>, ValueReference<Guid>>
    {
        public ObservableCollection<ProfilerProfileInfoObject> FilteredProfiles
        {
            get
            {
                // Nothing is cached, so each get allocates new collections. Filtering runs before
                // sorting, so only matching profiles are ordered.
                return GetSortedProfileInfos(this.GetFilteredProfileInfos(new ObservableCollection<ProfilerProfileInfoObject>(ProfilerProfilesList.ProfileInfoObjects.Values)));
            }
        }

        /// <summary>
        /// Selection is kept as a dictionary key, not an object reference. Guid.Empty means nothing
        /// is selected unless Prepare supplies an ID.
        /// </summary>
        private Guid _selectedprofileid = Guid.Empty;

        public ProfilerProfileInfoObject SelectedProfile
        {
            get
            {
                // An ID that is missing from the dictionary yields null instead of a
                // KeyNotFoundException. Examples are Guid.Empty or the ID of a profile no longer
                // in the list.
                if(ProfilerProfilesList.ProfileInfoObjects.ContainsKey(_selectedprofileid))
                {
                    return ProfilerProfilesList.ProfileInfoObjects[_selectedprofileid];
                }
                return null;
            }
            set
            {
                // A null value, or a profile whose ID is not in the shared dictionary, is ignored
                // and the previous selection stays. This setter raises no change notification.
                if(value != null && ProfilerProfilesList.ProfileInfoObjects.ContainsKey(value.ID))
                {
                    _selectedprofileid = value.ID;
                }
            }
        }
        public ProfilerProfilesListObject ProfilerProfilesList
        {
            get
            {
                // Resolved through the DatabaseListModel singleton on every access, so the dialog
                // always reads the current shared list.
                return DatabaseListModel.Instance.ProfilerProfilesList;
            }
        }

        public int Count
        {
            get
            {
                // This is the size of the whole unfiltered list, not the number of entries in
                // FilteredProfiles.
                return ProfilerProfilesList.Count;
            }
        }


        /******************************/
        /* Construction/Initialization */
        public DatabaseDialogOpenProfileViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
        public void Prepare(ValueReference<Guid> parameter)
        {
            // The ID is stored unchecked. SelectedProfile returns null until a profile with this
            // ID exists in the dictionary.
            _selectedprofileid = parameter.Value;
        }
        public override async Task Initialize()
        {
            await base.Initialize();
        }

        // Initialize: Dialog View
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // If the view finishes while the caller still awaits the completion source, cancelling
            // it lets that await end instead of waiting forever. A task that already completed is
            // left untouched.
            if(viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        /******************************/
        /* Commands */
        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                // Each read of the property creates a new command instance.
                return new MvxAsyncCommand(() => this.Confirm());
            }
        }
        private async Task Confirm()
        {
            // The stored ID is returned as it is, even if it matches no profile. That includes
            // Guid.Empty when nothing was ever selected.
            await base.NavigationService.Close(this, new ValueReference<Guid>(_selectedprofileid));
        }

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => this.Back());
            }
        }
        private async Task Back()
        {
            // Guid.Empty tells the caller that no profile was chosen.
            await base.NavigationService.Close(this, new ValueReference<Guid>(Guid.Empty));
        }

        /******************************/
        /* Filter */
        private string _filterstationid = "";
        /// <summary>
        /// Each filter setter stores the text and then notifies both itself and FilteredProfiles.
        /// Setting a filter to null hides every profile, because the matching method returns false
        /// for null text.
        /// </summary>
        public string FilterStationID
        {
            get
            {
                return _filterstationid;
            }
            set
            {
                _filterstationid = value;

                RaisePropertyChanged(() => this.FilterStationID);
                RaisePropertyChanged(() => this.FilteredProfiles);
            }
        }

        private string _filterlocation = "";
        /// <summary>
        /// Behaves like FilterStationID but feeds FilterLocationMethod.
        /// </summary>
        public string FilterLocation
        {
            get
            {
                return _filterlocation;
            }
            set
            {
                _filterlocation = value;

                RaisePropertyChanged(() => this.FilterLocation);
                RaisePropertyChanged(() => this.FilteredProfiles);
            }
        }

        private string _filterwater = "";
        /// <summary>
        /// Behaves like FilterStationID but feeds FilterWaterMethod.
        /// </summary>
        public string FilterWater
        {
            get
            {
                return _filterwater;
            }
            set
            {
                _filterwater = value;

                RaisePropertyChanged(() => this.FilterWater);
                RaisePropertyChanged(() => this.FilteredProfiles);
            }
        }

        private string _filtersite = "";
        /// <summary>
        /// Behaves like FilterStationID but feeds FilterSiteMethod.
        /// </summary>
        public string FilterSite
        {
            get
            {
                return _filtersite;
            }
            set
            {
                _filtersite = value;

                RaisePropertyChanged(() => this.FilterSite);
                RaisePropertyChanged(() => this.FilteredProfiles);
            }
        }

        private string _filterdatetime = "";
        /// <summary>
        /// Behaves like FilterStationID but feeds FilterDateTimeMethod.
        /// </summary>
        public string FilterDateTime
        {
            get
            {
                return _filterdatetime;
            }
            set
            {
                _filterdatetime = value;

                RaisePropertyChanged(() => this.FilterDateTime);
                RaisePropertyChanged(() => this.FilteredProfiles);
            }
        }

        /// <summary>
        /// The filter methods share one rule. A null profile or null text gives false, and empty
        /// text gives true, so the filter is off. Otherwise the result is a case-insensitive
        /// substring test done by upper-casing both sides. For example, "ab" matches StationID
        /// "XAB1". StationInfo and the compared field must be non-null, or the call throws.
        /// </summary>
        private bool FilterStationIDMethod(ProfilerProfileInfoObject profileinfo, string stationid)
        {
            if(profileinfo == null)
            {
                return false;
            }
            if(stationid == null)
            {
                return false;
            }
            if(stationid.Equals(string.Empty))
            {
                return true;
            }
            return profileinfo.StationInfo.StationID.ToUpper().Contains(stationid.ToUpper());
        }
        /// <summary>
        /// Same rule as FilterStationIDMethod, applied to StationInfo.Location.
        /// </summary>
        private bool FilterLocationMethod(ProfilerProfileInfoObject profileinfo, string location)
        {
            if(profileinfo == null)
            {
                return false;
            }
            if(location == null)
            {
                return false;
            }
            if(location.Equals(string.Empty))
            {
                return true;
            }
            return profileinfo.StationInfo.Location.ToUpper().Contains(location.ToUpper());
        }
        /// <summary>
        /// Same rule as FilterStationIDMethod, applied to StationInfo.Water.
        /// </summary>
        private bool FilterWaterMethod(ProfilerProfileInfoObject profileinfo, string water)
        {
            if(profileinfo == null)
            {
                return false;
            }
            if(water == null)
            {
                return false;
            }
            if(water.Equals(string.Empty))
            {
                return true;
            }
            return profileinfo.StationInfo.Water.ToUpper().Contains(water.ToUpper());
        }
        /// <summary>
        /// Same rule as FilterStationIDMethod, applied to StationInfo.Site.
        /// </summary>
        private bool FilterSiteMethod(ProfilerProfileInfoObject profileinfo, string site)
        {
            if(profileinfo == null)
            {
                return false;
            }
            if(site == null)
            {
                return false;
            }
            if(site.Equals(string.Empty))
            {
                return true;
            }
            return profileinfo.StationInfo.Site.ToUpper().Contains(site.ToUpper());
        }
        /// <summary>
        /// The text is matched against CreationTime after ValueHelper formats it as a string. The
        /// user therefore types part of that formatted text, not a date value. Comparing with ""
        /// has the same effect as the Equals(string.Empty) checks above.
        /// </summary>
        private bool FilterDateTimeMethod(ProfilerProfileInfoObject profileinfo, string datetime)
        {
            if(profileinfo == null)
            {
                return false;
            }
            if(datetime == null)
            {
                return false;
            }
            if(datetime == "")
            {
                return true;
            }
            return ValueHelper.DateTimeToMelvatoDateTimeMinutes(profileinfo.CreationTime).ToUpper().Contains(datetime.ToUpper());
        }
        private ObservableCollection<ProfilerProfileInfoObject> GetFilteredProfileInfos(ObservableCollection<ProfilerProfileInfoObject> profileinfos)
        {
            ObservableCollection<ProfilerProfileInfoObject> resultlist = new ObservableCollection<ProfilerProfileInfoObject>();
            // All five filters are combined with AND. Because && short-circuits, later filters are
            // not evaluated once one fails.
            foreach(ProfilerProfileInfoObject profileinfo in profileinfos.Where(p => FilterStationIDMethod(p, FilterStationID) && FilterLocationMethod(p, FilterLocation) && FilterWaterMethod(p, FilterWater) && FilterSiteMethod(p, FilterSite) && FilterDateTimeMethod(p, FilterDateTime)))
            {
                resultlist.Add(profileinfo);
            }
            return resultlist;
        }

        /// <summary>
        /// Each assignment goes through its setter, so FilteredProfiles is announced and rebuilt
        /// once per field.
        /// </summary>
        public void ResetFilter()
        {
            FilterStationID = "";
            FilterLocation = "";
            FilterWater = "";
            FilterSite = "";
            FilterDateTime = "";
        }
        /******************************/
        /* Sort */
        private SortOrder _sortstationid = SortOrder.None;
        public SortOrder SortStationID
        {
            get
            {
                return _sortstationid;
            }
            set
            {
                // Only Ascending or Descending are applied. Each first clears all five sort fields
                // and then sets this one, so sorts exclude each other. For example, from the
                // default SortDateTime Descending, setting SortSite to Ascending leaves date at
                // None and site at Ascending. Any other value changes nothing but still raises the
                // notifications.
                if(value.Equals(SortOrder.Ascending) || value.Equals(SortOrder.Descending))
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
            get
            {
                return _sortlocation;
            }
            set
            {
                if(value.Equals(SortOrder.Ascending) || value.Equals(SortOrder.Descending))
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
            get
            {
                return _sortwater;
            }
            set
            {
                if(value.Equals(SortOrder.Ascending) || value.Equals(SortOrder.Descending))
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
            get
            {
                return _sortsite;
            }
            set
            {
                if(value.Equals(SortOrder.Ascending) || value.Equals(SortOrder.Descending))
                {
                    SortPropertyReset();

                    _sortsite = value;
                }
                SortPropertyChanged();
            }
        }

        /// <summary>
        /// This default makes the dialog open with the newest profiles first.
        /// </summary>
        private SortOrder _sortdatetime = SortOrder.Descending;
        public SortOrder SortDateTime
        {
            get
            {
                return _sortdatetime;
            }
            set
            {
                if(value.Equals(SortOrder.Ascending) || value.Equals(SortOrder.Descending))
                {
                    SortPropertyReset();

                    _sortdatetime = value;
                }
                SortPropertyChanged();
            }
        }

        /// <summary>
        /// Writing the backing fields directly avoids re-entering the setters and their
        /// notifications. SortPropertyChanged announces the results afterwards.
        /// </summary>
        private void SortPropertyReset()
        {
            _sortstationid = SortOrder.None;
            _sortlocation = SortOrder.None;
            _sortwater = SortOrder.None;
            _sortsite = SortOrder.None;
            _sortdatetime = SortOrder.None;
        }

        /// <summary>
        /// All five sort properties are raised because a reset may have changed any of them.
        /// FilteredProfiles is raised last so the list reorders.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => this.SortStationID);
            RaisePropertyChanged(() => this.SortLocation);
            RaisePropertyChanged(() => this.SortWater);
            RaisePropertyChanged(() => this.SortSite);
            RaisePropertyChanged(() => this.SortDateTime);
            RaisePropertyChanged(() => this.FilteredProfiles);
        }

        private ObservableCollection<ProfilerProfileInfoObject> GetSortedProfileInfos(ObservableCollection<ProfilerProfileInfoObject> profileinfos)
        {
            // The switches are checked in a fixed order and the first non-None column wins. Every
            // column except date time breaks ties by CreationTime with the newest first. For
            // example, two profiles with StationID "S1" created at 10:00 and 12:00 list the 12:00
            // one first. Strings are compared with the default comparer.
            switch(SortStationID)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderBy(x => x.StationInfo.StationID).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderByDescending(x => x.StationInfo.StationID).ThenByDescending(x => x.CreationTime));
                default:
                    break;
            }
            switch(SortLocation)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderBy(x => x.StationInfo.Location).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderByDescending(x => x.StationInfo.Location).ThenByDescending(x => x.CreationTime));
                default:
                    break;
            }
            switch(SortWater)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderBy(x => x.StationInfo.Water).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderByDescending(x => x.StationInfo.Water).ThenByDescending(x => x.CreationTime));
                default:
                    break;
            }
            switch(SortSite)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderBy(x => x.StationInfo.Site).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderByDescending(x => x.StationInfo.Site).ThenByDescending(x => x.CreationTime));
                default:
                    break;
            }
            switch(SortDateTime)
            {
                case SortOrder.Ascending:
                    // Date sorting has no secondary key. LINQ OrderBy is stable, so equal times
                    // keep the dictionary's enumeration order.
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderBy(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderByDescending(x => x.CreationTime));
                default:
                    break;
            }
            // When every column is None, the filtered collection is returned as passed in, in
            // dictionary enumeration order.
            return profileinfos;
        }
    }
}
