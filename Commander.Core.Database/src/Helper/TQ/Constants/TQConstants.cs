namespace Commander.Core.Database.Helper.TQ.Constants
{
    /// <summary>
    /// Shared string and limit constants for tracer measurements.
    /// </summary>
    internal class TQConstants
    {
        /// <summary>
        /// Habndle/Lizenz-Trennzeichen
        /// </summary>
        public const string SENSOR_ID_SEPARATOR = "-";

        /// <summary>
        /// F:Fluorescein-Konzentration
        /// </summary>
        public const string FLUORESCENCETYPE_FLUORESCEIN = "F";

        /// <summary>
        /// R:Rhodamin-WT-Konzentration
        /// </summary>
        public const string FLUORESCENCETYPE_RHODAMINE = "R";

        /// <summary>
        /// Abflußgrenze
        /// </summary>
        public const double DISCHARGE_LIMIT = 100000d;

        /// <summary>
        /// Abflußgrenze für Tracer-Lite Grafik
        /// </summary>
        public const double DISCHARGE_LIMIT_PLOT_DISCHARGE = 100d;

    }
}
