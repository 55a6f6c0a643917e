/*
 * Error bits that a communication run can report. Each member is a single bit, so several can
 * combine in one value, and None (0) means no error. The 32 members after None take every bit of
 * the UInt32, from 0x1 to 0x80000000. Unknown needs the unsigned base, and another single-bit
 * member would need a wider type. Example: a timeout plus a lost connection is 0x00000004 |
 * 0x00004000 = 0x00004004, which can be tested with HasFlag or a mask.
 */
using System;

namespace Commander.Core.Communication.Helpers.Constants
{
    [Flags]
    public enum CommunicationErrors : UInt32
    {
        None                    = 0x00000000,

        ErrorResponseFrameWrong             = 0x00000001,   // error in reponse detected
        ErrorResponseContentWrong           = 0x00000002,   // error in reponse detected
        ErrorResponseTimedOut               = 0x00000004,   // error in reponse detected
        ErrorResponseCRC16                  = 0x00000008,   // error in reponse detected
        ErrorResponseCommandNotAvailable    = 0x00000010,   // error in original response detected

        ErrorEmptyCommandList           = 0x00000020,
        ErrorCheckVersions              = 0x00000040,
        ErrorCheckCommand               = 0x00000080,
        ErrorGenerateSchema             = 0x00000100,
        ErrorRequestInvalid             = 0x00000200,
        ErrorConnectionOpen             = 0x00000400,
        ErrorConnection                 = 0x00000800,
        ErrorConnectionParam            = 0x00001000,
        ErrorFileSaving                 = 0x00002000,
        ErrorConnectionLost             = 0x00004000,
        ErrorCheckStationID             = 0x00008000,
        ErrorDeviceNoLogger             = 0x00010000,
        ErrorConfirmationTimedOut       = 0x00020000,
        ErrorUnknowJob                  = 0x00040000,

        DataFileAccess                  = 0x00080000,
        SetupFileAccess                 = 0x00100000,

        DataAppending                   = 0x00200000,
        Routing                         = 0x00400000,
        ScanDoubleProtocolAddress       = 0x00800000,
        StreamWriting                   = 0x01000000,
        CompareDevice                   = 0x02000000,
        RequestException                = 0x04000000,
        Unrouting                       = 0x08000000,
        MissingPermission               = 0x10000000,
        ProgramSessionInvalid           = 0x20000000,
        BundleInvalid                   = 0x40000000,
        Unknown                         = 0x80000000,
    }
}
