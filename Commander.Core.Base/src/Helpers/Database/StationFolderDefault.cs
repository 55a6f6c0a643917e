/*
 * Two choices with implicit values: StationID is 0 and Location is 1.
 */
namespace Commander.Core.Base.Helpers.Database
{
    public enum StationFolderDefault
    {
        StationID,
        Location,
    }
}
