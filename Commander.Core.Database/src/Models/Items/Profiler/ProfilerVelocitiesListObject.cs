/*
 * Holds the velocity readings of one section, keeps the list at a requested length, and exposes
 * summary values plus five fixed slots (Velocity0–Velocity4) for binding. Readings created by the
 * parameterless AddItem subscribe to OnIndexChanging so they can refresh their Selected flag. The
 * list subscribes to each added reading's velocity change so it can mark the measurement modified
 * and recalculate. The measurement reference is dereferenced when the selection changes and in
 * some setters, so it must be non-null.
 */
namespace Commander.Core.Database.Models.Items.Profiler {
    using MvvmCross.ViewModels;
    using Melvato.Core.Common.Helpers.Values;
    using System;
    using System.Collections.ObjectModel;

    public class ProfilerVelocitiesListObject : MvxNotifyPropertyChanged {

        #region Fields

        private readonly ObservableCollection<ProfilerVelocityObject> _velocityitems;

        private readonly ProfilerMeasurementObject _measurement;

        private readonly ProfilerSectionObject _section;

        /// <summary>
        /// -1 means no reading is selected.
        /// </summary>
        private int _selectedindex = -1;

        #endregion Fields

        #region Properties

        public ObservableCollection<ProfilerVelocityObject> VelocityItems {
            get {
                return _velocityitems;
            }
        }

        public int SelectedIndex {
            get {
                return _selectedindex;
            }
            set {
                if (_selectedindex != value) {
                    // Out-of-range values become -1 rather than throwing.
                    if (value > -1 && value < VelocityItems.Count) {
                        _selectedindex = value;
                    } else {
                        _selectedindex = -1;
                    }
                    // Refreshes every bound value at once, including the VelocityNSelected flags
                    // and the averages.
                    RaiseAllPropertiesChanged();
                    // While the measurement is loading, readings are not told about the selection
                    // change.
                    if (!_measurement.Loading) {
                        OnIndexChanging?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        public ProfilerVelocityObject SelectedItem {
            get {
                if (SelectedIndex > -1 && SelectedIndex < VelocityItems.Count) {
                    return VelocityItems[SelectedIndex];
                } else {
                    return null;
                }
            }
            set {
                // A null item or one not in the list is ignored.
                if (value != null && VelocityItems.Contains(value)) {
                    SelectedIndex = VelocityItems.IndexOf(value);
                }
            }
        }

        public int VelocityCount {
            get {
                return VelocityItems.Count;
            }
            set {
                // Growing appends new readings through AddItem, and each one selects itself.
                // Shrinking drops readings from the end. For example, going from 2 to 4 adds
                // readings at indexes 2 and 3, moves the selection to 2 and then 3, and finally
                // back to 0.
                while (VelocityItems.Count < value) {
                    AddItem();
                }
                while (VelocityItems.Count > value) {
                    VelocityItems.RemoveAt(VelocityItems.Count - 1);
                }
                if (VelocityItems.Count > 0) {
                    SelectedIndex = 0;
                }
            }
        }

        public DateTime DateTime {
            get {
                // A single reading is returned as is, even if it holds the default. Otherwise the
                // ticks of non-default readings are averaged; for example, 10:00 and 10:02 give
                // 10:01. With none valid, the default is returned.
                if (VelocityCount == 1) {
                    return VelocityItems[0].DateTime;
                }
                if (VelocityCount > 0) {
                    var result = (long) 0;
                    var valid = 0;
                    for (int i = 0; i < VelocityCount; i++) {
                        if (VelocityItems[i].DateTime != ValueConstants.DEFAULT_DATETIME) {
                            result += VelocityItems[i].DateTime.Ticks;
                            valid++;
                        }
                    }
                    if (valid > 0) {
                        result = result / valid;
                        return new DateTime(result);
                    }
                }
                return ValueConstants.DEFAULT_DATETIME;
            }
        }

        public double Velocity {
            get {
                // A single reading is returned even if it is NaN. Otherwise the result is the mean
                // of non-NaN readings; for example, 0.4, NaN and 0.6 give 0.5.
                if (VelocityCount == 1) {
                    return VelocityItems[0].Velocity;
                }
                if (VelocityCount > 0) {
                    var result = 0D;
                    var valid = 0D;
                    for (int i = 0; i < VelocityCount; i++) {
                        if (!Double.IsNaN(VelocityItems[i].Velocity)) {
                            result += VelocityItems[i].Velocity;
                            valid++;
                        }
                    }
                    if (valid > 0) {
                        return result / valid;
                    }
                }
                return Double.NaN;
            }
            set {
                // Uses the measurement's VelocityCount, not this list's. Writes only when that
                // count is 1 and otherwise ignores the value. The reading's change event then
                // triggers recalculation.
                if (_measurement.VelocityCount == 1) {
                    VelocityItems[0].Velocity = value;
                }
            }
        }

        /// <summary>
        /// Each slot maps to one position. Reading a slot at or beyond VelocityCount returns NaN,
        /// and writing to it is ignored without a notification.
        /// </summary>
        public double Velocity0 {
            get {
                return GetVelocity(0);
            }
            set {
                if (SetVelocity(0, value)) {
                    RaisePropertyChanged(() => Velocity0);
                }
            }
        }

        public double Velocity1 {
            get {
                return GetVelocity(1);
            }
            set {
                if (SetVelocity(1, value)) {
                    RaisePropertyChanged(() => Velocity1);
                }
            }
        }

        public double Velocity2 {
            get {
                return GetVelocity(2);
            }
            set {
                if (SetVelocity(2, value)) {
                    RaisePropertyChanged(() => Velocity2);
                }
            }
        }

        public double Velocity3 {
            get {
                return GetVelocity(3);
            }
            set {
                if (SetVelocity(3, value)) {
                    RaisePropertyChanged(() => Velocity3);
                }
            }
        }

        public double Velocity4 {
            get {
                return GetVelocity(4);
            }
            set {
                if (SetVelocity(4, value)) {
                    RaisePropertyChanged(() => Velocity4);
                }
            }
        }

        double GetVelocity(int index) {
            if (VelocityCount > index) {
                return VelocityItems[index].Velocity;
            }
            return Double.NaN;
        }

        bool SetVelocity(int index, double value) {
            if (VelocityCount > index) {
                VelocityItems[index].Velocity = value;
                return true;
            }
            return false;
        }

        public bool Velocity0Selected {
            get {
                return VelocitySelected(0);
            }
        }

        public bool Velocity1Selected {
            get {
                return VelocitySelected(1);
            }
        }

        public bool Velocity2Selected {
            get {
                return VelocitySelected(2);
            }
        }

        public bool Velocity3Selected {
            get {
                return VelocitySelected(3);
            }
        }

        public bool Velocity4Selected {
            get {
                return VelocitySelected(4);
            }
        }

        /// <summary>
        /// False when the slot does not exist or is not the selected reading.
        /// </summary>
        bool VelocitySelected(int index) {
            if (VelocityCount > index && VelocityItems[index].Selected) {
                return true;
            }
            return false;
        }

        public double Quality {
            get {
                // Defined only for a single reading; NaN otherwise.
                if (VelocityCount == 1) {
                    return VelocityItems[0].Quality;
                }
                return Double.NaN;
            }
        }

        public double OppositeDirection {
            get {
                if (VelocityCount == 1) {
                    return VelocityItems[0].OppositeDirection;
                }
                return Double.NaN;
            }
        }

        #endregion Properties

        #region Events

        public event IndexChangingEvent OnIndexChanging;

        public delegate void IndexChangingEvent(object sender, EventArgs e);

        #endregion Events

        #region Constructors

        public ProfilerVelocitiesListObject(ProfilerMeasurementObject measurement, ProfilerSectionObject section, int velocitycount) {
            _measurement = measurement;
            _section = section;
            _velocityitems = new ObservableCollection<ProfilerVelocityObject>();

            // _measurement must be assigned first, because setting the count selects readings, and
            // SelectedIndex reads the measurement's Loading flag.
            VelocityCount = velocitycount;
        }

        #endregion Constructors

        #region Methoden

        /// <summary>
        /// Runs on every velocity change of a subscribed reading, so each edit marks the
        /// measurement modified and recalculates.
        /// </summary>
        private void DoVelocityChanging(object sender, EventArgs e) {
            _measurement.Modified = true;
            _measurement.UpdateCalculations(true);
        }

        /// <summary>
        /// Readings added through this overload are subscribed to velocity changes but not to
        /// OnIndexChanging; only the parameterless overload adds that subscription.
        /// </summary>
        internal int AddItem(ProfilerVelocityObject velocityitem) {
            velocityitem.Index = VelocityItems.Count;
            VelocityItems.Add(velocityitem);
            velocityitem.OnVelocityChanging += DoVelocityChanging;
            SelectedIndex = VelocityItems.Count - 1;
            return VelocityItems.Count;
        }

        internal int AddItem() {
            var item = new ProfilerVelocityObject(_section);
            // Subscribing before AddItem lets the selection event raised inside AddItem already
            // reach the new reading.
            OnIndexChanging += item.DoSelectionChanging;

            return AddItem(item);
        }

        #endregion Methoden
    }
}
