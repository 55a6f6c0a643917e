/*
 * Declares the connection mode and a bit-flag set of connection states; each flag uses its own
 * bit, so flags combine with bitwise OR.
 */
using System;

namespace Commander.Core.Connection.Helper.Constants
{
    public enum ConnectionMode
    {
        Connection,
        Station
    }

    [Flags]
    public enum ConnectionFlags
    {
        None = 0,
        Polling = 1 << 0,
        ContinuousMeasurementMode = 1 << 1,
        IntervalPulling = 1 << 2,
        SpectrumMode = 1 << 3,
        CheckMode = 1 << 4,
        CameraImageMode = 1 << 5,
        TrafficBlock = 1 << 6,
        PollingCanceling = 1 << 7
    }
}
