using Commander.Core.Communication.Helpers.Tracer;
using Commander.Core.Protocol.Models.Basic;
using Commander.Core.Protocol.Models.TQ;

namespace Commander.Core.Tracer.Helpers.Communication.Constants
{
    /// <summary>
    /// Result codes of the sensor jobs and the automatic device address. The codes are the ones
    /// CommunicationTaskErrorsHelper.CommunicationErrorMessage turns into a text; RequestOkay and
    /// OperationCanceled are the success and cancel codes of the job and dialog runs.
    /// </summary>
    public static class CommunicationConstants
    {
        /// <summary>
        /// Placeholder address: the sensor answers whatever its own address is (TQ wildcard).
        /// </summary>
        public const string ADDRESS_AUTOMATIC = TQProtocolConstants.ADDRESS_WILDCARD;

        public const int RequestOkay = BasicCommandErrorCodes.RESPONSE_OK;
        public const int OperationCanceled = (int)CommunicationTaskReturn.Cancel;
        public const int PermissionBluetoothConnectRequired = -61;      // MsgCommunicationErrorMissingPermission
        public const int NoConnectionAvailable = -80;                   // MsgConnectionError
        public const int ErrorConnectionLost = -83;                     // MsgConnectionErrorConnectionLost
        public const int SensorNotFound = -1082;                        // MsgDeviceNotFound
        /// <summary>
        /// An empty parameter list; next to -1050, the empty task list of the connect dialog.
        /// </summary>
        public const int NoParameterListAvailable = -1051;
    }
}
