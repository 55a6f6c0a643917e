/*
 * Kinds of radio parameter, from Value (0) to RFPower (3).
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioParamTypes
    {
        Value = 0,
        List,
        RFChannel,
        RFPower
    }
}
