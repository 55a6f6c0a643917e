    /*
     * Holds the command bytes, reply markers, memory address values and device-name strings that
     * RCProtocol compares against. Command bytes are matched against the first byte of a request.
     * TRIGGER_PROMT and the CHARACTER_ values are compared with reply bytes. The DEVICE_ strings
     * are compared with a name decoded as UTF-8 from a configuration-memory reply. Each ADDRESS_
     * value carries a suffix naming the family it belongs to.
     */
    namespace Commander.Core.Protocol.Models.RC {
        using System;

        public class RCProtocolConstants {
            public const Byte COMMAND_EXIT = 0x58;
            public const Byte COMMAND_CONFIG_MEMORY = 0x30;        // '0'
            public const Byte COMMAND_WRITE = 0x4D;                // 'M'
            public const Byte COMMAND_RSSI = 0x53;                 // 'S'
            public const Byte COMMAND_READ = 0x59;                 // 'Y'
            public const Byte COMMAND_TERMINATION = 0xFF;
            /// <summary>
            /// Declared as a static array rather than a const, because C# has no const arrays.
            /// RCProtocol.CheckResponseContent searches for this two-byte sequence anywhere in the
            /// request, not only at its first byte.
            /// </summary>
            public static Byte[] COMMAND_TOGGLEINTERFACE = { 0x54, 0x49 };
            /// <summary>
            /// A reply made of this single byte is the only one accepted for write and other
            /// non-read commands.
            /// </summary>
            public const Byte TRIGGER_PROMT = 0x3E;                // '>'
            public const Double WAITTIME_PRESS_MICROBUTTON = 10D;
            /// <summary>
            /// These two values equal the literal offsets 60 and 137 at which
            /// RCProtocol.UpdateTriggerPosition looks for the device name.
            /// </summary>
            public const Byte ADDRESS_TYPE_TM = 60;
            public const Byte ADDRESS_TYPE_RC232 = 137;
            public const Byte ADDRESS_RFCHANNEL = 0;
            public const Byte ADDRESS_RFPOWER = 1;
            public const Byte ADDRESS_RFDATARATE = 2;
            public const Byte ADDRESS_ADDRESSMODE_CRC32 = 20;
            public const Byte ADDRESS_UNIQUEID_RC232 = 25;
            public const Byte ADDRESS_SYSTEMID_RC232 = 26;
            public const Byte ADDRESS_DESTINATIONID_RC232 = 33;
            public const Byte ADDRESS_BROADCASTADDRESS_RC232 = 40;
            public const Byte ADDRESS_UNIQUEID_0_TM = 45;
            public const Byte ADDRESS_UNIQUEID_1_TM = 46;
            public const Byte ADDRESS_UNIQUEID_2_TM = 47;
            public const Byte ADDRESS_UNIQUEID_3_TM = 48;
            public const Byte ADDRESS_SYSTEMID_0_TM = 49;
            public const Byte ADDRESS_SYSTEMID_1_TM = 50;
            public const Byte ADDRESS_SYSTEMID_2_TM = 51;
            public const Byte ADDRESS_SYSTEMID_3_TM = 52;
            public const Byte ADDRESS_ADDRESSMODE_2500 = 20;
            public const Byte ADDRESS_UNIQUEID_1_2500 = 25;
            public const Byte ADDRESS_UNIQUEID_2_2500 = 27;
            public const Byte ADDRESS_UNIQUEID_3_2500 = 29;
            public const Byte ADDRESS_UNIQUEID_4_2500 = 31;
            public const Byte ADDRESS_SYSTEMID_1_2500 = 26;
            public const Byte ADDRESS_SYSTEMID_2_2500 = 28;
            public const Byte ADDRESS_SYSTEMID_3_2500 = 30;
            public const Byte ADDRESS_SYSTEMID_4_2500 = 32;
            public const Byte ADDRESS_DESTINATIONID_1_2500 = 33;
            public const Byte ADDRESS_DESTINATIONID_2_2500 = 34;
            public const Byte ADDRESS_DESTINATIONID_3_2500 = 35;
            public const Byte ADDRESS_DESTINATIONID_4_2500 = 36;
            public const Byte ADDRESS_BROADCASTADDRESS_2500 = 40;
            /// <summary>
            /// Several values repeat across suffixes, for example 0x10 for both packet-timeout
            /// entries and 20 for both address-mode entries, so the suffix, not the number, tells
            /// which entry a caller means.
            /// </summary>
            public const Byte ADDRESS_PACKETTIMEOUT_CRC32 = 0x10;
            public const Byte ADDRESS_PACKETENDCHARACTER_CRC32 = 0x11;
            public const Byte ADDRESS_PACKETTIMEOUT_2500 = 0x10;
            public const Byte ADDRESS_PACKETENDCHARACTER_2500 = 0x11;
            public const Byte ADDRESS_PROTOCOLMODE_TM = 0x3;
            public const Byte ADDRESS_DEVICETYPE_TM = 0xE;
            public const Byte ADDRESS_UARTBAUDRATE_RC232 = 48;
            public const Byte ADDRESS_UARTBAUDRATE_TM = 53;
            public const Byte ADDRESS_UARTBAUDRATE_2500 = 48;
            /// <summary>
            /// CHARACTER_R and CHARACTER_C mark the start of the device name in a
            /// configuration-memory reply, and CHARACTER_COMMA marks its end.
            /// </summary>
            public const Byte CHARACTER_COMMA = 0x2C;       // ','
            public const Byte CHARACTER_R = 0x52;           // 'R'
            public const Byte CHARACTER_C = 0x43;           // 'C'
            public const Byte CHARACTER_1 = 0x31;           // '1'
            public const Byte CHARACTER_2 = 0x32;           // '2'
            public const Byte CHARACTER_3 = 0x33;           // '3'
            public const Byte CHARACTER_4 = 0x34;           // '4'
            public const Byte CHARACTER_5 = 0x35;           // '5'
            public const Byte CHARACTER_6 = 0x36;           // '6'
            public const Byte CHARACTER_7 = 0x37;           // '7'
            public const Byte CHARACTER_8 = 0x38;           // '8'
            /// <summary>
            /// Each of these seven names appears as a case in UpdateTriggerPosition's switch, which
            /// sorts it into trigger position 256 or 128. The match is exact and case-sensitive.
            /// </summary>
            public const String DEVICE_RC1190HP_RC232 = "RC1190HP-RC232";
            public const String DEVICE_RC1190HP_TM = "RC1190HP-TM";
            public const String DEVICE_RC1740HP_RC232 = "RC1740HP-RC232";
            public const String DEVICE_RC1740HP_TM = "RC1740HP-TM";
            public const String DEVICE_RC1780HP_RC232 = "RC1780HP-RC232";
            public const String DEVICE_RC1780HP_TM = "RC1780HP-TM";
            public const String DEVICE_RC2500HP_RC232 = "RC2500HP-RC232";
            /// <summary>
            /// Each length is one less than a trigger position set in UpdateTriggerPosition: 255 +
            /// 1 = 256 and 127 + 1 = 128.
            /// </summary>
            public const Int32 MEMORY_LENGTH_RC232 = 255;
            public const Int32 MEMORY_LENGTH_TM = 127;
            public const Int32 MEMORY_LENGTH_2500 = 127;
        }
    }
