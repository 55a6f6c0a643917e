// Stand-in for Android.Media.MediaScannerConnection of Mono.Android (not served here). On a device
// it adds written files to the media index; the host has no index, its files are seen as they are.
using System.IO;
using Android.Content;

namespace Android.Media
{
    public class MediaScannerConnection : Java.Lang.Object
    {
        public interface IOnScanCompletedListener
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }

        /// <summary>
        /// Reports each path to the callback with its uri, or a null uri when the file is missing.
        /// </summary>
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            if (callback == null)
            {
                return;
            }
            foreach (string path in paths)
            {
                callback.OnScanCompleted(path, File.Exists(path) ? Android.Net.Uri.FromFile(new Java.IO.File(path)) : null);
            }
        }
    }
}
