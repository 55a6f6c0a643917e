/*
 * Keeps one shared dictionary from data transfer modes to their display text, made by
 * DataTransferModeValueConverter. The constructor fills it through Update, and Update can be
 * called again later to rebuild the entries on the same shared object.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Connections.Converters;
using Commander.Core.Connections.Helper.Constants;

namespace Commander.Core.Connections.Helper.Lists
{
    public sealed class ConnectionDataTransferModeList : Dictionary<ConnectionDataTransferMode, string>
    {
        private static ConnectionDataTransferModeList instance = null;

        private ConnectionDataTransferModeList()
        {
            Update();
        }

        /// <summary>
        /// Clear runs first, so calling this again does not make Add throw on keys that are already
        /// present.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new DataTransferModeValueConverter();
            foreach (ConnectionDataTransferMode mode in Enum.GetValues(
                typeof(ConnectionDataTransferMode)))
            {
                // All is skipped, so the dictionary holds only the other modes.
                if (mode == ConnectionDataTransferMode.All)
                {
                    continue;
                }
                // The converter gets null for target type, parameter and culture, and its result
                // is cast to string.
                Add(mode, (string) converter.Convert(mode, null, null, null));
            }
        }

        public static ConnectionDataTransferModeList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionDataTransferModeList();
                }
                return instance;
            }
        }
    }
}
