/*
 * Defines the camera setting option sets that the camera converters label, each numbered from 0
 * and ending with Unknown.
 */
namespace Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants
{
    public enum CameraSettingsParameterNightShutDown
    {
        Off,

        On,

        Unknown
    }

    /// <summary>
    /// None is 0, Quantity1 is 1 and Quantity2 is 2, so the first three values equal the counts the
    /// converter displays.
    /// </summary>
    public enum CameraSettingsParameterQuantity
    {
        None,

        Quantity1,

        Quantity2,

        Unknown
    }

    public enum CameraSettingsParameterSwitch
    {
        Off,

        Switch1,

        Switch2,

        Switch3,

        Unknown
    }
}
