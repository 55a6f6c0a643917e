/*
 * Lets the user pick an access point entry from a list loaded by APNXml.OpenFile during
 * Initialize. On confirmation it copies the entry's APN, user and password into the matching
 * attribute items of the SchemaObject passed to Prepare. The bound APNList is rebuilt on every
 * read: the loaded list is first ordered by the single active sort column, then narrowed by four
 * case-insensitive text filters. Each sort and filter setter raises APNList's change notification
 * so the view reads it again. Back and Accept close with a ValueReference<bool> that is true only
 * after all three values have been written.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.APN;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.ViewModels
{
    /// <summary>
    /// Receives a SchemaObject as its navigation parameter and hands a ValueReference&lt;bool&gt;
    /// back to the caller when closed.
    /// </summary>
    public class APNViewModel 
        : ViewModelBase
        , IMvxViewModel<SchemaObject, ValueReference<bool>> 
    {
        public APNViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice) { }

        #region Overrides Properties

        /// <summary>
        /// Holds the unsorted, unfiltered source list. It is only replaced wholesale by Initialize
        /// and is never changed in place here, so sorting and filtering always work on copies.
        /// </summary>
        ObservableCollection<APNItem> _APNlist = new ObservableCollection<APNItem>();
        public ObservableCollection<APNItem> APNList
        {
            get
            {
                // Sorting runs before filtering. Each read returns a new collection, so a view
                // holding an earlier instance only sees changes once APNList is raised again.
                // Before Initialize the result is empty.
                return GetFilteredStations(GetSortedAPNs(_APNlist));
            }
        }

        APNItem _selectedapn;
        /// <summary>
        /// Accept reads this value; while it is null, Accept closes with false without asking the
        /// user.
        /// </summary>
        public APNItem SelectedAPN
        {
            get
            {
                return _selectedapn;
            }
            set
            {
                _selectedapn = value;
                RaisePropertyChanged(() => SelectedAPN);
            }
        }
        #endregion Overrides Properties

        #region Overrides Methods

        /// <summary>
        /// MvvmCross calls this before Initialize. The stored schema is the one whose MainMenu
        /// Accept writes into, and a null schema makes Accept close with false.
        /// </summary>
        public void Prepare(SchemaObject schema)
        {
            _schema = schema;
        }

        private SchemaObject _schema;
        public override async Task Initialize()
        {
            await base.Initialize();
            // No change notification is raised for APNList here.
            _APNlist = APNXml.OpenFile();
        }

        #region LifeCycle Operation
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// When the view is finishing and the completion source is still pending, it is cancelled
        /// so anything awaiting its Task is released instead of waiting forever; a source that has
        /// already completed is left alone.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted &&
                !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }

        #endregion

        #endregion Overrides Methods

        #region Bind Methods

        /// <summary>
        /// Each get builds a new command. Back closes with false, the same result Accept gives when
        /// nothing is written.
        /// </summary>
        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Back());
            }
        }

        private async Task Back()
        {
            await NavigationService.Close(this, new ValueReference<bool>(false));
        }
        
        public IMvxAsyncCommand AcceptCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Accept());
            }
        }

        /// <summary>
        /// Missing schema, menu or selection closes with false at once. Yes writes all three values
        /// and closes with true, and No closes with false. Cancel, or any other response, matches
        /// no case, so the screen stays open and nothing is written.
        /// </summary>
        private async Task Accept()
        {
            if (_schema == null || _schema.MainMenu == null || SelectedAPN == null) { await NavigationService.Close(this, new ValueReference<bool>(false)); return; }

            switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgConfirmAPN"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"))) // подтверждение
            {
                case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                    // Записываем APN значения в структуру
                    var item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.APN_CONNECTION);
                    // Each lookup is checked on its own. If the user or password item is missing,
                    // the values already assigned above stay in the schema even though the result
                    // is false.
                    if(item == null) { await NavigationService.Close(this, new ValueReference<bool>(false)); return; }
                    item.Value = SelectedAPN.APN;

                    item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.APN_USER);
                    if(item == null) { await NavigationService.Close(this, new ValueReference<bool>(false)); return; }
                    item.Value = SelectedAPN.User;

                    item = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.APN_PASSWORD);
                    if(item == null) { await NavigationService.Close(this, new ValueReference<bool>(false)); return; }
                    item.Value = SelectedAPN.Password;

                    // Переходим на предыдущий экран (True)
                    await NavigationService.Close(this, new ValueReference<bool>(true));
                    break;
                case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                    // Не записываем APN значения в структуру
                    await NavigationService.Close(this, new ValueReference<bool>(false));
                    break;
            }
            
        }

        #endregion Bind Methods

        #region Sort

        /// <summary>
        /// After any setter below, at most one of these four is Ascending or Descending, because a
        /// setter choosing a direction resets the other three to None.
        /// </summary>
        private SortOrder _sortmcc = SortOrder.None;
        private SortOrder _sortcountry = SortOrder.None;
        private SortOrder _sortcarrier = SortOrder.None;
        private SortOrder _sortapn = SortOrder.None;

        public SortOrder SortMCC
        {
            get
            {
                return _sortmcc;
            }
            set
            {
                _sortmcc = value;

                // Setting None clears only this column and leaves the others as they were; either
                // direction makes this the only active column.
                switch (_sortmcc)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        _sortcountry = SortOrder.None;
                        _sortcarrier = SortOrder.None;
                        _sortapn = SortOrder.None;
                        break;
                }

                // All four sort flags are raised because the other three may just have been reset,
                // and APNList is raised so the view reads the reordered list.
                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }

        public SortOrder SortCountry
        {
            get
            {
                return _sortcountry;
            }
            set
            {
                _sortcountry = value;

                switch (_sortcountry)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        _sortmcc = SortOrder.None;
                        _sortcarrier = SortOrder.None;
                        _sortapn = SortOrder.None;
                        break;
                }

                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }

        public SortOrder SortCarrier
        {
            get
            {
                return _sortcarrier;
            }
            set
            {
                _sortcarrier = value;

                switch (_sortcarrier)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        _sortmcc = SortOrder.None;
                        _sortcountry = SortOrder.None;
                        _sortapn = SortOrder.None;
                        break;
                }

                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }

        public SortOrder SortAPN
        {
            get
            {
                return _sortapn;
            }
            set
            {
                _sortapn = value;

                switch (_sortapn)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        _sortmcc = SortOrder.None;
                        _sortcountry = SortOrder.None;
                        _sortcarrier = SortOrder.None;
                        break;
                }

                RaisePropertyChanged(() => SortMCC);
                RaisePropertyChanged(() => SortCountry);
                RaisePropertyChanged(() => SortCarrier);
                RaisePropertyChanged(() => SortAPN);
                RaisePropertyChanged(() => APNList);
            }
        }

        /// <summary>
        /// Columns are checked in the fixed order MCC, Country, Carrier, APN. Example: with
        /// SortCountry Descending and the rest None, the MCC switch falls to default and Country
        /// returns the entries in reverse Country order. OrderBy is stable, so equal keys keep
        /// their file order.
        /// </summary>
        private ObservableCollection<APNItem> GetSortedAPNs(ObservableCollection<APNItem> apns)
        {
            switch (SortMCC)
            {
                case SortOrder.Ascending: return new ObservableCollection<APNItem>(apns.OrderBy(x => x.MCC));
                case SortOrder.Descending: return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.MCC));
                default:
                    switch (SortCountry)
                    {
                        case SortOrder.Ascending: return new ObservableCollection<APNItem>(apns.OrderBy(x => x.Country));
                        case SortOrder.Descending: return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.Country));
                        default:
                            switch (SortCarrier)
                            {
                                case SortOrder.Ascending: return new ObservableCollection<APNItem>(apns.OrderBy(x => x.Carrier));
                                case SortOrder.Descending: return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.Carrier));
                                default:
                                    switch (SortAPN)
                                    {
                                        case SortOrder.Ascending: return new ObservableCollection<APNItem>(apns.OrderBy(x => x.APN));
                                        case SortOrder.Descending: return new ObservableCollection<APNItem>(apns.OrderByDescending(x => x.APN));
                                        // With no active column, the input instance is returned as
                                        // is, in the order APNXml.OpenFile produced.
                                        default: return apns;
                                    }
                            }
                    }
            }
        }

        /// <summary>
        /// Each get builds a new command bound to DoSortMCC.
        /// </summary>
        public MvxCommand SortMCCCommand
        {
            get
            {
                return new MvxCommand(() => DoSortMCC());
            }
        }
        /// <summary>
        /// Cycles None to Ascending, then alternates between Descending and Ascending. It never
        /// sets the column back to None; the column becomes None only when another column is
        /// chosen.
        /// </summary>
        private void DoSortMCC()
        {
            switch (SortMCC)
            {
                case SortOrder.None: SortMCC = SortOrder.Ascending; break;
                case SortOrder.Ascending: SortMCC = SortOrder.Descending; break;
                case SortOrder.Descending: SortMCC = SortOrder.Ascending; break;
            }
        }

        public MvxCommand SortCountryCommand
        {
            get
            {
                return new MvxCommand(() => DoSortCountry());
            }
        }
        /// <summary>
        /// Same cycle as DoSortMCC, applied to the Country column.
        /// </summary>
        private void DoSortCountry()
        {
            switch (SortCountry)
            {
                case SortOrder.None: SortCountry = SortOrder.Ascending; break;
                case SortOrder.Ascending: SortCountry = SortOrder.Descending; break;
                case SortOrder.Descending: SortCountry = SortOrder.Ascending; break;
            }
        }

        public MvxCommand SortCarrierCommand
        {
            get
            {
                return new MvxCommand(() => DoSortCarrier());
            }
        }
        /// <summary>
        /// Same cycle as DoSortMCC, applied to the Carrier column.
        /// </summary>
        private void DoSortCarrier()
        {
            switch (SortCarrier)
            {
                case SortOrder.None: SortCarrier = SortOrder.Ascending; break;
                case SortOrder.Ascending: SortCarrier = SortOrder.Descending; break;
                case SortOrder.Descending: SortCarrier = SortOrder.Ascending; break;
            }
        }

        public MvxCommand SortAPNCommand
        {
            get
            {
                return new MvxCommand(() => DoSortAPN());
            }
        }
        /// <summary>
        /// Same cycle as DoSortMCC, applied to the APN column.
        /// </summary>
        private void DoSortAPN()
        {
            switch (SortAPN)
            {
                case SortOrder.None: SortAPN = SortOrder.Ascending; break;
                case SortOrder.Ascending: SortAPN = SortOrder.Descending; break;
                case SortOrder.Descending: SortAPN = SortOrder.Ascending; break;
            }
        }
        #endregion Sort

        #region Filter

        /// <summary>
        /// These start empty, which matches every entry. A null value makes the matching filter
        /// method reject every entry, which empties APNList.
        /// </summary>
        private string _filtermcc = String.Empty;
        private string _filtercountry = String.Empty;
        private string _filtercarrier = String.Empty;
        private string _filterapn = String.Empty;

        public string FilterMCC
        {
            get { return _filtermcc; }
            set
            {
                _filtermcc = value;
                RaisePropertyChanged(() => FilterMCC);
                // The raw text is stored without trimming, and APNList is raised so the view reads
                // the list narrowed by the new text.
                RaisePropertyChanged(() => APNList);
            }
        }

        public string FilterCountry
        {
            get { return _filtercountry; }
            set
            {
                _filtercountry = value;
                RaisePropertyChanged(() => FilterCountry);
                RaisePropertyChanged(() => APNList);
            }
        }

        public string FilterCarrier
        {
            get { return _filtercarrier; }
            set
            {
                _filtercarrier = value;
                RaisePropertyChanged(() => FilterCarrier);
                RaisePropertyChanged(() => APNList);
            }
        }

        public string FilterAPN
        {
            get { return _filterapn; }
            set
            {
                _filterapn = value;
                RaisePropertyChanged(() => FilterAPN);
                RaisePropertyChanged(() => APNList);
            }
        }

        /// <summary>
        /// An entry is kept only if it passes all four filters, and the input order is preserved,
        /// so the earlier sort survives. Example: FilterCountry "ger" with the other filters empty
        /// keeps every entry whose upper-cased Country contains "GER".
        /// </summary>
        private ObservableCollection<APNItem> GetFilteredStations(ObservableCollection<APNItem> apns)
        {
            ObservableCollection<APNItem> filteredapns = new ObservableCollection<APNItem>();

            foreach (var p in apns.Where(p => FilterMCCMethod(p, FilterMCC) && FilterCountryMethod(p, FilterCountry) && FilterCarrierMethod(p, FilterCarrier) && FilterAPNMethod(p, FilterAPN)))
                filteredapns.Add(p);

            return filteredapns;
        }

        /// <summary>
        /// Matches a case-insensitive substring by upper-casing both sides, so the filter "2"
        /// matches MCC "262". An empty filter matches every entry, and a null filter or a null item
        /// matches none.
        /// </summary>
        private bool FilterMCCMethod(APNItem item, string mcc)
        {
            if (item == null) return false;
            if (mcc == null) return false;
            if (mcc.Equals(String.Empty)) return true;
            return item.MCC.ToUpper().Contains(mcc.ToUpper());
        }

        /// <summary>
        /// Same rules as FilterMCCMethod, applied to Country.
        /// </summary>
        private bool FilterCountryMethod(APNItem item, string country)
        {
            if (item == null) return false;
            if (country == null) return false;
            if (country.Equals(String.Empty)) return true;
            return item.Country.ToUpper().Contains(country.ToUpper());
        }

        /// <summary>
        /// Same rules as FilterMCCMethod, applied to Carrier.
        /// </summary>
        private bool FilterCarrierMethod(APNItem item, string carrier)
        {
            if (item == null) return false;
            if (carrier == null) return false;
            if (carrier.Equals(String.Empty)) return true;
            return item.Carrier.ToUpper().Contains(carrier.ToUpper());
        }

        /// <summary>
        /// Same rules as FilterMCCMethod, applied to the APN string.
        /// </summary>
        private bool FilterAPNMethod(APNItem item, string apn)
        {
            if (item == null) return false;
            if (apn == null) return false;
            if (apn.Equals(String.Empty)) return true;
            return item.APN.ToUpper().Contains(apn.ToUpper());
        }

        #endregion Filter
    }
}
