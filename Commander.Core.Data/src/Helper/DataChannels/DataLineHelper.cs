using System;
using System.Collections.Generic;

namespace Commander.Core.Data.Helper.DataChannels
{
    /// <summary>
    /// Lookups in the data lines of a data file.
    /// </summary>
    public static class DataLineHelper
    {
        /// <summary>
        /// 	Gibt die Zeile mit der Zeit zurück, null wenn es keine gibt
        /// </summary>
        public static DataLine FindLine(List<DataLine> lines, DateTime datetime)
        {
            if (lines == null)
            {
                return null;
            }
            // Lines are appended in time order, so the search starts at the newest line.
            for (int i = lines.Count - 1; i >= 0; i--)
            {
                if ((lines[i].Count > 0) && (lines[i][0] is DateTime) && ((DateTime)lines[i][0] == datetime))
                {
                    return lines[i];
                }
            }
            return null;
        }
    }
}
