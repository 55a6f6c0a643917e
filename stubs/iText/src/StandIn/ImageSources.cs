// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.IO;
using System.Text;
using iText.IO.Image;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.PixelFormats;
using SharpImage = SixLabors.ImageSharp.Image;

namespace iText.StandIn
{
    /// <summary>
    /// A raster image for MigraDoc: an RGB JPEG goes into the PDF unchanged, a PNG keeps its
    /// transparency, anything else is stored as JPEG.
    /// </summary>
    internal sealed class RasterImageSource : ImageSource.IImageSource
    {
        private readonly ImageData _data;
        private readonly bool _png;

        internal RasterImageSource(ImageData data)
        {
            _data = data;
            SharpImage.Identify(data.Data, out var format);
            _png = format is PngFormat;
            // The name keys PdfSharpCore's image table, so each image gets its own.
            Name = "*itext-image-" + Guid.NewGuid().ToString("N");
        }

        public int Width { get { return _data.Width; } }

        public int Height { get { return _data.Height; } }

        public string Name { get; }

        public bool Transparent { get { return _png; } }

        public void SaveAsJpeg(MemoryStream ms)
        {
            if (_data.IsJpeg)
            {
                ms.Write(_data.Data, 0, _data.Data.Length);
                return;
            }
            using (var image = SharpImage.Load<Rgb24>(_data.Data))
            {
                image.SaveAsJpeg(ms, new JpegEncoder { Quality = 90 });
            }
        }

        public void SaveAsPdfBitmap(MemoryStream ms)
        {
            using (var image = SharpImage.Load<Rgba32>(_data.Data))
            {
                image.Save(ms, new BmpEncoder { BitsPerPixel = BmpBitsPerPixel.Pixel32 });
            }
        }
    }

    /// <summary>
    /// Stands where a vector image (a copied PDF page) goes: a one-pixel white JPEG carrying its
    /// id in a comment, which MigraDoc lays out at the image's size. After rendering, the page is
    /// searched for it and the vector page is drawn over it.
    /// </summary>
    internal sealed class PlaceholderImageSource : ImageSource.IImageSource
    {
        internal const string Marker = "iTextStandInForm:";

        private static byte[] _whitePixel;
        private readonly byte[] _jpeg;

        internal PlaceholderImageSource(int id)
        {
            Name = "*itext-form-" + id;
            _jpeg = WithComment(WhitePixel(), Marker + id + ";");
        }

        public int Width { get { return 1; } }

        public int Height { get { return 1; } }

        public string Name { get; }

        public bool Transparent { get { return false; } }

        public void SaveAsJpeg(MemoryStream ms)
        {
            ms.Write(_jpeg, 0, _jpeg.Length);
        }

        public void SaveAsPdfBitmap(MemoryStream ms)
        {
            throw new InvalidOperationException("A placeholder is stored as JPEG.");
        }

        /// <summary>The id in the marker of a placeholder's image bytes, or -1.</summary>
        internal static int FindId(byte[] bytes)
        {
            byte[] marker = Encoding.ASCII.GetBytes(Marker);
            for (int i = 0; i + marker.Length < bytes.Length; i++)
            {
                int k = 0;
                while (k < marker.Length && bytes[i + k] == marker[k])
                {
                    k++;
                }
                if (k < marker.Length)
                {
                    continue;
                }
                int id = 0, j = i + marker.Length;
                bool digits = false;
                while (j < bytes.Length && bytes[j] >= (byte)'0' && bytes[j] <= (byte)'9')
                {
                    id = id * 10 + (bytes[j] - (byte)'0');
                    digits = true;
                    j++;
                }
                return digits && j < bytes.Length && bytes[j] == (byte)';' ? id : -1;
            }
            return -1;
        }

        private static byte[] WhitePixel()
        {
            if (_whitePixel == null)
            {
                using (var image = new Image<Rgb24>(1, 1, new Rgb24(255, 255, 255)))
                using (var ms = new MemoryStream())
                {
                    image.SaveAsJpeg(ms);
                    _whitePixel = ms.ToArray();
                }
            }
            return _whitePixel;
        }

        /// <summary>Puts a JPEG comment segment (FF FE) right after the start-of-image marker.</summary>
        private static byte[] WithComment(byte[] jpeg, string comment)
        {
            byte[] text = Encoding.ASCII.GetBytes(comment);
            int length = text.Length + 2;
            var ms = new MemoryStream();
            ms.Write(jpeg, 0, 2);
            ms.WriteByte(0xFF);
            ms.WriteByte(0xFE);
            ms.WriteByte((byte)(length >> 8));
            ms.WriteByte((byte)(length & 0xFF));
            ms.Write(text, 0, text.Length);
            ms.Write(jpeg, 2, jpeg.Length - 2);
            return ms.ToArray();
        }
    }
}
