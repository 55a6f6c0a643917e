/*
 * Checks DeviceHelper's device names and family tests, DeviceClassHelper's mapping between class
 * codes and DeviceClass, and which devices each program session offers. The session cases switch
 * the shared ConfigObject's ProgramSession and put it back in finally, because DeviceIsValid is
 * checked against that config's session.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.Base
{
	[Collection("Base")]
	public class DeviceHelperTests
	{
		/// <summary>
		/// The name depends on both ids: type 32 reads as RQ-30 with config 5 but SQ-X with config
		/// 9. A config id without a name shows as RX-30 with the id in brackets.
		/// </summary>
		[Theory]
		[InlineData(32, 5, "RQ-30")]
		[InlineData(54, 5, "RG-30CC")]
		[InlineData(32, 9, "SQ-X")]
		[InlineData(32, 99, "RX-30 (99)")]
		[InlineData(66, 1, "MRL-IE")]
		public void DeviceNamesFollowTypeAndConfig(byte devicetypeid, byte configid, string text)
		{
			Assert.Equal(text, DeviceHelper.DeviceAsText(devicetypeid, configid));
		}

		[Fact]
		public void RadarFamilies()
		{
			Assert.True(DeviceHelper.DeviceIsRadar(42));
			Assert.False(DeviceHelper.DeviceIsRadar(64));
			// CompareDeviceTypeIDs treats 32 and 54 as one family but not 32 and 42. A type
			// without a name reads as unknown.
			Assert.True(DeviceHelper.CompareDeviceTypeIDs(32, 54));
			Assert.False(DeviceHelper.CompareDeviceTypeIDs(32, 42));
			Assert.Equal("unknown", DeviceHelper.DeviceAsText(1));
		}

		/// <summary>
		/// Any other letter, and null, fall back to Sensor.
		/// </summary>
		[Theory]
		[InlineData("L", DeviceClass.Logger)]
		[InlineData("M", DeviceClass.SmartSensor)]
		[InlineData("A", DeviceClass.SensorWithMeasList)]
		[InlineData("X", DeviceClass.Sensor)]
		[InlineData(null, DeviceClass.Sensor)]
		public void DeviceClassOfID(string id, DeviceClass deviceclass)
		{
			Assert.Equal(deviceclass, DeviceClassHelper.DeviceClassOfID(id));
		}

		[Fact]
		public void DeviceClassIDsRoundTrip()
		{
			// Only the classes that have a class code go there and back; the others (UNDEFINED for
			// a schema without a device, the classes Commander.Core.Communication compares with) are written as the sensor code.
			foreach (DeviceClass deviceclass in new[] { DeviceClass.Sensor, DeviceClass.Logger, DeviceClass.SmartSensor, DeviceClass.SensorWithMeasList })
				Assert.Equal(deviceclass, DeviceClassHelper.DeviceClassOfID(DeviceClassHelper.IDOfDeviceClass(deviceclass)));
		}

		/// <summary>
		/// The same device can be valid in one session and not in another: type 32 with config 2 is
		/// refused in SQCommander but offered in the RQ overlay.
		/// </summary>
		[Theory]
		[InlineData(ProgramSession.SQCommander, 64, 1, true)]
		[InlineData(ProgramSession.SQCommander, 32, 10, true)]
		[InlineData(ProgramSession.SQCommander, 32, 2, false)]
		[InlineData(ProgramSession.SQCommander, 35, 1, false)]
		[InlineData(ProgramSession.RQCommanderOverlay, 32, 2, true)]
		[InlineData(ProgramSession.Profiler, 32, 6, true)]
		[InlineData(ProgramSession.Profiler, 32, 5, false)]
		[InlineData(ProgramSession.Commander, 35, 1, true)]
		public void SessionsOfferTheirDevices(ProgramSession session, byte devicetypeid, byte configid, bool valid)
		{
			var config = ConfigObject.Instance;
			var old = config.ProgramSession;
			try
			{
				config.ProgramSession = session;
				Assert.Equal(valid, DeviceProgramSessionHelper.DeviceIsValid(devicetypeid, configid));
			}
			finally
			{
				config.ProgramSession = old;
			}
		}
	}
}
