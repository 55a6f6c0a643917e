/*
 * Wraps the base share helpers so that every share, multi-share and text-view call passes this
 * app's fixed provider authority along with the caller's context, file names and type.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Net;
using Melvato.Core.Common.Helpers.File;
using Melvato.Platform.Droid.Common.Helpers.Share;

namespace TELMELIN.UI.Droid.Helpers.Share
{
  public class ShareHelper : Melvato.Platform.Droid.Common.Helpers.Share.BaseShareHelper
  {
    /// <summary>
    /// This authority string is the one handed to each base helper call below.
    /// </summary>
    private const string _authority                              = "at.melvato.hsrcommander.fileprovider";

    public static void ShareFile(Context context, string filename, string type)
    {
      BaseShareHelper.ShareFile(context, _authority, filename, type);
    }

    public static void ShareFiles(Context context, List<string> filenames, string type)
    {
      BaseShareHelper.ShareFiles(context, _authority, filenames, type);
    }

    public static void ViewTextFile(Context context, string filename, string type)
    {
      BaseShareHelper.ViewTextFile(context, _authority, filename, type);
    }
  }
}
