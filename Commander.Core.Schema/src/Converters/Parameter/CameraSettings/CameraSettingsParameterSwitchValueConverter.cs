/*
 * Labels the switch assigned to the camera, with text that depends on the device. If the converter
 * parameter is a SchemaObject whose device type is MRL7 or MRL8, switches are named with a padded
 * text label; in all other cases the plain switch number fills the same localized BaseSwitchFormat
 * string.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants;
using Commander.Core.Schema.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.CameraSettings
{
    public class CameraSettingsParameterSwitchValueConverter : MvxValueConverter<CameraSettingsParameterSwitch, string>
    {
        #region Protected

        protected override string Convert(CameraSettingsParameterSwitch value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter or one of any other type yields null here and goes to the generic
            // labels below.
            var schemaObject = parameter as SchemaObject;

            if (schemaObject != null)
            {
                // Device IDs other than MRL7 and MRL8 match no case and continue to the generic
                // switch.
                switch (schemaObject.DeviceTypeID)
                {
                    case DeviceConstants.DEV_BYTE_MRL7:
                    case DeviceConstants.DEV_BYTE_MRL8:
                        {
                            // Each branch returns, so a matched device never reaches the generic
                            // switch.
                            switch (value)
                            {
                                case CameraSettingsParameterSwitch.Off:

                                    return LanguageMng.Instance.GetString("BaseOff");

                                case CameraSettingsParameterSwitch.Switch1:

                                    // Switch1 on MRL7 or MRL8 fills BaseSwitchFormat with the text
                                    // "SW 01", not the number 1.
                                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "SW 01");

                                case CameraSettingsParameterSwitch.Switch2:

                                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "SW 02");

                                case CameraSettingsParameterSwitch.Switch3:

                                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "SW 03");

                                case CameraSettingsParameterSwitch.Unknown:

                                    return LanguageMng.Instance.GetString("ParameterUnknown");

                                default:

                                    return "?";
                            }
                        }
                }
            }

            // Generic path for a missing parameter, an unrelated parameter type, or any other
            // device type.
            switch (value)
            {
                case CameraSettingsParameterSwitch.Off:

                    return LanguageMng.Instance.GetString("BaseOff");

                case CameraSettingsParameterSwitch.Switch1:

                    // Fills the format with the integer, e.g. Switch1 gives BaseSwitchFormat with
                    // 1, formatted under the current culture.
                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), 1);

                case CameraSettingsParameterSwitch.Switch2:

                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), 2);

                case CameraSettingsParameterSwitch.Switch3:

                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), 3);

                case CameraSettingsParameterSwitch.Unknown:

                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Values with no case show as the literal "?" on either path.
                    return "?";
            }
        }

        #endregion
    }
}
