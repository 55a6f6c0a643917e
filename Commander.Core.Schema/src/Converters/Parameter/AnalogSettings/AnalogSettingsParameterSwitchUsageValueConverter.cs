/*
 * Labels the switch an analog input is assigned to, with text that depends on the device. The
 * converter parameter may carry a SchemaObject; for the device types MRL7 and MRL8 each switch is
 * named with a padded text label, and every other case, including a missing parameter, uses the
 * plain switch number. Both paths fill the same localized BaseSwitchFormat string.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.AnalogSettings
{
    public class AnalogSettingsParameterSwitchUsageValueConverter : MvxValueConverter<AnalogSettingsParameterSwitchUsages, string>
    {
        #region Protected

        protected override string Convert(AnalogSettingsParameterSwitchUsages value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter parameter comes from the binding; "as" yields null for null or for any
            // object that is not a SchemaObject, which sends the call straight to the generic
            // labels.
            var schemaObject = parameter as SchemaObject;

            if (schemaObject != null)
            {
                // Only the device type IDs MRL7 and MRL8 have a case; any other ID leaves this
                // switch unmatched and continues to the generic switch.
                switch (schemaObject.DeviceTypeID)
                {
                    case DeviceConstants.DEV_BYTE_MRL7:
                    case DeviceConstants.DEV_BYTE_MRL8:
                        {
                            // Every branch of this inner switch returns, so control never leaves
                            // the device block to reach the generic switch.
                            switch (value)
                            {
                                case AnalogSettingsParameterSwitchUsages.Off:

                                    return LanguageMng.Instance.GetString("BaseOff");

                                case AnalogSettingsParameterSwitchUsages.Switch1:

                                    // The format is filled with a text label, e.g. Switch2 on an
                                    // MRL8 fills BaseSwitchFormat with "SW 02".
                                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "SW 01");

                                case AnalogSettingsParameterSwitchUsages.Switch2:

                                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "SW 02");

                                case AnalogSettingsParameterSwitchUsages.Switch3:

                                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "SW 03");

                                case AnalogSettingsParameterSwitchUsages.Unknown:

                                    return LanguageMng.Instance.GetString("ParameterUnknown");

                                default:

                                    return "?";
                            }
                        }
                }
            }

            // Generic labels for a missing parameter, a non-SchemaObject parameter, or any device
            // type other than the two above.
            switch (value)
            {
                case AnalogSettingsParameterSwitchUsages.Off:

                    return LanguageMng.Instance.GetString("BaseOff");

                case AnalogSettingsParameterSwitchUsages.Switch1:

                    // The format is filled with the plain number, e.g. Switch3 gives
                    // BaseSwitchFormat with 3; string.Format uses the current culture here, not
                    // the culture argument.
                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), 1);

                case AnalogSettingsParameterSwitchUsages.Switch2:

                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), 2);

                case AnalogSettingsParameterSwitchUsages.Switch3:

                    return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), 3);

                case AnalogSettingsParameterSwitchUsages.Unknown:

                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Values with no case show as the literal "?" on both paths.
                    return "?";
            }
        }

        #endregion
    }
}
