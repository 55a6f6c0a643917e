/*
 * Maps a bound boolean to a text color drawable from the shared ColorsObject singleton. True gives
 * the highlight color and false gives the disabled text color, so text appears greyed out when the
 * flag is off.
 */
using System;
using System.Globalization;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using TELMELIN.UI.Droid.Helpers.Colors;

namespace TELMELIN.UI.Droid.Converters
{
    public class EnabledTextColorValueConverter : MvxValueConverter<bool, ColorDrawable>
    {
        protected override ColorDrawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                return ColorsObject.Instance.MvxColor_Text_Highlight;
            }
            else
            {
                return ColorsObject.Instance.MvxColor_Text_Disabled;
            }
        }
    }
}
