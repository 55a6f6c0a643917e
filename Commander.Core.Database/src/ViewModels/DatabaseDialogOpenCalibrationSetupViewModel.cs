using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Logging;
using Commander.Core.Lng;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Base.Helpers.TQ;
using Melvato.Core.Common.Helpers.Sort;

namespace Commander.Core.Database.ViewModels
{
    /// <summary>
    /// Dialog view model with filters for opening a calibration setup, works with nested view models
    /// </summary>
    public class DatabaseDialogOpenCalibrationSetupViewModel : Commander.Core.Base.ViewModels.ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<TQCalibrationSetupObject, TQCalibrationSetupObject>, IMvxViewModelResult<TQCalibrationSetupObject>
    {
        /// <summary>
        /// The calibration setup from which the new calibration setup is loaded into
        /// </summary>
        private TQCalibrationSetupObject _calibrationsetup;

        /// <summary>
        /// The sensors of the calibration setup
        /// </summary>
        private System.Collections.Generic.Dictionary<string, TQSensorObject> _sensors;

        /// <summary>
        /// The selected calibration setup info
        /// </summary>
        private Guid _selectedcalibrationsetupinfoid;

        /// <summary>
        /// The calibration setup objects which match the current filter
        /// </summary>
        public ObservableCollection<TQCalibrationSetupInfoObject> FilteredCalibrationSetupInfos => GetSortedCalibrationSetupInfos(GetFilteredCalibrationSetupInfos(TQCalibrationSetupsList.CalibrationSetupInfos));

        /// <summary>
        /// The selected calibration setup info
        /// </summary>
        public TQCalibrationSetupInfoObject SelectedCalibrationSetupInfo
        {
            set
            {
                // A null value or an ID not in the list keeps the previous selection. OkEnabled is
                // raised either way so the button follows the list's state.
                if (value != null && TQCalibrationSetupsList.CalibrationSetupInfoObjects.ContainsKey(value.ID) == true)
                {
                    _selectedcalibrationsetupinfoid = value.ID;
                }
                RaisePropertyChanged(() => (OkEnabled));
            }
        }

        /// <summary>
        /// The measurements list object of the application, which contains all stations of the database
        /// </summary>
        public TQMeasurementsListObject TQMeasurementsList => DatabaseListModel.Instance.TQMeasurementsList;
        /// <summary>
        /// The calibration setups list object of the application, which contains all calibration setups of the database
        /// </summary>
        public TQCalibrationSetupsListObject TQCalibrationSetupsList => DatabaseListModel.Instance.TQCalibrationSetupsList;

        /// <summary>
        /// Returns the ok button state
        /// </summary>
        public bool OkEnabled => _selectedcalibrationsetupinfoid == Guid.Empty ? false : true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationservice"></param>
        public DatabaseDialogOpenCalibrationSetupViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// Pass the parameter from outside
        /// </summary>
        /// <param name="parameter"></param>
        public void Prepare(TQCalibrationSetupObject parameter)
        {
            // Initialize reads this parameter, so Prepare must run first.
            _calibrationsetup = parameter;
        }

        /// <summary>
        /// The initialize of the viewmodel
        /// </summary>
        /// <returns></returns>
        public override async Task Initialize()
        {
            await base.Initialize();

            // The None entry with empty text comes first so the injection mode filter can be
            // cleared. If TQInjectionModesList also contains None, Add throws because the key
            // already exists.
            _filterinjectionmodelist = new Dictionary<TQInjectionModes, string>() { { TQInjectionModes.None, "" } };
            foreach (var item in TQInjectionModesList.Instance)
            {
                _filterinjectionmodelist.Add(item.Key, item.Value);
            }
            var programmode = Config.ProgramMode;
            // The filters start from the caller's setup, so the list first shows only setups with
            // the same measurement mode and at least the same sensors.
            FilterType = _calibrationsetup.TQMeasurementMode;
            FilterSensorIDs = _calibrationsetup.SensorIDs;
            // This starts as empty rather than null, because FilterAllMethod rejects every entry
            // when the filter is null.
            FilterAll = "";
        }

        /// <summary>
        /// The close completion source
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource
        {
            get;
            set;
        }
        /// <summary>
        /// The viewdestroy of the viewmovel
        /// </summary>
        /// <param name="viewFinishing"></param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // This completes a pending close task as cancelled when the view finishes without a
            // result, so an awaiting caller does not wait forever. Tasks already completed or
            // faulted are left untouched.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// The ApplyCommand command
        /// </summary>
        public IMvxAsyncCommand ApplyCommand => new MvxAsyncCommand(Apply);
        /// <summary>
        /// Applies the calibration setup
        /// </summary>
        /// <returns></returns>
        private async Task Apply()
        {
            TQCalibrationSetupInfoObject calibrationsetupinfo = null;
            // The search runs over the filtered list, not the full list. If the current filters
            // hide the selected setup, nothing is found and the dialog stays open.
            foreach (var item in FilteredCalibrationSetupInfos)
            {
                if (item.ID == _selectedcalibrationsetupinfoid)
                {
                    calibrationsetupinfo = item;
                    break;
                }
            }
            if (calibrationsetupinfo != null)
            {
                try
                {
                    // The caller's sensors are copied before the file is loaded. UpdateSensors
                    // then reads these copies, so the returned setup never shares sensor instances
                    // with the caller's setup.
                    GetSensors();
                    TQCalibrationSetupObject calibrationsetup = new TQCalibrationSetupObject();
                    // A return value of 0 means the file loaded. Any other value leaves the dialog
                    // open with no result.
                    if (XmlTQCalibrationSetupLoad.LoadCalibrationSetupXmlFile(calibrationsetupinfo.FileName, calibrationsetup) == 0)
                    {
                        UpdateSensors(calibrationsetup);
                        // The loaded setup becomes the dialog result only after its sensors have
                        // been merged with the caller's.
                        await NavigationService.Close(this, calibrationsetup);
                    }
                }
                catch
                { }
            }
        }
        /// <summary>
        /// The BackCommand command
        /// </summary>
        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(Back);
        /// <summary>
        /// Navigates back without changing the previous selection
        /// </summary>
        /// <returns></returns>
        private async Task Back()
        {
            // A null result tells the caller that no setup was chosen and its current setup stays
            // as it was.
            await NavigationService.Close(this, null);
        }

        /// <summary>
        /// The measurement type filter
        /// </summary>
        private TQMeasurementModes _filtertype;
        /// <summary>
        /// Measurement type filter setter
        /// </summary>
        public TQMeasurementModes FilterType
        {
            get { return _filtertype; }
            set 
            {
                _filtertype = value;
                RaisePropertyChanged(() => (FilterType));
                RaisePropertyChanged(() => (FilteredCalibrationSetupInfos));
            }
        }
        /// <summary>
        /// The sensor ids filter
        /// </summary>
        private List<string> _filtersensorids = new List<string>();
        /// <summary>
        /// Sensor ids filter setter
        /// </summary>
        public List<string> FilterSensorIDs
        {
            get { return _filtersensorids; }
            set
            {
                _filtersensorids = value;
                RaisePropertyChanged(() => (FilterSensorIDs));
                RaisePropertyChanged(() => (FilteredCalibrationSetupInfos));
            }
        }
        /// <summary>
        /// Injection mode filter
        /// </summary>
        private TQInjectionModes _filterinjectionmode;
        /// <summary>
        /// The injection mode filter setter
        /// </summary>
        public TQInjectionModes FilterInjectionMode
        {
            get { return _filterinjectionmode; }
            set
            {
                _filterinjectionmode = value;
                RaisePropertyChanged(() => (FilterInjectionMode));
                RaisePropertyChanged(() => (SelectedFilterInjectionMode));
                RaisePropertyChanged(() => (FilteredCalibrationSetupInfos));
            }
        }
        /// <summary>
        /// All filter
        /// </summary>
        private string _filterall = "";
        /// <summary>
        /// The all filter setter
        /// </summary>
        public string FilterAll
        {
            get { return _filterall; }
            set
            {
                _filterall = value;
                RaisePropertyChanged(() => (FilterAll));
                RaisePropertyChanged(() => (FilteredCalibrationSetupInfos));
            }
        }
        /// <summary>
        /// List of the injection modes
        /// </summary>
        private Dictionary<TQInjectionModes, string> _filterinjectionmodelist;
        /// <summary>
        /// List of the injection modes getter
        /// </summary>
        public Dictionary<TQInjectionModes, string> FilterInjectionModeList
        {
            get { return _filterinjectionmodelist; }
        }
        /// <summary>
        /// Returns/sets the selected injection mode filter as key value pair
        /// </summary>
        public KeyValuePair<TQInjectionModes, string> SelectedFilterInjectionMode
        {
            get
            {
                foreach (KeyValuePair<TQInjectionModes, string> item in FilterInjectionModeList)
                {
                    if (item.Key == _filterinjectionmode)
                    {
                        return item;
                    }
                }
                // This branch runs only when the current mode is not in FilterInjectionModeList.
                // It builds a pair with the converter's text so the binding still gets a
                // displayable entry.
                TQInjectionModeValueConverter injectionmodeconverter = new TQInjectionModeValueConverter();
                return new KeyValuePair<TQInjectionModes, string>(_filterinjectionmode, (String)injectionmodeconverter.Convert(_filterinjectionmode, null, null, null));
            }
            // This goes through FilterInjectionMode so the list and both filter properties get
            // their notifications.
            set { FilterInjectionMode = value.Key; }
        }

        /// <summary>
        /// Filter calibration setup method for its measurement type
        /// </summary>
        /// <param name="calibrationsetupinfo"></param>
        /// <param name="tqmeasurementmode"></param>
        /// <returns></returns>
        private bool FilterTypeMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, TQMeasurementModes tqmeasurementmode)
        {
            // None means no type filter. The check comes before the null check, so with no type
            // filter even a null entry passes this test.
            if (tqmeasurementmode == TQMeasurementModes.None) return true;

            if (calibrationsetupinfo == null) return false;

            if (calibrationsetupinfo.TQMeasurementMode == tqmeasurementmode) return true;

            return false;
        }

        /// <summary>
        /// Filter calibration setup method for its sensor ids
        /// </summary>
        /// <param name="calibrationsetupinfo"></param>
        /// <param name="sensorids"></param>
        /// <returns></returns>
        private bool FilterSensorIDsMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, List<string> sensorids)
        {
            if (calibrationsetupinfo == null) return false;

            // An empty list lets every setup through. Otherwise a setup must contain every listed
            // ID; extra sensors are allowed. For example, filter {A, B} matches a setup with {A,
            // B, C} but not one with {A}.
            if (sensorids.Count == 0) return true;

            foreach (var item in sensorids)
            {
                if (calibrationsetupinfo.SensorIDs.Contains(item) == false) return false;
            }

            return true;
        }

        /// <summary>
        /// Filter calibration setup method for all fields
        /// </summary>
        /// <param name="calibrationsetupinfo"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private bool FilterAllMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string filter)
        {
            if (calibrationsetupinfo == null) return false;

            if (filter == null) return false;

            // An empty filter matches everything. Otherwise a setup matches when the text appears
            // in StationID, Location or Site, compared case-insensitively through ToUpper. For
            // example, "nor" matches a station ID "NORTH1".
            if (filter.Equals(String.Empty)) return true;

            if (calibrationsetupinfo.StationID.ToUpper().Contains(filter.ToUpper())) return true;

            if (calibrationsetupinfo.Location.ToUpper().Contains(filter.ToUpper())) return true;

            if (calibrationsetupinfo.Site.ToUpper().Contains(filter.ToUpper())) return true;

            return false;
        }
        /// <summary>
        /// Filter calibration setup method for its injection mode.
        /// </summary>
        /// <param name="calibrationsetupinfo"></param>
        /// <param name="injectionmode"></param>
        /// <returns></returns>
        private bool FilterInjectionModeMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, TQInjectionModes injectionmode)
        {
            if (calibrationsetupinfo == null) return false;

            // None means no injection mode filter, but null entries are still rejected because
            // that check comes first.
            if (injectionmode == TQInjectionModes.None) return true;

            if (calibrationsetupinfo.InjectionMode == injectionmode) return true;

            return false;
        }
        /// <summary>
        /// Returns the filtered calibration setup infos
        /// </summary>
        /// <param name="calibrationsetupinfos"></param>
        /// <returns></returns>
        private ObservableCollection<TQCalibrationSetupInfoObject> GetFilteredCalibrationSetupInfos(ObservableCollection<TQCalibrationSetupInfoObject> calibrationsetupinfos)
        {
            ObservableCollection<TQCalibrationSetupInfoObject> calibrationsetupinfosfiltered = new ObservableCollection<TQCalibrationSetupInfoObject>();

            // A setup appears only if it passes all four filters.
            foreach (var item in calibrationsetupinfos.Where((item) =>
            FilterTypeMethod(item, FilterType) &&
            FilterSensorIDsMethod(item, FilterSensorIDs) &&
            FilterAllMethod(item, FilterAll) &&
            FilterInjectionModeMethod(item, FilterInjectionMode)
            ))
            {
                calibrationsetupinfosfiltered.Add(item);
            }

            return calibrationsetupinfosfiltered;
        }

        /// <summary>
        /// The sort order of the date time
        /// </summary>
        private SortOrder _sortdatetime = SortOrder.Descending;
        /// <summary>
        /// The sort oder of the date time getter/setter
        /// </summary>
        public SortOrder SortDateTime
        {
            get { return _sortdatetime; }
            set
            {
                // Only Ascending and Descending take effect. Any other value leaves every sort
                // order unchanged, but all sort notifications are still raised so the view resets
                // its column state.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    // The reset comes before the assignment, so at most one column is ever sorted.
                    // Assigning first would have the reset clear the new value.
                    SortPropertyReset();
                    _sortdatetime = value;
                }
                SortPropertyChanged();
            }
        }
        /// <summary>
        /// The sort order of the station id
        /// </summary>
        private SortOrder _sortstationid = SortOrder.None;
        /// <summary>
        /// The sort oder of the station id getter/setter
        /// </summary>
        public SortOrder SortStationID
        {
            get {return _sortstationid;}
            set 
            {
                // Same rule as SortDateTime: this clears the other columns, then sets this one.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortstationid = value;
                }
                SortPropertyChanged();
            }
        }
        /// <summary>
        /// The sort order of the coefficient
        /// </summary>
        private SortOrder _sortcoefficient = SortOrder.None;
        /// <summary>
        /// The sort oder of the coefficient getter/setter
        /// </summary>
        public SortOrder SortCoefficient
        {
            get { return _sortcoefficient; }
            set
            {
                // Same rule as SortDateTime: this clears the other columns, then sets this one.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortcoefficient = value;
                }
                SortPropertyChanged();
            }
        }
        /// <summary>
        /// The sort order of the base value
        /// </summary>
        private SortOrder _sortbasevalue = SortOrder.None;
        /// <summary>
        /// The sort oder of the base value getter/setter
        /// </summary>
        public SortOrder SortBaseValue
        {
            get { return _sortbasevalue; }
            set
            {
                // Same rule as SortDateTime: this clears the other columns, then sets this one.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortbasevalue = value;
                }
                SortPropertyChanged();
            }
        }
        /// <summary>
        /// The sort order of the temperature
        /// </summary>
        private SortOrder _sorttemperature = SortOrder.None;
        /// <summary>
        /// The sort oder of the temperature getter/setter
        /// </summary>
        public SortOrder SortTemperature
        {
            get { return _sorttemperature; }
            set
            {
                // Same rule as SortDateTime: this clears the other columns, then sets this one.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sorttemperature = value;
                }
                SortPropertyChanged();
            }
        }
        /// <summary>
        /// The sort order of the injection mode
        /// </summary>
        private SortOrder _sortinjectionmode = SortOrder.None;
        /// <summary>
        /// The sort oder of the injection mode getter/setter
        /// </summary>
        public SortOrder SortInjectionMode
        {
            get { return _sortinjectionmode; }
            set
            {
                // Same rule as SortDateTime: this clears the other columns, then sets this one.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortinjectionmode = value;
                }
                SortPropertyChanged();
            }
        }

        /// <summary>
        /// Resets all sort orders to undefined
        /// </summary>
        private void SortPropertyReset()
        {
            _sortdatetime = SortOrder.None;
            _sortstationid = SortOrder.None;
            _sortcoefficient = SortOrder.None;
            _sortbasevalue = SortOrder.None;
            _sorttemperature = SortOrder.None;
            _sortinjectionmode = SortOrder.None;
        }
        /// <summary>
        /// Update of the calibration setup infos list to match the sort order
        /// </summary>
        private void SortPropertyChanged()
        {
            // All six sort orders are raised because one change resets the others.
            RaisePropertyChanged(() => (SortDateTime));
            RaisePropertyChanged(() => (SortStationID));
            RaisePropertyChanged(() => (SortCoefficient));
            RaisePropertyChanged(() => (SortBaseValue));
            RaisePropertyChanged(() => (SortTemperature));
            RaisePropertyChanged(() => (SortInjectionMode));
            // The list is raised last so it is re-read after the sort orders have changed.
            RaisePropertyChanged(() => (FilteredCalibrationSetupInfos));
        }
        /// <summary>
        /// Returns the filtered calibration setup infos to match the current sort order
        /// </summary>
        /// <param name="calibrationsetupinfos"></param>
        /// <returns></returns>
        private ObservableCollection<TQCalibrationSetupInfoObject> GetSortedCalibrationSetupInfos(ObservableCollection<TQCalibrationSetupInfoObject> calibrationsetupinfos)
        {
            // The columns are checked in a fixed order, and the first one not set to None decides
            // the order. Because the setters reset all other columns, only one is normally active.
            // For example, SortTemperature set to Ascending alone gives the coldest setups first.
            switch (SortDateTime)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.CreationTime));
            }
            switch (SortStationID)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.StationID));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.StationID));
            }
            switch (SortCoefficient)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.Coefficient));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.Coefficient));
            }
            switch (SortBaseValue)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.BaseValue));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.BaseValue));
            }
            switch (SortTemperature)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.Temperature));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.Temperature));
            }
            switch (SortInjectionMode)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.InjectionMode));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.InjectionMode));
            }
            // With no active sort order, the filtered list is returned in its original order as
            // the same instance.
            return calibrationsetupinfos;
        }

        /// <summary>
        /// Gets the sensors of the calibration setup
        /// </summary>
        private void GetSensors()
        {
            if (_calibrationsetup != null)
            {
                // The dictionary is rebuilt on each apply, so the sensors reflect the caller's
                // setup at that moment, keyed by the same keys as SensorsList.
                _sensors = new Dictionary<string, TQSensorObject>();
                foreach (var item in _calibrationsetup.SensorsList)
                {
                    TQSensorObject sensor = new TQSensorObject();
                    // Each sensor is copied with CopyFrom into a new object, so later changes to
                    // the loaded setup do not reach the caller's sensors.
                    sensor.CopyFrom(item.Value);
                    _sensors.Add(item.Key, sensor);
                }
            }
        }
        /// <summary>
        /// Updates the sensors of the calibration setup
        /// </summary>
        /// <param name="calibrationsetup"></param>
        private void UpdateSensors(TQCalibrationSetupObject calibrationsetup)
        {
            if (calibrationsetup != null)
            {
                // IDs are collected first and removed afterwards. Removing inside the loop over
                // SensorIDs could change that collection while it is being enumerated.
                List<string> removelist = new List<string>();
                foreach (var item in calibrationsetup.SensorIDs)
                {
                    if (_sensors.ContainsKey(item) == false)
                    {
                        // Sensors that the caller's setup lacks are dropped from the loaded setup,
                        // so its sensor set never exceeds the caller's.
                        removelist.Add(item);
                    }
                }
                if (removelist.Count > 0)
                {
                    foreach (var item in removelist)
                    {
                        calibrationsetup.RemoveSensorCalibration(item);
                    }
                }
                // Calibrations whose sensor is known to the caller take over the caller's sensor
                // data. Their own calibration data is kept.
                foreach (var item in calibrationsetup.SensorCalibrations)
                {
                    if (_sensors.ContainsKey(item.Sensor.SensorID))
                    {
                        item.Sensor.CopyFrom(_sensors[item.Sensor.SensorID]);
                    }
                }
                // The setup's sensor list is also updated, so both sensor views carry the caller's
                // data.
                foreach (var item in calibrationsetup.Sensors)
                {
                    if (_sensors.ContainsKey(item.SensorID))
                    {
                        item.CopyFrom(_sensors[item.SensorID]);
                    }
                }
            }
        }
    }
}
