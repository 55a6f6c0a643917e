/*
 * Flags for prompts or notices a job can raise, and members combine. No member uses 0x10, so after
 * NoDeviceSelected (0x08) the next value is 0x20.
 */
using System;

namespace Commander.Core.Communication.Helpers.Constants
{
    [Flags]
    public enum CommunicationMessages
    {
        None                 = 0x00,

        SaveConnection       = 0x01,
        SaveStation          = 0x02,

        ProtocolAddressInvalid = 0x04,
        NoDeviceSelected        = 0x08,

        NoBluetoothDevicesFound = 0x20,

        PerformScan             = 0x40,
        NoDeviceFound           = 0x80,

        BluetoothAdapter        = 0x100,
        BluetoothType           = 0x200,
    }
}
