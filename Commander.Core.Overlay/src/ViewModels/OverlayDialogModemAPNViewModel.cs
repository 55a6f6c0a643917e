/*
 * Backs a dialog where the user picks a modem APN from a list loaded in Initialize. Its APN, user
 * and password are written into the schema that the base class's Prepare stores. The view binds to
 * APNList, which is rebuilt on every read: the loaded list is sorted on at most one column, then
 * only items matching all four filter strings are kept. The Sort and Filter setters store the new
 * state and raise a change for APNList so the view reads it again. Confirm asks the user to
 * confirm, then closes the dialog through the navigation service with a bool result that is true
 * only when all three schema values were written.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.APN;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using MvvmCross;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.UserInteraction;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Schema.Helper.ParameterInfo;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// An OverlayView View model
    /// </summary>
    public class OverlayDialogModemAPNViewModel : OverlayDialogParameterBaseViewModel
    {
        /// <summary>
        /// Holds the chosen row; Confirm writes to the schema only when this is non-null, and
        /// closes without changes otherwise.
        /// </summary>
        private APNItem _selectedapn;
        /// <summary>
        /// The list of filtered APNs to present to the user.
        /// </summary>
        public ObservableCollection<APNItem> APNList
        {
            get
            {
                // Each read builds a new collection, sorting first and filtering second, so the
                // filtered result keeps the sort order. Nothing is cached, so the view only sees a
                // change after a PropertyChanged for APNList, which every Sort and Filter setter
                // raises.
                return GetFilteredStations(GetSortedAPNs(_APNlist));
            }
        }
        /// <summary>
        /// An APN to select
        /// </summary>
        public APNItem SelectedAPN
        {
            get
            {
                return _selectedapn;
            }
            set
            {
                _selectedapn = value; RaisePropertyChanged(() => SelectedAPN);
            }
        }
        // sorting & filter
        private ObservableCollection<APNItem> _APNlist = new ObservableCollection<APNItem>();
        /// <summary>
        /// After any sort setter runs, at most one of these four fields holds Ascending or
        /// Descending, because choosing a direction on one column resets the other three to None.
        /// </summary>
        private SortOrder _sortmcc = SortOrder.None;
        private SortOrder _sortcountry = SortOrder.None;
        private SortOrder _sortcarrier = SortOrder.None;
        private SortOrder _sortapn = SortOrder.None;

        /// <summary>
        /// Constructor
        /// </summary>
        public OverlayDialogModemAPNViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        { }

        /// <summary>
        /// Sort APN by MCC
        /// </summary>
        public SortOrder SortMCC
        {
            get
            {
                return _sortmcc;
            }
            set
            {
                _sortmcc = value;
                // Only a real direction clears the other columns; assigning None leaves them as
                // they were. All four sort properties are then notified, since up to three of them
                // may have just changed, and APNList is notified so the list is rebuilt.
                if (_sortmcc == SortOrder.Ascending || _sortmcc == SortOrder.Descending)
                {
                    _sortcountry = SortOrder.None;
                    _sortcarrier = SortOrder.None;
                    _sortapn = SortOrder.None;
                }
                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }
        /// <summary>
        /// Sort APN by Country
        /// </summary>
        public SortOrder SortCountry
        {
            get
            {
                return _sortcountry;
            }
            set
            {
                _sortcountry = value;

                // Same rule as SortMCC: a direction here clears the MCC, Carrier and APN sorts.
                if (_sortcountry == SortOrder.Ascending || _sortcountry == SortOrder.Descending)
                {
                    _sortmcc = SortOrder.None;
                    _sortcarrier = SortOrder.None;
                    _sortapn = SortOrder.None;
                }
                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }
        /// <summary>
        /// Sort APN by Carrier
        /// </summary>
        public SortOrder SortCarrier
        {
            get
            {
                return _sortcarrier;
            }
            set
            {
                _sortcarrier = value;
                // Same rule as SortMCC: a direction here clears the MCC, Country and APN sorts.
                if (_sortcarrier == SortOrder.Ascending || _sortcarrier == SortOrder.Descending)
                {
                    _sortmcc = SortOrder.None;
                    _sortcountry = SortOrder.None;
                    _sortapn = SortOrder.None;
                }
                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }
        /// <summary>
        /// Sort APN by APN
        /// </summary>
        public SortOrder SortAPN
        {
            get
            {
                return _sortapn;
            }
            set
            {
                _sortapn = value;
                // Same rule as SortMCC: a direction here clears the MCC, Country and Carrier
                // sorts.
                if (_sortapn == SortOrder.Ascending || _sortapn == SortOrder.Descending)
                {
                    _sortmcc = SortOrder.None;
                    _sortcountry = SortOrder.None;
                    _sortcarrier = SortOrder.None;
                }
                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }
        /// <summary>
        /// Perform actual sorting
        /// </summary>
        private ObservableCollection<APNItem> GetSortedAPNs(ObservableCollection<APNItem> apns)
        {
            // Columns are checked in a fixed order (MCC, Country, Carrier, APN), so if more than
            // one were set, the first one wins; the setters normally leave only one active.
            // Enumerable.OrderBy is a stable sort, so items with equal keys keep their loaded
            // order.
            switch (SortMCC)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<APNItem>(apns.OrderBy(x => x.MCC));
                case SortOrder.Descending:
                    return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.MCC));
            }
            switch (SortCountry)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<APNItem>(apns.OrderBy(x => x.Country));
                case SortOrder.Descending:
                    return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.Country));
            }
            switch (SortCarrier)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<APNItem>(apns.OrderBy(x => x.Carrier));
                case SortOrder.Descending:
                    return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.Carrier));
            }
            switch (SortAPN)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<APNItem>(apns.OrderBy(x => x.APN));
                case SortOrder.Descending:
                    return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.APN));
            }
            // With no active sort, the input instance itself is returned in file order.
            // GetFilteredStations then copies the items into a new collection, so APNList never
            // hands out _APNlist itself.
            return apns;
        }
        /// <summary>
        /// Initialize modem APN dialog
        /// </summary>
        public override async Task Initialize()
        {
            // always call base Initialize
            await base.Initialize();
            // load APN list from xml text file
            _APNlist = APNXml.OpenFile();
        }
        /// <summary>
        /// Back to previous screen.
        /// </summary>
        public override async Task Back()
        {
            // Closing with false tells the caller the schema was left unchanged.
            await base.NavigationService.Close(this, new ValueReference<bool>(false));
        }
        /// <summary>
        /// Confirm selected item.
        /// </summary>
        public override async Task Confirm()
        {
            // Without a schema menu or a selection there is nothing to write, so the dialog closes
            // without passing a result value, unlike the other exits, which all pass a bool.
            if (Schema == null || Schema.MainMenu == null || SelectedAPN == null)
            {
                await base.NavigationService.Close(this);
                return;
            }
            // The confirmation service is resolved from the MvvmCross IoC container on each call
            // rather than injected through the constructor.
            var question = Mvx.IoCProvider.Resolve<IUserInteraction>();
            var response = await question.ConfirmThreeButtonsAsync(
                LngMng.GetString("MsgConfirmAPN"),
                LngMng.GetString("MsgTitleConfirmation"),
                LngMng.GetString("ButtonYes"),
                LngMng.GetString("ButtonNo"),
                LngMng.GetString("ButtonCancel")
            );

            // Yes and No; both close the dialog. Any other response, such
            // as Cancel, leaves the dialog open so the user can pick again.
            switch (response)
            {
                case ConfirmThreeButtonsResponse.Yes:
                    // APN
                    var item = SchemaHelper.ItemOfAttribute(Schema.MainMenu, AttributeConstants.APN_CONNECTION);
                    // The three schema items are looked up and written in the order APN, user,
                    // password, and each lookup can fail. A missing item closes the dialog with
                    // false but leaves earlier assignments in place. For example, if only the user
                    // item is absent, the connection item already holds SelectedAPN.APN when the
                    // dialog closes.
                    if (item == null)
                    {
                        await base.NavigationService.Close(this, new ValueReference<bool>(false));
                        return;
                    }
                    item.Value = SelectedAPN.APN;

                    // User
                    item = SchemaHelper.ItemOfAttribute(Schema.MainMenu, AttributeConstants.APN_USER);
                    if (item == null)
                    {
                        await base.NavigationService.Close(this, new ValueReference<bool>(false));
                        return;
                    }
                    item.Value = SelectedAPN.User;
                    // Password
                    item = SchemaHelper.ItemOfAttribute(Schema.MainMenu, AttributeConstants.APN_PASSWORD);
                    if (item == null)
                    {
                        await base.NavigationService.Close(this, new ValueReference<bool>(false));
                        return;
                    }
                    item.Value = SelectedAPN.Password;

                    // True is passed only after all three items were found and assigned.
                    await base.NavigationService.Close(this, new ValueReference<bool>(true));

                    break;
                case ConfirmThreeButtonsResponse.No:
                    await base.NavigationService.Close(this, new ValueReference<bool>(false));
                    break;
            }
        }
        /// <summary>
        /// Sorting commands
        /// </summary>
        public MvxCommand SortMCCCommand
        {
            get
            {
                // Each read of the property returns a new command instance that wraps DoSortMCC.
                return new MvxCommand(() => { DoSortMCC(); });
            }
        }

        private void DoSortMCC()
        {
            // Clicks cycle None to Ascending, then Descending, then back to Ascending; a command
            // never returns a column to None. Because the setter clears the other columns,
            // clicking MCC after sorting by Country drops the Country sort and sorts by MCC
            // ascending.
            switch (SortMCC)
            {
                case SortOrder.None:
                    SortMCC = SortOrder.Ascending;
                    break;
                case SortOrder.Ascending:
                    SortMCC = SortOrder.Descending;
                    break;
                case SortOrder.Descending:
                    SortMCC = SortOrder.Ascending;
                    break;
            }
        }
        /// <summary>
        /// Sorting commands
        /// </summary>
        public MvxCommand SortCountryCommand
        {
            get
            {
                return new MvxCommand(() => { DoSortCountry(); });
            }
        }

        private void DoSortCountry()
        {
            // Same cycle as DoSortMCC, applied to the Country column.
            switch (SortCountry)
            {
                case SortOrder.None:
                    SortCountry = SortOrder.Ascending;
                    break;
                case SortOrder.Ascending:
                    SortCountry = SortOrder.Descending;
                    break;
                case SortOrder.Descending:
                    SortCountry = SortOrder.Ascending;
                    break;
            }
        }
        /// <summary>
        /// Sorting commands
        /// </summary>
        public MvxCommand SortCarrierCommand
        {
            get
            {
                return new MvxCommand(() => { DoSortCarrier(); });
            }
        }

        private void DoSortCarrier()
        {
            // Same cycle as DoSortMCC, applied to the Carrier column.
            switch (SortCarrier)
            {
                case SortOrder.None:
                    SortCarrier = SortOrder.Ascending;
                    break;
                case SortOrder.Ascending:
                    SortCarrier = SortOrder.Descending;
                    break;
                case SortOrder.Descending:
                    SortCarrier = SortOrder.Ascending;
                    break;
            }
        }
        /// <summary>
        /// Sorting commands
        /// </summary>
        public MvxCommand SortAPNCommand
        {
            get
            {
                return new MvxCommand(() => { DoSortAPN(); });
            }
        }

        private void DoSortAPN()
        {
            // Same cycle as DoSortMCC, applied to the APN column.
            switch (SortAPN)
            {
                case SortOrder.None:
                    SortAPN = SortOrder.Ascending;
                    break;
                case SortOrder.Ascending:
                    SortAPN = SortOrder.Descending;
                    break;
                case SortOrder.Descending:
                    SortAPN = SortOrder.Ascending;
                    break;
            }
        }
        /// <summary>
        /// Empty strings let every item through, so the full list shows until a filter is typed.
        /// Setting a filter to null instead makes its filter method reject every item, leaving
        /// APNList empty.
        /// </summary>
        private string _filtermcc = "";
        private string _filtercountry = "";
        private string _filtercarrier = "";
        private string _filterapn = "";

        // filtering
        public string FilterMCC
        {
            get
            {
                return _filtermcc;
            }
            set
            {
                // Raising APNList makes the view read the list again, which re-runs both the sort
                // and the filter with the new text.
                _filtermcc = value;
                RaisePropertyChanged(() => FilterMCC);
                RaisePropertyChanged(() => APNList);
            }
        }
        public string FilterCountry
        {
            get
            {
                return _filtercountry;
            }
            set
            {
                _filtercountry = value;
                RaisePropertyChanged(() => FilterCountry);
                RaisePropertyChanged(() => APNList);
            }
        }
        public string FilterCarrier
        {
            get
            {
                return _filtercarrier;
            }
            set
            {
                _filtercarrier = value;
                RaisePropertyChanged(() => FilterCarrier);
                RaisePropertyChanged(() => APNList);
            }
        }
        public string FilterAPN
        {
            get
            {
                return _filterapn;
            }
            set
            {
                _filterapn = value;
                RaisePropertyChanged(() => FilterAPN);
                RaisePropertyChanged(() => APNList);
            }
        }
        /// <summary>
        /// Return filtered APNs. Modify this method if you need to customize filtering.
        /// </summary>
        private ObservableCollection<APNItem> GetFilteredStations(ObservableCollection<APNItem> apns)
        {
            // An item is kept only if all four filter methods accept it; the && chain stops at the
            // first method that rejects it.
            var newapns = new ObservableCollection<APNItem>();
            foreach (APNItem apn in apns.Where(p =>
                FilterMCCMethod(p, FilterMCC) &&
                FilterCountryMethod(p, FilterCountry) &&
                FilterCarrierMethod(p, FilterCarrier) &&
                FilterAPNMethod(p, FilterAPN)
            ))
            {
                newapns.Add(apn);
            }
            return newapns;
        }
        /// <summary>
        /// Simple method for filter MCC
        /// </summary>
        private bool FilterMCCMethod(APNItem item, string mcc)
        {
            // A null item is dropped. A null filter rejects every item, and an empty filter
            // accepts every item. Otherwise the match is a case-insensitive substring test made by
            // uppercasing both sides; for example, filter "26" keeps MCC "262".
            if (item == null) return false;
            if (mcc == null) return false;
            if (mcc.Equals(string.Empty)) return true;

            return item.MCC.ToUpper().Contains(mcc.ToUpper());
        }
        /// <summary>
        /// Simple method for filter Country
        /// </summary>
        private bool FilterCountryMethod(APNItem item, string country)
        {
            if (item == null) return false;
            if (country == null) return false;
            if (country.Equals(string.Empty)) return true;

            // Same null and empty rules as FilterMCCMethod, applied to the Country text.
            return item.Country.ToUpper().Contains(country.ToUpper());
        }
        /// <summary>
        /// Simple method for filter Carrier
        /// </summary>
        private bool FilterCarrierMethod(APNItem item, string carrier)
        {
            if (item == null) return false;
            if (carrier == null) return false;
            if (carrier.Equals(string.Empty)) return true;

            // Same null and empty rules as FilterMCCMethod, applied to the Carrier text.
            return item.Carrier.ToUpper().Contains(carrier.ToUpper());
        }
        /// <summary>
        /// Simple method for filter APN
        /// </summary>
        private bool FilterAPNMethod(APNItem item, string apn)
        {
            if (item == null) return false;
            if (apn == null) return false;
            if (apn.Equals(string.Empty)) return true;

            // Uppercasing both sides makes the test case-insensitive; for example, filter "net"
            // keeps APN "internet" because "INTERNET" contains "NET".
            return item.APN.ToUpper().Contains(apn.ToUpper());
        }
    }
}
