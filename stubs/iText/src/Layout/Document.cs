// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.Collections.Generic;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Element;
using iText.StandIn;

namespace iText.Layout
{
    /// <summary>
    /// The layout of a PDF document: elements are collected as they are added and laid out into
    /// pages (36 pt margins) when the document is closed, which also writes the file.
    /// </summary>
    public class Document : IDisposable
    {
        private const float DefaultMargin = 36f;

        private readonly PdfDocument _pdfDocument;
        private readonly List<IElement> _elements = new List<IElement>();
        private bool _closed;

        public Document(PdfDocument pdfDoc)
        {
            _pdfDocument = pdfDoc ?? throw new ArgumentNullException(nameof(pdfDoc));
        }

        public Document Add(IBlockElement element)
        {
            _elements.Add(element);
            return this;
        }

        public Document Add(AreaBreak areaBreak)
        {
            _elements.Add(areaBreak);
            return this;
        }

        public PdfDocument GetPdfDocument() { return _pdfDocument; }

        public float GetLeftMargin() { return DefaultMargin; }

        public float GetTopMargin() { return DefaultMargin; }

        public float GetRightMargin() { return DefaultMargin; }

        public float GetBottomMargin() { return DefaultMargin; }

        /// <summary>Lays out the pages and writes the file; closing twice does nothing.</summary>
        public void Close()
        {
            if (_closed)
            {
                return;
            }
            _closed = true;
            try
            {
                var rendered = LayoutWriter.RenderDocument(_pdfDocument, _elements, DefaultMargin);
                _pdfDocument.Finish(rendered);
            }
            catch
            {
                _pdfDocument.Abandon();
                throw;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// Lays out elements in a rectangle of a page canvas, from the top of the rectangle down.
    /// </summary>
    public class Canvas
    {
        private readonly PdfCanvas _pdfCanvas;
        private readonly Rectangle _rootArea;

        public Canvas(PdfCanvas pdfCanvas, Rectangle rootArea)
        {
            _pdfCanvas = pdfCanvas;
            _rootArea = rootArea;
        }

        public Canvas Add(IBlockElement element)
        {
            LayoutWriter.RenderInArea(_pdfCanvas, _rootArea, element);
            return this;
        }
    }
}
