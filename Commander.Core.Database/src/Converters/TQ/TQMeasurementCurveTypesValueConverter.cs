using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQMeasurementCurveTypes enum to TQMeasurementCurveTypes string
	/// </summary>
	public class TQMeasurementCurveTypesValueConverter : MvxValueConverter<TQMeasurementCurveTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQMeasurementCurveTypes enum to TQMeasurementCurveTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQMeasurementCurveTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Undefined and unlisted values show as empty text, so only real curve types get a
			// label.
			switch (value)
			{
				case TQMeasurementCurveTypes.None:
					return "";
				case TQMeasurementCurveTypes.Values:
					return LanguageMng.Instance.GetString("BaseMeasurement");
				// The global base value curve reuses the shared base value parameter label.
				case TQMeasurementCurveTypes.Background:
					return LanguageMng.Instance.GetString("ParamBaseValue");
				default:
					return "";
			}
		}

	}
}
