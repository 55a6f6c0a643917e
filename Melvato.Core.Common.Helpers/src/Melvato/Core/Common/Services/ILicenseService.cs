using System;

namespace Melvato.Core.Common.Services
{
	public interface ILicenseService
	{
		/// <summary>
		/// Where the licence file of the product and install key, stamped with the time, goes.
		/// </summary>
		string LicenseFilePath(string productid, string installkey, DateTime dateTime);
	}
}
