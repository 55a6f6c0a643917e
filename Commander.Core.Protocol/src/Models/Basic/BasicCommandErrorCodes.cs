namespace Commander.Core.Protocol.Models.Basic
{
    /// <summary>
    /// Result codes of a command run: 0 is success, as the connect, check and init tasks return
    /// it; their own error codes are other numbers (-1030, 99 ...). ABORT_COMMAND marks a run that
    /// the user cancelled.
    /// </summary>
    public static class BasicCommandErrorCodes
    {
        public const int RESPONSE_OK = 0;
        public const int ABORT_COMMAND = -1;
    }
}
