// Stand-in for the Android parts of MvvmCross' plugins (not served here): what loading them
// registers.
using System;
using System.IO;

namespace MvvmCross.Plugin.PictureChooser.Platforms.Android
{
    /// <summary>Registers the picture chooser of the platform.</summary>
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxPictureChooserTask>(new MvxPictureChooserTask());
        }
    }

    /// <summary>
    /// The host has neither a camera nor a picture library to pick from: both calls end as the
    /// user's cancel.
    /// </summary>
    public class MvxPictureChooserTask : IMvxPictureChooserTask
    {
        public void TakePicture(int maxPixelDimension, int percentQuality, Action<Stream> pictureAvailable, Action assumeCancelled)
        {
            assumeCancelled();
        }

        public void ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality, Action<Stream, string> pictureAvailable, Action assumeCancelled)
        {
            assumeCancelled();
        }
    }
}

namespace MvvmCross.Plugin.Visibility
{
    public enum MvxVisibility
    {
        Visible,
        Collapsed,
        Hidden
    }

    /// <summary>Turns a visibility into the platform's view state.</summary>
    public interface IMvxNativeVisibility
    {
        object ToNative(MvxVisibility visibility);
    }
}

namespace MvvmCross.Plugin.Visibility.Platforms.Android
{
    /// <summary>Registers the Android view states for the visibility converters.</summary>
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxNativeVisibility>(new MvxAndroidVisibility());
        }
    }

    /// <summary>Visible, Hidden and Collapsed as Android's view states.</summary>
    public class MvxAndroidVisibility : IMvxNativeVisibility
    {
        public object ToNative(MvxVisibility visibility)
        {
            switch (visibility)
            {
                case MvxVisibility.Visible:
                    return global::Android.Views.ViewStates.Visible;
                case MvxVisibility.Hidden:
                    return global::Android.Views.ViewStates.Invisible;
                default:
                    return global::Android.Views.ViewStates.Gone;
            }
        }
    }
}
