/*
 * Maps every ConnectionMode value to the display text from ConnectionModeValueConverter, in one
 * shared dictionary built on first Instance access. Update clears and rebuilds all entries, so
 * calling it again refreshes the texts without duplicate keys.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Connection.Converters;
using Commander.Core.Connection.Helper.Constants;

namespace Commander.Core.Connection.Helper.Lists
{
    public sealed class ConnectionModeList : Dictionary<ConnectionMode, string>
    {
        /// <summary>
        /// Pseudo singleton
        /// </summary>
        private ConnectionModeList()
        {
            this.Update();
        }

        public void Update ()
        {
            Clear();

            ConnectionModeValueConverter conv = new ConnectionModeValueConverter();

            foreach (ConnectionMode value in Enum.GetValues(typeof(ConnectionMode)))
            {
                // Add throws on an existing key, so the Clear above is needed before refilling.
                Add(value, (string)conv.Convert(value, null, null, null));
            }
        }

        private static ConnectionModeList instance;
        public static ConnectionModeList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionModeList();
                }
                return instance;
            }
        }
    }
}
