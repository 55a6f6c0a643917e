using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;

namespace Commander.Core.Communication.Helpers.Error
{
    /// <summary>
    /// Maps the error, warning and message flags of a finished communication task to one negative
    /// error code, and that code to a localized text.
    /// </summary>
    public class CommunicationTaskErrorsHelper
    {
        public static int CommunicationErrors(Communication.Models.CommunicationBaseTaskObject communicationobject)
        {
            return CommunicationErrors(communicationobject.Errors, communicationobject.Warnings, communicationobject.Messages, communicationobject.Job,
                                       communicationobject.Connection);
        }

        /// <summary>
        /// Checks run in a fixed priority order and the first match wins, so a task with several
        /// error flags reports only the highest-ranked one. Connection errors beat sensor errors,
        /// which beat receive errors. Reordering the blocks changes which code the user sees.
        /// </summary>
        private static int CommunicationErrors(CommunicationTaskErrors errors, CommunicationWarnings warnings, CommunicationMessages messages, CommunicationJobs job,
                                               ConnectionParamObject connection)
        {
            // Check Connection
            if (errors.HasFlag(CommunicationTaskErrors.ConnectionOpen))
            {
                // connection is dereferenced here without a null check, unlike the ConnectionParam
                // branch below, so a ConnectionOpen error needs a non-null connection.
                if (connection.Type == ConnectionType.Bluetooth)
                {
                    return -1033;
                }
                return -81;
            }
            if (errors.HasFlag(CommunicationTaskErrors.Connection))
            {
                // The Bluetooth detail messages refine a plain connection error. Without any of
                // them the generic -80 is returned.
                if (messages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound))
                {
                    return -1032;
                }
                if (messages.HasFlag(CommunicationMessages.BluetoothAdapter))
                {
                    return -1030;
                }
                if (messages.HasFlag(CommunicationMessages.BluetoothType))
                {
                    return -1040;
                }
                return -80;
            }
            // Check Connection with Param
            if (errors.HasFlag(CommunicationTaskErrors.ConnectionParam))
            {
                // Only the sensor-init job over Bluetooth gets the address-specific code. Every
                // other job, or a missing connection, falls back to -82.
                if (job == CommunicationJobs.GetSensorInitParam && connection != null && connection.Type == ConnectionType.Bluetooth)
                {
                    return -1039;
                }
                return -82;
            }
            // Check Sensor
            if (errors.HasFlag(CommunicationTaskErrors.NoSensorFound))
            {
                // With NoSensorFound set, only these jobs get detailed codes. Any other job, and
                // the add-measurement case with neither flag, ends at -1081.
                switch (job)
                {
                    case CommunicationJobs.GetSensorInitParam:
                    case CommunicationJobs.DataLoadSensorMeasurementByID:
                        // SensorIDWrong and SensorTypeWrong both yield -1080 for these jobs. Only
                        // the add-measurement job separates a wrong type as -1083.
                        if (warnings.HasFlag(CommunicationWarnings.SensorIDWrong))
                        {
                            return -1080;
                        }
                        if (warnings.HasFlag(CommunicationWarnings.SensorTypeWrong))
                        {
                            return -1080;
                        }
                        return -1082;
                    case CommunicationJobs.DataAddSensorMeasurement:
                        if (messages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound))
                        {
                            return -1032;
                        }
                        if (warnings.HasFlag(CommunicationWarnings.SensorTypeWrong))
                        {
                            return -1083;
                        }
                        break;
                }
                return -1081;
            }
            if (errors.HasFlag(CommunicationTaskErrors.ConnectionAlreadyOpen))
            {
                return -1041;
            }
            // If none of the listed warnings match, this block does not return. Evaluation then
            // continues to the measurement and receive checks.
            if (errors.HasFlag(CommunicationTaskErrors.Sensor))
            {
                if (warnings.HasFlag(CommunicationWarnings.SensorTypeWrong))
                {
                    return -1111;
                }
                // The add-measurement job is excluded here, so a missing sensor on the amplifier
                // falls through to the later checks for that job.
                if (warnings.HasFlag(CommunicationWarnings.NoSensorConnectedToAmp) && job != CommunicationJobs.DataAddSensorMeasurement)
                {
                    return -1110;
                }
                if (warnings.HasFlag(CommunicationWarnings.ConnectionTypeWrong))
                {
                    return -1116;
                }
                if (warnings.HasFlag(CommunicationWarnings.TracerTypeWrong))
                {
                    return -1118;
                }
            }
            // Like the Sensor block, this block only returns when one of its warnings is set.
            if (errors.HasFlag(CommunicationTaskErrors.SensorMeasurement))
            {
                if (warnings.HasFlag(CommunicationWarnings.SensorMeasurementIDWrong))
                {
                    return -1112;
                }
                if (warnings.HasFlag(CommunicationWarnings.SensorMeasurementIDNotFound))
                {
                    return -1113;
                }
                if(warnings.HasFlag(CommunicationWarnings.SensorMeasurementNoNewData))
                {
                    return -1115;
                }
            }
            // Check Receive
            if (errors.HasFlag(CommunicationTaskErrors.ResponseTimedOut))
            {
                return -42;
            }
            if (errors.HasFlag(CommunicationTaskErrors.ResponseFrameWrong))
            {
                return -46;
            }
            if (errors.HasFlag(CommunicationTaskErrors.ResponseCRC16))
            {
                return -44;
            }
            if (errors.HasFlag(CommunicationTaskErrors.DeviceError))
            {
                return -64;
            }
            // Notification received
            if (errors.HasFlag(CommunicationTaskErrors.ConfirmationTimedOut))
            {
                return -54;
            }

            // A missing calibration ID is reported only when no error flag is set at all. With any
            // error present it is ignored.
            if (errors == CommunicationTaskErrors.None)
            {
                if (warnings.HasFlag(CommunicationWarnings.SensorCalibrationIDNotFound))
                {
                    return -1117;
                }
            }

            // 99 is the catch-all for every flag combination not matched above, including no
            // errors and no relevant warnings. CommunicationErrorMessage has no case for 99 and
            // shows the unknown-error text for it.
            return 99;
        }

        /// <summary>
        /// Only the codes listed here get a specific text. Any other value, including 99, returns
        /// the unknown-error text. Some codes produced above, such as -82, -1041, -1110 and -1116,
        /// have no case here either.
        /// </summary>
        public static string CommunicationErrorMessage(int error)
        {
            switch (error)
            {
                case 0:
                    return "OK";
                // Formatted cases insert the numeric code into the localized text. The remaining
                // cases return the text as it is.
                case -42:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseTimedOut"), error);
                case -46:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseFrameWrong"), error);
                case -44:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseCRC16"), error);
                case -1033:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorNoConnection");
                case -1030:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorNotFound");
                case -1031:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorNotEnabled");
                case -1040:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorTypeNotSupported");
                case -1032:
                    return LanguageMng.Instance.GetString("MsgCommunicationMessageNoBluetoothDevicesFound");
                case -1036:
                    return LanguageMng.Instance.GetString("MsgBluetoothErrorTimeoutMeasurementReceive");
                case -1039:
                    return LanguageMng.Instance.GetString("MsgConnectionErrorBluetoothAddressNotValid");
                case -1080:
                    return LanguageMng.Instance.GetString("MsgDeviceWrong");
                case -1081:
                    return LanguageMng.Instance.GetString("MsgDeviceNoDeviceFound");
                case -1082:
                    return LanguageMng.Instance.GetString("MsgDeviceNotFound");
                case -1083:
                    return LanguageMng.Instance.GetString("MsgDeviceSensorTypeWrong");
                case -80:
                    return string.Format(LanguageMng.Instance.GetString("MsgConnectionError"), error);
                case -81:
                    return string.Format(LanguageMng.Instance.GetString("MsgConnectionErrorOpenConnection"), error);
                case -83:
                    return string.Format(LanguageMng.Instance.GetString("MsgConnectionErrorConnectionLost"), error);
                case -1111:
                    return LanguageMng.Instance.GetString("MsgSensorSensorTypeWrong");
                case -1118:
                    return LanguageMng.Instance.GetString("MsgSensorTracerTypeWrong");
                case -64:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorDeviceError"), error);
                case -1112:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementIDWrong");
                case -1113:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementIDNotFound");
                case -1114:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementIDsEmpty");
                case -1115:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorMeasurementNoNewData");
                case -1117:
                    return LanguageMng.Instance.GetString("MsgTracerErrorSensorCalibrationIDNotFound");
                case -54:
                    return string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorConfirmationTimedOut"), error);
                case -1130:
                    return LanguageMng.Instance.GetString("MsgErrorRadioConnectionOpen");
            }
            return LanguageMng.Instance.GetString("MsgErrorUnknown");
        }
    }
}
