// Stand-in for AndroidX.Core (Xamarin.AndroidX.Core, not served here): the permission helpers, the
// colour and drawable lookups of resources, gravity constants and the file provider.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }

        /// <summary>The colour resource as packed ARGB.</summary>
        public static int GetColor(Context context, int id)
        {
            return context.Resources.GetColorValue(id);
        }
    }

    /// <summary>Hands out the app's files as content uris of its authority.</summary>
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>content://{authority}/root{absolute path}: the host shares its whole file system.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse("content://" + authority + "/root" + new System.Uri(file.AbsolutePath).AbsolutePath);
        }
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme)
        {
            return res.GetDrawable(id);
        }
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int Start = 0x800003;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>Receives the answer to RequestPermissions.</summary>
        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults);
        }

        /// <summary>
        /// Asks for the permissions and answers the activity with the state of each; on the host
        /// nobody is asked, the answer is what the context grants.
        /// </summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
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

namespace AndroidX.Core.Graphics.Drawable
{
    /// <summary>Drawable helpers of every API level (tints and the like).</summary>
    public static class DrawableCompat
    {
    }
}
