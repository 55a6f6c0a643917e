/*
 * Maps WebTypes.Webserver and WebTypes.Ftp to localized labels from the keys "WebTypeWebserver"
 * and "WebTypeFtp"; any other value gives empty text. "WebTypeFtp" differs from the
 * "WebFtpTypeFTP" key used for WebFtpTypes.Ftp.
 */
using Melvato.Core.Common.Helpers.Web.Constants;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Base.Converters
{
    public class WebTypesValueConverter : MvxValueConverter<WebTypes, string>
    {
        protected override string Convert(WebTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case WebTypes.Webserver:
                    return LanguageMng.Instance.GetString("WebTypeWebserver");
                case WebTypes.Ftp:
                    return LanguageMng.Instance.GetString("WebTypeFtp");
            }

            return "";
        }
    }
}
