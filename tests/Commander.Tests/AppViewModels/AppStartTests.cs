using System;
using Commander.Core.App;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Tests.Base;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace Commander.Tests.AppViewModels
{
	/// <summary>
	/// The first screen as the app chooses it: App.Initialize registers AppStart, whose Start
	/// navigates through the registered navigation service.
	/// </summary>
	[Collection("AppViewModels")]
	public class AppStartTests : IDisposable
	{
		private string _root;
		private readonly RecordingNavigation _navigation = new RecordingNavigation();

		public void Dispose()
		{
			TestEnvironment.Restore();
			AppTestEnvironment.Release(_root);
		}

		/// <summary>
		/// Starts the app on the platform; arrange runs on the fresh configuration before the
		/// first screen is chosen. Returns the one navigation AppStart made.
		/// </summary>
		private (Type ViewModel, object Parameter) Start(ProgramPlatform platform, Action<ConfigObject> arrange)
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(platform);
			var app = new App();
			Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(app);
			Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(_navigation);
			app.Initialize();
			arrange(ConfigObject.Instance);
			Mvx.IoCProvider.Resolve<IMvxAppStart>().Start();
			return Assert.Single(_navigation.Requests);
		}

		[Fact]
		public void AndroidSessionOpensHome()
		{
			var first = Start(ProgramPlatform.Android, config => config.ProgramSession = ProgramSession.Commander);
			Assert.Equal(typeof(HomeViewModel), first.ViewModel);
		}

		[Fact]
		public void AndroidTQSessionOpensMainInHomeMode()
		{
			var first = Start(ProgramPlatform.Android, config => config.ProgramSession = ProgramSession.TQ);
			Assert.Equal(typeof(MainViewModel), first.ViewModel);
			Assert.Equal(ProgramMode.Home, ((ValueReference<ProgramMode>)first.Parameter).Value);
		}

		[Fact]
		public void AdministratorOpensTheStationsWithoutLicenceCheck()
		{
			var first = Start(ProgramPlatform.Windows, config => config.Admin = true);
			Assert.Equal(AuthorizationType.Administrator, ConfigObject.Instance.AuthorizationType);
			Assert.Equal(typeof(MainViewModel), first.ViewModel);
			Assert.Equal(ProgramMode.Stations, ((ValueReference<ProgramMode>)first.Parameter).Value);
			Assert.Equal(ProgramSession.Commander, ConfigObject.Instance.ProgramSession);
		}

		[Theory]
		// Q-Commander: the module "q.commander" is not among the licence's modules, so its check fails
		[InlineData(StartUpTypes.RQCommander)]
		[InlineData(StartUpTypes.StartUpPage)]
		public void FailedCheckOrStartPageOpensStartUp(StartUpTypes startup)
		{
			var first = Start(ProgramPlatform.Windows, config =>
			{
				config.Admin = false;
				// set first: the start-up type takes Q-Commander only while it is active
				ConfigSession.Instance.QCommanderActive = true;
				config.StartUpType = startup;
			});
			Assert.Equal(startup, ConfigObject.Instance.StartUpType);
			Assert.Equal(typeof(StartUpViewModel), first.ViewModel);
			Assert.NotEqual(ProgramSession.QCommander, ConfigObject.Instance.ProgramSession);
		}
	}
}
