/*
 * Maps a bound value to an Android view state for MvvmCross bindings. It hides with Invisible, not
 * Gone, so a hidden view keeps its layout space.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Melvato.Platform.Droid.Common.Converters
{
    public class HiddenVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value, or any exception thrown below, falls through to the final
                // Invisible.
                if (value != null)
                {
                    if (value is bool)
                    {
                        bool bValue = (bool)value;
                        return (bValue) ? ViewStates.Visible : ViewStates.Invisible;
                    }

                    // Only a boxed int matches this check. A boxed long or float goes on to the
                    // default Visible, even when it is zero. A negative int hides the view: -1
                    // gives Invisible.
                    if (value is int)
                    {
                        int iValue = (int)value;
                        return (iValue > 0) ? ViewStates.Visible : ViewStates.Invisible;
                    }

                    if (value is double)
                    {
                        double dValue = (double)value;
                        return (dValue > 0.0) ? ViewStates.Visible : ViewStates.Invisible;
                    }

                    // Any other non-null type shows the view, including an empty string.
                    return ViewStates.Visible;
                }
            }
            catch { }

            return ViewStates.Invisible;
        }
    }
}
