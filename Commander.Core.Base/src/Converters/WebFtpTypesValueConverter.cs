/*
 * Returns the localized label for each WebFtpTypes protocol choice. The resource keys use the
 * upper-case spellings FTP, SFTP, FTPS and FTPES, unlike the mixed-case member names. The keys can
 * therefore not be derived from the enum names.
 */
using Melvato.Core.Common.Helpers.Web.Constants;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Base.Converters
{
    public class WebFtpTypesValueConverter : MvxValueConverter<WebFtpTypes, string>
    {
        protected override string Convert(WebFtpTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case WebFtpTypes.Ftp:
                    return LanguageMng.Instance.GetString("WebFtpTypeFTP");
                case WebFtpTypes.Sftp:
                    return LanguageMng.Instance.GetString("WebFtpTypeSFTP");
                case WebFtpTypes.Ftps:
                    return LanguageMng.Instance.GetString("WebFtpTypeFTPS");
                case WebFtpTypes.Ftpes:
                    return LanguageMng.Instance.GetString("WebFtpTypeFTPES");
            }

            // Unlisted values give empty text.
            return "";
        }
    }
}
