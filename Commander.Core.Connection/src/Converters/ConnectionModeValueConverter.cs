/*
 * Maps a ConnectionMode to its display text for MvvmCross bindings, looking up the localized
 * string through LanguageMng.Instance.
 */
using System;
using System.Globalization;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Lng;
using MvvmCross.Converters;

namespace Commander.Core.Connection.Converters
{
    public class ConnectionModeValueConverter : MvxValueConverter<ConnectionMode, string>
    {
        protected override string Convert(ConnectionMode value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ConnectionMode.Connection:
                    return LanguageMng.Instance.GetString("BaseConnection");
                case ConnectionMode.Station:
                    return LanguageMng.Instance.GetString("BaseStation");
                // Any value outside the two declared modes yields an empty string instead of
                // throwing, so the binding shows nothing.
                default:
                    return "";
            }
        }
    }
}
