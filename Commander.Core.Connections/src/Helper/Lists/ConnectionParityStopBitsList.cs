/*
 * Keeps one shared dictionary from each parity and stop-bits setting to its display text, made by
 * ParityStopBitsValueConverter. The constructor fills it through Update, and a later call to
 * Update clears and refills the same instance.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Connections.Converters;
using Commander.Core.Connections.Helper.Constants;

namespace Commander.Core.Connections.Helper.Lists
{
    public sealed class ConnectionParityStopBitsList : Dictionary<ConnectionParityStopBits, string>
    {
        private static ConnectionParityStopBitsList instance = null;

        private ConnectionParityStopBitsList()
        {
            Update();
        }

        /// <summary>
        /// Unlike the data transfer mode list, no enum value is skipped here.
        /// </summary>
        public void Update()
        {
            Clear();
            var converter = new ParityStopBitsValueConverter();
            foreach (ConnectionParityStopBits mode in Enum.GetValues(
                typeof(ConnectionParityStopBits)))
            {
                // A converter result that is not a string makes this cast throw.
                Add(mode, (string)converter.Convert(mode, null, null, null));
            }
        }

        public static ConnectionParityStopBitsList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionParityStopBitsList();
                }
                return instance;
            }
        }
    }
}
