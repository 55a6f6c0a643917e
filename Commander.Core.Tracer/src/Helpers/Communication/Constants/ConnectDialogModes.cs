/*
 * Lists the modes a connect dialog can take, with None as the default.
 */
namespace Commander.Core.Tracer.Helpers.Communication.Constants
{

    public enum ConnectDialogModes
    {
        None,
        Connect,
        AutoConnect,
        AutoConnectUsingUSB,
        Edit,
        EditAfterInit,
        EditInDataMode,
        Progress,
    }

}
