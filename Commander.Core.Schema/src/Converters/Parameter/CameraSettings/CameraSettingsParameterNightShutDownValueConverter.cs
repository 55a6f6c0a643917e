/*
 * Shows the camera night shutdown setting as localized On or Off text, with the shared
 * ParameterUnknown text for Unknown and "?" for anything else.
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.CameraSettings
{
    public class CameraSettingsParameterNightShutDownValueConverter : MvxValueConverter<CameraSettingsParameterNightShutDown, string>
    {
        #region Protected

        protected override string Convert(CameraSettingsParameterNightShutDown value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case CameraSettingsParameterNightShutDown.Off:

                    return LanguageMng.Instance.GetString("BaseOff");

                // On uses the generic BaseOn key, the counterpart of BaseOff.
                case CameraSettingsParameterNightShutDown.On:

                    return LanguageMng.Instance.GetString("BaseOn");

                case CameraSettingsParameterNightShutDown.Unknown:

                    // Unknown maps to the shared ParameterUnknown text.
                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // Reached only by values outside the three named members.
                    return "?";
            }
        }

        #endregion
    }
}
