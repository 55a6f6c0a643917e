/*
 * Sequence states None, On and Off, numbered 0, 1 and 2.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioSequenceTypes
    {
        None = 0,
        On,
        Off
    }
}
