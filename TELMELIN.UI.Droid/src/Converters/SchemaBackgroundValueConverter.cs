/*
 * Picks a view background from a bool. True gives the schema-modified colour and false gives the
 * ordinary background, both read from the shared ColorsObject instance.
 */
using Android.Graphics.Drawables;
using TELMELIN.UI.Droid.Helpers.Colors;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace TELMELIN.UI.Droid.Converters
{
	public class SchemaBackgroundValueConverter : MvxValueConverter<bool, ColorDrawable>
	{
        #region << MvxValueConverter >>

		protected override ColorDrawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			return (value) ? ColorsObject.Instance.MvxColor_Background_SchemaModified : ColorsObject.Instance.MvxColor_Background;
		}
        #endregion << MvxValueConverter >>
	}
}
