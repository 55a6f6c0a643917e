/*
 * Byte codes for the overlay kinds (none, ATEX, PQ V1, PQ V2), plus codes for disabling in
 * Commander and for default.
 */
namespace Commander.Core.Base.Helpers.Overlay
{
    public class OverlayNumberConstants
    {
        public const byte NONE = 0x00;
        public const byte ATEX = 0x01;
        public const byte PQ_V1 = 0x02;
        public const byte PQ_V2 = 0x03;
        public const byte DISABLE_IN_COMMANDER = 0x1E; //30

        public const byte DEFAULT = 0xFF;
    }
}
