/*
 * Maps application actions to function-key names held as strings: help, the mode switches, next
 * and back, six dialog column keys and dialog cancel.
 */
namespace Commander.Core.Base.Helpers.Shortcuts
{
    /// <summary>
    /// The mode keys are static fields, not constants, because InitShortcuts overwrites them at runtime
    /// for each edition. The next, back and dialog keys never change and are constants, so they can be case labels.
    /// </summary>
    public static class ShortcutConstants
    {
        public static string SHORTCUT_HELP = "F1";

        /// <summary>
        /// The default mode keys use F2 to F5 and F7 to F9, leaving F6 out.
        /// </summary>
        public static string SHORTCUT_MODE_DEFAULT_SCHEMA = "F2";
        public static string SHORTCUT_MODE_DEFAULT_MEASUREMENT = "F3";
        public static string SHORTCUT_MODE_DEFAULT_DATA = "F4";
        public static string SHORTCUT_MODE_DEFAULT_PROFILE = "F5";
        public static string SHORTCUT_MODE_DEFAULT_STATION = "F7";
        public static string SHORTCUT_MODE_DEFAULT_CONNECTION = "F8";
        public static string SHORTCUT_MODE_DEFAULT_TERMINAL = "F9";

        /// <summary>
        /// The active mode keys start as copies of the defaults. Strings are immutable, so
        /// reassigning an active key later leaves its default field holding the starting key.
        /// </summary>
        public static string SHORTCUT_MODE_SCHEMA = SHORTCUT_MODE_DEFAULT_SCHEMA;
        public static string SHORTCUT_MODE_MEASUREMENT = SHORTCUT_MODE_DEFAULT_MEASUREMENT;
        public static string SHORTCUT_MODE_DATA = SHORTCUT_MODE_DEFAULT_DATA;
        public static string SHORTCUT_MODE_PROFILE = SHORTCUT_MODE_DEFAULT_PROFILE;
        public static string SHORTCUT_MODE_STATION = SHORTCUT_MODE_DEFAULT_STATION;
        public static string SHORTCUT_MODE_CONNECTION = SHORTCUT_MODE_DEFAULT_CONNECTION;
        public static string SHORTCUT_MODE_TERMINAL = SHORTCUT_MODE_DEFAULT_TERMINAL;

        /// <summary>
        /// Tracer and profiler both start at F5, the same as the default profile key. Synchronize
        /// starts at F7, the same as the default station key.
        /// </summary>
        public static string SHORTCUT_MODE_TRACER = "F5";
        public static string SHORTCUT_MODE_PROFILER = "F5";
        public static string SHORTCUT_MODE_SYNCHRONIZE = "F7";

        /// <summary>
        /// Next and back share F3 and F4 with the default measurement and data keys.
        /// </summary>
        public const string SHORTCUT_NEXT = "F3";
        public const string SHORTCUT_BACK = "F4";

        /// <summary>
        /// The dialog columns run F5 to F10 in order, so column n uses F(n+4); for example, column
        /// 3 is F7.
        /// </summary>
        public const string SHORTCUT_DIALOG_COLUMN_1 = "F5";
        public const string SHORTCUT_DIALOG_COLUMN_2 = "F6";
        public const string SHORTCUT_DIALOG_COLUMN_3 = "F7";
        public const string SHORTCUT_DIALOG_COLUMN_4 = "F8";
        public const string SHORTCUT_DIALOG_COLUMN_5 = "F9";
        public const string SHORTCUT_DIALOG_COLUMN_6 = "F10";

        public const string SHORTCUT_DIALOG_CANCEL = "F12";
    }
}
