/*
 * Flags for how a run ended or what it reports. Cancel reasons use bits 0x01 to 0x02, severities
 * use 0x04 to 0x10, and Device is 0x20. They combine with |.
 */
using System;

namespace Commander.Core.Communication.Helpers.Constants
{
    [Flags]
    public enum CommunicationInfos
    {
        None            = 0x00,

        ManualCancel    = 0x01,
        TimeoutCancel   = 0x02,

        Error           = 0x04,
        Message         = 0x08,
        Warning         = 0x10,

        Device          = 0x20,
    }
}
