/*
 * Maps paths between the configured document directory and the platform's external storage
 * directory, and creates folders along the way. InternalPathToExternalPath swaps the prefix, then
 * uses ExternalPathExists, which makes sure the external root and then the target folder exist, to
 * choose between the mapped path and an empty string. ExternalPathToInternalPath swaps the other
 * way only when external storage is available.
 */
using System;
using System.IO;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Melvato.Core.Common.Helpers.File;
using MvvmCross;
using Commander.Core.Base.Services;

namespace TELMELIN.UI.Droid.Helpers.ExternalStorage
{
  public class ExternalStorageHelper
  {
    /// <summary>
    /// Returns true when the path already exists as a file or folder, or when its folder was just
    /// created. Any exception is swallowed and gives false.
    /// </summary>
    public static bool ExternalPathExists(string path)
    {
      try
      {
        if (FileHelper.FileExists(path))
        {
          return true;
        }
        if (FileHelper.FolderExists(path))
        {
          return true;
        }
        string docPath                                           = Mvx.IoCProvider.Resolve<IUIEnvironment>().ExternalStorageDirectory().ToString();
        if (!FileHelper.FolderExists(docPath))
        {
          Directory.CreateDirectory(docPath);
        }
        docPath                                                  = Mvx.IoCProvider.Resolve<IUIEnvironment>().ExternalStorageDirectory();
        if (!FileHelper.FolderExists(docPath))
        {
          Directory.CreateDirectory(docPath);
        }
        if (!FileHelper.FolderExists(path))
        {
          Directory.CreateDirectory(path);
          return true;
        }
      }
      catch
      {
      }
      return false;
    }

    public static string InternalPathToExternalPath(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        // The prefix is matched case-insensitively before being replaced with the external storage
        // directory.
        if (path.StartsWith(Commander.Core.Base.Model.Config.ConfigObject.Instance.DocumentDirectory, StringComparison.OrdinalIgnoreCase))
        {
          path = path.Replace(Commander.Core.Base.Model.Config.ConfigObject.Instance.DocumentDirectory, Mvx.IoCProvider.Resolve<IUIEnvironment>().ExternalStorageDirectory());
          if (!ExternalPathExists(path))
          {
            // An empty result tells the caller that the mapped external location could not be made
            // available.
            path                                                 = "";
          }
        }
      }
      return path;
    }

    public static string ExternalPathToInternalPath(string path)
    {
      if (!string.IsNullOrEmpty(path) && Mvx.IoCProvider.Resolve<IUIEnvironment>().IsExternalStorageAvailable())
      {
        if (path.StartsWith(Mvx.IoCProvider.Resolve<IUIEnvironment>().ExternalStorageDirectory(), StringComparison.OrdinalIgnoreCase))
        {
          path                                                   = path.Replace(Mvx.IoCProvider.Resolve<IUIEnvironment>().ExternalStorageDirectory(), Commander.Core.Base.Model.Config.ConfigObject.Instance.DocumentDirectory);
          // The mapped internal path is treated as a folder and created when it is missing.
          if (!FileHelper.FolderExists(path))
          {
            Directory.CreateDirectory(path);
          }
        }
      }
      return path;
    }
  }
}
