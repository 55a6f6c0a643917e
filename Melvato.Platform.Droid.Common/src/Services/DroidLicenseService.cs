using Melvato.Core.Common.Services;

namespace Melvato.Platform.Droid.Common.Services
{
    public partial class DroidLicenseService : ILicenseService
    {
    }
}
