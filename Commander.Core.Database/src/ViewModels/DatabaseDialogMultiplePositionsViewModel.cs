/*
 * Lets the user choose a range of positions, given as start, end and step, and inserts that many
 * section items into a profile and, when present, a measurement. Prepare selects the target
 * object. Initialize picks a default step from the profile's distance unit, then seeds the range
 * from existing sections and the profile's width. Every accepted change to the range goes through
 * CalcProfilerSectionAddMultiple, which recounts the positions and refreshes all four bound
 * properties. Confirm inserts the items and closes with true, and Back closes with false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Base.Services;

namespace Commander.Core.Database.ViewModels {
    public class DatabaseDialogMultiplePositionsViewModel : ViewModelBase, IMvxViewModel<DatabaseBaseObject, ValueReference<bool>> {
        private double _rangestart = double.NaN;
        public double RangeStart {
            get { return _rangestart; }
            set {
                if (this._rangestart != value) {
                    // Accepts only a non-NaN start strictly below the current end; a rejected
                    // value only raises PropertyChanged, so the bound control reads back the old
                    // start.
                    if (!double.IsNaN(value) && value < this._rangeend) {
                        this._rangestart = value;
                        this.CalcProfilerSectionAddMultiple();
                    }
                    else {
                        RaisePropertyChanged(() => RangeStart);
                    }
                }
            }
        }

        private double _rangeend = double.NaN;
        public double RangeEnd {
            get { return _rangeend; }
            set {
                if (this._rangeend != value) {
                    // Mirrors RangeStart: the end must be non-NaN and strictly above the start,
                    // otherwise the view is refreshed with the old end.
                    if (!double.IsNaN(value) && this._rangestart < value) {
                        this._rangeend = value;
                        this.CalcProfilerSectionAddMultiple();
                    }
                    else {
                        RaisePropertyChanged(() => RangeEnd);
                    }
                }
            }
        }

        private double _rangestep = 1.0d;
        public double RangeStep {
            get { return _rangestep; }
            set {
                if (this._rangestep != value) {
                    // The step must be positive, because CalcProfilerSectionAddMultiple counts by
                    // adding the step until the end is passed.
                    if (!double.IsNaN(value) && value > 0.0) {
                        this._rangestep = value;
                        this.CalcProfilerSectionAddMultiple();
                    }
                    else {
                        RaisePropertyChanged(() => RangeStep);
                    }
                }
            }
        }

        private int _rangecount;
        /// <summary>
        /// Read-only; it is the number of positions counted from start to end inclusive, and it
        /// changes only when CalcProfilerSectionAddMultiple recalculates.
        /// </summary>
        public int RangeCount => this._rangecount;

        private ProfilerMeasurementObject _measurement = null;
        private ProfilerProfileObject _profile = null;

        /// <summary>
        /// When a measurement is set, its profile takes precedence; otherwise the plain profile is
        /// used, or null if neither is set.
        /// </summary>
        public ProfileModel Profile => (this._measurement != null) ? this._measurement.Profile.Profile : (this._profile != null) ? this._profile.Profile : null;


        public DatabaseDialogMultiplePositionsViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {
        }

        public void Prepare(DatabaseBaseObject parameter) {
            // A measurement also sets _profile to its own profile, so Confirm can update both of
            // them.
            if (parameter is ProfilerMeasurementObject) {
                this._measurement = parameter as ProfilerMeasurementObject;
                this._profile = this._measurement.Profile;
            }
            else if (parameter is ProfilerProfileObject) {
                this._measurement = null;
                this._profile = parameter as ProfilerProfileObject;
            }
        }


        public async override Task Initialize() {
            await base.Initialize();

            // The step is written straight to the field, with no validation or notification; units
            // not listed keep the default of 1.0.
            switch (this.Profile.UnitDistance) {
                case Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Feet:
                    this._rangestep = 1.524;
                    break;
                case Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Inches:
                    this._rangestep = 0.254;
                    break;
                case Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Yards:
                    this._rangestep = 3 * 0.3048;
                    break;
                case Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.Miles:
                    this._rangestep = 1.609344;
                    break;
            }
            this.InitProfilerSectionAddMultiple();
        }

        public System.Threading.Tasks.TaskCompletionSource<object> CloseCompletionSource { get; set; }
        public override void ViewDestroy(bool viewFinishing = true) {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted) {
                CloseCompletionSource.TrySetCanceled();
            }
            base.ViewDestroy(viewFinishing);
        }


        public IMvxCommand BackCommand => new MvxCommand(() => { 
            NavigationService.Close(this, new ValueReference<bool>(false), default(System.Threading.CancellationToken)); 
        });
        public IMvxCommand ConfirmCommand => new MvxCommand(() => { this.Confirm(); });
        private void Confirm() {
            // In the measurement case the same items are inserted into the measurement's passages
            // and into its profile's passages.
            if (this._measurement != null) {
                this._measurement.PassagesList.InsertSectionItems(this._rangestart, this._rangestep, this._rangecount);
                this._profile.PassagesList.InsertSectionItems(this._rangestart, this._rangestep, this._rangecount);
            }
            else if (this._profile != null) {
                this._profile.PassagesList.InsertSectionItems(this._rangestart, this._rangestep, this._rangecount);
            }
            NavigationService.Close(this, new ValueReference<bool>(true), default(System.Threading.CancellationToken));
        }

        private void InitProfilerSectionAddMultiple() {
            // NaN means "no bound yet", so each later source can fill in or widen the range.
            this._rangestart = double.NaN;
            this._rangeend = double.NaN;
            if (this._measurement != null) {
                if (this._measurement.PassagesList.SectionsCount > 0) {
                    // The initial range spans the YPos values of the first and last sections of
                    // the first passage.
                    this._rangestart = this._measurement.PassagesList.PassageItems[0].SectionsList.SectionItems.First().YPos;
                    this._rangeend = this._measurement.PassagesList.PassageItems[0].SectionsList.SectionItems.Last().YPos;
                }
            }
            else if (this._profile != null) {
                if (this._profile.PassagesList.SectionsCount > 0) {
                    this._rangestart = this._profile.PassagesList.PassageItems[0].SectionsList.SectionItems.First().YPos;
                    this._rangeend = this._profile.PassagesList.PassageItems[0].SectionsList.SectionItems.Last().YPos;
                }
            }
            // The converted profile width widens the range outward only. Example: sections from 2
            // to 8 with a converted YMin of 1 and YMax of 5 give a range from 1 to 8.
            if (this.Profile.ProfileList.ProfileItems.Count > 0) {
                // YMin and YMax are converted with ProfileWidthConvert before they are compared
                // and stored, so the comparison and stored value share the same units.
                if (double.IsNaN(this._rangestart) || ProfileConverterHelper.ProfileWidthConvert(this.Profile, this.Profile.ProfileList.YMin) < this._rangestart) {
                    this._rangestart = ProfileConverterHelper.ProfileWidthConvert(this.Profile, this.Profile.ProfileList.YMin);
                }
                if (double.IsNaN(this._rangeend) || ProfileConverterHelper.ProfileWidthConvert(this.Profile, this.Profile.ProfileList.YMax) > this._rangeend) {
                    this._rangeend = ProfileConverterHelper.ProfileWidthConvert(this.Profile, this.Profile.ProfileList.YMax);
                }
            }
            if (double.IsNaN(this._rangestart)) {
                // If neither source gives a bound, the range falls back to 0 through 10. These
                // writes bypass the setters, so the start-below-end rule is not checked here.
                this._rangestart = 0.0;
            }
            if (double.IsNaN(this._rangeend)) {
                this._rangeend = 10.0;
            }
            this.CalcProfilerSectionAddMultiple();
        }

        private void CalcProfilerSectionAddMultiple() {
            int count = 0;
            // Counts start, start+step, and so on while each value stays at or below the end.
            // Example: 0 to 10 with step 1 gives 11 positions.
            for (double i = this._rangestart; i <= this._rangeend; i += this._rangestep) {
                count++;
            }
            this._rangecount = count;
            // All four properties are raised so the view picks up the new count and any value
            // written straight to a field.
            RaisePropertyChanged(() => RangeStart);
            RaisePropertyChanged(() => RangeEnd);
            RaisePropertyChanged(() => RangeStep);
            RaisePropertyChanged(() => RangeCount);
        }
    }
}
