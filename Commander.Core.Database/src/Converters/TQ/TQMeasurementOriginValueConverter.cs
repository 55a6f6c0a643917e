using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts TQMeasurementOriginTypes enum to TQMeasurementOriginTypes string
	/// </summary>
	public class TQMeasurementOriginValueConverter : MvxValueConverter<TQMeasurementOriginTypes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts TQMeasurementOriginTypes enum to TQMeasurementOriginTypes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(TQMeasurementOriginTypes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Undefined gets a visible label here, unlike most enums in this folder.
			switch (value)
			{
				case TQMeasurementOriginTypes.Original:
					return LanguageMng.Instance.GetString("BaseOriginal");
				case TQMeasurementOriginTypes.Copy:
					return LanguageMng.Instance.GetString("BaseCopy");
				case TQMeasurementOriginTypes.None:
					return LanguageMng.Instance.GetString("BaseUndefined");
				// Values outside the enum show as empty text.
				default:
					return "";
			}
		}

	}
}
