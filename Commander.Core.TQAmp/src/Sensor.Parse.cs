using System;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Protocol.Models.TQ;

namespace Commander.Core.TQAmp
{
    public partial class Sensor
    {
        #region Parse

        /// <summary>
        /// Parses one received line of the TQ protocol ("!" + prefix + address + fields + "|" + CRC + ";")
        /// into the sensor values. Value lines (pushing or measurement) update value, temperature
        /// and battery, with their time stamp or, where the date field holds a number, with that
        /// package index; a header line updates start time and measurement ID; an info or header
        /// line gives the sensor type; an error line gives the error code.
        /// </summary>
        /// <param name="line">One line without its line separator.</param>
        /// <param name="messagetype">Type of the line (TQValuesTypes.None if it was not parsed).</param>
        /// <param name="errorcode">Error code of an error line, else TQErrorCodes.None.</param>
        /// <returns>0 when the line was parsed; -1 when the frame or CRC is wrong, -2 when the line
        /// is addressed to another sensor on the same port, -3 when its content cannot be read.</returns>
        private int ParseLine(string line, out TQValuesTypes messagetype, out TQErrorCodes errorcode)
        {
            messagetype = TQValuesTypes.None;
            errorcode = TQErrorCodes.None;

            string response = TQProtocolHelpers.CheckResponse(line, true);
            if (response == null)
            {
                return -1;
            }

            string[] tokens = TQProtocolHelpers.RemoveFrame(response).Split(TQProtocolConstants.CHAR_SEPARATOR);
            if (tokens.Length < TQProtocolConstants.LENGTH_MINIMUM)
            {
                return -3;
            }

            // Several sensors may share one port stream, so each takes only the lines of its own
            // address (or of the wildcard address).
            string address = TQProtocolHelpers.AddressOfResponse(tokens);
            if (!string.IsNullOrEmpty(_address) && !string.IsNullOrEmpty(address) && address != TQProtocolConstants.ADDRESS_WILDCARD && address != _address)
            {
                return -2;
            }

            TQValuesTypes valuestype = TQProtocolHelpers.ValuesTypeOfResponse(tokens);
            switch (valuestype)
            {
                case TQValuesTypes.Pushing:
                case TQValuesTypes.Measurement:
                    if (tokens.Length < TQProtocolConstants.LENGTH_VALUE)
                    {
                        return -3;
                    }
                    double value = TQProtocolHelpers.ValueOfResponse(tokens, TQProtocolStringTypes.Value);
                    double temperature = TQProtocolHelpers.TemperatureOfResponse(tokens, TQProtocolStringTypes.Value);
                    double battery = TQProtocolHelpers.BatteryOfResponse(tokens);
                    _sensor.MeasuringType = _sensortype;

                    DateTime timestamp = TQProtocolHelpers.TimeStampOfResponse(tokens, TQProtocolStringTypes.Value);
                    if (timestamp != TQProtocolConstants.INVALID_DATETIME)
                    {
                        AllPropertiesChanged(valuestype, timestamp, value, temperature, battery);
                    }
                    else if (int.TryParse(tokens[TQProtocolConstants.VALUE_POSITION_DATE].Trim(), out int package))
                    {
                        // Amplifiers without a clock count packages instead of sending a time stamp.
                        _lastPackage = package;
                        AllPropertiesChanged(valuestype, package, value, temperature, battery);
                    }
                    else
                    {
                        return -3;
                    }
                    _lastReceived = DateTime.Now;
                    break;

                case TQValuesTypes.Header:
                    if (tokens.Length < TQProtocolConstants.LENGTH_HEADER)
                    {
                        return -3;
                    }
                    UpdateSensorType(tokens);
                    AllPropertiesChanged(TQProtocolHelpers.TimeStampOfResponse(tokens, TQProtocolStringTypes.Header), TQProtocolHelpers.SensorMeasurementIDOfResponse(tokens));
                    break;

                case TQValuesTypes.Info:
                    UpdateSensorType(tokens);
                    break;

                case TQValuesTypes.Error:
                    errorcode = TQProtocolHelpers.ErrorCodeOfResponse(tokens);
                    break;

                case TQValuesTypes.None:
                    return -3;
            }

            messagetype = valuestype;
            return 0;
        }

        /// <summary>
        /// Takes the sensor type of an info or header line; a line without one keeps the known type.
        /// </summary>
        private void UpdateSensorType(string[] tokens)
        {
            TQMeasurementModes sensortype = TQProtocolHelpers.SensorTypeOfResponse(tokens);
            if (sensortype != TQMeasurementModes.None)
            {
                _sensortype = sensortype;
                _sensor.MeasuringType = sensortype;
            }
        }
        #endregion
    }
}
