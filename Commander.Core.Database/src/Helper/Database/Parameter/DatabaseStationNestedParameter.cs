/*
 * Pairs a station ID with its station object so both travel as one parameter.
 */
using Commander.Core.Database.Models.Items.Database;

namespace Commander.Core.Database.Helper.Database.Parameter
{
    public class DatabaseStationNestedParameter
    {
        public string StationID { get; set; }

        public DatabaseStationObject Station { get; set; }
    }
}
