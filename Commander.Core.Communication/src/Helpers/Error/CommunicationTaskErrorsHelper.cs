/*
 * Reduces the error, warning and message flag sets of a communication task to one integer error
 * code, and turns such a code into localized text. Flags are checked in a fixed priority order and
 * the first match wins, so a task with both ConnectionOpen and ResponseTimedOut reports the
 * connection code. Warnings and messages only refine the code that an error flag selects, and the
 * job and connection type choose between related codes. When nothing matches, the unknown-error
 * code is returned.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;

namespace Commander.Core.Communication.Helpers.Error
{
    public class CommunicationTaskErrorsHelper
    {
        /// <summary>
        /// Unpacks the task's flags, job and connection and hands them to the private overload; the
        /// task object must not be null.
        /// </summary>
        public static int CommunicationErrors(Communication.Models.CommunicationBaseTaskObject communicationobject)
        {
            return CommunicationErrors(communicationobject.Errors, communicationobject.Warnings, communicationobject.Messages, communicationobject.Job,
                                       communicationobject.Connection);
        }

        /// <summary>
        /// HasFlag is true when every bit of the tested flag is set in the value, so each member of
        /// a combined flag set is tested on its own.
        /// </summary>
        private static int CommunicationErrors(CommunicationTaskErrors errors, CommunicationWarnings warnings, CommunicationMessages messages, CommunicationJobs job,
                                               ConnectionParamObject connection)
        {
            // Check Connection
            if (errors.HasFlag(CommunicationTaskErrors.ConnectionOpen))
            {
                // ConnectionOpen on a Bluetooth link gets its own code. The connection is
                // dereferenced here, so it must be non-null whenever this flag is set.
                if (connection.Type == ConnectionType.Bluetooth)
                {
                    return ErrorConstants.ERR_BLUETOOTH_NOCONNECTION;
                }
                return ErrorConstants.ERR_CONNECTION_CONNECTIONOPEN;
            }
            if (errors.HasFlag(CommunicationTaskErrors.Connection))
            {
                // Within a general connection error, the message flags are checked in this order
                // and the first one that is set decides; with none set, the generic connection
                // code is returned.
                if (messages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound))
                {
                    return ErrorConstants.ERR_BLUETOOTH_NODEVICEFOUND;
                }
                if (messages.HasFlag(CommunicationMessages.BluetoothAdapter))
                {
                    return ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND;
                }
                if (messages.HasFlag(CommunicationMessages.BluetoothType))
                {
                    return ErrorConstants.ERR_BLUETOOTH_ADAPTER_DOES_NOT_SUPPORT_TYPE;
                }
                return ErrorConstants.ERR_CONNECTION;
            }
            // Check Connection with Param
            if (errors.HasFlag(CommunicationTaskErrors.ConnectionParam))
            {
                // Only a GetSensorInitParam job over Bluetooth reports an invalid Bluetooth
                // address; every other parameter error shares one code.
                if (job == CommunicationJobs.GetSensorInitParam && connection != null && connection.Type == ConnectionType.Bluetooth)
                {
                    return ErrorConstants.ERR_BLUETOOTH_ADDRESS_INVALID;
                }
                return ErrorConstants.ERR_CONNECTION_CONNECTIONPARAM;
            }
            // Check Sensor
            if (errors.HasFlag(CommunicationTaskErrors.NoSensorFound))
            {
                // For the two lookup jobs, a wrong ID or a wrong type gives the same wrong-device
                // code, and otherwise not-found. An add-measurement job can refine to no Bluetooth
                // devices or to a wrong sensor type. Every other case ends in the generic
                // no-device code.
                switch (job)
                {
                    case CommunicationJobs.GetSensorInitParam:
                    case CommunicationJobs.DataLoadSensorMeasurementByID:
                        if (warnings.HasFlag(CommunicationWarnings.SensorIDWrong))
                        {
                            return ErrorConstants.ERR_DEVICE_WRONG;
                        }
                        if (warnings.HasFlag(CommunicationWarnings.SensorTypeWrong))
                        {
                            return ErrorConstants.ERR_DEVICE_WRONG;
                        }
                        return ErrorConstants.ERR_DEVICE_NOT_FOUND;
                    case CommunicationJobs.DataAddSensorMeasurement:
                        if (messages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound))
                        {
                            return ErrorConstants.ERR_BLUETOOTH_NODEVICEFOUND;
                        }
                        if (warnings.HasFlag(CommunicationWarnings.SensorTypeWrong))
                        {
                            return ErrorConstants.ERR_DEVICE_SENSORTYPE_WRONG;
                        }
                        // Breaks out to the generic no-device code below when neither refinement
                        // applies.
                        break;
                }
                return ErrorConstants.ERR_DEVICE_NO_DEVICE_FOUND;
            }
            if (errors.HasFlag(CommunicationTaskErrors.ConnectionAlreadyOpen))
            {
                return ErrorConstants.ERR_BLUETOOTH_CONNECTION_ALREADYOPEN;
            }
            // Unlike the blocks above, a Sensor error without a matching warning does not return
            // here. It continues to the later checks, so it may end as a receive error or as
            // ERR_UNKNOWN.
            if (errors.HasFlag(CommunicationTaskErrors.Sensor))
            {
                if (warnings.HasFlag(CommunicationWarnings.SensorTypeWrong))
                {
                    return ErrorConstants.ERR_TQ_WRONG_MEASUREMENTMODE;
                }
                // A missing sensor on the amplifier is not reported for DataAddSensorMeasurement
                // jobs; such a job goes on to the next warnings.
                if (warnings.HasFlag(CommunicationWarnings.NoSensorConnectedToAmp) && job != CommunicationJobs.DataAddSensorMeasurement)
                {
                    return ErrorConstants.ERR_TQ_NO_SENSOR_CONNECTED_TO_AMP;
                }
                if (warnings.HasFlag(CommunicationWarnings.ConnectionTypeWrong))
                {
                    return ErrorConstants.ERR_TQ_WRONG_CONNECTIONTYPE;
                }
                if (warnings.HasFlag(CommunicationWarnings.TracerTypeWrong))
                {
                    return ErrorConstants.ERR_TQ_WRONG_TRACERTYPE;
                }
            }
            // As in the Sensor block, an unmatched warning falls through to the receive checks.
            if (errors.HasFlag(CommunicationTaskErrors.SensorMeasurement))
            {
                if (warnings.HasFlag(CommunicationWarnings.SensorMeasurementIDWrong))
                {
                    return ErrorConstants.ERR_TQ_SENSORMEASUREMENTID_WRONG;
                }
                if (warnings.HasFlag(CommunicationWarnings.SensorMeasurementIDNotFound))
                {
                    return ErrorConstants.ERR_TQ_SENSORMEASUREMENTID_NOTFOUND;
                }
                if(warnings.HasFlag(CommunicationWarnings.SensorMeasurementNoNewData))
                {
                    return ErrorConstants.ERR_TQ_SENSORMEASUREMENTID_NONEWDATA;
                }
            }
            // Check Receive
            if (errors.HasFlag(CommunicationTaskErrors.ResponseTimedOut))
            {
                return ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_TIMEDOUT;
            }
            if (errors.HasFlag(CommunicationTaskErrors.ResponseFrameWrong))
            {
                return ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_FRAMEWRONG;
            }
            if (errors.HasFlag(CommunicationTaskErrors.ResponseCRC16))
            {
                return ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_CRC16;
            }
            if (errors.HasFlag(CommunicationTaskErrors.DeviceError))
            {
                return ErrorConstants.ERR_COMMUNICATION_DEVICEERROR;
            }
            // Notification received
            if (errors.HasFlag(CommunicationTaskErrors.ConfirmationTimedOut))
            {
                return ErrorConstants.ERR_COMMUNICATION_CONFIRMATIONTIMEDOUT;
            }

            // The calibration warning is reported only when no error flag is set; next to any
            // error it is ignored.
            if (errors == CommunicationTaskErrors.None)
            {
                if (warnings.HasFlag(CommunicationWarnings.SensorCalibrationIDNotFound))
                {
                    return ErrorConstants.ERR_TQ_SENSORCALIBRATIONID_NOTFOUND;
                }
            }

            // Reached when no flag matched, including an error set of None without the calibration
            // warning.
            return ErrorConstants.ERR_UNKNOWN;
        }

        /// <summary>
        /// Maps a code to localized text. Several messages receive the code itself as their format
        /// argument, so the response-timeout text can show the numeric code.
        /// </summary>
        public static string CommunicationErrorMessage(int error)
        {
            switch (error)
            {
                case ErrorConstants.ERR_OK:
                    // ERR_OK returns a fixed English string rather than a resource string.
                    return "OK";
                case ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_TIMEDOUT:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseTimedOut"), error);
                case ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_FRAMEWRONG:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseFrameWrong"), error);
                case ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_CRC16:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseCRC16"), error);
                case ErrorConstants.ERR_BLUETOOTH_NOCONNECTION:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorNoConnection");
                case ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorNotFound");
                case ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_ENABLED:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorNotEnabled");
                case ErrorConstants.ERR_BLUETOOTH_ADAPTER_DOES_NOT_SUPPORT_TYPE:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorTypeNotSupported");
                case ErrorConstants.ERR_BLUETOOTH_NODEVICEFOUND:
                    return LanguageMng.Instance.GetString("MsgCommunicationMessageNoBluetoothDevicesFound");
                case -1036:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorTimeoutMeasurementReceive");
                case ErrorConstants.ERR_BLUETOOTH_ADDRESS_INVALID:
                    return LanguageMng.Instance.GetString("MsgConnectionErrorBluetoothAddressNotValid");
                case ErrorConstants.ERR_DEVICE_WRONG:
                    return LanguageMng.Instance.GetString("MsgDeviceWrong");
                case ErrorConstants.ERR_DEVICE_NO_DEVICE_FOUND:
                    return LanguageMng.Instance.GetString("MsgDeviceNoDeviceFound");
                case ErrorConstants.ERR_DEVICE_NOT_FOUND:
                    return LanguageMng.Instance.GetString("MsgDeviceNotFound");
                case ErrorConstants.ERR_DEVICE_SENSORTYPE_WRONG:
                    return LanguageMng.Instance.GetString("MsgDeviceSensorTypeWrong");
                case ErrorConstants.ERR_CONNECTION:
                    return string.Format(LanguageMng.Instance.GetString("MsgConnectionError"), error);
                case ErrorConstants.ERR_CONNECTION_CONNECTIONOPEN:
                    return string.Format(LanguageMng.Instance.GetString("MsgConnectionErrorOpenConnection"), error);
                case ErrorConstants.ERR_CONNECTION_CONNECTIONLOST:
                    return string.Format(LanguageMng.Instance.GetString("MsgConnectionErrorConnectionLost"), error);
                case ErrorConstants.ERR_TQ_WRONG_MEASUREMENTMODE:
                    return LanguageMng.Instance.GetString("MsgSensorSensorTypeWrong");
                case ErrorConstants.ERR_TQ_WRONG_TRACERTYPE:
                    return LanguageMng.Instance.GetString("MsgSensorTracerTypeWrong");
                case ErrorConstants.ERR_COMMUNICATION_DEVICEERROR:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorDeviceError"), error);
                case ErrorConstants.ERR_TQ_SENSORMEASUREMENTID_WRONG:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementIDWrong");
                case ErrorConstants.ERR_TQ_SENSORMEASUREMENTID_NOTFOUND:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementIDNotFound");
                case ErrorConstants.ERR_TQ_SENSORMEASUREMENTIDS_EMPTY:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementIDsEmpty");
                case ErrorConstants.ERR_TQ_SENSORMEASUREMENTID_NONEWDATA:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementNoNewData");
                case ErrorConstants.ERR_TQ_SENSORCALIBRATIONID_NOTFOUND:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorCalibrationIDNotFound");
                case ErrorConstants.ERR_COMMUNICATION_CONFIRMATIONTIMEDOUT:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorConfirmationTimedOut"), error);
                case ErrorConstants.ERR_RADIO_CONNECTIONOPEN:
                    return LanguageMng.Instance.GetString("MsgErrorRadioConnectionOpen");
            }
            // Any code not matched above gets the generic unknown-error text.
            return LanguageMng.Instance.GetString("MsgErrorUnknown");
        }
    }
}
