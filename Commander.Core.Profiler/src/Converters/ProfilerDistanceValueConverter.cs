/*
 * Converts profiler lengths between stored base units and the distance unit of a profile, for
 * MvvmCross bindings. The distance converter picks the unit from the first source it finds: a
 * ProfileModel passed as the binding parameter, then the profile returned by
 * ProfilerDataHelper.ActiveProfile, then the global ProfileModel.Instance. The height and width
 * converters wrap it. On the way out they first apply a profile-specific adjustment and then
 * format through the distance converter. On the way back they first parse through the distance
 * converter and then undo the adjustment, so each direction reverses the other's order.
 */
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Globalization;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Profile.Models;
using Commander.Core.Profiler.Helper.Data;

namespace Commander.Core.Profiler.Converters
{
    /// <summary>
    /// Converts between base-unit distances and unit-formatted values through UnitDistanceList,
    /// which the height and width converters reuse for their unit step.
    /// </summary>
    public class ProfilerDistanceValueConverter : IMvxValueConverter
    {
        /// <summary>
        /// NaN or infinite input becomes an empty string so the view shows nothing; any other value
        /// is formatted with ValueFromBaseAsString in the unit chosen below.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double val = ValueHelper.ObjectToFloat(value);

            // ungueltiger Wert
            if (double.IsNaN(val) || double.IsInfinity(val)) return "";

            // A ProfileModel parameter overrides the active profile, so a binding can show a value
            // in a specific profile's unit whatever the program mode.
            if (parameter is ProfileModel)
            {
                return UnitDistanceList.Instance.ValueFromBaseAsString(val, (parameter as ProfileModel).UnitDistance);
            }
            else
            {
                // ActiveProfile returns null outside Data and Profiler mode, and also in Data mode
                // for other data types; that case drops through to the global unit.
                ProfilerProfileObject obj = ProfilerDataHelper.ActiveProfile();

                if (obj != null)
                {
                    return UnitDistanceList.Instance.ValueFromBaseAsString(val, obj.Profile.UnitDistance);
                }
            }

            return UnitDistanceList.Instance.ValueFromBaseAsString(val, ProfileModel.Instance.UnitDistance);
        }

        /// <summary>
        /// Same unit precedence as Convert, using ValueToBaseAsFloat, but invalid input yields
        /// double.NaN instead of an empty string, so the result stays numeric.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double val = ValueHelper.ObjectToFloat(value);

            // ungueltiger Wert
            if (double.IsNaN(val) || double.IsInfinity(val)) return double.NaN;

            if (parameter is ProfileModel)
            {
                return UnitDistanceList.Instance.ValueToBaseAsFloat(val, (parameter as ProfileModel).UnitDistance);
            }
            else
            {
                ProfilerProfileObject obj = ProfilerDataHelper.ActiveProfile();

                if (obj != null)
                {
                    return UnitDistanceList.Instance.ValueToBaseAsFloat(val, obj.Profile.UnitDistance);
                }
            }

            // This fallback uses the global profile model, the same unit as Convert.
            return UnitDistanceList.Instance.ValueToBaseAsFloat(val, ProfileModel.Instance.UnitDistance);
        }
    }

    /// <summary>
    /// Applies ProfileHeightConvert with a profile chosen like the distance unit. With no parameter
    /// and no active profile, it uses the selected measurement's profile rather than the global
    /// model.
    /// </summary>
    public class ProfilerHeightValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfilerDistanceValueConverter converter = new ProfilerDistanceValueConverter();

            // double rechnen, sonst kommen evtl. Wertesprünge
            double val = ValueHelper.ObjectToFloat(value);

            // den Wert der Anfangshöhe einbeziehen
            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileHeightConvert(parameter as ProfileModel, val);
            }
            else
            {
                ProfilerProfileObject obj = ProfilerDataHelper.ActiveProfile();

                if (obj != null)
                {
                    val = ProfileConverterHelper.ProfileHeightConvert(obj.Profile, val);
                }
                else
                {
                    // This path reads SelectedMeasurement.Profile.Profile without checks, so a
                    // measurement must be selected in the measurements list whenever no parameter
                    // and no active profile exist.
                    val = ProfileConverterHelper.ProfileHeightConvert(DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurement.Profile.Profile, val);
                }
            }

            // The same parameter is passed on, so the display unit follows the distance
            // precedence; the inner call also turns a NaN or infinite adjusted value into an empty
            // string.
            return converter.Convert(val, targetType, parameter, culture);
        }

        /// <summary>
        /// Reverses Convert step by step: text is first brought back to base units by the distance
        /// converter, then ProfileHeightConvertBack removes the height adjustment, and a double is
        /// returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfilerDistanceValueConverter converter = new ProfilerDistanceValueConverter();

            // double rechnen, sonst kommen evtl. Wertesprünge
            double val = ValueHelper.ObjectToFloat(converter.ConvertBack(value, targetType, parameter, culture));

            // den Wert der Anfangshoehe einbeziehen
            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileHeightConvertBack(parameter as ProfileModel, val);
            }
            else
            {
                ProfilerProfileObject obj = ProfilerDataHelper.ActiveProfile();

                if (obj != null)
                {
                    val = ProfileConverterHelper.ProfileHeightConvertBack(obj.Profile, val);
                }
                else
                {
                    val = ProfileConverterHelper.ProfileHeightConvertBack(DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedMeasurement.Profile.Profile, val);
                }
            }

            return val;
        }
    }

    /// <summary>
    /// Same structure as the height converter with ProfileWidthConvert and ProfileWidthConvertBack,
    /// but its last fallback is the global profile model, matching the distance converter.
    /// </summary>
    public class ProfilerWidthValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfilerDistanceValueConverter converter = new ProfilerDistanceValueConverter();

            // double rechnen, sonst kommen evtl. Wertesprünge
            double val = ValueHelper.ObjectToFloat(value);

            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileWidthConvert(parameter as ProfileModel, val);
            }
            else
            {
                // Without an active profile the global profile model is used.
                ProfilerProfileObject obj = ProfilerDataHelper.ActiveProfile();

                if (obj != null)
                {
                    val = ProfileConverterHelper.ProfileWidthConvert(obj.Profile, val);
                }
                else
                {
                    val = ProfileConverterHelper.ProfileWidthConvert(ProfileModel.Instance, val);
                }
            }

            return converter.Convert(val, targetType, parameter, culture);
        }

        /// <summary>
        /// Unit conversion back to base runs first, then the width adjustment is undone, the
        /// inverse order of Convert.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProfilerDistanceValueConverter converter = new ProfilerDistanceValueConverter();

            // double rechnen, sonst kommen evtl. Wertesprünge
            double val = ValueHelper.ObjectToFloat(converter.ConvertBack(value, targetType, parameter, culture));

            if (parameter is ProfileModel)
            {
                val = ProfileConverterHelper.ProfileWidthConvertBack(parameter as ProfileModel, val);
            }
            else
            {
                ProfilerProfileObject obj = ProfilerDataHelper.ActiveProfile();

                if (obj != null)
                {
                    val = ProfileConverterHelper.ProfileWidthConvertBack(obj.Profile, val);
                }
                else
                {
                    val = ProfileConverterHelper.ProfileWidthConvertBack(ProfileModel.Instance, val);
                }
            }

            return val;
        }

    }

}
