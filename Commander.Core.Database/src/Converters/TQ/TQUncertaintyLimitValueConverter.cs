using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
	/// <summary>
	/// Converter converts an uncertainty limit value to a quality label string
	/// </summary>
	public class TQUncertaintyLimitValueConverter : MvxValueConverter<Double, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts an uncertainty limit value to a quality label string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(Double value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Produces text like "Good (5 %)", the quality word followed by the limit in percent.
			var _format = "{0} ({1} %)";

			// Exact equality is used, so only the three constants get a label; any other limit
			// shows empty.
			if (value.Equals(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_5_PERCENT))
			{
				// The limit is formatted in percent through the percent unit list.
				return String.Format(_format, LanguageMng.Instance.GetString("BaseQualityGood"), UnitPercentList.Instance.ValueFromBaseAsString(value));
			}
			else if (value.Equals(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_10_PERCENT))
			{
				return String.Format(_format, LanguageMng.Instance.GetString("BaseQualityFair"), UnitPercentList.Instance.ValueFromBaseAsString(value));
			}
			else if (value.Equals(TQUncertaintyListConstants.UNCERTAINTYLIST_LIMIT_20_PERCENT))
			{
				return String.Format(_format, LanguageMng.Instance.GetString("BaseQualityPoor"), UnitPercentList.Instance.ValueFromBaseAsString(value));
			}

			return "";
		}

	}
}
