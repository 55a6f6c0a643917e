/*
 * Power classes rising from Min to Max; the converter shows None as empty text.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioPowerClasses
    {
        None,
        Min,
        Short,
        Mean,
        Long,
        Max
    }
}
