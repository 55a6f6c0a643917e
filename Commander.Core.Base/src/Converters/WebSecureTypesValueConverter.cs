using Melvato.Core.Common.Helpers.Web.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Base.Converters
{
    public class WebSecureTypesValueConverter : MvxValueConverter<WebSecureTypes, string>
    {
        protected override string Convert(WebSecureTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case WebSecureTypes.HTTP:
                    // The prefix is built from the member name in lower case, so renaming HTTP or
                    // HTTPS changes the scheme text produced.
                    return $"{WebSecureTypes.HTTP.ToString().ToLower()}://";
                case WebSecureTypes.HTTPS:
                    return $"{WebSecureTypes.HTTPS.ToString().ToLower()}://";
            }

            return "";
        }
    }
}
