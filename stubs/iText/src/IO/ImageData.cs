// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.IO;
using SixLabors.ImageSharp.Formats.Jpeg;
using SharpImage = SixLabors.ImageSharp.Image;

namespace iText.IO.Image
{
    /// <summary>
    /// A raster image (JPEG, PNG, BMP, GIF...) with its size in pixels; the layout takes one pixel
    /// as one point, as iText does.
    /// </summary>
    public class ImageData
    {
        internal byte[] Data { get; }
        internal int Width { get; }
        internal int Height { get; }
        internal bool IsJpeg { get; }

        internal ImageData(byte[] data, int width, int height, bool isJpeg)
        {
            Data = data;
            Width = width;
            Height = height;
            IsJpeg = isJpeg;
        }
    }

    public static class ImageDataFactory
    {
        /// <summary>Reads an image of any known raster format; throws if the bytes are no image.</summary>
        public static ImageData Create(byte[] bytes)
        {
            var info = SharpImage.Identify(bytes, out var format);
            if (info == null || format == null)
            {
                throw new IOException("The image format could not be recognized.");
            }
            return new ImageData(bytes, info.Width, info.Height, format is JpegFormat);
        }

        /// <summary>Reads a JPEG image from a file URI; throws if it is not a JPEG.</summary>
        public static ImageData CreateJpeg(Uri url)
        {
            byte[] bytes = File.ReadAllBytes(url.IsAbsoluteUri ? url.LocalPath : url.OriginalString);
            var info = SharpImage.Identify(bytes, out var format);
            if (info == null || !(format is JpegFormat))
            {
                throw new IOException(string.Format("{0} is not a JPEG image.", url));
            }
            return new ImageData(bytes, info.Width, info.Height, true);
        }
    }
}
