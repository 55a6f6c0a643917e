/*
 * Stick types with explicit byte values; Admin at 0x10 sits apart.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioStickTypes
    {
        None = 0x00,
        TQ   = 0x01,
        RP   = 0x02,
        Admin = 0x10
    }
}
