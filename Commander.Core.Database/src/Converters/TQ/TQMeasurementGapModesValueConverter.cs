using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQMeasurementGapModes enum to TQMeasurementGapModes string
	/// </summary>
	public class TQMeasurementGapModesValueConverter : MvxValueConverter<TQMeasurementGapModes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQMeasurementGapModes enum to TQMeasurementGapModes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQMeasurementGapModes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Undefined and unlisted modes show as empty text.
			switch (value)
			{
				case TQMeasurementGapModes.None:
					return "";
				// Each gap mode reuses the wording of the gap options.
				case TQMeasurementGapModes.Fill:
					return LanguageMng.Instance.GetString("OptionsGapsFill");
				case TQMeasurementGapModes.Grayed:
					return LanguageMng.Instance.GetString("OptionsGapsGrayed");
				case TQMeasurementGapModes.Blank:
					return LanguageMng.Instance.GetString("OptionsGapsBlank");
				default:
					return "";
			}
		}

	}
}
