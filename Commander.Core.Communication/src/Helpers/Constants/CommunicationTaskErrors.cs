/*
 * Error bits for a single communication task, on a UInt32 base with Undefined in the top bit. The
 * bit positions differ from CommunicationErrors: RequestException is 0x20 here but 0x04000000
 * there. So a value cannot be cast between the two enums and must be mapped member by member.
 * Several bits have no member here, such as 0x80, 0x2000 and 0x10000.
 */
using System;

namespace Commander.Core.Communication.Helpers.Constants
{
    [Flags]
    public enum CommunicationTaskErrors : UInt32
    {
        None                    = 0x00000000,


        ResponseFrameWrong      = 0x00000001,
        ResponseContentWrong    = 0x00000002,
        ResponseTimedOut        = 0x00000004,
        ResponseCRC16           = 0x00000008,

        DeviceError             = 0x00000010,
        RequestException        = 0x00000020,
        RequestInvalid          = 0x00000040,

        Connection              = 0x00000100,
        ConnectionLost          = 0x00000200,
        ConnectionInvalid       = 0x00000400,
        ConnectionAlreadyOpen   = 0x00000800,
        ConnectionParam         = 0x00001000,
        ConnectionOpen          = 0x00008000,

        Sensor                  = 0x00020000,
        SensorMeasurement       = 0x00040000,
        NoSensorFound           = 0x00080000,
        ConfirmationTimedOut    = 0x00100000,
        MissingPermission       = 0x00200000,
        DeviceResetDetected     = 0x00400000,
        Undefined               = 0x80000000,

    }
}
