namespace Commander.Core.Communication.Helpers.Polling
{
    public class PollingConstants
    {
        /// <summary>
        /// This command text is sent for polling.
        /// </summary>
        public static string COMMAND = "$pt";
        /// <summary>
        /// Sendepause für Aufwachvorgang
        /// fast 10 Sekunden, ist die Winterzeit
        /// </summary>
        public static double INTERVAL_MAX_WAKEUP = 9.0;
    }
}
