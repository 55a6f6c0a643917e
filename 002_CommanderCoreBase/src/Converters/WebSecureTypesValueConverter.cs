using Melvato.Core.Common.Helpers.Web.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Base.Converters
{
    /// <summary>
    /// Produces a URL scheme prefix from the enum member name. Renaming Http or Https changes the
    /// prefix text.
    /// </summary>
    public class WebSecureTypesValueConverter : MvxValueConverter<WebSecureTypes, string>
    {
        protected override string Convert(WebSecureTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case WebSecureTypes.Http:
                    return $"{WebSecureTypes.Http.ToString().ToLower()}://";
                case WebSecureTypes.Https:
                    return $"{WebSecureTypes.Https.ToString().ToLower()}://";
            }

            return "";
        }
    }
}
