/*
 * Two-way converter for heights that adds the profile's height correction and inversion on top of
 * the distance converter. Convert first shifts and flips the base value, then formats it in the
 * distance unit. ConvertBack parses through the distance converter first, then undoes the shift
 * and flip, so the two directions run their steps in mirrored order.
 */
using System;
using System.Globalization;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross.Converters;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Converter;

namespace Commander.Core.Profile.Converters
{
    public class ProfileHeightValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();
            double val = ValueHelper.ObjectToFloat(value);

            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileHeightConvert(parameter as ProfileModel, val);
			}
			else
			{
				val = ProfileConverterHelper.ProfileHeightConvert(null, val);
			}
			// The same parameter is forwarded, so the unit comes from the same profile that
			// supplied the correction.
			return distanceconverter.Convert(val, targetType, parameter, culture);
        }
		 

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();
            // NaN from an unusable entry flows through here, and the helper returns it early
            // without applying any correction.
            double val = ValueHelper.ObjectToFloat(distanceconverter.ConvertBack(value, targetType, parameter, culture));

            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileHeightConvertBack(parameter as ProfileModel, val);
			}
			else
			{
				val = ProfileConverterHelper.ProfileHeightConvertBack(null, val);
			}
			return val;
        }
    }
}
