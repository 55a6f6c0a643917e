// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

namespace iText.Kernel.Pdf.Action
{
    /// <summary>
    /// A PDF action; only URI actions (web links) are made.
    /// </summary>
    public class PdfAction
    {
        internal string Uri { get; }

        private PdfAction(string uri)
        {
            Uri = uri;
        }

        public static PdfAction CreateURI(string uri)
        {
            return new PdfAction(uri);
        }
    }
}
