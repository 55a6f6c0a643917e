/*
 * Shows a stored roughness value as text in the type chosen by
 * ConfigObject.Instance.ProfileRoughnessType, and parses edited text back into a stored value.
 * Convert reads that global setting on every call and ConvertBack reads it again. Changing the
 * setting between display and edit therefore changes how typed text is interpreted. Both
 * directions take their factors, exponents and decimal places from RoughnessConstants.
 */
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Model.Config;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Base.Converters
{
    public class RoughnessValueConverter : IMvxValueConverter
    {
        #region Convert

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var output = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(output) || Double.IsInfinity(output))
                return "";

            // Values below ROUGHNESS_MIN are raised to it before any formula, so the display never
            // shows less than that minimum; ConvertBack applies no such floor.
            if (output < RoughnessConstants.ROUGHNESS_MIN)
                output = RoughnessConstants.ROUGHNESS_MIN;

            switch (ConfigObject.Instance.ProfileRoughnessType)
            {
                case Helpers.Roughness.RoughnessTypes.SandRoughness:
                    output = output / RoughnessConstants.SANDROUGHNESS_FACTOR;
                    return ValueHelper.FloatToString(output, RoughnessConstants.DECIMALPLACES_SANDROUGHNESS, true);

                case Helpers.Roughness.RoughnessTypes.Strickler:
                    output = RoughnessConstants.STRICKLER_26 / Math.Pow(output, RoughnessConstants.STRICKLER_1 / RoughnessConstants.STRICKLER_6);
                    return ValueHelper.FloatToString(output, RoughnessConstants.DECIMALPLACES_STRICKLER, true);

                case Helpers.Roughness.RoughnessTypes.Manning:
                    // Manning is MANNING_FACTOR divided by the same Strickler expression used
                    // above, so the Manning and Strickler displays are reciprocal up to that
                    // factor.
                    output = RoughnessConstants.MANNING_FACTOR / (RoughnessConstants.STRICKLER_26 / Math.Pow(output, RoughnessConstants.STRICKLER_1 / RoughnessConstants.STRICKLER_6));
                    return ValueHelper.FloatToString(output, RoughnessConstants.DECIMALPLACES_MANNING, true);

                default:
                    // Any other setting shows the clamped value unconverted, with one decimal
                    // place.
                    return ValueHelper.FloatToString(output, 1, true);
            }
        }

        #endregion Convert

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a non-null string: a value of another type fails this cast, and null fails
            // the Contains call below.
            var tmpTextValue = (string)value;
            // Text such as "2.5 - note" is cut at the first " - ", leaving "2.5" to parse.
            if (tmpTextValue.Contains(" - "))
            {
                value = tmpTextValue.Substring(0, tmpTextValue.IndexOf(" - "));
            }

            var newValue = ValueHelper.ObjectToFloat(value);
            if (Double.IsNaN(newValue) || Double.IsInfinity(newValue))
                return Double.NaN;

            // Zero and negative input return 0 before any formula, which keeps zero out of the
            // Strickler and Manning divisions.
            if (newValue <= 0)
                return 0d;

            switch (ConfigObject.Instance.ProfileRoughnessType)
            {
                case Helpers.Roughness.RoughnessTypes.SandRoughness:
                    newValue = newValue * RoughnessConstants.SANDROUGHNESS_FACTOR;
                    break;

                case Helpers.Roughness.RoughnessTypes.Strickler:
                    newValue = Math.Pow(RoughnessConstants.STRICKLER_26 / newValue, RoughnessConstants.STRICKLER_6);
                    break;

                case Helpers.Roughness.RoughnessTypes.Manning:
                    // MANNING_FACTOR / newValue turns the typed Manning value back into a
                    // Strickler value, and the same Strickler inversion as above is then applied.
                    newValue = Math.Pow(RoughnessConstants.STRICKLER_26 / (RoughnessConstants.MANNING_FACTOR / newValue), RoughnessConstants.STRICKLER_6);
                    break;

                default:
                    break;
            }

            return newValue;
        }

        #endregion ConvertBack
    }
}
