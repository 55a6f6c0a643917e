/*
 * Chooses a colour tag for an overlay indicator from the OverlayFlags state. The binding parameter
 * names which indicator is being asked about.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Overlay;

namespace Commander.Core.Base.Converters
{
	public class OverlayFlagsToTagValueConverter : MvxValueConverter<OverlayFlags, string>
	{
		protected override string Convert(OverlayFlags value, Type targetType, object parameter, CultureInfo culture)
		{
			if (parameter is string)
			{
				switch (parameter as string)
				{
					// Scanned shows green only once no wait overlay is pending. Otherwise it shows
					// white.
					case "OVERLAY_MODE_DEVICESCANNED":
						if ((value.DeviceScanned) && (!value.DeviceScannedWaitOverlay))
						{
							return "OVERLAY_COLOR_GREEN";
						}
						return "OVERLAY_COLOR_WHITE";

					// A load from the device outranks a load from file, giving green versus
					// yellow. Both colours are suppressed while ParameterLoadedWaitOverlay is set.
					case "OVERLAY_MODE_PARAMETERLOADED":
						if ((value.ParameterLoadedFromDevice) && (!value.ParameterLoadedWaitOverlay))
						{
							return "OVERLAY_COLOR_GREEN";
						}
						else if ((value.ParameterLoadedFromFile) && (!value.ParameterLoadedWaitOverlay))
						{
							return "OVERLAY_COLOR_YELLOW";
						}
						return "OVERLAY_COLOR_WHITE";

					// Setup ignores the wait flags. A schema change turns either loaded state red,
					// but with nothing loaded the tag stays white even if the schema changed.
					case "OVERLAY_MODE_SETUP":
						if (value.ParameterLoadedFromDevice)
						{
							if (value.SchemaModified)
							{
								return "OVERLAY_COLOR_RED";
							}
							return "OVERLAY_COLOR_GREEN";
						}
						else if (value.ParameterLoadedFromFile)
						{
							if (value.SchemaModified)
							{
								return "OVERLAY_COLOR_RED";
							}
							return "OVERLAY_COLOR_YELLOW";
						}
						return "OVERLAY_COLOR_WHITE";
				}
			}
			// A non-string or unknown parameter falls back to white.
			return "OVERLAY_COLOR_WHITE";
		}
	}
}
