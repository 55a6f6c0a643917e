// Stand-in for Android.OS of Mono.Android (not served here): the platform version the host
// reports, the storage folders, Bundle, ParcelUuid, parcelables and window tokens.
using System;
using System.IO;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
        UpsideDownCake = 34
    }

    public static class Build
    {
        /// <summary>
        /// The host reports itself as Android 14 (API level 34), the level the app targets.
        /// </summary>
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.UpsideDownCake; }
            }

            public static string Release
            {
                get { return "14"; }
            }
        }
    }

    /// <summary>
    /// The standard folders on external storage.
    /// </summary>
    public static class Environment
    {
        public static readonly string DirectoryDocuments = "Documents";
        public static readonly string DirectoryDownloads = "Download";
        public static readonly string DirectoryPictures = "Pictures";

        /// <summary>The public folder of that type on the primary external storage.</summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(Path.Combine(Android.Content.HostContext.ExternalStorageRoot, type));
        }

        /// <summary>True for a path on a volume other than the primary external storage.</summary>
        public static bool InvokeIsExternalStorageRemovable(Java.IO.File path)
        {
            string root = Path.GetFullPath(Android.Content.HostContext.ExternalStorageRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return !(path.AbsolutePath + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Saved state handed to OnCreate; the host starts activities fresh and passes null.
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
    }

    /// <summary>An object that can go into an intent.</summary>
    public interface IParcelable
    {
    }

    /// <summary>A token that the system hands out, e.g. the token of a window.</summary>
    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public sealed class ParcelUuid : Java.Lang.Object
    {
        private readonly Java.Util.UUID _uuid;

        public ParcelUuid(Java.Util.UUID uuid)
        {
            _uuid = uuid;
        }

        public override string ToString()
        {
            return _uuid.ToString();
        }
    }
}
