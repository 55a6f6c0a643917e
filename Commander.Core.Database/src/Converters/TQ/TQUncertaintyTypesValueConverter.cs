/*
 * Turns each TQUncertaintyTypes value into a display label for MvvmCross bindings by looking up a
 * resource key through LanguageMng; the lookup runs on every conversion and nothing is cached in
 * this class.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQUncertaintyTypes enum to TQUncertaintyTypes string
	/// </summary>
	public class TQUncertaintyTypesValueConverter : MvxValueConverter<TQUncertaintyTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQUncertaintyTypes enum to TQUncertaintyTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQUncertaintyTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Each case returns directly, so the order of the cases has no effect on the result.
			switch (value)
			{
				case TQUncertaintyTypes.ResidualErrors:
					return LanguageMng.Instance.GetString("UncertaintyResidualErrors");
				// Mass uses the tracer input amount key from measurement setup, so its key does
				// not follow the Uncertainty prefix of the other cases.
				case TQUncertaintyTypes.Mass:
					return LanguageMng.Instance.GetString("MeasurementSetupTracerInputAmount");
				case TQUncertaintyTypes.Mixing:
					return LanguageMng.Instance.GetString("UncertaintyMixing");
				case TQUncertaintyTypes.TracerLoss:
					return LanguageMng.Instance.GetString("UncertaintyTracerLoss");
				case TQUncertaintyTypes.FlowSteadiness:
					return LanguageMng.Instance.GetString("UncertaintyFlowSteadiness");
				case TQUncertaintyTypes.CalibrationFactor:
					return LanguageMng.Instance.GetString("UncertaintyCalibrationFactor");
				// Range and Time map to keys whose names differ from the member names:
				// UncertaintyCalibrationRange and UncertaintyIntervalTime.
				case TQUncertaintyTypes.Range:
					return LanguageMng.Instance.GetString("UncertaintyCalibrationRange");
				case TQUncertaintyTypes.Base:
					return LanguageMng.Instance.GetString("UncertaintyBase");
				case TQUncertaintyTypes.Limits:
					return LanguageMng.Instance.GetString("UncertaintyLimits");
				case TQUncertaintyTypes.Time:
					return LanguageMng.Instance.GetString("UncertaintyIntervalTime");
				case TQUncertaintyTypes.Temperature:
					return LanguageMng.Instance.GetString("UncertaintyTemperature");
				case TQUncertaintyTypes.SignalToNoise:
					return LanguageMng.Instance.GetString("UncertaintySignalToNoise");
				case TQUncertaintyTypes.Sampling:
					return LanguageMng.Instance.GetString("UncertaintySampling");
				// Any value without a case, including a member added to the enum later, shows as
				// an empty string rather than failing, so a new member needs its own case here to
				// get a label.
				default:
					return "";
			}
		}

	}
}
