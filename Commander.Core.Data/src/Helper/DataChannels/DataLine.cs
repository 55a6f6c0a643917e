using System;
using System.Collections.Generic;

namespace Commander.Core.Data.Helper.DataChannels
{
    /// <summary>
    /// One line of a data file: element 0 is the time, element n the value of the channel at file
    /// position n (null where the line has no value for it).
    /// </summary>
    public class DataLine : List<object>
    {
        #region Public Methods

        /// <summary>
        /// 	Setzt den Wert einer Spalte; fehlende Spalten davor bleiben leer (null)
        /// </summary>
        public void AddValue(byte position, double value)
        {
            // Column 0 holds the time, so a value is never written there.
            if (position == 0)
            {
                return;
            }
            while (Count <= position)
            {
                Add(null);
            }
            this[position] = value;
        }

        #endregion
    }
}
