using Melvato.Core.Common.Services.License;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// The licence files lie where the common licence service puts them, below the licence folder
    /// of the Android environment.
    /// </summary>
    public partial class DroidLicenseService : LicenseService
    {
    }
}
