using Melvato.Core.Common.Helpers.Permission;

namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Permissions of the platform.
	/// </summary>
	public interface IPermissions
	{
		/// <summary>
		/// True when the permission is granted.
		/// </summary>
		bool CheckPermissions(PermissionsRequest request);

		/// <summary>
		/// True when the permission is granted; otherwise asks the user for it and returns false
		/// (the answer comes later).
		/// </summary>
		bool GetPermissions(PermissionsRequest request);

		/// <summary>
		/// True when the platform's API level is at least version.
		/// </summary>
		bool CheckVersionHigher(int version);
	}
}
