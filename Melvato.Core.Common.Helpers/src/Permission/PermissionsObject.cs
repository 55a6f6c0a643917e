using Melvato.Core.Common.Services;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Melvato.Core.Common.Helpers.Permission
{
	/// <summary>
	/// The permissions granted so far, as the program last learned them from the platform's
	/// IPermissions (or from its answer to a request).
	/// </summary>
	public class PermissionsObject : MvxNotifyPropertyChanged
	{
		private static PermissionsObject instance;

		public static PermissionsObject Instance => instance ?? (instance = new PermissionsObject());

		private PermissionsObject()
		{
		}

		private bool _externalstorage;
		public bool ExternalStorage
		{
			get { return _externalstorage; }
			set { _externalstorage = value; RaisePropertyChanged(() => ExternalStorage); }
		}

		private bool _bluetoothdiscoverylocation;
		public bool BluetoothDiscoveryLocation
		{
			get { return _bluetoothdiscoverylocation; }
			set { _bluetoothdiscoverylocation = value; RaisePropertyChanged(() => BluetoothDiscoveryLocation); }
		}

		/// <summary>
		/// Asks the platform whether the permission (All: each one) is granted and notes it.
		/// </summary>
		public void CheckPermission(PermissionsRequest request)
		{
			IPermissions permissions = Mvx.IoCProvider.Resolve<IPermissions>();
			if (request == PermissionsRequest.All || request == PermissionsRequest.WRITE_EXTERNAL_STORAGE)
			{
				ExternalStorage = permissions.CheckPermissions(PermissionsRequest.WRITE_EXTERNAL_STORAGE);
			}
			if (request == PermissionsRequest.All || request == PermissionsRequest.BLUETOOTH_DISCOVERY)
			{
				BluetoothDiscoveryLocation = permissions.CheckPermissions(PermissionsRequest.BLUETOOTH_DISCOVERY);
			}
		}
	}
}
