/*
 * Parameter addressing modes, numbered 0 to 3 in the declared order.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioParamAddressModes
    {
        NoAddressing = 0,
        UseAddressing,
        OneByteAddressing,
        FourByteAddressing
    }
}
