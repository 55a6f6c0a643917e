using System;
using Serilog;

namespace Melvato.Core.Logging
{
    public static class Logger
    {
        /// <summary>
        /// Both the caller text and the message are substituted as plain text. The result is then
        /// passed to Serilog as a message template, so any braces in either part are read as
        /// template placeholders.
        /// </summary>
        static readonly string _format = "{0} {1}";

        public enum LOG_LEVEL
        {
            TRACE,
            WARN,
            ERROR
        }

        /// <summary>
        /// A string caller is used as given. Any other object gives the full type name, including
        /// its namespace. Null gives "unknown".
        /// </summary>
        static string GetCallerString(object caller)
        {
            string sCaller;

            if (caller != null)
            {
                if (caller.GetType() == typeof(string))
                {
                    sCaller = (string) caller;
                }
                else
                {
                    sCaller = caller.GetType().ToString();
                }
            }
            else
            {
                sCaller = "unknown";
            }

            return sCaller;
        }

        /// <summary>
        /// Writes an information entry to the log using the format "caller message"
        /// </summary>
        public static void ClassedTrace(object caller, String message, params object[] args)
        {
            // Only the caller and message are written.
            Log.Information(string.Format(_format, GetCallerString(caller), message));
        }

        /// <summary>
        /// Writes an error entry to the log using the format "caller message"
        /// </summary>
        public static void ClassedError(object caller, String message, params object[] args)
        {
            Log.Error(string.Format(_format, GetCallerString(caller), message));
        }

        /// <summary>
        /// Writes a warning entry to the log using the format "caller message"
        /// </summary>
        public static void ClassedWarning(object caller, String message, params object[] args)
        {
            Log.Warning(string.Format(_format, GetCallerString(caller), message));
        }

        /// <summary>
        /// Writes to the log at the given level using the format "caller message"
        /// </summary>
        public static void ClassedLog(object caller, LOG_LEVEL level, String message)
        {
            // A value outside the three defined levels, such as a cast integer, falls to the
            // default case and writes nothing.
            switch (level)
            {
                case LOG_LEVEL.TRACE:
                    Log.Information(string.Format(_format, GetCallerString(caller), message));
                    break;

                case LOG_LEVEL.WARN:
                    Log.Warning(string.Format(_format, GetCallerString(caller), message));
                    break;

                case LOG_LEVEL.ERROR:
                    Log.Error(string.Format(_format, GetCallerString(caller), message));
                    break;

                default:
                    break;
            }
        }
    }
}
