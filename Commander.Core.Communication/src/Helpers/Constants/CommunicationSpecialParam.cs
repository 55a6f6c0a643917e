/*
 * Flags for extra parameters a connection or job carries. Members combine, and bit 0x02 has no
 * member.
 */
using System;

namespace Commander.Core.Communication.Helpers.Constants
{
    [Flags]
     public enum CommunicationSpecialParam
    {
        None              = 0x00,
        ProtocolAddress   = 0x01,
        StationNumber     = 0x04,
        MelvatoID          = 0x08,
        FirstCall         = 0x10,
        Profiler          = 0x20,

        SetTimeZone       = 0x40,
	}
}
