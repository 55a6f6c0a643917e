/*
 * Station file format version, station name prefix and maximum station ID length.
 */
namespace Commander.Core.Database.Helper.Database.Station.Constants
{
    public class DatabaseStationConstants
    {
        public const string STATION_VERSION = "2.0.0";
        public const string PREFIX_STATION = "ST";

        public const int STATION_ID_MAXLENGTH = 16;
    }
}
