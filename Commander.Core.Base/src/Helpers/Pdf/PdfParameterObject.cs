/*
 * Holds the settings used when building PDFs: font objects and names, font sizes, cell paddings,
 * table margins, plot sizing, image mode and a temp directory. The temp directory is read once
 * from the configuration singleton at construction. Several values are get-only with fixed
 * initializers, while the settable ones can be taken from another instance with CopyFrom. The
 * FontColor setter records in FontColorModified whether the color was ever changed.
 */
using Commander.Core.Base.Helpers.Pdf.Constants;
using Commander.Core.Base.Model.Config;
using iText.Kernel.Colors;
using iText.Kernel.Font;

namespace Commander.Core.Base.Helpers.Pdf
{
    /// <summary>
    /// this class is used to define parameters of font, table paddings
    /// and temp image copy directory
    /// </summary>
    public class PdfParameterObject
    {
        private readonly string _tempdirectory;
        public PdfFont FontTitle { get; set; }
        public PdfFont Font { get; set; }
        public string FontName { get; set; } = "Helvetica";
        public string FontNameBold { get; set; } = "Helvetica-Bold";
        public float FontSizeTitle { get; } = 16f;
        public float FontSizeCellTitle { get; set; } = 12f;
        public float FontSizeCell { get; set; } = 10f;
        public float FontSizeHeader { get; } = 8f;
        /// <summary>
        /// Get-only with no initializer and no constructor assignment, so it always stays 0.
        /// </summary>
        public float PaddingCell { get; }
        public float PaddingCellTop { get; set; }
        public bool FontColorModified { get; set; }
        private Color _fontcolor = ColorConstants.BLACK;
        public Color FontColor
        {
            get
            {
                return _fontcolor;
            }
            set
            {
                // FontColorModified is set only when the new color differs from the current one.
                // This setter never sets it back to false. Example: assigning BLACK to a fresh
                // instance leaves the flag false.
                if (_fontcolor != value)
                {
                    _fontcolor = value;
                    FontColorModified = true;
                }
            }
        }
        public PdfImageMode ImageMode { get; } = PdfImageMode.Pdf;
        public float TableMarginTop { get; } = 6f;
        public float TableMarginBottom { get; } = 6f;
        public double PlotWidthMult { get; } = 1.0;
        public int PlotFontSize { get; } = 14;
        public float PdfScaleFactor { get; } = 1.0f;
        public string TempDirectory { get { return _tempdirectory; } }
        /// <summary>
        /// constructor
        /// </summary>
        public PdfParameterObject()
        {
            // The readonly field keeps the directory read here, so later changes to the
            // configuration do not reach this instance.
            _tempdirectory = ConfigObject.Instance.TempDirectory;
        }
        /// <summary>
        /// Copies only the settable members; the get-only values and TempDirectory keep this
        /// instance's own values. The font objects are copied as references and so are shared with
        /// the reference instance. FontColor is assigned after FontColorModified, so a differing
        /// color sets the flag to true even if the reference's flag was false.
        /// </summary>
        public void CopyFrom(PdfParameterObject reference)
        {
            FontName = reference.FontName;
            FontNameBold = reference.FontNameBold;
            FontTitle = reference.FontTitle;
            Font = reference.Font;
            // FontSizeTitle cannot be modified
            FontSizeCellTitle = reference.FontSizeCellTitle;
            FontSizeCell = reference.FontSizeCell;
            PaddingCellTop = reference.PaddingCellTop;
            FontColorModified = reference.FontColorModified;
            FontColor = reference.FontColor;
        }
    }
}
