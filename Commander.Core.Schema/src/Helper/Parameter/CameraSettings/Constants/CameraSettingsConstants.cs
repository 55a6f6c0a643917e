/*
 * Defaults and limits for the camera settings. Clear uses WARMUPTIME_DEFAULT, and the other
 * defaults and the 0..300 range equal the literals used in CameraSettingsObject.
 */
namespace Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants
{
    public class CameraSettingsConstants
    {
        public const CameraSettingsParameterSwitch SWITCH_DEFAULT = CameraSettingsParameterSwitch.Off;

        public const CameraSettingsParameterQuantity QUANTITY_DEFAULT = CameraSettingsParameterQuantity.None;

        public const int WARMUPTIME_DEFAULT = 30;
        public const int WARMUPTIME_MINIMUM = 0;
        public const int WARMUPTIME_MAXIMUM = 300;
        public const int WARMUPTIME_MAXLENGTH = 3;

        public const CameraSettingsParameterNightShutDown NIGHTSHUTDOWN_DEFAULT = CameraSettingsParameterNightShutDown.Off;

    }
}
