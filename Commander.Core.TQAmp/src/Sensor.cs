/*
 * Turns raw bytes from a connection into sensor readings and events. OnNewData appends each
 * received byte as one character to a buffer that persists between calls, splits the text on the
 * protocol line separator, and keeps an unterminated tail for the next call. Each complete line
 * goes to ParseLine. A line ParseLine accepts with 0 raises an event chosen by message type:
 * measurement or pushing data raise OnNewSensorData, a header raises OnNewSensorHeader, and an
 * error raises OnSensorError. The AllPropertiesChanged overloads write into the single _sensor
 * instance, and the events hand out copies of it.
 */
using System;
using System.Linq;
using System.Text;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Protocol.Models.TQ;
using Melvato.Core.Connection;
using MvvmCross.ViewModels;

namespace Commander.Core.TQAmp
{
    public partial class Sensor : MvxNotifyPropertyChanged
    {
        #region vars
        protected string _identifier = "";
        protected string _address = "";
        protected TQAmplifierTypes _amplifiertype;
        protected TQConnectionTypes _connectiontype;
        protected TQMeasurementModes _sensortype;
        protected TQRequestModes _requestmode;
        protected int _lastPackage;
        protected DateTime _lastReceived = DateTime.MinValue;
        /// <summary>
        /// Holds received text that has not yet formed a complete line; it keeps its content
        /// between OnNewData calls.
        /// </summary>
        private readonly StringBuilder _buffer;

        /// <summary>
        /// A single mutable value set that is updated in place; events pass on clones of it, never
        /// this instance.
        /// </summary>
        protected SensorValues _sensor;
        #endregion

        public TQRequestModes RequestModes
        {
            get => _requestmode;
        }

        public string Address
        {
            get => _address;
            set => _address = value;
        }

        public Sensor(TQAmplifierTypes amplifiertype, TQConnectionTypes connectiontype, TQRequestModes requestmode, string identifier, string address)
        {
            _amplifiertype = amplifiertype;
            _connectiontype = connectiontype;
            _requestmode = requestmode;
            _address = address;
            _identifier = identifier;
            _buffer = new();
            _sensor = new();
        }

        #region RaiseProperty

        /// <summary>
        /// Stores a reading tagged with a package number and raises change notification for all
        /// properties at once, not one per field.
        /// </summary>
        private void AllPropertiesChanged(TQValuesTypes valuestype, int package, double value, double temperature, double battery)
        {
            _sensor.ValuesType = valuestype;
            _sensor.CurrentPackage = package;
            _sensor.Value = value;
            _sensor.Temperature = temperature;
            _sensor.Battery = battery;

            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Same as the package variant but records a timestamp instead; CurrentPackage keeps
        /// whatever value it had before.
        /// </summary>
        private void AllPropertiesChanged(
            TQValuesTypes valuestype,
            DateTime timestamp,
            double value,
            double temperature,
            double battery)
        {
            _sensor.ValuesType = valuestype;
            _sensor.TimeStamp = timestamp;
            _sensor.Value = value;
            _sensor.Temperature = temperature;
            _sensor.Battery = battery;

            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Records measurement start data only; unlike the other overloads, it raises no
        /// property-change notification.
        /// </summary>
        private void AllPropertiesChanged(DateTime starttime, uint measurementid)
        {
            _sensor.StartTime = starttime;
            _sensor.MeasurementID = measurementid;
        }
        #endregion

        #region Event

        public event SensorDataEvent OnNewSensorData;

        protected void DoOnNewSensorData()
        {
            // The event args clone _sensor, so later updates to this instance do not alter what a
            // handler already received.
            OnNewSensorData?.Invoke(this, new SensorEventArgs(_sensor));
        }

        public event SensorDataEvent OnNewSensorHeader;

        protected void DoOnNewSensorHeader()
        {
            OnNewSensorHeader?.Invoke(this, new SensorEventArgs(_sensor));
        }

        public event SensorErrorEvent OnSensorError;

        protected void DoOnSensorError(TQErrorCodes errorcode)
        {
            OnSensorError?.Invoke(this, errorcode);
        }
        #endregion

        public void OnNewData(object o, DataEventArgs a)
        {
            // Write to Buffer and split Lines

            foreach (byte c in a.unfiltered_data)
            {
                // Convert.ToChar maps each byte to the character with the same code, so bytes are
                // taken one per character and not decoded as multi-byte text.
                _buffer.Append(Convert.ToChar(c));
            }

            if (_buffer.Length > 0)
            {
                string buffertext = _buffer.ToString();

                //Split in Line-Array
                string[] Lines = buffertext.Split(new char[] { TQProtocolConstants.CHAR_LINE_SEPARATOR});

                // Cleared before the split lines are processed; only an unterminated tail is put
                // back.
                _buffer.Clear();

                // Number of elements to parse; it is reduced below when the last element is
                // incomplete.
                int linecount = Lines.Length;
                // Example, with the separator written as |: the text A|B|C splits into three
                // elements; it does not end with the separator, so linecount drops to 2 and C
                // waits in the buffer for its remaining bytes.
                if (!buffertext.EndsWith(TQProtocolConstants.LINE_SEPARATOR.ToString()))
                {
                    linecount -= 1;
                    //Write non-Complete Line back into Buffer
                    _buffer.Append(Lines[linecount]);
                }

                //Parse Lines
                for(int i = 0; i < linecount; i++)
                {
                    //Parse the Line
                    if (ParseLine(Lines[i], out TQValuesTypes messagetype, out TQErrorCodes errorcode) == 0)
                    {
                        //Notify in Case of a Package
                        switch (messagetype)
                        {
                            // Reached only for lines ParseLine accepted; rejected lines are
                            // dropped silently. Measurement and Pushing share the data event, and
                            // any type other than these, Header and Error raises nothing.
                            case TQValuesTypes.Measurement:                            
                            case TQValuesTypes.Pushing:
                                DoOnNewSensorData();
                                break;
                            case TQValuesTypes.Header:
                                DoOnNewSensorHeader();
                                break;
                            case TQValuesTypes.Error:
                                //Signal Error
                                DoOnSensorError(errorcode);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles Connected States
        /// </summary>
        public void OnConnected(object o, DataEventArgs a)
        {
            switch (_connectiontype)
            {
                case TQConnectionTypes.BluetoothLE:
                    break;
                case TQConnectionTypes.BluetoothClassic:
                    break;
                case TQConnectionTypes.Radio:
                    break;
                case TQConnectionTypes.USB:
                    break;
            }
        }

        /// <summary>
        /// Handles disconnects
        /// </summary>
        public void OnDisconnected(object o, DataEventArgs a)
        {
        }
    }
}
