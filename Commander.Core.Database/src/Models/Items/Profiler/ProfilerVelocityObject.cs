/*
 * One velocity reading within a section: velocity, quality, opposite-direction value and
 * timestamp, plus an Active flag and its position Index. A fixed sentinel number passed to any of
 * the three numeric setters is stored as NaN. A change of Velocity fires OnVelocityChanging, which
 * the owning list uses to trigger recalculation. Selected is derived by comparing Index with the
 * section's velocity list selection, and DoSelectionChanging re-announces it.
 */
namespace Commander.Core.Database.Models.Items.Profiler {
    using MvvmCross.ViewModels;
    using Melvato.Core.Common.Helpers.Values;
    using System;

    public class ProfilerVelocityObject : MvxNotifyPropertyChanged {

        #region Fields

        private readonly ProfilerSectionObject _section;

        /// <summary>
        /// The numeric setters map this exact value to NaN.
        /// </summary>
        private const double NAN_VELOCITY = -9.9999999E+07;

        #endregion Fields

        #region Models

        #region Index

        /// <summary>
        /// Stays -1 until the owning list assigns the reading's position.
        /// </summary>
        private int _index = -1;

        public int Index {
            get {
                return _index;
            }
            set {
                if (_index != value) {
                    _index = value;
                    RaisePropertyChanged(() => Index);
                }
            }
        }

        #endregion Index

        #region Active

        private bool _active = true;

        public bool Active {
            get {
                return _active;
            }
            set {
                _active = value;
                RaisePropertyChanged(() => Active);
            }
        }

        #endregion Active

        #region Velocity

        private double _velocity = Double.NaN;

        public double Velocity {
            get {
                return _velocity;
            }
            set {
                // Only an exact match of the sentinel is converted.
                if (value.Equals(NAN_VELOCITY)) {
                    value = Double.NaN;
                }
                // NaN != NaN is true, so assigning NaN to a NaN velocity still notifies and fires
                // OnVelocityChanging. For example, Clear on an empty reading triggers a
                // recalculation.
                if (_velocity != value) {
                    _velocity = value;
                    RaisePropertyChanged(() => Velocity);

                    OnVelocityChanging?.Invoke(this, new EventArgs());
                }
            }
        }

        #endregion Velocity

        #region Quality

        private double _quality = Double.NaN;

        public double Quality {
            get {
                return _quality;
            }
            set {
                if (value.Equals(NAN_VELOCITY)) {
                    value = Double.NaN;
                }
                if (_quality != value) {
                    _quality = value;
                    RaisePropertyChanged(() => Quality);
                }
            }
        }

        #endregion Quality

        #region OppositeDirection

        private double _oppositedirection = Double.NaN;

        public double OppositeDirection {
            get {
                return _oppositedirection;
            }
            set {
                if (value.Equals(NAN_VELOCITY)) {
                    value = Double.NaN;
                }
                // The comparison only guards the assignment; the notification below is raised on
                // every set.
                if (_oppositedirection != value) {
                    _oppositedirection = value;
                }
                RaisePropertyChanged(() => OppositeDirection);
            }
        }

        #endregion OppositeDirection

        #region DateTime

        private DateTime _datetime = ValueConstants.DEFAULT_DATETIME;

        public DateTime DateTime {
            get {
                return _datetime;
            }
            set {
                if (_datetime != value) {
                    _datetime = value;
                    RaisePropertyChanged(() => DateTime);
                }
            }
        }

        #endregion DateTime

        public bool Selected {
            get {
                // False when the reading has no section.
                if (_section != null && _section.VelocitiesList.SelectedIndex == Index) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        #endregion Models

        #region Events

        public event VelocityChangingEvent OnVelocityChanging;

        public delegate void VelocityChangingEvent(object sender, EventArgs e);

        #endregion Events

        #region Constructors

        public ProfilerVelocityObject(ProfilerSectionObject section) {
            _section = section;
        }

        #endregion Constructors

        #region Methoden

        /// <summary>
        /// Tritt auf wenn eine der Messungen geändert wurde in der Section geändert wurde
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DoSelectionChanging(object sender, EventArgs e) {
            base.RaisePropertyChanged(() => Selected);
        }

        /// <summary>
        /// Setzt die Geschwindigkeitsnessung zurück
        /// </summary>
        public void Clear() {
            // Goes through the setters, so notifications and the velocity change event fire.
            Velocity = Double.NaN;
            Quality = Double.NaN;
            OppositeDirection = Double.NaN;
            DateTime = ValueConstants.DEFAULT_DATETIME;
        }

        /// <summary>
        /// Copies fields directly, so no notifications or OnVelocityChanging are raised, and Index
        /// is not copied; a null reference is ignored. Calling UpdateValues afterwards refreshes
        /// bindings.
        /// </summary>
        public void CopyFrom(ProfilerVelocityObject reference) {
            if (reference != null) {
                _active = reference.Active;
                _velocity = reference.Velocity;
                _quality = reference.Quality;
                _oppositedirection = reference.OppositeDirection;
                _datetime = reference.DateTime;
            }
        }

        /// <summary>
        /// Aktualisiert die Messungen
        /// </summary>
        public void UpdateValues() {
            RaiseAllPropertiesChanged();
        }

        #endregion Methoden
    }
}
