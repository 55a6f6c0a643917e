// Stand-in for MvvmCross (not served here): the PictureChooser plugin's service.
using System;
using System.IO;

namespace MvvmCross.Plugin.PictureChooser
{
    /// <summary>
    /// Takes a picture with the camera or picks one from the library; the picture comes as a
    /// stream (with its file name from the library), or assumeCancelled is called.
    /// </summary>
    public interface IMvxPictureChooserTask
    {
        void TakePicture(int maxPixelDimension, int percentQuality, Action<Stream> pictureAvailable, Action assumeCancelled);

        void ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality, Action<Stream, string> pictureAvailable, Action assumeCancelled);
    }
}
