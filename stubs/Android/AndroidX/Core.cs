// Stand-in for AndroidX.Core (Xamarin.AndroidX.Core, not served here): the permission helpers.
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>
        /// Asks for the permissions and answers the activity with the state of each; on the host
        /// nobody is asked, the answer is what the context grants.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Permission[] results = new Permission[permissions.Length];
            for (int i = 0; i < permissions.Length; i++)
            {
                results[i] = activity.CheckSelfPermission(permissions[i]);
            }
            activity.OnRequestPermissionsResult(requestCode, permissions, results);
        }
    }
}
