namespace Melvato.Core.Connection
{
    /// <summary>
    /// Result codes an AT modem answers with; DealWithModem uses them as triggers.
    /// </summary>
    public static class ModemAnswer
    {
        public const string OK = "OK";
        public const string CONNECT = "CONNECT";
        public const string NO_CARRIER = "NO CARRIER";
        public const string BUSY = "BUSY";
    }
}
