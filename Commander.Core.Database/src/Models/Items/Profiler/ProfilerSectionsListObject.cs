/*
 * Holds the sections of a profiler measurement or profile, tracks one selected section by index,
 * and derives totals and width-weighted means from the sections. It is built either for a
 * measurement, which also supplies its Profile, or for a profile alone. Where a measurement is
 * present it takes precedence over the profile for the loading check and plot updates. Changing
 * SelectedIndex refreshes the selection-related bindings, fires OnIndexChanging unless the owner
 * is loading, and asks the owner to redraw its plots. Each aggregate skips sections whose value is
 * NaN and returns NaN when no section contributes.
 */
namespace Commander.Core.Database.Models.Items.Profiler {
    using MvvmCross.ViewModels;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class ProfilerSectionsListObject : MvxNotifyPropertyChanged {

        #region Fields

        /// <summary>
        /// Section Measurements
        /// </summary>
        private readonly ObservableCollection<ProfilerSectionObject> _sectionitems;

        private readonly ProfilerMeasurementObject _measurement;

        private readonly ProfilerProfileObject _profile;

        /// <summary>
        /// -1 means no section is selected.
        /// </summary>
        private int _selectedindex = -1;

        #endregion Fields

        #region Properties

        public ObservableCollection<ProfilerSectionObject> SectionItems {
            get {
                return _sectionitems;
            }
        }

        public int SelectedIndex {
            get {
                return _selectedindex;
            }
            set {
                if (_selectedindex != value) {
                    // Out-of-range values become -1 instead of throwing. For example, with 3
                    // sections, setting 5 yields -1. If the index was not already -1, the
                    // notifications and plot update below still run.
                    if (value > -1 && value < SectionItems.Count) {
                        _selectedindex = value;
                    } else {
                        _selectedindex = -1;
                    }
                    RaisePropertyChanged(() => SelectedItem);

                    RaisePropertyChanged(() => FirstSelected);
                    RaisePropertyChanged(() => LastSelected);

                    // The event is suppressed while the owner is loading. When a measurement
                    // exists, only its Loading flag is checked, and with neither owner no event is
                    // raised.
                    if (OnIndexChanging != null) {
                        if (_measurement != null) {
                            if (!_measurement.Loading) {
                                OnIndexChanging(this, new EventArgs());
                            }
                        } else if (_profile != null) {
                            if (!_profile.Loading) {
                                OnIndexChanging(this, new EventArgs());
                            }
                        }
                    }

                    // Plots are updated even while loading, after the event handlers have run.
                    if (_measurement != null) {
                        _measurement.UpdatePlots(false);
                    } else if (_profile != null) {
                        _profile.UpdatePlots(false);
                    }
                }
            }
        }

        public ProfilerSectionObject SelectedItem {
            get {
                if (SelectedIndex > -1 && SelectedIndex < SectionItems.Count) {
                    return SectionItems[SelectedIndex];
                } else {
                    return null;
                }
            }
            set {
                // A null item or one not in the collection leaves the selection unchanged.
                if (value != null && SectionItems.Contains(value)) {
                    SelectedIndex = SectionItems.IndexOf(value);
                }
            }
        }

        /// <summary>
        /// Gibt zurück ob der erste muster eintrag ausgwählt ist
        /// </summary>
        public bool FirstSelected {
            get {
                // Also true when nothing is selected, since -1 is below 1.
                return _selectedindex < 1;
            }
        }

        /// <summary>
        /// Gibt zurück ob der Letzte muteer eintrag ausgewählt ist
        /// </summary>
        public bool LastSelected {
            get {
                // On an empty list both sides are -1, so this is true with no selection.
                return _selectedindex == _sectionitems.Count - 1;
            }
        }


        public int VelocityCount {
            get {
                // Reads the count from the first section only. The setter below pushes the same
                // count to every section, which keeps them equal.
                if (SectionItems.Count > 0) {
                    return SectionItems.First().VelocityCount;
                }
                return 0;
            }
            set {
                foreach (var section in SectionItems) {
                    section.VelocityCount = value;
                }
            }
        }

        public double Area {
            get {
                // Starting at NaN separates "no valid section" from a real total of zero. For
                // example, areas 2.0, NaN and 3.0 give 5.0, while all-NaN areas give NaN.
                var result = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.Area)) {
                        if (Double.IsNaN(result)) {
                            result = 0;
                        }
                        result += section.Area;
                    }
                }
                return result;
            }
        }

        public double Perimeter {
            get {
                var result = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.Perimeter)) {
                        if (Double.IsNaN(result)) {
                            result = 0;
                        }
                        result += section.Perimeter;
                    }
                }
                return result;
            }
        }

        public double Discharge {
            get {
                var result = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.Discharge)) {
                        if (Double.IsNaN(result)) {
                            result = 0;
                        }
                        result += section.Discharge;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Width-weighted mean velocity. For example, velocity 1.0 at width 2 and 3.0 at width 1
        /// give (2 + 3) / 3 ≈ 1.667. With no valid section, NaN / NaN gives NaN.
        /// </summary>
        public double VelocityMean {
            get {
                var velocity = Double.NaN;
                var width = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.Velocity) && !Double.IsNaN(section.Width)) {
                        if (Double.IsNaN(velocity)) {
                            velocity = 0;
                        }
                        velocity += section.Velocity * section.Width;
                        if (Double.IsNaN(width)) {
                            width = 0;
                        }
                        width += section.Width;
                    }
                }
                return velocity / width;
            }
        }

        /// <summary>
        /// Divides the summed area by the summed width of the same sections. For example, areas 4
        /// and 2 with widths 2 and 1 give 6 / 3 = 2.
        /// </summary>
        public double DepthMean {
            get {
                var depth = Double.NaN;
                var width = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.Area) && !Double.IsNaN(section.Width)) {
                        if (Double.IsNaN(depth)) {
                            depth = 0;
                        }
                        depth += section.Area;
                        if (Double.IsNaN(width)) {
                            width = 0;
                        }
                        width += section.Width;
                    }
                }
                return depth / width;
            }
        }

        public double Width {
            get {
                var result = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.Width)) {
                        if (Double.IsNaN(result)) {
                            result = 0;
                        }
                        result += section.Width;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Weighted like VelocityMean, with each section's water level weighted by its width.
        /// </summary>
        public double WaterLevel {
            get {
                var waterlevel = Double.NaN;
                var width = Double.NaN;
                foreach (var section in SectionItems) {
                    if (!Double.IsNaN(section.WaterLevel) && !Double.IsNaN(section.Width)) {
                        if (Double.IsNaN(waterlevel)) {
                            waterlevel = 0;
                        }
                        waterlevel += section.WaterLevel * section.Width;
                        if (Double.IsNaN(width)) {
                            width = 0;
                        }
                        width += section.Width;
                    }
                }
                return waterlevel / width;
            }
        }

        #endregion Properties

        #region Events

        public event IndexChangingEvent OnIndexChanging;

        public delegate void IndexChangingEvent(object sender, EventArgs e);

        #endregion Events

        #region Constructors

        //Measurement
        public ProfilerSectionsListObject(ProfilerMeasurementObject measurement) {
            // The measurement must not be null, since its Profile is read here. Both owners are
            // kept, but the measurement is checked first wherever they are used.
            _measurement = measurement;
            _profile = measurement.Profile;

            _sectionitems = new ObservableCollection<ProfilerSectionObject>();
            Clear();
        }

        //Profile
        public ProfilerSectionsListObject(ProfilerProfileObject profile) {
            _measurement = null;
            _profile = profile;

            _sectionitems = new ObservableCollection<ProfilerSectionObject>();
            Clear();
        }

        #endregion Constructors

        #region Methoden

        public void Clear() {
        }

        /// <summary>
        /// Index is set to the item's future position before it is added. Selecting the new item
        /// then runs the SelectedIndex side effects (notifications, event and plot update). Returns
        /// the new count.
        /// </summary>
        internal int AddItem(ProfilerSectionObject sectionitem) {
            sectionitem.Index = SectionItems.Count;
            SectionItems.Add(sectionitem);
            SelectedIndex = SectionItems.Count - 1;
            return SectionItems.Count;
        }

        #endregion Methoden
    }
}
