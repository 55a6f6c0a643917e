/*
 * Gives the localized name of a WebFtpModes value from the keys "WebFtpModeDefault",
 * "WebFtpModeActive" and "WebFtpModePassive". Parameter and culture are ignored. Any other value
 * shows as empty text.
 */
using Melvato.Core.Common.Helpers.Web.Constants;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Base.Converters
{
    public class WebFtpModesValueConverter : MvxValueConverter<WebFtpModes, string>
    {
        protected override string Convert(WebFtpModes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case WebFtpModes.Default:
                    return LanguageMng.Instance.GetString("WebFtpModeDefault");
                case WebFtpModes.Active:
                    return LanguageMng.Instance.GetString("WebFtpModeActive");
                case WebFtpModes.Passive:
                    return LanguageMng.Instance.GetString("WebFtpModePassive");
            }

            return "";
        }
    }
}
