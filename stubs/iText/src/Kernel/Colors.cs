// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;

namespace iText.Kernel.Colors
{
    /// <summary>
    /// A device colour. Every colour can give its RGB value, which is what the PDF is drawn with.
    /// </summary>
    public abstract class Color
    {
        /// <summary>The colour as red, green and blue bytes.</summary>
        internal abstract (byte R, byte G, byte B) ToRgb();

        /// <summary>
        /// Converts RGB to CMYK: K is one minus the brightest component, and C, M, Y are what is
        /// left of each component once K is taken out (all zero for pure black).
        /// </summary>
        public static DeviceCmyk ConvertRgbToCmyk(DeviceRgb rgbColor)
        {
            float r = rgbColor.Red / 255f, g = rgbColor.Green / 255f, b = rgbColor.Blue / 255f;
            float k = 1 - Math.Max(Math.Max(r, g), b);
            if (k >= 1f)
            {
                return new DeviceCmyk(0f, 0f, 0f, 1f);
            }
            return new DeviceCmyk((1 - r - k) / (1 - k), (1 - g - k) / (1 - k), (1 - b - k) / (1 - k), k);
        }
    }

    /// <summary>
    /// RGB colour; the components are 0..255, values outside are clipped.
    /// </summary>
    public class DeviceRgb : Color
    {
        internal readonly byte Red, Green, Blue;

        public DeviceRgb(int r, int g, int b)
        {
            Red = (byte)Math.Clamp(r, 0, 255);
            Green = (byte)Math.Clamp(g, 0, 255);
            Blue = (byte)Math.Clamp(b, 0, 255);
        }

        internal override (byte R, byte G, byte B) ToRgb()
        {
            return (Red, Green, Blue);
        }
    }

    /// <summary>
    /// CMYK colour; the components are 0..1.
    /// </summary>
    public class DeviceCmyk : Color
    {
        internal readonly float Cyan, Magenta, Yellow, Black;

        public DeviceCmyk(float c, float m, float y, float k)
        {
            Cyan = Math.Clamp(c, 0f, 1f);
            Magenta = Math.Clamp(m, 0f, 1f);
            Yellow = Math.Clamp(y, 0f, 1f);
            Black = Math.Clamp(k, 0f, 1f);
        }

        internal override (byte R, byte G, byte B) ToRgb()
        {
            return (Component(Cyan), Component(Magenta), Component(Yellow));
        }

        private byte Component(float value)
        {
            return (byte)Math.Round(255f * (1f - value) * (1f - Black));
        }
    }

    public static class ColorConstants
    {
        public static readonly Color BLACK = new DeviceRgb(0, 0, 0);
        public static readonly Color BLUE = new DeviceRgb(0, 0, 255);
        public static readonly Color GRAY = new DeviceRgb(128, 128, 128);
    }
}
