/*
 * Converts the manual calibration mode into its localized label for display.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
	public class ProfileManualCalibrationModeValueConverter : MvxValueConverter<ProfileManualCalibrationMode, string>
    {
		protected override string Convert(ProfileManualCalibrationMode value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case ProfileManualCalibrationMode.Point:
					return LanguageMng.Instance.GetString("ProfileManualCalibrationModePoint");

				case ProfileManualCalibrationMode.All:
					return LanguageMng.Instance.GetString("ProfileManualCalibrationModeAll");

				default:
					// Values other than Point and All show a literal question mark, not a
					// localized text.
					return "?";
			}
		}
    }
}
