/*
 * Holds one synchronization entry: a station, its data object and a file name that starts as an
 * empty string rather than null.
 */
using Commander.Core.Database.Models.Items.Database;

namespace Commander.Core.Database.Helper.Synchronize
{
    public class SynchronizeItemObject
    {
        public DatabaseStationObject Station { get; set; }
        public DatabaseBaseObject DataObject { get; set; }
        public string FileName { get; set; } = string.Empty;
    }
}
