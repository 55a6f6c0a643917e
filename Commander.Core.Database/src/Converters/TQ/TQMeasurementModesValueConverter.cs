using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQMeasurementModes enum to TQMeasurementModes string
	/// </summary>
	public class TQMeasurementModesValueConverter : MvxValueConverter<TQMeasurementModes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQMeasurementModes enum to TQMeasurementModes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQMeasurementModes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Every listed mode, including no sensor, gets a visible label; unlisted values show
			// nothing.
			switch (value)
			{
				case TQMeasurementModes.Conductivity:
					return LanguageMng.Instance.GetString("BaseConductivity");
				case TQMeasurementModes.Fluorescence:
					return LanguageMng.Instance.GetString("BaseFluorescence");
				// No sensor is labeled so the user sees it rather than a blank.
				case TQMeasurementModes.None:
					return LanguageMng.Instance.GetString("BaseNoSensor");
				default:
					return "";
			}
		}

	}
}
