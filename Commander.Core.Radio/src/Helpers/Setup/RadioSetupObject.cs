/*
 * Holds the state of one loaded setup file: the device it belongs to, its raw bytes, its path and
 * a validity flag. All of these raise change notifications except Bytes. Clear resets everything
 * together, and RadioSetupHelper relies on that before each load attempt.
 */
using System.IO;

using MvvmCross.ViewModels;

using Commander.Core.Radio.Helpers.Device;

namespace Commander.Core.Radio.Helpers.Setup {
    public class RadioSetupObject : MvxNotifyPropertyChanged {

        private RadioDeviceObject _device = new RadioDeviceObject();

        private string _filename;
        private bool _valid;

        public RadioDeviceObject Device {
            get {
                return _device;
            }
            set {
                if (_device != value) {
                    _device = value;
                    RaisePropertyChanged(() => Device);
                }
            }
        }

        /// <summary>
        /// Bytes starts as an empty array and Clear resets it to one, so readers do not meet null.
        /// As an auto-property, it raises no change notification.
        /// </summary>
        public byte[] Bytes {
            get; set;
        } = new byte[0];

        public string Filename {
            get {
                return _filename;
            }
            set {
                if (_filename != value) {
                    _filename = value;
                    RaisePropertyChanged(() => Filename);
                    // FilenameShort is derived from the filename, so it is announced together with
                    // Filename.
                    RaisePropertyChanged(() => FilenameShort);
                }
            }
        }

        /// <summary>
        /// Gives only the last path segment, or an empty string when no file is set.
        /// </summary>
        public string FilenameShort {
            get {
                if (!string.IsNullOrEmpty(_filename)) {
                    return Path.GetFileName(_filename);
                } else return "";
            }
        }

        public bool Valid {
            get {
                return _valid;
            }
            set {
                if (_valid != value) {
                    _valid = value;
                    RaisePropertyChanged(() => Valid);
                }
            }
        }

        /// <summary>
        /// The device object is cleared in place rather than replaced, so no Device change is
        /// raised here.
        /// </summary>
        public void Clear() {
            _device.Clear();
            Filename = "";
            Valid = false;
            Bytes = new byte[0];
        }
    }
}
