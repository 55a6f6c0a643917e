/*
 * Warning bits a job can report, and members combine. General warnings use 0x01 to 0x40 and
 * sensor-related ones start at 0x1000. Some bits in between, such as 0x80, 0x20000 and 0x800000,
 * have no member.
 */
using System;

namespace Commander.Core.Communication.Helpers.Constants
{
    [Flags]
    public enum CommunicationWarnings : UInt32
    {
        None = 0x00000000,

        WarningCommandListSentIncomplete    = 0x00000001,
        WarningDeviceObsolete               = 0x00000002,
        ImageMissing                        = 0x00000004,
        ImageIncomplete                     = 0x00000008,
        LogFile                             = 0x00000010,
        BluetoothNotFound                   = 0x00000020,
        BluetoothNotEnabled                 = 0x00000040,

        NoSensorConnectedToAmp              = 0x00001000,
        SensorTypeWrong                     = 0x00002000,
        ConnectionTypeWrong                 = 0x00004000,
        SensorIDWrong                       = 0x00008000,
        TracerTypeWrong                     = 0x00010000,
        SensorMeasurementIDWrong            = 0x00100000,
        SensorMeasurementIDNotFound         = 0x00200000,
        SensorMeasurementNoNewData          = 0x00400000,
        SensorCalibrationIDInvalid          = 0x01000000,
        SensorCalibrationIDNotFound         = 0x02000000
    }
}
