/*
 * Describes where one radio setting lives in the parameter byte image and what range it may take,
 * with change notification for bound views. Active and Address decide whether
 * RadioParameterHelper.Parameters reads the setting at all. The defaults, Address 255 with a range
 * of 0 to 255, cover the whole byte.
 */
using MvvmCross.ViewModels;

namespace Commander.Core.Radio.Helpers.Parameter {
    public class RadioParameterInfoObject : MvxNotifyPropertyChanged {
        /// <summary>
        /// These backing fields are public, so assigning them directly bypasses the property
        /// setters and raises no PropertyChanged.
        /// </summary>
        public bool _active;
        public bool _modified;

        /// <summary>
        /// The default is the last index a byte can address; reading it needs a byte image of at
        /// least 256 bytes.
        /// </summary>
        private byte _address = 255;
        private byte _minimum = 0;
        private byte _maximum = 255;

        public bool Active {
            get {
                return _active;
            }
            set {
                // Each setter notifies only on a real change, so assigning the same value again
                // raises no event.
                if (_active != value) {
                    _active = value;
                    RaisePropertyChanged(() => Active);
                }
            }
        }

        public bool Modified {
            get {
                return _modified;
            }
            set {
                if (_modified != value) {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        public byte Address {
            get {
                return _address;
            }
            set {
                if (_address != value) {
                    _address = value;
                    RaisePropertyChanged(() => Address);
                }
            }
        }

        public byte Minimum {
            get {
                return _minimum;
            }
            set {
                if (_minimum != value) {
                    _minimum = value;
                    RaisePropertyChanged(() => Minimum);
                }
            }
        }

        public byte Maximum {
            get {
                return _maximum;
            }
            set {
                if (_maximum != value) {
                    _maximum = value;
                    RaisePropertyChanged(() => Maximum);
                }
            }
        }
    }
}
