/*
 * Bridges the core external-process service to Android. Image viewing resolves the top activity
 * through MvvmCross, wraps the file path in a FileProvider content URI and launches a view intent.
 * Clipboard copy writes to the system clipboard service.
 */
using Android.Content;
using Melvato.Core.Common.Services;
using System.Diagnostics;
using System.IO;

using AndroidX.Core.Content;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace TELMELIN.UI.Droid.Services
{
    /// <summary>
    /// Android implementation where only OpenImage and CopyToClipboard do anything; the other calls
    /// are no-ops or return false.
    /// </summary>
    public class DroidExternalProcess : IExternalProcess
    {
        public void StartProcess(string filename)
        {

        }

        public void StartProgrammer(string filename, string param)
        {

        }

        public bool StartUpdate(string filename, string param, bool admin)
        {
            return false;
        }

        public void Shutdown()
        {

        }

        public void OpenDirectory(string path)
        {

        }

        public void OpenImage(string filename)
        {
            // Without a current top activity there is nothing to start the intent from, so the
            // call returns silently.
            var context = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (context != null)
            {
                var intent = new Intent();
                intent.SetAction(Intent.ActionView);
                // The authority must match a FileProvider registered for this package, and the
                // file must lie in one of its configured paths, or GetUriForFile throws.
                var uri = FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", new Java.IO.File(filename));
                // The MIME type is fixed, whatever the file's real extension.
                intent.SetDataAndType(uri, "image/jpg");
                // Without this grant, the receiving viewer app could not read the content URI.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                context.StartActivity(intent);
            }
        }

        public void CopyToClipboard(string text)
        {
            ClipboardManager clipboard = (ClipboardManager)Android.App.Application.Context.GetSystemService(Context.ClipboardService);
            // Assigning PrimaryClip replaces whatever was on the clipboard; "text" is only the
            // clip's label.
            clipboard.PrimaryClip = ClipData.NewPlainText("text", text);
        }
    }
}
