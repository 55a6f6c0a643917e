/*
 * Builds Android intents that send one file, send several, or open a file for viewing. Each one
 * turns file paths into content uris through FileProvider, then starts the activity with read
 * permission granted on those uris.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using AndroidX.Core.Content;

namespace Melvato.Platform.Droid.Common.Helpers.Share
{
    /// <summary>
    /// Hands files to other apps. A file goes as a content uri of the app's FileProvider (its
    /// authority), which the receiving app may read.
    /// </summary>
    public class BaseShareHelper
    {
        public static void ShareFile(Context context, string authority, string filename, string type)
        {
            Intent intent = new Intent(Intent.ActionSend);
            intent.SetType(type);
            intent.PutExtra(Intent.ExtraStream, FileUri(context, authority, filename));
            Start(context, intent);
        }

        public static void ShareFiles(Context context, string authority, List<string> filenames, string type)
        {
            Intent intent = new Intent(Intent.ActionSendMultiple);
            intent.SetType(type);
            // Each path becomes its own content uri; the list is cast to IParcelable because the
            // multiple-send extra takes a parcelable array list.
            intent.PutParcelableArrayListExtra(Intent.ExtraStream, filenames.Select(filename => (IParcelable)FileUri(context, authority, filename)).ToList());
            Start(context, intent);
        }

        public static void ViewTextFile(Context context, string authority, string filename, string type)
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(FileUri(context, authority, filename), type);
            Start(context, intent);
        }

        private static Android.Net.Uri FileUri(Context context, string authority, string filename)
        {
            // GetUriForFile throws when the path lies outside the folders the provider with this
            // authority is configured to serve.
            return FileProvider.GetUriForFile(context, authority, new Java.IO.File(filename));
        }

        private static void Start(Context context, Intent intent)
        {
            // Without this flag the receiving app could not open the content uri, because the file
            // stays private to this app.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            context.StartActivity(intent);
        }
    }
}
