/*
 * Lists channel numbers for two slot groups, TQ and RP, with eight slots each; 0xFF in a slot
 * means no channel is assigned. The fields are static and writable, not const.
 */
using System;

namespace Commander.Core.Radio.Helpers.Constants
{
    public class RadioMelvatoChannelConstants
    {
        /// <summary>
        /// Symbol for an unassigned channel.
        /// </summary>
        public static Byte CHANNEL_OFF = 0xFF;

        /// <summary>
        /// Static initializers run in declaration order, so CHANNEL_OFF must stay above these
        /// fields; each slot copies the value once, so changing CHANNEL_OFF later leaves the slots
        /// as they were.
        /// </summary>
        public static Byte CHANNEL_TQ_1 = 20;
        public static Byte CHANNEL_TQ_2 = 22;
        public static Byte CHANNEL_TQ_3 = 24;
        public static Byte CHANNEL_TQ_4 = 26;
        public static Byte CHANNEL_TQ_5 = CHANNEL_OFF;
        public static Byte CHANNEL_TQ_6 = CHANNEL_OFF;
        public static Byte CHANNEL_TQ_7 = CHANNEL_OFF;
        public static Byte CHANNEL_TQ_8 = CHANNEL_OFF;

        /// <summary>
        /// RP has a single assigned channel, 10, in slot 1; TQ uses 20, 22, 24 and 26 in slots 1 to
        /// 4.
        /// </summary>
        public static Byte CHANNEL_RP_1 = 10;
        public static Byte CHANNEL_RP_2 = CHANNEL_OFF;
        public static Byte CHANNEL_RP_3 = CHANNEL_OFF;
        public static Byte CHANNEL_RP_4 = CHANNEL_OFF;
        public static Byte CHANNEL_RP_5 = CHANNEL_OFF;
        public static Byte CHANNEL_RP_6 = CHANNEL_OFF;
        public static Byte CHANNEL_RP_7 = CHANNEL_OFF;
        public static Byte CHANNEL_RP_8 = CHANNEL_OFF;
    }
}
