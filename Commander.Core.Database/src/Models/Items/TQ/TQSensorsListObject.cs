/*
 * Keeps sensor objects loaded from the XML files of the configured sensors folder, keyed by
 * SensorID, and offers them to MvvmCross bindings as a sorted list (Sensors) and a
 * sorted-and-filtered list (FilteredSensors), both rebuilt on every read. Selection runs through
 * SelectedID: picking an existing sensor copies it into CopiedSensor, the editable working copy. A
 * request to switch away via SelectedSensor first goes through CheckModifiedAsync, which may ask
 * the user to save, discard or cancel a modified copy. The flags _keepcopied and _cancelled carry
 * the outcome of that prompt between the selection setters and the check. Filter and sort setters
 * only store a value and raise change notifications so bindings read the lists again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MvvmCross;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQSensorsListObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Backing store keyed by SensorID; AddSensor replaces an entry with the same id instead of
        /// adding a second one.
        /// </summary>
        private readonly Dictionary<string, TQSensorObject> _sensorobjects = new Dictionary<string, TQSensorObject>();
        /// <summary>
        /// Empty means nothing is selected; the SelectedID setter also stores ids that are not in
        /// the dictionary, and SelectedSensor then reads null.
        /// </summary>
        private string _selectedid = string.Empty;
        /// <summary>
        /// Filled by the SelectedSensor setter before the async check starts, and read back by
        /// OnModifiedChecked once the check has finished.
        /// </summary>
        private string _checkid = string.Empty;
        /// <summary>
        /// True only inside OnModifiedChecked's revert. While it is set, the SelectedID setter
        /// leaves CopiedSensor untouched and CheckModifiedAsync skips the prompt.
        /// </summary>
        private bool _keepcopied;
        private TQSensorObject _copiedsensor;
        /// <summary>
        /// Set when the user cancels the prompt. The next CheckModifiedAsync without a prompt
        /// returns 98 once and clears it; selecting an existing id also clears it.
        /// </summary>
        private bool _cancelled;

        private readonly Dictionary<TQMeasurementModes, string> _filtertqmeasurementmodelist;
        private readonly Dictionary<TQAmplifierTypes, string> _filteramplifiertypelist;

        private readonly TQSensorLabelValueConverter _sensorlabelvalueconverter = new TQSensorLabelValueConverter();

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// The filter lists are built before any sensor is loaded. With init false the dictionary
        /// stays empty until InitSensors is called.
        /// </summary>
        internal TQSensorsListObject(bool init)
        {
            _filtertqmeasurementmodelist = new Dictionary<TQMeasurementModes, string>();
            _filteramplifiertypelist = new Dictionary<TQAmplifierTypes, string>();
            UpdateLists();
            if (init)
            {
                InitSensors();
            }
        }

        internal void InitSensors()
        {
            // The current id is kept and the selection cleared first, so reloading does not run
            // against a stale CopiedSensor.
            var selectid = _selectedid;
            SelectedID = string.Empty;
            try
            {
                _sensorobjects.Clear();
                // Creates the folder when it is absent, so the listing below runs on a folder that
                // exists.
                FileHelper.EnsureFolderExists(Config.MelvatoDataSensorsDirectory);
                foreach (var file in FileHelper.GetFilesIn(Config.MelvatoDataSensorsDirectory))
                {
                    // Compares the extension case-insensitively, so "a.XML" and "a.xml" both load;
                    // a file without an extension gives "" and is skipped.
                    if (Path.GetExtension(file).ToUpper() == ".xml".ToUpper())
                    {
                        // Each successful load goes through AddSensor, which sets SelectedSensor,
                        // so the selection can move to freshly loaded sensors while the loop runs.
                        LoadSensor(file);
                    }
                }
            }
            finally
            {
                // Runs even if a load throws, putting back the remembered selection only when a
                // file with that id was reloaded; the exception still propagates.
                if (_sensorobjects.ContainsKey(selectid))
                {
                    SelectedID = selectid;
                }
            }
        }

        /// <summary>
        /// Exposes the live dictionary; a caller that changes it directly has to call
        /// UpdateProperties so bindings see the change.
        /// </summary>
        public Dictionary<string, TQSensorObject> SensorObjects => _sensorobjects;

        /// <summary>
        /// Builds a new sorted collection on each read, so adding to the returned collection does
        /// not change the stored sensors.
        /// </summary>
        public ObservableCollection<TQSensorObject> Sensors =>
            GetSortedSensors(new ObservableCollection<TQSensorObject>(_sensorobjects.Values));

        /// <summary>
        /// Sorts first and then filters, so the filtered list keeps the current sort order.
        /// </summary>
        public ObservableCollection<TQSensorObject> FilteredSensors => GetFilteredSensors(Sensors);

        public int Count => _sensorobjects.Count;
        public string SelectedID
        {
            get => _selectedid;
            set
            {
                // Assigning the current value does nothing, not even a notification;
                // OnModifiedChecked depends on this when it switches away and back.
                if (_selectedid != value)
                {
                    // An existing id resets the cancel flag and then either keeps the edited copy
                    // or refreshes it from the newly selected sensor.
                    if (SensorObjects.ContainsKey(value))
                    {
                        _cancelled = false;
                        _selectedid = value;
                        if (_keepcopied)
                        {
                            // The edited copy stays as it is, and every property is only
                            // re-announced to bindings.
                            RaiseAllPropertiesChanged();
                        }
                        else
                        {
                            // The copy object is reused across selections and created only on
                            // first use.
                            if (CopiedSensor == null)
                            {
                                CopiedSensor = new TQSensorObject();
                            }
                            CopiedSensor.CopyFrom(SelectedSensor);
                            UpdateProperties();
                        }
                    }
                    else
                    {
                        // An unknown or empty id drops the working copy, so the view has nothing
                        // to edit.
                        _selectedid = value;
                        CopiedSensor = null;
                        RaiseAllPropertiesChanged();
                    }
                }
            }
        }

        public TQSensorObject SelectedSensor
        {
            get
            {
                // Returns null both when nothing is selected and when SelectedID names an id that
                // is not in the dictionary.
                if (SensorObjects.ContainsKey(SelectedID))
                {
                    return SensorObjects[SelectedID];
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // Only a different sensor that is present in the dictionary starts a switch;
                    // any other non-null value is ignored.
                    if ((SelectedID != value.SensorID) && (SensorObjects.ContainsKey(value.SensorID)))
                    {
                        // _checkid holds the target of the requested switch while CheckModifiedAsync
                        // shows the prompt, because OnModifiedChecked needs it afterwards.
                        _checkid = value.SensorID;
                        // Runs without awaiting, so the setter returns before the user answers and
                        // SelectedSensor still reads the old sensor until OnModifiedChecked runs.
                        // When no prompt is needed, CheckModifiedAsync completes without
                        // suspending and the switch happens before the setter returns.
                        _ = CheckAndSelectAsync();
                    }
                }
                else
                {
                    // Clearing the selection never prompts, even when the copy is modified.
                    SelectedID = string.Empty;
                }
            }
        }

        private async Task CheckAndSelectAsync()
        {
            int result = await CheckModifiedAsync();
            OnModifiedChecked(result);
        }

        /// <summary>
        /// A result of 0 lets the switch go ahead; any other value, such as 98 after a cancel or a
        /// non-zero save result, keeps the old selection.
        /// </summary>
        private void OnModifiedChecked(int result)
        {
            if (result == 0)
            {
                SelectedID = _checkid;
            }
            else
            {
                string selid = SelectedID;
                // The setter ignores a value equal to the current id, so switching to the target
                // and back makes it raise notifications twice and end on the old id. Bindings that
                // already moved to the target then read the old selection again, and _keepcopied
                // keeps the unsaved edits in CopiedSensor during both switches.
                _keepcopied = true;
                SelectedID = _checkid;
                SelectedID = selid;
                _keepcopied = false;
            }
        }

        /// <summary>
        /// The working copy that the view edits and that Save writes; it is null when no existing
        /// sensor is selected, unless Add created one.
        /// </summary>
        public TQSensorObject CopiedSensor
        {
            get { return _copiedsensor; }

            set
            {
                _copiedsensor = value;
                RaisePropertyChanged(() => CopiedSensor);
            }
        }

        /// <summary>
        /// Write-only, so callers can set or clear the flag that CheckModifiedAsync uses without
        /// reading it.
        /// </summary>
        public bool Cancelled
        {
            set { _cancelled = value; }
        }

        /// <summary>
        /// Starts a blank working copy without changing SelectedID, so SelectedSensor still names
        /// the previously selected sensor.
        /// </summary>
        public void Add()
        {
            CopiedSensor = new TQSensorObject();
        }

        /// <summary>
        /// Hands the whole deletion to TQSensorAsyncHelper and returns its result.
        /// </summary>
        public async Task<int> Delete(TQSensorObject sensor)
        {
            return await TQSensorAsyncHelper.Delete(sensor);
        }

        public async Task<int> DeleteItems(
            ObservableCollection<DatabaseBaseObject> items)
        {
            return await TQSensorAsyncHelper.DeleteItems(items);
        }

        /// <summary>
        /// Passes the edited copy together with the currently selected original, which is null when
        /// nothing is selected.
        /// </summary>
        public async Task<int> Save(TQSensorObject sensor)
        {
            return await TQSensorAsyncHelper.SaveSensor(sensor, SelectedSensor);
        }

        public int CheckModified()
        {
            // Blocks the caller until the async prompt and any save complete.
            return CheckModifiedAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns 0 to go ahead, the result of Save after "Yes", or 98 after a cancel.
        /// </summary>
        public async Task<int> CheckModifiedAsync()
        {
            // Prompts only for a modified copy outside the revert and with no cancel pending;
            // otherwise it goes straight to the else branch.
            if ((CopiedSensor != null) && CopiedSensor.Modified && (!_keepcopied) && (!_cancelled))
            {
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(
                    LngMng.GetString("QstSensorSaveChanges"), LngMng.GetString("MsgTitleConfirmation"),
                    LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        {
                            // The save result is returned as it is, so OnModifiedChecked switches
                            // only when the save reports 0.
                            return await Save(CopiedSensor);
                        }
                    case ConfirmThreeButtonsResponse.No:
                        {
                            // "No" throws the edits away by copying the stored sensor back over
                            // the working copy, or drops the copy when no stored sensor is
                            // selected, and then returns 0.
                            if (SelectedSensor != null)
                            {
                                CopiedSensor.CopyFrom(SelectedSensor);
                                UpdateProperties();
                            }
                            else
                            {
                                CopiedSensor = null;
                            }
                            break;
                        }
                    default:
                        {
                            // Cancel and any other response are both treated as a cancel and
                            // remembered for the next check.
                            _cancelled = true;
                            return 98;
                        }
                }
            }
            else
            {
                // A cancel left pending from an earlier prompt gives 98 exactly once; either way
                // the flag is cleared here.
                if (_cancelled)
                {
                    _cancelled = false;
                    return 98;
                }
                _cancelled = false;
            }
            return 0;
        }

        /// <summary>
        /// Empties only the in-memory dictionary and does not touch files; when nothing was
        /// selected, no notification is raised.
        /// </summary>
        public void Clear()
        {
            SensorObjects.Clear();
            SelectedID = string.Empty;
        }

        public void UpdateProperties()
        {
            UpdateProperties(true);
        }

        /// <summary>
        /// Announces the list properties, then either picks the first filtered sensor or
        /// re-announces the selection properties.
        /// </summary>
        public void UpdateProperties(bool select)
        {
            RaisePropertyChanged(() => SensorObjects);
            RaisePropertyChanged(() => Sensors);
            RaisePropertyChanged(() => FilteredSensors);
            RaisePropertyChanged(() => Count);
            // With select true and no current selection, the first visible sensor is chosen
            // through the SelectedSensor setter, which raises the selection notifications through
            // the check path.
            if (select && (SelectedSensor == null) && (FilteredSensors.Count > 0))
            {
                SelectedSensor = FilteredSensors.First();
            }
            else
            {
                RaisePropertyChanged(() => SelectedID);
                RaisePropertyChanged(() => SelectedSensor);
                RaisePropertyChanged(() => CopiedSensor);
            }
        }

        /// <summary>
        /// Empty strings let every sensor through; FilterAll, FilterLabel and FilterAddress reject
        /// all sensors only if set to null.
        /// </summary>
        private string _filterlabel = "";
        private string _filteraddress = "";
        private TQMeasurementModes _filtertqmeasurementmode;
        private TQAmplifierTypes _filteramplifiertype;
        private string _filterall = "";
        /// <summary>
        /// Every filter setter also raises FilteredSensors, so each change rebuilds the visible
        /// list through its binding.
        /// </summary>
        public string FilterLabel
        {
            get
            {
                return _filterlabel;
            }
            set
            {
                _filterlabel = value;
                RaisePropertyChanged(() => FilterLabel);
                RaisePropertyChanged(() => FilteredSensors);

            }
        }
        public string FilterAddress
        {
            get
            {
                return _filteraddress;
            }
            set
            {
                _filteraddress = value;
                RaisePropertyChanged(() => FilterAddress);
                RaisePropertyChanged(() => FilteredSensors);

            }
        }
        public TQMeasurementModes FilterTQMeasurementMode
        {
            get
            {
                return _filtertqmeasurementmode;
            }
            set
            {
                _filtertqmeasurementmode = value;
                RaisePropertyChanged(() => FilterTQMeasurementMode);
                RaisePropertyChanged(() => FilteredSensors);

            }
        }
        public TQAmplifierTypes FilterAmplifierType
        {
            get
            {
                return _filteramplifiertype;
            }
            set
            {
                _filteramplifiertype = value;
                RaisePropertyChanged(() => FilterAmplifierType);
                RaisePropertyChanged(() => FilteredSensors);

            }
        }
        public string FilterAll
        {
            get
            {
                return _filterall;
            }
            set
            {
                _filterall = value;
                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredSensors);

            }
        }
        /// <summary>
        /// Holds None with empty text as its first entry, followed by every entry of
        /// TQMeasurementModesList; UpdateLists rebuilds it.
        /// </summary>
        public Dictionary<TQMeasurementModes, string> FilterTQMeasurementModeList => _filtertqmeasurementmodelist;

        public KeyValuePair<TQMeasurementModes, string> SelectedFilterTQMeasurementMode
        {
            get
            {
                // Finds the list entry for the current filter value so a bound selector can show
                // it.
                foreach (var item in FilterTQMeasurementModeList)
                {
                    if (item.Key == _filtertqmeasurementmode)
                    {
                        return item;
                    }
                }
                // If the current value is not in the list, a pair with the converter's text is
                // returned, so the getter always yields a value.
                var converter = new TQMeasurementModesValueConverter();
                return
                    new KeyValuePair<TQMeasurementModes, string>(_filtertqmeasurementmode,
                        (string)converter.Convert(_filtertqmeasurementmode, null, null, null));
            }

            set
            {
                // Only the key is used; the text of the pair is ignored.
                FilterTQMeasurementMode = value.Key;
            }
        }

        /// <summary>
        /// Built like the mode list: None with empty text first, followed by every entry of
        /// TQAmplifierTypesList.
        /// </summary>
        public Dictionary<TQAmplifierTypes, string> FilterAmplifierTypeList => _filteramplifiertypelist;

        public KeyValuePair<TQAmplifierTypes, string> SelectedFilterAmplifierType
        {
            get
            {
                foreach (var item in FilterAmplifierTypeList)
                {
                    if (item.Key == _filteramplifiertype)
                    {
                        return item;
                    }
                }
                // Fallback for a value that is missing from the list, built from the converter's
                // text as for the mode filter.
                var converter = new TQAmplifierTypeValueConverter();
                return
                    new KeyValuePair<TQAmplifierTypes, string>(_filteramplifiertype,
                        (string)converter.Convert(_filteramplifiertype, null, null, null));
            }

            set
            {
                FilterAmplifierType = value.Key;
            }
        }

        /// <summary>
        /// Matching ignores case through ToUpper: the filter "ab" keeps a sensor labelled "Cab-1".
        /// A hidden label column switches the filter off.
        /// </summary>
        private bool FilterLabelMethod(TQSensorObject sensor, string label)
        {
            if (sensor == null)
            {
                return false;
            }

            if (label == null)
            {
                return false;
            }
            // With the label column turned off in the configuration, this filter lets every sensor
            // through, so hidden text never hides rows.
            if (!Config.TQSensorColumnLabel)
            {
                return true;
            }

            if (label.Equals(string.Empty))
            {
                return true;
            }
            return sensor.Label.ToUpper().Contains(label.ToUpper());
        }
        /// <summary>
        /// Matches against the converter's text for the sensor, the same text the address sort
        /// uses, not against BluetoothAddress directly.
        /// </summary>
        private bool FilterAddressMethod(TQSensorObject sensor, string address)
        {
            if (sensor == null)
            {
                return false;
            }

            if (address == null)
            {
                return false;
            }
            if (!Config.TQSensorColumnAddress)
            {
                return true;
            }

            if (address.Equals(string.Empty))
            {
                return true;
            }
            return ((string)_sensorlabelvalueconverter.Convert(sensor, null, null, null)).ToUpper().Contains(address.ToUpper());
        }
        /// <summary>
        /// Passes every sensor when the column is hidden or the filter is None; otherwise the mode
        /// must equal the filter exactly.
        /// </summary>
        private bool FilterTQMeasurementModeMethod(TQSensorObject sensor, TQMeasurementModes tqmeasurementmode)
        {
            if (sensor == null)
            {
                return false;
            }
            if (!Config.TQSensorColumnTQMeasurementMode)
            {
                return true;
            }

            if (tqmeasurementmode == TQMeasurementModes.None)
            {
                return true;
            }

            if (sensor.TQMeasurementMode == tqmeasurementmode)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Same rules as the mode filter, applied to AmplifierType.
        /// </summary>
        private bool FilterAmplifierTypeMethod(TQSensorObject sensor, TQAmplifierTypes amplifiertype)
        {
            if (sensor == null)
            {
                return false;
            }
            if (!Config.TQSensorColumnAmplifierType)
            {
                return true;
            }

            if (amplifiertype == TQAmplifierTypes.None)
            {
                return true;
            }

            if (sensor.AmplifierType == amplifiertype)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Searches only Label and the raw BluetoothAddress, so mode and amplifier values are never
        /// matched by the free text.
        /// </summary>
        private bool FilterAllMethod(TQSensorObject sensor, string filter)
        {
            if (sensor == null)
            {
                return false;
            }

            if (filter == null)
            {
                return false;
            }

            // A sensor passes when any visible column contains the text.
            if (filter.Equals(string.Empty))
            {
                return true;
            }

            if (Config.TQSensorColumnLabel && (sensor.Label.ToUpper().Contains(filter.ToUpper())))
            {
                return true;
            }

            if (Config.TQSensorColumnAddress && (sensor.BluetoothAddress.ToUpper().Contains(filter.ToUpper())))
            {
                return true;
            }

            return false;
        }

        private ObservableCollection<TQSensorObject> GetFilteredSensors(ObservableCollection<TQSensorObject> sensors)
        {
            var filteredsensors = new ObservableCollection<TQSensorObject>();
            // A sensor stays only if all five filters pass, and the sorted input order is kept.
            foreach (var item in sensors.Where(p => FilterLabelMethod(p, FilterLabel) && FilterAddressMethod(p, FilterAddress) && FilterTQMeasurementModeMethod(p, FilterTQMeasurementMode) && FilterAmplifierTypeMethod(p, FilterAmplifierType) && FilterAllMethod(p, FilterAll)))
            {
                filteredsensors.Add(item);
            }
            return filteredsensors;
        }

        /// <summary>
        /// Each setter raises its own notifications, so FilteredSensors is announced five times
        /// during a reset.
        /// </summary>
        public void ResetFilter()
        {
            FilterLabel = "";
            FilterAddress = "";
            FilterTQMeasurementMode = TQMeasurementModes.None;
            FilterAmplifierType = TQAmplifierTypes.None;
            FilterAll = "";
        }

        /// <summary>
        /// The setters keep exactly one sort field non-None at a time; the label sort starts
        /// ascending.
        /// </summary>
        private SortOrder _sortlabel = SortOrder.Ascending;
        private SortOrder _sorttqmeasurementmode = SortOrder.None;
        private SortOrder _sortamplifiertype = SortOrder.None;
        private SortOrder _sortbluetoothaddress = SortOrder.None;

        /// <summary>
        /// Only Ascending or Descending switches the sort; other values leave every sort field
        /// unchanged but still raise the notifications.
        /// </summary>
        public SortOrder SortLabel
        {
            get
            {
                return _sortlabel;
            }

            set
            {
                if ((value == SortOrder.Ascending) || (value == SortOrder.Descending))
                {
                    // Clears the other three orders first, so a new column sort replaces the old
                    // one rather than combining with it.
                    SortPropertyReset();
                    _sortlabel = value;
                }
                SortPropertyChanged();
            }
        }
        public SortOrder SortTQMeasurementMode
        {
            get
            {
                return _sorttqmeasurementmode;
            }

            set
            {
                if ((value == SortOrder.Ascending) || (value == SortOrder.Descending))
                {
                    SortPropertyReset();
                    _sorttqmeasurementmode = value;
                }
                SortPropertyChanged();
            }
        }
        public SortOrder SortAmplifierType
        {
            get
            {
                return _sortamplifiertype;
            }

            set
            {
                if ((value == SortOrder.Ascending) || (value == SortOrder.Descending))
                {
                    SortPropertyReset();
                    _sortamplifiertype = value;
                }
                SortPropertyChanged();
            }
        }
        public SortOrder SortBluetoothAddress
        {
            get
            {
                return _sortbluetoothaddress;
            }

            set
            {
                if ((value == SortOrder.Ascending) || (value == SortOrder.Descending))
                {
                    SortPropertyReset();
                    _sortbluetoothaddress = value;
                }
                SortPropertyChanged();
            }
        }
        private void SortPropertyReset()
        {
            _sortlabel = SortOrder.None;
            _sorttqmeasurementmode = SortOrder.None;
            _sortamplifiertype = SortOrder.None;
            _sortbluetoothaddress = SortOrder.None;
        }
        /// <summary>
        /// All four sort properties are raised, so every column header updates after one column
        /// changes.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortLabel);
            RaisePropertyChanged(() => SortTQMeasurementMode);
            RaisePropertyChanged(() => SortAmplifierType);
            RaisePropertyChanged(() => SortBluetoothAddress);
            RaisePropertyChanged(() => Sensors);
            RaisePropertyChanged(() => FilteredSensors);
        }

        /// <summary>
        /// Checks label, mode, amplifier type and address in that order and uses the first one that
        /// is not None; with all four None the input order is kept.
        /// </summary>
        private ObservableCollection<TQSensorObject> GetSortedSensors(ObservableCollection<TQSensorObject> sensors)
        {
            switch (SortLabel)
            {
                case SortOrder.Ascending:
                    {
                        // Ties on label are broken by DeviceID and then by mode; in the descending
                        // case only the label is reversed and the tie-breakers stay ascending.
                        return new ObservableCollection<TQSensorObject>(
                            sensors.OrderBy(x => x.Label).ThenBy(x => x.DeviceID).ThenBy(x => x.TQMeasurementMode));
                    }
                case SortOrder.Descending:
                    {
                        return new ObservableCollection<TQSensorObject>(sensors.OrderByDescending(x => x.Label)
                            .ThenBy(x => x.DeviceID).ThenBy(x => x.TQMeasurementMode));
                    }
                default:
                    {
                        switch (SortTQMeasurementMode)
                        {
                            case SortOrder.Ascending:
                                {
                                    // Ties on mode are ordered by label ascending.
                                    return new ObservableCollection<TQSensorObject>(
                                        sensors.OrderBy(x => x.TQMeasurementMode).ThenBy(x => x.Label));
                                }
                            case SortOrder.Descending:
                                {
                                    return new ObservableCollection<TQSensorObject>(
                                        sensors.OrderByDescending(x => x.TQMeasurementMode).ThenBy(x => x.Label));
                                }
                            default:
                                {
                                    switch (SortAmplifierType)
                                    {
                                        case SortOrder.Ascending:
                                            {
                                                // No tie-breaker here; OrderBy is stable, so equal
                                                // amplifier types keep the order in which they
                                                // arrive.
                                                return new ObservableCollection<TQSensorObject>(sensors.OrderBy(x =>
                                                    x.AmplifierType));
                                            }
                                        case SortOrder.Descending:
                                            {
                                                return new ObservableCollection<TQSensorObject>(sensors
                                                    .OrderByDescending(x => x.AmplifierType));
                                            }
                                        default:
                                            {
                                                switch (SortBluetoothAddress)
                                                {
                                                    case SortOrder.Ascending:
                                                        {
                                                            // Sorts by the same converter text that the address
                                                            // filter searches, with mode as the tie-breaker.
                                                            return new ObservableCollection<TQSensorObject>(sensors
                                                                .OrderBy(x => (string)_sensorlabelvalueconverter.Convert(x,
                                                                    null, null, null)).ThenBy(x => x.TQMeasurementMode));
                                                        }
                                                    case SortOrder.Descending:
                                                        {
                                                            return new ObservableCollection<TQSensorObject>(sensors
                                                                .OrderByDescending(x => (string)_sensorlabelvalueconverter
                                                                    .Convert(x, null, null, null)).ThenBy(x => x.TQMeasurementMode));
                                                        }
                                                    default:
                                                        {
                                                            return sensors;
                                                        }
                                                }
                                            }
                                    }
                                }
                        }
                    }
            }
        }

        /// <summary>
        /// Returns the load code from the sensor; only a 0 adds the sensor, which goes through
        /// AddSensor and so moves the selection.
        /// </summary>
        public int LoadSensor(string file)
        {
            var sensor = new TQSensorObject();
            var resp = sensor.Load(file);
            if (resp == 0)
            {
                 AddSensor(sensor);
            }
            return resp;
        }

        public void LoadSensors(List<string> files)
        {
            foreach (var file in files)
            {
                // Files are picked by FileTypesHelper rather than by comparing the extension, and
                // individual load codes are ignored.
                if (FileTypesHelper.FileType(file) == Base.Helpers.File.FileTypes.Xml)
                {
                    LoadSensor(file);
                }
            }
            // Raises the list notifications once after the whole batch is loaded.
            UpdateProperties();
        }

        public bool AddSensor(TQSensorObject sensor)
        {
            // Returns false when an entry with the same id is replaced and true when a new one is
            // added.
            if (SensorObjects.ContainsKey(sensor.SensorID))
            {
                SensorObjects.Remove(sensor.SensorID);
                // Cleared without notifications so that the following SelectedSensor assignment
                // sees a different id and goes ahead even when the replaced sensor was selected.
                _selectedid = string.Empty;
                var newsensor = new TQSensorObject();
                newsensor.CopyFrom(sensor);
                // A copy is stored instead of the argument; because the setter looks up only the
                // SensorID, it is this stored copy that ends up selected.
                SensorObjects.Add(newsensor.SensorID, newsensor);
                SelectedSensor = sensor;
                return false;
            }
            SensorObjects.Add(sensor.SensorID, sensor);
            SelectedSensor = sensor;
            return true;
        }

        public void Delete(string id)
        {
            if (SensorObjects.ContainsKey(id))
            {
                int index = -1;
                // The position in the filtered list is noted before removal, so a neighbour can be
                // selected afterwards.
                if (id == _selectedid)
                {
                    index = FilteredSensors.IndexOf(SelectedSensor);
                }
                // The file goes to the recycle bin when IFileFunctions reports success, and is
                // deleted outright when it reports false.
                if (!Mvx.IoCProvider.Resolve<IFileFunctions>()
                    .MoveToRecycleBin(SensorObjects[id].FileName))
                {
                    FileHelper.DeleteFile(SensorObjects[id].FileName);
                }
                SensorObjects.Remove(id);
                // With no visible sensors left, the selection is cleared, which also drops the
                // working copy.
                if (FilteredSensors.Count == 0)
                {
                    SelectedID = string.Empty;
                }
                else
                {
                    if (index >= 0)
                    {
                        // Selects the entry above the deleted one: deleting index 3 selects the
                        // new index 2, and deleting index 0 clamps to 0, which selects the sensor
                        // that was below it.
                        index--;
                        if (index < 0)
                        {
                            index = 0;
                        }
                        SelectedSensor = FilteredSensors[index];
                        SelectedSensor = FilteredSensors[index];
                    }
                }
            }
        }

        public void UpdateLists()
        {
            // Dictionary.Add throws on a duplicate key, so neither list singleton may contain
            // None, which is added here first.
            _filtertqmeasurementmodelist.Clear();
            _filtertqmeasurementmodelist.Add(TQMeasurementModes.None, "");
            foreach (var item in TQMeasurementModesList.Instance)
            {
                _filtertqmeasurementmodelist.Add(item.Key, item.Value);
            }
            _filteramplifiertypelist.Clear();
            _filteramplifiertypelist.Add(TQAmplifierTypes.None, "");
            foreach (var item in TQAmplifierTypesList.Instance)
            {
                _filteramplifiertypelist.Add(item.Key, item.Value);
            }
            // Raises every property, so selectors bound to the rebuilt lists and the selected
            // filter pairs refresh.
            RaiseAllPropertiesChanged();
        }

    }
}
