/*
 * Turns a profile width into a display value and back, using the same parameter both to choose the
 * profile for ProfileConverterHelper and to drive ProfileDistanceValueConverter.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Converter;

namespace Commander.Core.Profile.Converters
{
    /// <summary>
    /// Applies the profile width offset, then the unit; ConvertBack removes the unit first and then
    /// the offset.
    /// </summary>
    public class ProfileWidthValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();
            double val = ValueHelper.ObjectToFloat(value);

            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileWidthConvert(parameter as ProfileModel, val);
            }
            else
            {
                // A parameter that is not a ProfileModel, null included, still goes through the
                // helper, with a null profile; the parameter itself is still forwarded unchanged
                // to the distance converter.
                val = ProfileConverterHelper.ProfileWidthConvert(null, val);
            }

            return distanceconverter.Convert(val, targetType, parameter, culture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfileDistanceValueConverter distanceconverter = new ProfileDistanceValueConverter();
            // The distance converter hands back an object, so ObjectToFloat turns it into a number
            // before the width step.
            double val = ValueHelper.ObjectToFloat(distanceconverter.ConvertBack(value, targetType, parameter, culture));

            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileWidthConvertBack(parameter as ProfileModel, val);
            }
            else
            {
                val = ProfileConverterHelper.ProfileWidthConvertBack(null, val);
            }

            // The result is a plain double, whatever targetType asks for.
            return val;
        }
    }
}
