using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.Profiler
{
	/// <summary>
	/// Converter converts ProfilerCalculationTypes enum to ProfilerCalculationTypes string
	/// </summary>
	public class ProfilerCalculationTypeValueConverter : MvxValueConverter<ProfilerCalculationTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts ProfilerCalculationTypes enum to ProfilerCalculationTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(ProfilerCalculationTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Unlisted calculation types show as empty text.
			switch (value)
			{
				case ProfilerCalculationTypes.Percent:
					return LanguageMng.Instance.GetString("ProfilerCalculationTypesPercent");
				case ProfilerCalculationTypes.PointVelocity:
					return LanguageMng.Instance.GetString("ProfilerCalculationTypesPointVelocity");
				default:
					return "";
			}
		}

	}
}
