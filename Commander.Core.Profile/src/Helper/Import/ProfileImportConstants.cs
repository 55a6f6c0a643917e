/*
 * Constant defaults for profile import: start and end line, Z and Y positions, field and decimal
 * separators, and a set of selectable CSV separator strings, all compile-time values.
 */
namespace Commander.Core.Profile.Helper.Import
{
    public class ProfileImportConstants
    {
        public const int LINESTART_DEFAULT = 0;
        public const int LINEEND_DEFAULT = 0;
        public const int POSITIONZPOS_DEFAULT = 1;
        public const int POSITIONYPOS_DEFAULT = 0;
        public const string SEPARATOR = ";";
        public const string DECIMALSEPARATOR = ",";
        public const string CSV_SEPARATOR_COMMA = ",";
        public const string CSV_SEPARATOR_POINT = ".";
        public const string CSV_SEPARATOR_SEMICOLON = ";";
        public const string CSV_SEPARATOR_TABULATOR = "/t";
    }
}
