/*
 * Writes a TQ measurement to a PDF and reports the result as an integer: -16 when FileHelper
 * rejects the name, -10 when building or closing the document throws, -21 when setup throws or no
 * file exists afterwards, and 0 otherwise. Fonts are loaded into a new parameter object before the
 * iText writer and document are opened, and PdfTQHelper then adds the pages.
 */
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.File;
using System.IO;

namespace Commander.Core.Database.Helper.TQ.Pdf
{
    internal class PdfTQCommands
    {
        internal static int SavePdf(TQMeasurementObject measurement, string filename)
        {
            try
            {
                PdfParameterObject pdfparameterobject = new PdfParameterObject();

                if (!FileHelper.CheckFileName(filename))
                {
                    return -16;
                }

                PdfHelpers.UpdateFonts(pdfparameterobject);

                iText.Kernel.Pdf.PdfWriter pdfWriter = new iText.Kernel.Pdf.PdfWriter(filename);
                iText.Kernel.Pdf.PdfDocument pdfDocument = new iText.Kernel.Pdf.PdfDocument(pdfWriter);

                PdfHelpers.DocumentSettings(pdfDocument);

                try
                {
                    using (iText.Layout.Document document = new iText.Layout.Document(pdfDocument))
                    {
                        // The handler is registered before any page is added, so it runs at the
                        // end of every page; it gets only the file name, without the directory.
                        pdfDocument.AddEventHandler(iText.Kernel.Pdf.PdfDocumentEvent.END_PAGE, new Commander.Core.Base.Helpers.Pdf.PdfHeaderEventHandler(Path.GetFileName(filename), pdfparameterobject, document));

                        PdfTQHelper.AddPages(measurement, pdfparameterobject, document);

                        document.Close();
                    }
                    if (File.Exists(filename))
                    {
                        return 0;
                    }
                }
                catch
                {
                    return -10;
                }
            }
            catch { }
            return -21;
        }
    }
}
