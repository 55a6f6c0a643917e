/*
 * Renders the camera quantity setting: None as localized text and the two counts as plain digits,
 * with shared texts and a "?" fallback for the rest.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.CameraSettings
{
    public class CameraSettingsParameterQuantityValueConverter : MvxValueConverter<CameraSettingsParameterQuantity, string>
    {
        #region Protected

        protected override string Convert(CameraSettingsParameterQuantity value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case CameraSettingsParameterQuantity.None:

                    // None borrows the MeasurementTableDecimalPlacesNone key, so its wording
                    // follows that resource.
                    return LanguageMng.Instance.GetString("MeasurementTableDecimalPlacesNone");

                case CameraSettingsParameterQuantity.Quantity1:

                    // Literal digits are returned without localization or culture formatting.
                    return "1";

                case CameraSettingsParameterQuantity.Quantity2:

                    return "2";

                case CameraSettingsParameterQuantity.Unknown:

                    // Unknown maps to the shared ParameterUnknown text.
                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Values outside the named members show as "?".
                    return "?";
            }
        }

        #endregion
    }
}
