using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.Profiler
{
	/// <summary>
	/// Converter converts ProfilerWaterLevelTypes enum to ProfilerWaterLevelTypes string
	/// </summary>
	public class ProfilerWaterLevelTypeValueConverter : MvxValueConverter<ProfilerWaterLevelTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts ProfilerWaterLevelTypes enum to ProfilerWaterLevelTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(ProfilerWaterLevelTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Each level type has its own key except mean, which reuses the shared mean label.
			switch (value)
			{
				case ProfilerWaterLevelTypes.InterpolationTemporal:
					return LanguageMng.Instance.GetString("ProfilerWaterLevelTypeInterpolation");

				case ProfilerWaterLevelTypes.InterpolationSpatial:
					return LanguageMng.Instance.GetString("ProfilerWaterLevelTypeInterpolationSpatial");

				case ProfilerWaterLevelTypes.Mean:
					return LanguageMng.Instance.GetString("BaseMean");

				case ProfilerWaterLevelTypes.StartValue:
					return LanguageMng.Instance.GetString("ProfilerWaterLevelTypeStartValue");

				case ProfilerWaterLevelTypes.EndValue:
					return LanguageMng.Instance.GetString("ProfilerWaterLevelTypeEndValue");

				// Unlisted values show as empty text.
				default:
					return "";
			}
		}

	}
}
