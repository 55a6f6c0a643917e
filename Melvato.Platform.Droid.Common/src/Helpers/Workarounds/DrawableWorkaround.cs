using Android.Graphics;
using Android.Graphics.Drawables;

namespace Melvato.Platform.Droid.Common.Helpers.Workarounds
{
    /// <summary>
    /// Tints a drawable in one way for every API level (the colour-and-mode overload of
    /// SetColorFilter is deprecated from API 29 on).
    /// </summary>
    public static class DrawableWorkaround
    {
        public static void SetColorFilter(Drawable drawable, Color color)
        {
            drawable.SetColorFilter(new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop));
        }
    }
}
