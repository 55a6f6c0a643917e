// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.Collections.Generic;
using System.IO;
using iText.Kernel.Events;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Xobject;
using iText.StandIn;
using PdfSharpCore.Pdf.IO;
using SharpDocument = PdfSharpCore.Pdf.PdfDocument;
using SharpPage = PdfSharpCore.Pdf.PdfPage;

namespace iText.Kernel.Pdf
{
    /// <summary>
    /// Writes the PDF to a file. The file is created at once; the content is written when the
    /// document is closed.
    /// </summary>
    public class PdfWriter
    {
        internal Stream Stream { get; private set; }

        public PdfWriter(string filename)
        {
            Stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        internal void Close()
        {
            if (Stream != null)
            {
                Stream.Dispose();
                Stream = null;
            }
        }
    }

    /// <summary>
    /// Reads an existing PDF; the whole file is read into memory when the reader is made.
    /// </summary>
    public class PdfReader : IDisposable
    {
        internal byte[] Content { get; }

        public PdfReader(string filename)
        {
            Content = File.ReadAllBytes(filename);
        }

        public void Dispose()
        {
        }
    }

    public class PdfDocumentInfo
    {
        internal string Creator { get; private set; }

        internal PdfDocumentInfo()
        {
        }

        public PdfDocumentInfo SetCreator(string creator)
        {
            Creator = creator;
            return this;
        }
    }

    /// <summary>
    /// A document being written (from a PdfWriter) or read (from a PdfReader). A written
    /// document gets its pages when the layout Document is closed: then the pages are rendered,
    /// the END_PAGE handlers run on each page and the file is saved.
    /// </summary>
    public class PdfDocument
    {
        private readonly PdfWriter _writer;
        private readonly byte[] _readContent;
        private readonly SharpDocument _readDocument;
        private readonly PdfDocumentInfo _info = new PdfDocumentInfo();
        private readonly List<KeyValuePair<string, IEventHandler>> _handlers = new List<KeyValuePair<string, IEventHandler>>();
        private readonly List<PdfPage> _pages = new List<PdfPage>();
        private PageSize _defaultPageSize = PageSize.A4;
        private bool _closed;

        /// <summary>Vector images (copied pages) placed in this document, by placeholder id.</summary>
        internal FormRegistry Forms { get; } = new FormRegistry();

        public PdfDocument(PdfWriter writer)
        {
            _writer = writer ?? throw new ArgumentNullException(nameof(writer));
        }

        public PdfDocument(PdfReader reader)
        {
            _readContent = reader.Content;
            _readDocument = PdfSharpCore.Pdf.IO.PdfReader.Open(new MemoryStream(_readContent), PdfDocumentOpenMode.Import);
            for (int i = 0; i < _readDocument.PageCount; i++)
            {
                _pages.Add(new PdfPage(this, _readDocument.Pages[i], i + 1));
            }
        }

        internal byte[] ReadContent { get { return _readContent; } }

        public void SetDefaultPageSize(PageSize pageSize)
        {
            _defaultPageSize = pageSize;
        }

        public PageSize GetDefaultPageSize()
        {
            return _defaultPageSize;
        }

        public PdfDocumentInfo GetDocumentInfo()
        {
            return _info;
        }

        /// <summary>Pages that exist so far: none for a document being written until it is closed.</summary>
        public int GetNumberOfPages()
        {
            return _pages.Count;
        }

        /// <summary>One-based number of the page, or -1 if the page is not in this document.</summary>
        public int GetPageNumber(PdfPage page)
        {
            int index = _pages.IndexOf(page);
            return index < 0 ? -1 : index + 1;
        }

        /// <summary>The page with the one-based number.</summary>
        public PdfPage GetPage(int pageNum)
        {
            if (pageNum < 1 || pageNum > _pages.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNum), string.Format("Requested page number {0} is out of bounds.", pageNum));
            }
            return _pages[pageNum - 1];
        }

        public void AddEventHandler(string type, IEventHandler handler)
        {
            _handlers.Add(new KeyValuePair<string, IEventHandler>(type, handler));
        }

        /// <summary>
        /// Takes the rendered pages, runs the END_PAGE handlers on each, draws the vector images
        /// and writes the file.
        /// </summary>
        internal void Finish(SharpDocument rendered)
        {
            if (_closed)
            {
                return;
            }
            _closed = true;
            try
            {
                if (!string.IsNullOrEmpty(_info.Creator))
                {
                    rendered.Info.Creator = _info.Creator;
                }
                _pages.Clear();
                for (int i = 0; i < rendered.PageCount; i++)
                {
                    _pages.Add(new PdfPage(this, rendered.Pages[i], i + 1));
                }
                foreach (PdfPage page in _pages)
                {
                    foreach (var handler in _handlers)
                    {
                        if (handler.Key == PdfDocumentEvent.END_PAGE)
                        {
                            handler.Value.HandleEvent(new PdfDocumentEvent(PdfDocumentEvent.END_PAGE, this, page));
                        }
                    }
                    page.CloseCanvases();
                }
                foreach (PdfPage page in _pages)
                {
                    Forms.DrawOnPage(page.SharpPage);
                }
                rendered.Save(_writer.Stream, false);
            }
            finally
            {
                _writer.Close();
            }
        }

        /// <summary>Closes the file of a document that was never rendered.</summary>
        internal void Abandon()
        {
            _closed = true;
            _writer?.Close();
        }

        internal bool IsClosed { get { return _closed; } }
    }

    /// <summary>
    /// A page of a document.
    /// </summary>
    public class PdfPage
    {
        private readonly PdfDocument _document;
        private readonly List<IDisposable> _canvases = new List<IDisposable>();

        internal PdfDocument Document { get { return _document; } }

        internal SharpPage SharpPage { get; }
        internal int Number { get; }

        internal PdfPage(PdfDocument document, SharpPage page, int number)
        {
            _document = document;
            SharpPage = page;
            Number = number;
        }

        public Rectangle GetPageSize()
        {
            return new Rectangle(0, 0, (float)SharpPage.Width.Point, (float)SharpPage.Height.Point);
        }

        /// <summary>A content stream drawn before (under) the page's own content.</summary>
        public PdfStream NewContentStreamBefore()
        {
            return new PdfStream(this, true);
        }

        public PdfResources GetResources()
        {
            return new PdfResources(this);
        }

        /// <summary>
        /// Copies the page as a form XObject for the target document: the page stays vector
        /// graphics wherever it is placed.
        /// </summary>
        public PdfFormXObject CopyAsFormXObject(PdfDocument toDocument)
        {
            if (_document.ReadContent == null)
            {
                throw new InvalidOperationException("Only a page of a document read from a PdfReader can be copied.");
            }
            return new PdfFormXObject(_document.ReadContent, Number, (float)SharpPage.Width.Point, (float)SharpPage.Height.Point);
        }

        internal void AddCanvas(IDisposable canvas)
        {
            _canvases.Add(canvas);
        }

        /// <summary>Ends the drawing of the canvases made on this page, so their content is kept.</summary>
        internal void CloseCanvases()
        {
            foreach (IDisposable canvas in _canvases)
            {
                canvas.Dispose();
            }
            _canvases.Clear();
        }
    }

    /// <summary>
    /// A content stream of a page; it is drawn under the page content when made "before".
    /// </summary>
    public class PdfStream
    {
        internal PdfPage Page { get; }
        internal bool Before { get; }

        internal PdfStream(PdfPage page, bool before)
        {
            Page = page;
            Before = before;
        }
    }

    /// <summary>
    /// The resources (fonts, images) of a page.
    /// </summary>
    public class PdfResources
    {
        internal PdfPage Page { get; }

        internal PdfResources(PdfPage page)
        {
            Page = page;
        }
    }

    /// <summary>
    /// Event raised by a document for one of its pages. (The project names it in this namespace.)
    /// </summary>
    public class PdfDocumentEvent : Event
    {
        public const string END_PAGE = "EndPdfPage";

        private readonly PdfDocument _document;
        private readonly PdfPage _page;

        public PdfDocumentEvent(string type, PdfDocument document, PdfPage page) : base(type)
        {
            _document = document;
            _page = page;
        }

        public PdfDocument GetDocument() { return _document; }

        public PdfPage GetPage() { return _page; }
    }
}

namespace iText.Kernel.Pdf.Xobject
{
    /// <summary>
    /// A page of another PDF to be drawn as vector graphics; its size is the page size in points.
    /// </summary>
    public class PdfFormXObject
    {
        internal byte[] Content { get; }
        internal int PageNumber { get; }
        internal float Width { get; }
        internal float Height { get; }

        internal PdfFormXObject(byte[] content, int pageNumber, float width, float height)
        {
            Content = content;
            PageNumber = pageNumber;
            Width = width;
            Height = height;
        }
    }
}
