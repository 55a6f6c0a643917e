/*
 * Converts an OverlayPowerManagementTypes value to its localized label for low or full energy.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Overlay;

using Commander.Core.Lng;

namespace Commander.Core.Base.Converters
{
	public class OverlayPowerManagementTypesValueConverter : MvxValueConverter<OverlayPowerManagementTypes, string>
	{
		protected override string Convert(OverlayPowerManagementTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case OverlayPowerManagementTypes.LowEnergy:
					return LanguageMng.Instance.GetString("OverlayPowerManagementLowEnergy");

				case OverlayPowerManagementTypes.FullEnergy:
					return LanguageMng.Instance.GetString("OverlayPowerManagementFullEnergy");

				// Any other value shows a question mark instead of a blank, so an unmapped mode
				// stays visible.
				default:
					return "?";
			}
		}
	}
}
