/*
 * Carries a byte-keyed map of strings. The constructor stores the given dictionary reference, not
 * a copy.
 */
using System;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Schema.Events
{
    public class MeasurementEventArgs : EventArgs
    {
        public Dictionary<byte, string> Values;

        public MeasurementEventArgs(Dictionary<byte, string> values)
        {
            Values = values;
        }
    }
}
