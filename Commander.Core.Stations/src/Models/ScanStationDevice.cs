/*
 * Holds the serial settings used for a device scan, namely port, baud rate and parity/stop-bit
 * mode, plus the device itself, for binding in views. Every setter stores the value and raises a
 * change notification even when the value is unchanged.
 */
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Lng;
using MvvmCross.ViewModels;

namespace Commander.Core.Stations.Models
{
    public class ScanStationDevice : MvxNotifyPropertyChanged
    {
        #region Variables + Properties
        /// <summary>
        /// Defaults are port 1, 115200 baud, and no parity with one stop bit.
        /// </summary>
        private byte _port = 1;
        public byte Port
        {
            get => _port;
            set
            {
                _port = value;
                RaisePropertyChanged(() => Port);
            }
        }

        private int _baudrate = 115200;
        public int BaudRate
        {
            get => _baudrate;
            set
            {
                _baudrate = value;
                RaisePropertyChanged(() => BaudRate);
            }
        }

        private ConnectionParityStopBits _paritystopbits = ConnectionParityStopBits.NoParityOneStopBit;
        public ConnectionParityStopBits ParityStopBits
        {
            get => _paritystopbits;
            set
            {
                _paritystopbits = value;
                RaisePropertyChanged(() => ParityStopBits);
            }
        }

        private StationDevice _device;
        public StationDevice Device
        {
            get => _device;
            set
            {
                _device = value;
                RaisePropertyChanged(() => Device);
            }
        }

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        /// <summary>
        /// Indexer lets a view bind a localized string by key, such as this["ButtonOk"], through
        /// the shared language manager.
        /// </summary>
        public string this[string index]
        {
            get
            {
                return LngMng.GetString(index);
            }
        }
        #endregion
    }
}
