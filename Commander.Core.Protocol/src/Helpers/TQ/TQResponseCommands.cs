using Commander.Core.Protocol.Models.Basic;

namespace Commander.Core.Protocol.Helpers.TQ
{
    /// <summary>
    /// Results of a TQ command list run, as its dialog closes with them: the run reports
    /// BasicCommandErrorCodes, so the success code is the same value.
    /// </summary>
    public static class TQResponseCommands
    {
        public const int TQ_RESPONSE_RESULT_OK = BasicCommandErrorCodes.RESPONSE_OK;
    }
}
