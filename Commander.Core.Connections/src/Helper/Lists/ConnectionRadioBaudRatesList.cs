/*
 * Holds one shared dictionary of the two baud rates offered for radio links, each keyed by its
 * number with its decimal text as the value.
 */
using System.Collections.Generic;

namespace Commander.Core.Connections.Helper.Lists
{
    public sealed class ConnectionRadioBaudRatesList : Dictionary<int, string>
    {
        private static ConnectionRadioBaudRatesList instance = null;

        private ConnectionRadioBaudRatesList()
        {
            // Only 9600 and 19200 are offered.
            Add(9600, 9600.ToString());
            Add(19200, 19200.ToString());
        }

        public static ConnectionRadioBaudRatesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionRadioBaudRatesList();
                }
                return instance;
            }
        }
    }
}
