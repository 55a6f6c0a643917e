/*
 * Holds the string suffixes that mark the year and month archive types.
 */
namespace Commander.Core.Base.Helpers.Archive
{
    public class ArchiveConstants
	{
		public const string ARCHIVETYPE_YEAR  = "_Y";
		public const string ARCHIVETYPE_MONTH = "_M";

	}
}
