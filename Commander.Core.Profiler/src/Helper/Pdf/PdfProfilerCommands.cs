/*
 * Writes a profiler measurement to a PDF file and reports the outcome as an integer status code.
 * After the file name is checked, fonts and document settings are prepared, an end-of-page header
 * handler is registered, and the measurement pages are added before the document closes.
 */
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Database.Models.Items.Profiler;
using iText.Layout;

namespace Commander.Core.Profiler.Helper.Pdf
{
    internal class PdfProfilerCommands
    {
        #region Methods

        /// <summary>
        /// Returns ErrorPdfCreation if building the document throws; returns ErrOccured if opening
        /// the writer throws or the file is missing after closing.
        /// </summary>
        internal static int SavePdf(ProfilerMeasurementObject measurement, string filename)
        {
            try
            {
                PdfParameterObject oPdfParameterObject = new PdfParameterObject();
                if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileName(filename))
                {
                    return (int)StringFunctionEnum.FileNameInvalid;
                }

                PdfHelpers.UpdateFonts(oPdfParameterObject);

                iText.Kernel.Pdf.PdfDocument pdfDocument = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfWriter(filename));

                PdfHelpers.DocumentSettings(pdfDocument);

                try
                {
                    using (Document document = new Document(pdfDocument))
                    {
                        // Registered before pages are added, so every finished page gets the
                        // header showing the file's name.
                        pdfDocument.AddEventHandler(iText.Kernel.Pdf.PdfDocumentEvent.END_PAGE, new PdfHeaderEventHandler(System.IO.Path.GetFileName(filename), oPdfParameterObject, document));

                        PdfProfilerHelper.AddPages(measurement, oPdfParameterObject, document);

                        document.Close();
                    }

                    if (System.IO.File.Exists(filename))
                    {
                        return (int)StringFunctionEnum.Success;
                    }
                }
                catch
                {
                    return (int)StringFunctionEnum.ErrorPdfCreation;
                }
            }
            catch
            {
            }

            return (int)StringFunctionEnum.ErrOccured;
        }

        #endregion
    }
}
