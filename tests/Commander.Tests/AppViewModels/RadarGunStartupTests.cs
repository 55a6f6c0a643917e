using System;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Tests.Base;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.AppViewModels
{
	[Collection("AppViewModels")]
	public class RadarGunStartupTests : IDisposable
	{
		private string _root;

		public void Dispose()
		{
			TestEnvironment.Restore();
			AppTestEnvironment.Release(_root);
		}

		[Fact]
		public void ConnectSelectsASocketConnectionAtTheConfiguredAddress()
		{
			_ = TestEnvironment.Original;
			// This test runs as Android, while the save test below runs as Windows.
			_root = AppTestEnvironment.Register(ProgramPlatform.Android);
			var config = AppTestEnvironment.FreshConfig();
			config.RadarGunAddress = "127.0.0.1";

			new RadarGunStartupViewModel(new RecordingNavigation()).Connect();

			var selected = ConnectionParamListObject.Instance.SelectedConnection;
			Assert.Equal(ConnectionType.Socket, selected.Type);
			Assert.Equal("127.0.0.1", selected.SocketAddress);
			// Only the address comes from config; the port is always 8899 here.
			Assert.Equal("8899", selected.SocketPort);
		}

		[Fact]
		public void TheRadarGunAddressIsSavedWithTheSettings()
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Windows);
			var config = AppTestEnvironment.FreshConfig();
			// Before any save, the address is the default.
			Assert.Equal(ConfigConstants.CONFIG_DEF_RADARGUNADDRESS, config.RadarGunAddress);
			config.RadarGunAddress = "127.0.0.1";
			config.Save();
			Assert.Equal("127.0.0.1", AppTestEnvironment.FreshConfig().RadarGunAddress);
		}
	}
}
