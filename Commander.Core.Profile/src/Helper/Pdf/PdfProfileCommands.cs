using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Base.Services;
using Commander.Core.Profile.Models;
using iText.Kernel.Events;
using iText.Kernel.Pdf;
using iText.Layout;
using System.IO;
using MvvmCross;

namespace Commander.Core.Profile.Helper.Pdf
{
    class PdfProfileCommands
    {
        /// <summary>
        /// Writes the current profile report to the file and opens it; returns false on any
        /// exception, which is swallowed.
        /// </summary>
        internal static bool SavePdf(string filename)
        {
            try
            {
                PdfParameterObject PdfParamObj = new PdfParameterObject();

                // Update the font size fo the pdf document
                PdfHelpers.UpdateFonts(PdfParamObj);

                // Create a PdfWriter
                PdfWriter writer = new PdfWriter(filename);

                // Create a Pdf document
                PdfDocument pdf = new PdfDocument(writer);

                PdfHelpers.DocumentSettings(pdf);

                // Attach a header event handler to the pdf document (page end)
                using (Document document = new Document(pdf))
                {
                    // The header handler fires at each page end, so it must be attached before
                    // pages are added.
                    pdf.AddEventHandler(PdfDocumentEvent.END_PAGE, new PdfHeaderEventHandler(Path.GetFileName(filename), PdfParamObj, document));

                    // Add the profile pages
                    PdfProfileHelper.AddPages(ProfileModel.Instance, PdfParamObj, document);

                    // write the changes to the PDF file
                    document.Close();
                }

                // Open the PDF file
                if (File.Exists(filename))
                {
                    // The viewer is opened only when the file exists after the document is closed.
                    Mvx.IoCProvider.Resolve<IPdf>().ShowPdf(filename);
                }
                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
