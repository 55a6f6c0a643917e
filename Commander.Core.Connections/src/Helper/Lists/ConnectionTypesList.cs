/*
 * Keeps one shared dictionary from connection types to display text made by
 * ConnectionTypeValueConverter. The constructor fills it through Update, and a later call to
 * Update clears and refills the same instance.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Connections.Converters;
using Commander.Core.Connections.Helper.Constants;

namespace Commander.Core.Connections.Helper.Lists
{
    public sealed class ConnectionTypesList : Dictionary<ConnectionType, string>
    {
        private static ConnectionTypesList instance = null;

        private ConnectionTypesList()
        {
            Update();
        }

        /// <summary>
        /// The six types are named one by one instead of being read from the enum. A ConnectionType
        /// value that is not added here never appears in the dictionary.
        /// </summary>
        public void Update()
        {
            Clear();
            var valueConverter = new ConnectionTypeValueConverter();
            // Each call passes null for target type, parameter and culture, and casts the
            // converter's result to string.
            Add(ConnectionType.Serial, (string)valueConverter.Convert(
                ConnectionType.Serial, null, null, null));
            Add(ConnectionType.Bluetooth, (string)valueConverter.Convert(
                ConnectionType.Bluetooth, null, null, null));
            Add(ConnectionType.IPCall, (string)valueConverter.Convert(
                ConnectionType.IPCall, null, null, null));
            Add(ConnectionType.Socket, (string)valueConverter.Convert(
                ConnectionType.Socket, null, null, null));
            Add(ConnectionType.Modem, (string)valueConverter.Convert(
                ConnectionType.Modem, null, null, null));
            Add(ConnectionType.Radio, (string)valueConverter.Convert(
                ConnectionType.Radio, null, null, null));
        }

        /// <summary>
        /// Creates the dictionary on the first read and returns that same object on every later
        /// read.
        /// </summary>
        public static ConnectionTypesList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionTypesList();
                }
                return instance;
            }
        }
    }
}
