/*
 * Event payload carrying one TQMeasurementModes value, held in a public field set by the
 * constructor.
 */
using System;

namespace Commander.Core.Base.Helpers.TQ.Events
{
    public class NewTQMeasurementModeEventArgs : EventArgs
    {
        public TQMeasurementModes TQMeasurementMode;

        public NewTQMeasurementModeEventArgs(TQMeasurementModes tqmeasurementmode)
        {
            TQMeasurementMode = tqmeasurementmode;
        }
    }
}
