/*
 * Holds one shared dictionary of serial baud rates, each keyed by its number with its decimal text
 * as the value. A caller can show the text and read the chosen rate back from the key.
 */
using System.Collections.Generic;

namespace Commander.Core.Connections.Helper.Lists
{
    public sealed class ConnectionBaudRatesList : Dictionary<int, string>
    {
        private static ConnectionBaudRatesList instance = null;

        private ConnectionBaudRatesList()
        {
            // The rates double from 1200 to 38400, then step to 57600 and 115200. Dictionary.Add
            // throws on a repeated key, so each rate is added once.
            Add(1200, 1200.ToString());
            Add(2400, 2400.ToString());
            Add(4800, 4800.ToString());
            Add(9600, 9600.ToString());
            Add(19200, 19200.ToString());
            Add(38400, 38400.ToString());
            Add(57600, 57600.ToString());
            Add(115200, 115200.ToString());
        }

        /// <summary>
        /// Builds the dictionary on the first read and returns that same object on every later
        /// read.
        /// </summary>
        public static ConnectionBaudRatesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionBaudRatesList();
                }
                return instance;
            }
        }
    }
}
