/*
 * Decides from a command's numeric identifier whether its view is shown. The ping request is shown
 * only when a schema is selected and its device type is one of three listed types. Identifiers 224
 * through 234 are always shown, and everything else, or any failure, gives Gone.
 */
using Android.Views;
using Commander.Core.Base;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Connection;
using System;
using System.Globalization;
using Commander.Core.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations;

namespace TELMELIN.UI.Droid.Converters
{
	public class TestModeCommandVisibilityValueConverter : MvvmCross.Converters.IMvxValueConverter
	{
		private const byte CommandNumber_PingReq = 210;
		private const byte CommandNumber_MsLogOn = 224;
		private const byte CommandNumber_DownloadDataBlock = 234;

		private const byte DeviceType_RX30 = DeviceConstants.DEV_BYTE_RX30;
		private const byte DeviceType_RXEX = DeviceConstants.DEV_BYTE_RXEX;
		private const byte DeviceType_RXFW4 = DeviceConstants.DEV_BYTE_RXFW4;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// Unboxing succeeds only for a boxed byte, so an int, another type or null throws
				// and the catch returns Gone.
				byte identificator = (byte)value;
				if (identificator == CommandNumber_PingReq 
					&& Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema != null)
                {
					switch (Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.DeviceTypeID)
                    {
						case DeviceType_RX30:
						case DeviceType_RXEX:
						case DeviceType_RXFW4:
							return ViewStates.Visible;
						default:
							break;
                    }
				}
					
				// The range is inclusive at both ends, so 224 and 234 pass, while 210 with an
				// unlisted device type falls below it and ends Gone.
				if (identificator >= CommandNumber_MsLogOn
					&& identificator <= CommandNumber_DownloadDataBlock)
				{
					return ViewStates.Visible;
				}
				

			}
			catch { }

			return ViewStates.Gone;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value.Equals(true);
		}
	}
}
