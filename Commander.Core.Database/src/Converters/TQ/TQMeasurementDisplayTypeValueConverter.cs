using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQMeasurementDisplayTypes enum to TQMeasurementDisplayTypes string
	/// </summary>
	public class TQMeasurementDisplayTypeValueConverter : MvxValueConverter<TQMeasurementDisplayTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQMeasurementDisplayTypes enum to TQMeasurementDisplayTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQMeasurementDisplayTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// There is no undefined case here; any value outside these five shows as empty text.
			switch (value)
			{
				// Each display type reuses the general parameter label of the same name.
				case TQMeasurementDisplayTypes.Conductivity:
					return LanguageMng.Instance.GetString("ParamConductivity");
				case TQMeasurementDisplayTypes.MeasurementValues:
					return LanguageMng.Instance.GetString("ParamValues");
				case TQMeasurementDisplayTypes.Concentration:
					return LanguageMng.Instance.GetString("ParamConcentration");
				case TQMeasurementDisplayTypes.Discharge:
					return LanguageMng.Instance.GetString("ParamDischarge");
				case TQMeasurementDisplayTypes.Temperature:
					return LanguageMng.Instance.GetString("ParamTemperature");
				default:
					return "";
			}
		}

	}
}
