// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

namespace iText.Kernel.Geom
{
    /// <summary>
    /// A rectangle in PDF user space (points, origin at the bottom left of the page).
    /// </summary>
    public class Rectangle
    {
        private readonly float _x, _y, _width, _height;

        public Rectangle(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public float GetX() { return _x; }

        public float GetY() { return _y; }

        public float GetWidth() { return _width; }

        public float GetHeight() { return _height; }
    }

    /// <summary>
    /// Page sizes in points (1/72 inch).
    /// </summary>
    public class PageSize : Rectangle
    {
        public static readonly PageSize A4 = new PageSize(595, 842);
        public static readonly PageSize LETTER = new PageSize(612, 792);

        public PageSize(float width, float height) : base(0, 0, width, height)
        {
        }
    }
}
