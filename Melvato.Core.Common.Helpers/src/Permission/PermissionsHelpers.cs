using Melvato.Core.Common.Services;
using MvvmCross;

namespace Melvato.Core.Common.Helpers.Permission
{
	/// <summary>
	/// Bluetooth permissions: true when granted; otherwise the user is asked and false returned.
	/// </summary>
	public static class PermissionsHelpers
	{
		/// <summary>
		/// API level from which Bluetooth scanning needs its own permission.
		/// </summary>
		private const int API_BLUETOOTH_SCAN = 31;

		public static bool CheckBluetoothConnectPermissions()
		{
			return Mvx.IoCProvider.Resolve<IPermissions>().GetPermissions(PermissionsRequest.BLUETOOTH_BASIC);
		}

		/// <summary>
		/// Below API level 31 scanning is covered by the Bluetooth permission.
		/// </summary>
		public static bool CheckBluetoothScanPermissions()
		{
			IPermissions permissions = Mvx.IoCProvider.Resolve<IPermissions>();
			if (!permissions.CheckVersionHigher(API_BLUETOOTH_SCAN))
			{
				return permissions.GetPermissions(PermissionsRequest.BLUETOOTH_BASIC);
			}
			return permissions.GetPermissions(PermissionsRequest.BLUETOOTH_SCAN);
		}
	}
}
