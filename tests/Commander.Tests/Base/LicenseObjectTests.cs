using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.Model.Config;
using Commander.Tests.AppViewModels;
using Melvato.Core.Common.Helpers.License;
using Melvato.Core.Common.Helpers.License.Constants;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Xunit;

namespace Commander.Tests.Base
{
	/// <summary>
	/// The Q-Commander flag as the module licences set it, outside the vendor licence (the
	/// session's fixed vendor flag is switched off for the test and put back after it).
	/// </summary>
	public class LicenseObjectTests : IDisposable
	{
		private static readonly FieldInfo VendorLicence = typeof(ConfigSession).GetField("_sommerlicense", BindingFlags.Instance | BindingFlags.NonPublic);

		private readonly string _root;
		private readonly ProgramPlatform _platform = CommonObject.Instance.ProgramPlatform;

		/// <summary>A module whose own licence reads as the module's demo.</summary>
		private sealed class ModuleDemoLicence : LicenseModuleObject
		{
			public ModuleDemoLicence() : base("q.commander")
			{
			}

			public override void SetMode(bool setbase)
			{
				Mode = LicenseModes.ModuleDemo;
			}
		}

		public LicenseObjectTests()
		{
			_ = TestEnvironment.Original;
			_root = AppTestEnvironment.Register(ProgramPlatform.Windows);
			AppTestEnvironment.FreshConfig();
		}

		public void Dispose()
		{
			TestEnvironment.Restore();
			CommonObject.Instance.ProgramPlatform = _platform;
			AppTestEnvironment.Release(_root);
		}

		[Fact]
		public async Task InvalidMainLicenceLeavesQAsItWasModuleDemoSwitchesItOn()
		{
			LicenseObject license = LicenseObject.Instance;
			// the instance's own Init runs on a task: wait until it has set every module
			Assert.True(SpinWait.SpinUntil(() => license.Modules.Count >= ConfigSession.Instance.Modules.Length
				&& license.Modules.Values.All(m => m.Mode != LicenseModes.Checking), TimeSpan.FromSeconds(10)));
			license.Modules["q.commander"] = new ModuleDemoLicence();
			VendorLicence.SetValue(ConfigSession.Instance, false);
			try
			{
				// Windows without installation file: the main licence is not valid
				ConfigSession.Instance.QCommanderActive = false;
				await license.UpdateInit();
				Assert.False(license.Valid);
				Assert.False(ConfigSession.Instance.QCommanderActive);

				// Android's main licence is valid; the module reads its own demo
				CommonObject.Instance.ProgramPlatform = ProgramPlatform.Android;
				await license.UpdateInit();
				Assert.True(license.Valid);
				Assert.True(ConfigSession.Instance.QCommanderActive);
			}
			finally
			{
				VendorLicence.SetValue(ConfigSession.Instance, true);
				license.Modules.Remove("q.commander");
				CommonObject.Instance.ProgramPlatform = ProgramPlatform.Windows;
				await license.UpdateInit();
			}
		}
	}
}
