/*
 * Hides a view when the bound value's text equals the parameter's text and shows it otherwise;
 * ConvertBack reports whether the value equals false.
 */
using Android.Views;
using Commander.Core.Base;
using System;
using System.Globalization;

namespace TELMELIN.UI.Droid.Converters
{
	public class EnumInverseVisibilityValueConverter : MvvmCross.Converters.IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value or parameter throws on ToString, and the empty catch turns that into
			// Visible.
			try
			{
				if (value.ToString() == parameter.ToString())
					return ViewStates.Gone;
			}
			catch { }

			return ViewStates.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value.Equals(false);
		}
	}
}
