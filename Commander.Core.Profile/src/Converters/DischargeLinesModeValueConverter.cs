/*
 * Translates a discharge lines mode into its localized display text by looking up a language
 * string key.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
	public class DischargeLinesModeValueConverter : MvxValueConverter<DischargeLinesModes, string>
    {
		protected override string Convert(DischargeLinesModes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case DischargeLinesModes.Standard:
					return LanguageMng.Instance.GetString("DischargeLinesModeStandard");

				case DischargeLinesModes.Division:
					return LanguageMng.Instance.GetString("DischargeLinesModeDivision");

				case DischargeLinesModes.MouseMove:
					return LanguageMng.Instance.GetString("DischargeLinesModeMouseMove");

				// Any value outside the three named modes, such as an integer cast to the enum,
				// shows the generic unknown-parameter text.
				default:
					return LanguageMng.Instance.GetString("ParameterUnknown");
			}
		}
    }
}
