using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.Profiler
{
	/// <summary>
	/// Converter converts ProfilerPlotTypes enum to ProfilerPlotTypes string
	/// </summary>
	public class ProfilerPlotTypeValueConverter : MvxValueConverter<ProfilerPlotTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts ProfilerPlotTypes enum to ProfilerPlotTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(ProfilerPlotTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Unlisted plot types show as empty text.
			switch (value)
			{
				case ProfilerPlotTypes.Line:
					return LanguageMng.Instance.GetString("ProfilerPlotTypesLine");
				case ProfilerPlotTypes.Bars:
					return LanguageMng.Instance.GetString("ProfilerPlotTypesBars");
				default:
					return "";
			}
		}

	}
}
