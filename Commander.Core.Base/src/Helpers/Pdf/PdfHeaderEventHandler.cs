// PdfHandlers.cs

using iText.Kernel.Colors;
using iText.Kernel.Events;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Action;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Base.Helpers.Pdf
{
    using Image = iText.Layout.Element.Image;
    /// <summary>
    /// Draws a header and footer onto each page it is given, in the margin strips outside the body
    /// area. The header is a three-column table: the filename spans two columns and the logo fills
    /// the third. The footer is also three columns: an empty cell, a web link and "page/count".
    /// Both are drawn on a content stream placed before the page's existing content.
    /// </summary>
    public class PdfHeaderEventHandler : IEventHandler
    {
        private readonly PdfParameterObject _pdfparams;
        private readonly string _filename;
        /// <summary>
        /// Margins in PDF user units. They fix where the header and footer boxes sit and how high
        /// the logo is.
        /// </summary>
        private readonly float _leftmargin, _topmargin, _rightmargin, _bottommargin;

        public PdfHeaderEventHandler(string filename, PdfParameterObject pdfparams, float leftmargin, float topmargin, float rightmargin,
            float bottommargin)
        {
            _filename = filename;
            _pdfparams = pdfparams;
            _leftmargin = leftmargin;
            _topmargin = topmargin;
            _rightmargin = rightmargin;
            _bottommargin = bottommargin;
        }

        /// <summary>
        /// Reads the margins once, when the handler is built. Margins changed on the Document
        /// afterwards are not seen here.
        /// </summary>
        public PdfHeaderEventHandler(string filename, PdfParameterObject pdfparams, Document document)
        {
            _filename = filename;
            _pdfparams = pdfparams;
            _leftmargin = document.GetLeftMargin();
            _topmargin = document.GetTopMargin();
            _rightmargin = document.GetRightMargin();
            _bottommargin = document.GetBottomMargin();
        }

        public void HandleEvent(Event @event)
        {
            // Throws InvalidCastException if the event is not a PdfDocumentEvent. The page count
            // is read at this moment, so it is the number of pages that exist when the event
            // fires.
            PdfDocumentEvent docevent = (PdfDocumentEvent)@event;
            PdfDocument document = docevent.GetDocument();
            PdfPage page = docevent.GetPage();

            int pagecount = document.GetNumberOfPages();
            int pagenumber = document.GetPageNumber(page);

            // Three equal percentage columns. The filename cell below spans two of them and the
            // logo takes the last.
            Table header = new Table(UnitValue.CreatePercentArray(3)).UseAllAvailableWidth();
            header.SetVerticalAlignment(VerticalAlignment.BOTTOM);

            string text = _filename;
            Cell cell = new Cell(1, 2)
                .Add(new Paragraph(new Text(text).SetFont(_pdfparams.Font).SetFontSize(_pdfparams.FontSizeHeader)));
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderBottom(new iText.Layout.Borders.SolidBorder(1));
            cell.SetTextAlignment(TextAlignment.LEFT);
            cell.SetVerticalAlignment(VerticalAlignment.MIDDLE);
            header.AddCell(cell);

            // Gets a fresh logo stream from the platform service and decodes it on every call, so
            // each page gets its own Image.
            Image sommerlogo = new Image(iText.IO.Image.ImageDataFactory.Create(FileHelper.StreamToByteArray(PdfHelpers.ImageMelvatoLogo())));
            sommerlogo.SetAutoScale(false);
            // Scales the logo to the top margin; for example, a top margin of 60 gives a logo 30
            // high.
            sommerlogo.SetHeight(_topmargin / 2);
            sommerlogo.SetHorizontalAlignment(iText.Layout.Properties.HorizontalAlignment.RIGHT);
            Cell logocell = new Cell().Add(sommerlogo);
            logocell.SetBorder(Border.NO_BORDER);
            logocell.SetBorderBottom(new iText.Layout.Borders.SolidBorder(1));
            logocell.SetTextAlignment(TextAlignment.RIGHT);
            logocell.SetBorder(Border.NO_BORDER);
            header.AddCell(logocell);

            Table footer = new Table(UnitValue.CreatePercentArray(3)).UseAllAvailableWidth();
            footer.SetVerticalAlignment(VerticalAlignment.TOP);
            // The empty first cell keeps the three-column layout, so the top rule runs the full
            // width and the link stays centred.
            text = "";
            cell = new Cell()
                .Add(new Paragraph(new Text(text).SetFont(_pdfparams.Font).SetFontSize(_pdfparams.FontSizeHeader)));
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderTop(new iText.Layout.Borders.SolidBorder(1));
            cell.SetTextAlignment(TextAlignment.LEFT);
            footer.AddCell(cell);

            text = "www.melvato.example";
            Link link = new Link(text, PdfAction.CreateURI("http://www.melvato.example"));
            link.SetFont(_pdfparams.Font);
            link.SetFontSize(_pdfparams.FontSizeHeader);
            link.SetFontColor(ColorConstants.BLUE);
            cell = new Cell()
                .Add(new Paragraph(link));
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderTop(new iText.Layout.Borders.SolidBorder(1));
            cell.SetTextAlignment(TextAlignment.CENTER);
            footer.AddCell(cell);

            // For example, "3/10" on the third of ten pages.
            text = $"{pagenumber}/{pagecount}";
            cell = new Cell()
                .Add(new Paragraph(new Text(text).SetFont(_pdfparams.Font).SetFontSize(_pdfparams.FontSizeHeader)));
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderTop(new iText.Layout.Borders.SolidBorder(1));
            cell.SetTextAlignment(TextAlignment.RIGHT);
            footer.AddCell(cell);

            Rectangle pagesize = page.GetPageSize();
            // NewContentStreamBefore puts this drawing underneath the page content, so body
            // content painted later covers any overlap.
            PdfCanvas canvas = new PdfCanvas(page.NewContentStreamBefore(), page.GetResources(), document);

            // Header box: width is the page width minus both side margins, height is the top
            // margin, and the bottom edge sits at pageHeight minus 4/3 of the top margin. For A4
            // (842 high) with a top margin of 60, the box spans y 762 to 822, 20 below the page
            // top.
            new Canvas(canvas, new Rectangle(_leftmargin, pagesize.GetHeight() - 4 * (_topmargin / 3), pagesize.GetWidth() - (_leftmargin + _rightmargin), _topmargin))
                .Add(header);

            // Footer box starts a third of the bottom margin above the page bottom and is one
            // bottom margin high; with 60, it spans y 20 to 80.
            new Canvas(canvas, new Rectangle(_leftmargin, 1f * _bottommargin / 3, pagesize.GetWidth() - (_leftmargin + _rightmargin), _bottommargin))
                .Add(footer);
        }
    }
}
