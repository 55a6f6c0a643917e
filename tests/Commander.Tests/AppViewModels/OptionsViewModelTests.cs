/*
 * Checks that OptionsViewModel starts from the ConfigObject settings and saves them. Open
 * registers a temp Windows environment and builds a fresh configuration on it. It then creates and
 * initializes the view model with a recording navigation. One test edits four options, saves, and
 * compares them with a configuration rebuilt in the same environment. Dispose restores the shared
 * environment and deletes the temp folder.
 */
using System;
using System.Threading.Tasks;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Tests.Base;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.AppViewModels
{
	[Collection("AppViewModels")]
	public class OptionsViewModelTests : IDisposable
	{
		private string _root;

		public void Dispose()
		{
			TestEnvironment.Restore();
			AppTestEnvironment.Release(_root);
		}

		private async Task<OptionsViewModel> Open()
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Windows);
			AppTestEnvironment.FreshConfig();
			var options = new OptionsViewModel(new RecordingNavigation());
			await options.Initialize();
			return options;
		}

		[Fact]
		public async Task SaveWritesTheSettingsThatTheConfigLoadsBack()
		{
			var options = await Open();
			options.StartUpType = StartUpTypes.TQCommander;
			// The length is 10 below its default and the interval 2 above, so a reload matches
			// only if Save wrote them.
			options.ProtocolMaxLength = ConfigConstants.CONFIG_DEF_PROTOCOL_MAXLENGTH - 10;
			options.DataPollingInterval = ConfigConstants.CONFIG_DEF_POLLINGINTERVAL + 2;
			options.LoadSchemaFromWeb = !ConfigObject.Instance.LoadSchemaFromWeb;
			bool web = options.LoadSchemaFromWeb;

			Assert.True(options.Save());

			// FreshConfig discards the instance and inits a new one, so these values are read
			// back, not the edited object's.
			var loaded = AppTestEnvironment.FreshConfig();
			Assert.Equal(StartUpTypes.TQCommander, loaded.StartUpType);
			Assert.Equal(ConfigConstants.CONFIG_DEF_PROTOCOL_MAXLENGTH - 10, loaded.ProtocolMaxLength);
			Assert.Equal(ConfigConstants.CONFIG_DEF_POLLINGINTERVAL + 2, loaded.DataPollingInterval);
			Assert.Equal(web, loaded.LoadSchemaFromWeb);
		}

		[Fact]
		public async Task OptionsStartFromTheSavedSettings()
		{
			var options = await Open();
			Assert.Equal(ConfigObject.Instance.StartUpType, options.StartUpType);
			Assert.Equal(ConfigObject.Instance.ProtocolMaxLength, options.ProtocolMaxLength);
		}
	}
}
