// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace iText.Kernel.Pdf.Canvas
{
    /// <summary>
    /// Drawing surface on a page content stream. Drawing starts when something is first drawn
    /// and ends when the page's END_PAGE handlers are done.
    /// </summary>
    public class PdfCanvas : IDisposable
    {
        private readonly iText.Kernel.Pdf.PdfStream _stream;
        private XGraphics _graphics;

        public PdfCanvas(iText.Kernel.Pdf.PdfStream contentStream, PdfResources resources, iText.Kernel.Pdf.PdfDocument pdfDoc)
        {
            _stream = contentStream ?? throw new ArgumentNullException(nameof(contentStream));
        }

        internal iText.Kernel.Pdf.PdfPage Page { get { return _stream.Page; } }

        /// <summary>The graphics of the page, with y running down from the top edge.</summary>
        internal XGraphics Graphics
        {
            get
            {
                if (_graphics == null)
                {
                    _graphics = XGraphics.FromPdfPage(_stream.Page.SharpPage, _stream.Before ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append);
                    _graphics.MUH = PdfFontEncoding.Unicode;
                    _stream.Page.AddCanvas(this);
                }
                return _graphics;
            }
        }

        public void Dispose()
        {
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
        }
    }
}
