/*
 * Checks App.Initialize in a temp Windows environment. Each test registers the environment and can
 * first edit the configuration the app will find. It then registers the app and a navigation that
 * only records, and initializes. Asserts read the resulting configuration and the MvvmCross
 * container. Dispose restores the shared environment and deletes the temp folder.
 */
using System;
using System.IO;
using Commander.Core.App;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Tests.Base;
using Melvato.Core.Common.Helpers.Program;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace Commander.Tests.AppViewModels
{
	[Collection("AppViewModels")]
	public class AppInitializeTests : IDisposable
	{
		private string _root;

		public void Dispose()
		{
			TestEnvironment.Restore();
			// The second test sets Admin to true, so Admin on Original is set back to false after
			// Restore.
			TestEnvironment.Original.Admin = false;
			AppTestEnvironment.Release(_root);
		}

		/// <summary>Initializes the app; arrange runs on the configuration the app finds.</summary>
		private App Initialize(Action<ConfigObject> arrange = null)
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Windows);
			// arrange runs before the App exists, so what it sets must carry over into the
			// configuration Initialize builds.
			arrange?.Invoke(ConfigObject.Instance);
			var app = new App();
			Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(app);
			Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(new RecordingNavigation());
			app.Initialize();
			return app;
		}

		[Fact]
		public void InitializeBuildsTheConfigOnTheEnvironmentAndRegistersAppStart()
		{
			var before = ConfigObject.Instance;
			Initialize();
			// Initialize swaps in a new configuration object instead of keeping the one it found.
			Assert.NotSame(before, ConfigObject.Instance);
			Assert.Equal(Path.Combine(_root, "SettingsDirectory"), ConfigObject.Instance.SettingsDirectory);
			Assert.Equal(ProgramPlatform.Windows, ConfigObject.Instance.ProgramPlatform);
			Assert.NotNull(ConnectionObject.Instance);
			Assert.IsType<AppStart>(Mvx.IoCProvider.Resolve<IMvxAppStart>());
		}

		[Fact]
		public void AdminAndSessionSurviveTheNewConfig()
		{
			Initialize(config =>
			{
				config.Admin = true;
				config.ProgramSession = ProgramSession.Profiler;
			});
			Assert.True(ConfigObject.Instance.Admin);
			// Only Admin was set, yet AuthorizationType reads Administrator, so Admin alone
			// decides it.
			Assert.Equal(AuthorizationType.Administrator, ConfigObject.Instance.AuthorizationType);
			Assert.Equal(ProgramSession.Profiler, ConfigObject.Instance.ProgramSession);
		}
	}
}
