/*
 * Carries a single public bool, isMeasuring, set by the constructor and writable afterwards.
 */
using System;

namespace Commander.Core.Schema.Helper.Schema.Events
{
    public class IsMeasuringEventArgs : EventArgs
    {
        public bool isMeasuring;

        public IsMeasuringEventArgs(bool measuring)
        {
            isMeasuring = measuring;
        }
    }
}
