using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQUncertaintyAssessmentModes enum to TQUncertaintyAssessmentModes string
	/// </summary>
	public class TQUncertaintyAssessmentModeValueConverter : MvxValueConverter<TQUncertaintyAssessmentModes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQUncertaintyAssessmentModes enum to TQUncertaintyAssessmentModes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQUncertaintyAssessmentModes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Named methods are shown as fixed text and are not translated; only custom is
			// localized.
			switch (value)
			{
				case TQUncertaintyAssessmentModes.Custom:
					return LanguageMng.Instance.GetString("BaseModeCustom");

				case TQUncertaintyAssessmentModes.Melvato:
					return "Melvato";

				case TQUncertaintyAssessmentModes.USGS:
					return "USGS";

				case TQUncertaintyAssessmentModes.France:
					return "France";

				// Any other value shows as unknown rather than blank.
				default:
					return LanguageMng.Instance.GetString("ParameterUnknown");
			}
		}

	}
}
