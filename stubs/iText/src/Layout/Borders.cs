// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using iText.Kernel.Colors;

namespace iText.Layout.Borders
{
    /// <summary>
    /// A border line. NO_BORDER is null, as in iText: setting it removes the border.
    /// </summary>
    public abstract class Border
    {
        public static readonly Border NO_BORDER = null;

        private readonly Color _color;
        private readonly float _width;

        protected Border(Color color, float width)
        {
            _color = color;
            _width = width;
        }

        public Color GetColor() { return _color; }

        public float GetWidth() { return _width; }
    }

    /// <summary>A solid line; black unless a colour is given.</summary>
    public class SolidBorder : Border
    {
        public SolidBorder(float width) : base(ColorConstants.BLACK, width)
        {
        }

        public SolidBorder(Color color, float width) : base(color, width)
        {
        }
    }
}
