using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.Profiler
{
    /// <summary>
    /// Converter converts ProfilerPassageDirections enum to ProfilerPassageDirections string
    /// </summary>
    public class ProfilerPassageDirectionValueConverter : MvxValueConverter<ProfilerPassageDirections, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts ProfilerPassageDirections enum to ProfilerPassageDirections string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(ProfilerPassageDirections value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Only the two crossing directions are labeled; other values show nothing.
			switch (value)
			{
				case ProfilerPassageDirections.LeftToRight:
					return LanguageMng.Instance.GetString("ProfilerPassageDirectionLeftToRight");
				case ProfilerPassageDirections.RightToLeft:
					return LanguageMng.Instance.GetString("ProfilerPassageDirectionRightToLeft");
				default:
					return "";
			}
		}

	}
}
