/*
 * Archive options None, Year and Month, with explicit values 0, 1 and 2.
 */
namespace Commander.Core.Base.Helpers.Archive
{
    public enum ArchiveTypes
    {
        None = 0,

        Year = 1,

        Month = 2,
    }
}
