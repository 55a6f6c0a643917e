using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQUncertaintyAssessmentClasses enum to TQUncertaintyAssessmentClasses string
	/// </summary>
	public class TQUncertaintyAssessmentClassValueConverter : MvxValueConverter<TQUncertaintyAssessmentClasses, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQUncertaintyAssessmentClasses enum to TQUncertaintyAssessmentClasses string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQUncertaintyAssessmentClasses value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Classes 1 to 4 run from best to worst quality.
			switch (value)
			{
				case TQUncertaintyAssessmentClasses.Excellent:
					return LanguageMng.Instance.GetString("BaseQualityExcellent");

				case TQUncertaintyAssessmentClasses.Good:
					return LanguageMng.Instance.GetString("BaseQualityGood");

				case TQUncertaintyAssessmentClasses.Fair:
					return LanguageMng.Instance.GetString("BaseQualityFair");

				case TQUncertaintyAssessmentClasses.Poor:
					return LanguageMng.Instance.GetString("BaseQualityPoor");

				// Any other value shows as unknown rather than blank.
				default:
					return LanguageMng.Instance.GetString("ParameterUnknown");
			}
		}

	}
}
