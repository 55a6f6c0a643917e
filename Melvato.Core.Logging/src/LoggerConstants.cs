namespace Melvato.Core.Logging
{
    /// <summary>
    /// The folder names are static fields that can be reassigned at runtime. The other members are
    /// constants, which are compiled into calling assemblies, so changing one needs those
    /// assemblies rebuilt.
    /// </summary>
    public class LoggerConstants
    {
        /// Folder for general logging
        public static string FOLDER_LOG = "Log";

        /// Folder for Commander logs
        public static string FOLDER_COMMANDER = "Commander";

        /// Folder for TQ logs
        public static string FOLDER_TQ = "TQ";

        /// Folder for Profiler logs
        public static string FOLDER_PROFILER = "Profiler";

        /// Folder for TELMELIN logs
        public static string FOLDER_TELMELIN = "TELMELIN";

        /// Logfile name
        public const string LOGFILE_NAME = "error-.txt";

        /// Log output template
        ///
        /// Timestamp - in this ordering, 24-hour
        /// Level - log level, "u3" means uppercase with three character total width
        /// Message - "lj" formatting modifiers for Serilog
        /// NewLine - new line literal
        /// Exception - exception literal
        public const string LOGFILE_OUTPUTTEMPLATE = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

        /// File count limit for the logs
        public const int LOGFILE_FILECOUNTLIMIT = 10;
    }
}
