namespace Melvato.Core.Common.Helpers.Permission
{
	/// <summary>
	/// Permissions the program asks the platform for; All stands for every one of them.
	/// </summary>
	public enum PermissionsRequest
	{
		All,
		WRITE_EXTERNAL_STORAGE,
		ACCESS_FINE_LOCATION,
		BLUETOOTH_ADMIN,
		BLUETOOTH_BASIC,
		BLUETOOTH_SCAN,
		BLUETOOTH_DISCOVERY
	}
}
