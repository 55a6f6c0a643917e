/*
 * Two-way binding converter for distances. Values are held in a base unit and shown in the
 * profile's distance unit. The binding parameter may carry a specific ProfileModel, and otherwise
 * the shared ProfileModel.Instance supplies the unit.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Profile.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Converters
{
    public class ProfileDistanceValueConverter : IMvxValueConverter
    { 
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Format ermitteln
            double val = ValueHelper.ObjectToFloat(value);
            // When the parsed value is NaN or infinite, the field shows empty instead of a
            // formatted number.
            if (double.IsNaN(val) || double.IsInfinity(val))
            {
                return "";
            }

            // Format ausgeben
			if (parameter is ProfileModel)
			{
				return UnitDistanceList.Instance.ValueFromBaseAsString(val, (parameter as ProfileModel).UnitDistance);
			}
			else
			{
				return UnitDistanceList.Instance.ValueFromBaseAsString(val, ProfileModel.Instance.UnitDistance);
			}
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Eingabe konvertieren
            double val = ValueHelper.ObjectToFloat(value);
            if (double.IsNaN(val) || double.IsInfinity(val))
            {
                // NaN is returned for unusable input, and
                // ProfileConverterHelper.ProfileHeightConvertBack passes NaN through unchanged.
                return double.NaN;
            }

            // Wert anpassen
			if (parameter is ProfileModel)
			{
				// Converts the entered value from the profile's unit back into the base unit and
				// returns a number, not a string.
				return UnitDistanceList.Instance.ValueToBaseAsFloat(val, (parameter as ProfileModel).UnitDistance);
			}
			else
			{
				return UnitDistanceList.Instance.ValueToBaseAsFloat(val, ProfileModel.Instance.UnitDistance);
			}
		}
    }
}
