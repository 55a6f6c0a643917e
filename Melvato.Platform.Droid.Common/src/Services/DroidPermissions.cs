/*
 * Maps each PermissionsRequest value to Android runtime permissions, picking different permission
 * names by API level. It either checks them against the application context or asks the current
 * top activity to request them. GetPermissions calls CheckPermissions first and only requests when
 * that check fails. Because the request is shown asynchronously, it returns false, and the caller
 * must check again once the activity's permission result arrives. The readonly arrays at the end
 * are the permission groups passed to that request.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.Lang;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;

namespace Melvato.Platform.Droid.Common.Services
{
    public class DroidPermissions : IPermissions
    {
        /// <summary>
        /// Current top activity
        /// </summary>
        protected Android.App.Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        /// <summary>
        /// Checks the permissions according to the request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool CheckPermissions(PermissionsRequest request)
        {
            // Fallback for request values not listed in the switch, so an unknown request checks
            // the plain Bluetooth permission.
            string permission = Android.Manifest.Permission.Bluetooth;
            switch (request)
            {
                case PermissionsRequest.WRITE_EXTERNAL_STORAGE:
                {
                    // Tiramisu is API 33. From there the check uses ReadMediaImages, while older
                    // versions check WriteExternalStorage. Only this one permission is checked,
                    // although GetPermissions requests a two-entry group for the same value.
                    if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                    {
                        permission = Android.Manifest.Permission.ReadMediaImages;
                    }
                    else
                    {
                        permission = Android.Manifest.Permission.WriteExternalStorage;
                    }
                } break;
                case PermissionsRequest.ACCESS_FINE_LOCATION:
                {
                    permission = Android.Manifest.Permission.AccessFineLocation;
                } break;
                case PermissionsRequest.BLUETOOTH_ADMIN:
                {
                    permission = Android.Manifest.Permission.BluetoothAdmin;
                } break;
                case PermissionsRequest.BLUETOOTH_BASIC:
                {
                    // From API 31 (S), basic Bluetooth access is checked as BluetoothConnect;
                    // below it, as the legacy Bluetooth permission.
                    if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.S)
                    {
                        permission = Android.Manifest.Permission.BluetoothConnect;
                    }
                    else
                    {
                        permission = Android.Manifest.Permission.Bluetooth;
                    }
                } break;
                case PermissionsRequest.BLUETOOTH_SCAN:
                {
                    permission = Android.Manifest.Permission.BluetoothScan;
                } break;
                case PermissionsRequest.BLUETOOTH_DISCOVERY:
                {
                    // Below API 29 (Q), discovery is checked as coarse location; from Q on, as
                    // fine location.
                    if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Q)
                    {
                        permission = Android.Manifest.Permission.AccessCoarseLocation;
                    }
                    else
                    {
                        permission = Android.Manifest.Permission.AccessFineLocation;
                    }
                } break;
            }

            // Checked against the application context, so no activity is needed here, unlike the
            // request path in GetPermissions.
            if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, permission) == Permission.Granted)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks for permissions, if not pop up for request
        /// </summary>
        /// <param name="request"></param>
        /// <returns>True if permission already was granted</returns>
        public bool GetPermissions(PermissionsRequest request)
        {
            if (CheckPermissions(request))
            {
                return true;
            }

            // requestCode identifies the permission group in the activity's result
            // callback; changing a value breaks the matching there. The defaults cover request
            // values not listed in the switch.
            int requestCode = 0;
            // These defaults mirror the BLUETOOTH_BASIC case: on API 31 or higher, code 3 with
            // BluetoothConnect; otherwise, code 7 with Bluetooth.
            string[] types = PermissionsBluetooth;
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                requestCode = 3; types = PermissionsBluetoothConnect;
            }
            else
            {
                requestCode = 7;
                types = PermissionsBluetooth;
            }

            switch (request)
            {
                case PermissionsRequest.WRITE_EXTERNAL_STORAGE:
                {
                    requestCode = 1;
                    if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
                    {
                        types = PermissionsExternalStorageDep;
                    }
                    else
                    {
                        types = PermissionsExternalStorage;
                    }
                } break;
                case PermissionsRequest.ACCESS_FINE_LOCATION:
                {
                    requestCode = 2;
                    types = PermissionsLocation;
                } break;
                // BLUETOOTH_ADMIN requests both Bluetooth and BluetoothAdmin, while
                // CheckPermissions checks only BluetoothAdmin.
                case PermissionsRequest.BLUETOOTH_ADMIN:
                {
                    requestCode = 4;
                    types = PermissionsBluetoothDiscovery;
                } break;
                case PermissionsRequest.BLUETOOTH_BASIC:
                {
                    if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.S)
                    {
                        requestCode = 3; types = PermissionsBluetoothConnect;
                    }
                    else
                    {
                        requestCode = 7;
                        types = PermissionsBluetooth;
                    }
                } break;
                case PermissionsRequest.BLUETOOTH_SCAN:
                {
                    requestCode = 6;
                    types = PermissionsBluetoothScan;
                } break;
                // On API 29 or higher, discovery reuses code 2 and the location group of
                // ACCESS_FINE_LOCATION, so both requests look the same in the result callback.
                case PermissionsRequest.BLUETOOTH_DISCOVERY:
                {
                    if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Q)
                    {
                        requestCode = 5; types = PermissionsBluetoothDiscoveryLocation;
                    }
                    else
                    {
                        requestCode = 2; types = PermissionsLocation;
                    }
                } break;
            }

            // The dialog is asynchronous, so returning false means only that a request was
            // started, not that it was denied.
            ActivityCompat.RequestPermissions(CurrentActivity, types, requestCode);
            return false;
        }

        /// <summary>
        /// Checks if os is newer than given version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool CheckVersionHigher(int version)
        {
            // The comparison is inclusive on the raw API level: version 31 on an API 31 device
            // gives true.
            if ((int)Android.OS.Build.VERSION.SdkInt >= version)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Storage group used below API 33, where read and write external storage are still
        /// separate runtime permissions.
        /// </summary>
        private readonly string[] PermissionsExternalStorageDep = new string[]
        {
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage
        };

        private readonly string[] PermissionsExternalStorage = new string[]
        {
            Android.Manifest.Permission.ReadMediaImages,
            Android.Manifest.Permission.WriteExternalStorage
        };

        private readonly string[] PermissionsLocation = new string[]
        {
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation
        };

        private readonly string[] PermissionsBluetoothDiscovery = new string[]
        {
            Android.Manifest.Permission.Bluetooth,
            Android.Manifest.Permission.BluetoothAdmin
        };

        /// <summary>
        /// Used for discovery below API 29, matching the coarse location check in CheckPermissions.
        /// </summary>
        private readonly string[] PermissionsBluetoothDiscoveryLocation = new string[]
        {
            Android.Manifest.Permission.AccessCoarseLocation
        };

        private readonly string[] PermissionsBluetooth = new string[]
        {
            Android.Manifest.Permission.Bluetooth
        };

        private readonly string[] PermissionsBluetoothConnect = new string[]
        {
            Android.Manifest.Permission.BluetoothConnect
        };

        private readonly string[] PermissionsBluetoothScan = new string[]
        {
            Android.Manifest.Permission.BluetoothScan
        };
    }
}
