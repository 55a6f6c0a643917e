/*
 * Pairs each special character with a one-character code, alongside ESCAPE_ID, which is a
 * backslash. Most entries are const, but carriage return, line feed and tab are static fields
 * initialised from StringConstants, so they cannot stand where a compile-time constant is
 * required, such as a case label.
 */
using Melvato.Core.Common.Helpers.Strings;

namespace Commander.Core.Schema.Helper.Schema.Constants
{
    public class EscapeConstants
    {
        public const string ESCAPE_ID = "\\";

        public const string HASH = "#";
        public const string HASH_ESCAPE = "1";

        public const string SEMICOLON = ";";
        public const string SEMICOLON_ESCAPE = "2";

        public const string QUESTIONMARK = "?";
        public const string QUESTIONMARK_ESCAPE = "3";

        public const string VERTICALBAR = "|";
        public const string VERTICALBAR_ESCAPE = "4";

        public static string CARRIAGERETURN = StringConstants.STRING_CARRIAGERETURN;
        public const string CARRIAGERETURN_ESCAPE = "r";

        public static string LINEFEED = StringConstants.STRING_LINEFEED;
        public const string LINEFEED_ESCAPE = "n";

        public static string TAB = StringConstants.STRING_TAB;
        public const string TAB_ESCAPE = "t";

        /// <summary>
        /// Backslash maps to itself: both the character and its code are a backslash.
        /// </summary>
        public const string BACKSLASH = "\\";
        public const string BACKSLASH_ESCAPE = "\\";
    }
}
