/*
 * Builds a license file path from the product's license folder, a subfolder named by the
 * file-system-safe install key, and a file name formed from the given time plus ".lic", creating
 * the folder if needed.
 */
using System;
using System.IO;
using Melvato.Core.Common.Helpers.File;
using MvvmCross;

namespace Melvato.Core.Common.Services.License
{
	public class LicenseService : ILicenseService
	{
		public string LicenseFilePath(string productid, string installkey, DateTime dateTime)
		{
			var licenseFilePath = Path.Combine(Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().LicenseFilter(productid), FileHelper.FileSystemSafe(installkey));
			FileHelper.EnsureFolderExists(licenseFilePath);
			return Path.Combine(licenseFilePath, FileHelper.UTCtoIso8601(dateTime) + ".lic");
		}
	}
}
