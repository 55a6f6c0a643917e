/*
 * Checks that a license module reports NotValid both when no license file exists and when a file
 * with matching product, install key and hardware key carries a signature that does not verify.
 */
using System;
using System.IO;
using Melvato.Core.Common.Helpers.License;
using Melvato.Core.Common.Helpers.License.Constants;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class LicenseModuleTests
	{
		[Fact]
		public void NoLicenceFileIsNotValid()
		{
			// The folder is never created, so no license file can be found.
			string folder = Path.Combine(Path.GetTempPath(), "p019_" + Guid.NewGuid().ToString("N"));
			var module = new LicenseModuleObject("tq.commander");
			module.CheckExternalLicenseFile("tq.commander", folder, "KEY1");
			Assert.Equal(LicenseModes.NotValid, module.Mode);
			Assert.False(module.Valid);
		}

		[Fact]
		public void UnsignedLicenceFileIsNotValid()
		{
			string folder = Path.Combine(Path.GetTempPath(), "p019_" + Guid.NewGuid().ToString("N"));
			var module = new LicenseModuleObject("tq.commander");
			Directory.CreateDirectory(Path.Combine(folder, "KEY1"));
			// The file goes to folder/installkey/productid.lic and repeats the module's own
			// hardware key, so the hardware key is not what rejects it.
			File.WriteAllText(Path.Combine(folder, "KEY1", "tq.commander.lic"),
				"{\"ProductID\":\"tq.commander\",\"Serial\":\"00000001\",\"InstallKey\":\"KEY1\",\"HardwareKey\":\"" + module.HardwareKey + "\",\"Signature\":\"{00000000-0000\"}");
			try
			{
				module.CheckExternalLicenseFile("tq.commander", folder, "KEY1");
				Assert.Equal(LicenseModes.NotValid, module.Mode);
				// A rejected file leaves no serial number behind.
				Assert.Null(module.SerialNumber);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
