/*
 * Tests of the radar gun start screen and the station details screen, run in a temp-folder
 * environment. Each test first touches TestEnvironment.Original, registers the environment for its
 * platform and, where it needs one, builds a fresh config. Dispose puts back the shared config and
 * services, then the session, Q-Commander flag and platform, and deletes the folder. The tests
 * check three things: the address Connect selects, that the address survives a save, and which
 * page opens when two are chosen during a parameter load.
 */
using System;
using System.Threading.Tasks;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.Models;
using Commander.Tests.Base;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.AppViewModels
{
	[Collection("AppViewModels")]
	public class RadarGunStartupTests : IDisposable
	{
		/// <summary>
		/// Stays null until a test registers an environment; Release then skips the folder delete.
		/// </summary>
		private string _root;

		public void Dispose()
		{
			TestEnvironment.Restore();
			AppTestEnvironment.Release(_root);
		}

		[Fact]
		public void ConnectSelectsASocketConnectionAtTheConfiguredAddress()
		{
			// Reading this static field runs TestEnvironment's static constructor, which builds
			// the shared lists on the shared config before FreshConfig replaces
			// ConfigObject.Instance.
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Android);
			// FreshConfig nulls the instance and runs Init on the environment just registered, so
			// the config's files lie under the temp folder.
			var config = AppTestEnvironment.FreshConfig();
			config.RadarGunAddress = "127.0.0.1";

			new RadarGunStartupViewModel(new RecordingNavigation()).Connect();

			var selected = ConnectionParamListObject.Instance.SelectedConnection;
			Assert.Equal(ConnectionType.Socket, selected.Type);
			Assert.Equal("127.0.0.1", selected.SocketAddress);
			// The address comes from the config, but the port is set by Connect itself.
			Assert.Equal("8899", selected.SocketPort);
		}

		[Fact]
		public void TheRadarGunAddressIsSavedWithTheSettings()
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Windows);
			var config = AppTestEnvironment.FreshConfig();
			// A fresh config starts at the default, so the later read proves that the saved value
			// came back rather than a leftover one.
			Assert.Equal(ConfigConstants.CONFIG_DEF_RADARGUNADDRESS, config.RadarGunAddress);
			config.RadarGunAddress = "127.0.0.1";
			config.Save();
			// A second fresh config reads back from the temp folder what Save wrote.
			Assert.Equal("127.0.0.1", AppTestEnvironment.FreshConfig().RadarGunAddress);
		}

		[Fact]
		public async Task StationDetails_TwoPagesChosenDuringTheLoad_OnlyTheLastOpens()
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Android);
			ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
			ConnectionDeviceList.Instance.Clear();
			ConnectionDeviceList.Instance.AddDevice(new StationDevice());
			SchemaListObject.Instance.Close(true);
			SchemaListObject.Instance.NewSchema();
			var navigation = new RecordingNavigation();
			var details = new StationDetailsViewModel(navigation);
			try
			{
				// parameters not loaded: each command starts the load and waits for its end
				await details.ShowMeasurementCommand.ExecuteAsync();
				await details.ShowRadarGunCommand.ExecuteAsync();
				// Dropped so that only the navigations the fragment update causes are counted.
				navigation.Requests.Clear();

				Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, null);

				// Exactly one request, for the radar gun page: the measurement page, chosen first,
				// was superseded by the later choice.
				Assert.Equal(typeof(RadarGunViewModel), Assert.Single(navigation.Requests).ViewModel);
			}
			finally
			{
				// Removes the added device so it does not reach other tests through the shared
				// device list.
				ConnectionDeviceList.Instance.Clear();
			}
		}
	}
}
