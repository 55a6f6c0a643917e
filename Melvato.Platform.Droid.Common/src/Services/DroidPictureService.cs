using Android.Media;
using AndroidX.Core.App;
using Java.IO;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Melvato.Platform.Droid.Common.Services
{
    public class DroidPictureService : IPictureService
    {
        private Action<bool, Stream, string> _callback;

        /// <summary>
        /// Takes a picture with the camera
        /// </summary>
        /// <param name="maxPixelDimension"></param>
        /// <param name="percentQuality"></param>
        /// <param name="callback"></param>
        public void PictureTake(int maxPixelDimension, int percentQuality, Action<bool, Stream, string> callback)
        {
            // Only the latest callback is kept; starting a new take or choose before the previous
            // one finishes redirects its result to the new callback.
            _callback = callback;
            Mvx.IoCProvider.Resolve<MvvmCross.Plugin.PictureChooser.IMvxPictureChooserTask>().TakePicture(maxPixelDimension, percentQuality, OnPictureAvailable, OnPictureError);
        }

        /// <summary>
        /// Chooses a file from local drive
        /// </summary>
        /// <param name="maxPixelDimension"></param>
        /// <param name="percentQuality"></param>
        /// <param name="callback"></param>
        public void PictureChoose(string directory, int maxPixelDimension, int percentQuality, Action<bool, Stream, string> callback)
        {
            _callback = callback;
            // The directory argument is not passed on; the picker opens its own library view.
            Mvx.IoCProvider.Resolve<MvvmCross.Plugin.PictureChooser.IMvxPictureChooserTask>().ChoosePictureFromLibrary(maxPixelDimension, percentQuality, OnPictureFilenameAvailable, OnPictureError);
        }

        /// <summary>
        /// Called after picture is taken
        /// </summary>
        /// <param name="stream"></param>
        private void OnPictureAvailable(Stream stream)
        {
            // A camera picture has no name, so a random 32-hex-digit name with the jpg extension
            // is made for it.
            string filename = System.IO.Path.ChangeExtension(Guid.NewGuid().ToString("N"), ".jpg");
            if (_callback != null)
            {
                _callback(true, stream, filename);
            }
        }

        /// <summary>
        /// Called after picture is successfully picked
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="filename"></param>
        private void OnPictureFilenameAvailable(Stream stream, string filename)
        {
            if (_callback != null)
            {
                _callback(true, stream, filename);
            }
        }

        /// <summary>
        /// Called on picture error
        /// </summary>
        private void OnPictureError()
        {
            if (_callback != null)
            {
                // On error the callback gets false with a null stream and name, so callers must
                // check the flag first.
                _callback(false, null, null);
            }
        }
    }
}
