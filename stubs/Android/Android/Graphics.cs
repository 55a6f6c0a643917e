// Stand-in for Android.Graphics and Android.Graphics.Drawables of Mono.Android (not served here):
// colours and drawables. The host draws nothing; colours, tints and drawables are kept as values.
namespace Android.Graphics
{
    /// <summary>A colour as packed ARGB.</summary>
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        private int Argb { get; }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color Pink => new Color(unchecked((int)0xFFFFC0CB));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public int ToArgb() => Argb;

        public override string ToString() => "#" + ((uint)Argb).ToString("X8");
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            SrcAtop = 9
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    /// <summary>Tints with one colour, combined with the drawable in the given mode.</summary>
    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        internal Color Color { get; }
        internal PorterDuff.Mode Mode { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public ColorFilter ColorFilter { get; private set; }

        /// <summary>
        /// Makes this drawable's state its own, so that changes (a colour filter) stay with it; a
        /// host drawable shares no state, so it is its own already.
        /// </summary>
        public virtual Drawable Mutate()
        {
            return this;
        }

        public virtual void SetColorFilter(ColorFilter colorFilter)
        {
            ColorFilter = colorFilter;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
