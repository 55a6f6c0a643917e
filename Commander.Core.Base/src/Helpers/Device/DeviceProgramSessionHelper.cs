using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Base.Helpers.Device
{
	public class DeviceProgramSessionHelper
	{
		#region conditions

		/// <summary>
		/// SQ- and RQ-Commander accept device types 64 to 67 unconditionally; types 32, 42 and 54 pass only
		/// for a suitable config id; every other type is rejected. Any session not listed below
		/// accepts all devices.
		/// </summary>
		public static bool DeviceIsValid(byte devicetypeid, byte configid)
		{
			// check programsession
			switch (ConfigObject.Instance.ProgramSession)
			{
				case ProgramSession.SQCommander:
				case ProgramSession.RQCommanderOverlay:
					
					switch (devicetypeid)
					{
						case DeviceConstants.DEV_BYTE_MRL6:
						case DeviceConstants.DEV_BYTE_MRL7:
						case DeviceConstants.DEV_BYTE_MAE:
						case DeviceConstants.DEV_BYTE_MRL8:
							
							return true;

						// A device that fails the session-specific test can still pass as RG or
						// SV, so in SQ-Commander type 42 with config 4 is accepted either way.
						case DeviceConstants.DEV_BYTE_RX30:
						case DeviceConstants.DEV_BYTE_RXEX:
						case DeviceConstants.DEV_BYTE_RXFW4:
							
							// special device must be checked
							switch (ConfigObject.Instance.ProgramSession)
							{
								case ProgramSession.SQCommander:
									if (DeviceIsSQ(devicetypeid, configid))
									{
										return true;
									}
									break;

								case ProgramSession.RQCommanderOverlay:
									if (DeviceIsRX(devicetypeid, configid))
									{
										return true;
									}
									break;
							}

							if (DeviceIsRGorSV(devicetypeid, configid))
							{
								return true;
							}
							break;
					}
					return false;

				case ProgramSession.Profiler:
					
					
					if (DeviceIsProfiler(devicetypeid, configid))
					{
						return true;
					}

					// Radar devices are offered in RP-Commander only while debug mode is on.
					if (ConfigSession.Instance.DebugMode && DeviceHelper.DeviceIsRadar(devicetypeid))
					{
						return true;
					}

					return false;

				default:
					// all devices
					return true;
			}
		}

		/// <summary>
		/// Types 32 and 54 count as SQ for config ids 9 to 12 inclusive; type 42 only for 4 or 9.
		/// </summary>
		public static bool DeviceIsSQ(byte devicetypeid, byte configid)
		{
			switch (devicetypeid)
			{
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXFW4:
					if ((configid >= 9) && (configid <= 12))
					{
						return true;
					}
					break;

				case DeviceConstants.DEV_BYTE_RXEX:
					if ((configid == 4)
					    || (configid == 9))
					{
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Only types 32 and 54 can be RX, with config ids 1 to 8 inclusive.
		/// </summary>
		public static bool DeviceIsRX(byte devicetypeid, byte configid)
		{
			switch (devicetypeid)
			{
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXFW4:
				{
					if ((configid >= 1) && (configid <= 8))
					{
						return true;
					}

					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Config 4 is accepted for all three types, while 1 and 12 apply only to types 32 and 54.
		/// </summary>
		public static bool DeviceIsRGorSV(byte devicetypeid, byte configid)
		{
			switch (devicetypeid)
			{
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXFW4:
					if ((configid == 1)
					    || (configid == 4)
					    || (configid == 12))
					{
						return true;
					}
					break;

				case DeviceConstants.DEV_BYTE_RXEX:
					if (configid == 4)
					{
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// A profiler is type 32 or 54 with config id 6 only.
		/// </summary>
		public static bool DeviceIsProfiler(byte devicetypeid, byte configid)
		{
			switch (devicetypeid)
			{
				case DeviceConstants.DEV_BYTE_RX30:
				case DeviceConstants.DEV_BYTE_RXFW4:
				{
					if (configid == 6)
					{
						return true;
					}
					break;
				}
			}
			return false;
		}
		#endregion conditions
	}
}
