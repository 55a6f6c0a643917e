/*
 * Renders the spectrum page of the currently selected schema into a PDF at the given path, then
 * asks the IPdf service from the MvvmCross container to show it. Returns true once writing has
 * finished. Any exception along the way is swallowed and yields false.
 */
using System.IO;
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Schema.Models;
using iText.Kernel.Pdf;
using iText.Layout;

namespace Commander.Core.Schema.Helper.Pdf
{
    internal class PdfSchemaCommands
    {
        internal static bool SavePdfSpectrum(string filename)
        {
            try
            {
                PdfParameterObject pdfParameters = new PdfParameterObject();
                PdfHelpers.UpdateFonts(pdfParameters);

                PdfWriter pdfWriter = new PdfWriter(filename);
                PdfDocument pdfDocument = new PdfDocument(pdfWriter);

                PdfHelpers.DocumentSettings(pdfDocument);

                using (var doc = new Document(pdfDocument))
                {
                    // Registered before the page is added so that each finished page gets a
                    // header. Only the file name, not the full path, is passed to it.
                    pdfDocument.AddEventHandler(PdfDocumentEvent.END_PAGE, new PdfHeaderEventHandler(Path.GetFileName(filename), pdfParameters, doc));
                    PdfSchemaHelper.AddSpectrumPage(SchemaListObject.Instance.SelectedSchema, pdfParameters, doc);
                    doc.Close();
                }

                if (File.Exists(filename))
                {
                    MvvmCross.Mvx.IoCProvider.Resolve<Base.Services.IPdf>().ShowPdf(filename);
                }
                return true;
            }
            catch { }

            return false;
        }
    }
}
