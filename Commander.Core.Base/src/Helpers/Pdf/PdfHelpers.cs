// PdfHelpers.cs

using System.IO;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using iText.Svg.Converter;
using MvvmCross;
using OxyPlot;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Print;
using PrintConstants = Melvato.Core.Common.Helpers.Print.Constants;
using PageSize = iText.Kernel.Geom.PageSize;

namespace Commander.Core.Base.Helpers.Pdf
{
    using Image = iText.Layout.Element.Image;
    /// <summary>
    /// Static builders for report pages that share one PdfParameterObject for fonts, sizes and
    /// padding. Text helpers feed the cell helpers. Every cell starts with no border, and TableCell
    /// then adds rules by mode. Plots become embeddable images by a vector-PDF or an SVG route, and
    /// platform services come from the MvvmCross IoC container.
    /// </summary>
    public class PdfHelpers
    {
        public static void DocumentSettings(PdfDocument document)
        {
            ConfigObject cob = ConfigObject.Instance;

            // Any page size other than LETTER falls back to A4.
            switch (cob.ReportPageSize)
            {
                case PrintConstants.PrintPageSizes.A4:
                    document.SetDefaultPageSize(PageSize.A4);
                    break;
                case PrintConstants.PrintPageSizes.LETTER:
                    document.SetDefaultPageSize(PageSize.LETTER);
                    break;
                default:
                    document.SetDefaultPageSize(PageSize.A4);
                    break;
            }

            // Sets the Creator metadata to "ProgramName version". IUIEnvironment must be
            // registered in the IoC container for this call.
            document.GetDocumentInfo().SetCreator(string.Format("{0} {1}", cob.ProgramName, Mvx.IoCProvider.Resolve<IUIEnvironment>().AssemblyVersion()));
        }

        /// <summary>
        /// Call this before any text helper, since they read Font and FontTitle. If creating either
        /// font fails, both are replaced with the library's default font, so titles are no longer
        /// bold.
        /// </summary>
        public static void UpdateFonts(PdfParameterObject pdfparams)
        {
            try
            {
                pdfparams.Font = PdfFontFactory.CreateFont(pdfparams.FontName);
                pdfparams.FontTitle = PdfFontFactory.CreateFont(pdfparams.FontNameBold);
            }
            catch
            {
                pdfparams.Font = PdfFontFactory.CreateFont();
                pdfparams.FontTitle = PdfFontFactory.CreateFont();
            }
        }

        /// <summary>
        /// Private builders that every public text helper goes through. Only the four-argument form
        /// sets a colour.
        /// </summary>
        private static Text Text(string text, PdfFont font, float size)
        {
            return new Text(text).SetFont(font).SetFontSize(size);
        }

        private static Text Text(string text, PdfFont font, float size, Color fontcolor)
        {
            return new Text(text).SetFont(font).SetFontSize(size).SetFontColor(fontcolor);
        }

        public static Text TextTitle(string text, PdfParameterObject pdfparams)
        {
            return Text(text, pdfparams.FontTitle, pdfparams.FontSizeTitle);
        }

        public static Text TextCellTitle(string text, PdfParameterObject pdfparams)
        {
            return Text(text, pdfparams.FontTitle, pdfparams.FontSizeCellTitle);
        }

        public static Text TextCellHeader(string text, PdfParameterObject pdfparams)
        {
            return Text(text, pdfparams.FontTitle, pdfparams.FontSizeCell);
        }

        /// <summary>
        /// Sets a colour only when FontColorModified is true. Otherwise the text inherits its
        /// colour from the element that contains it.
        /// </summary>
        public static Text TextCell(string text, PdfParameterObject pdfparams)
        {
            if (pdfparams.FontColorModified)
            {
                return Text(text, pdfparams.Font, pdfparams.FontSizeCell, pdfparams.FontColor);
            }
            else
            {
                return Text(text, pdfparams.Font, pdfparams.FontSizeCell);
            }
        }

        /// <summary>
        /// The widths are relative, so {1, 3} gives columns of 25% and 75%. KeepTogether asks the
        /// layout to move the whole table to the next page rather than split it.
        /// </summary>
        public static Table Table(float[] widths, PdfParameterObject pdfparams)
        {
            Table table = new Table(UnitValue.CreatePercentArray(widths));
            table.UseAllAvailableWidth();
            table.SetHorizontalAlignment(iText.Layout.Properties.HorizontalAlignment.LEFT);
            table.SetMarginTop(pdfparams.TableMarginTop);
            table.SetMarginBottom(pdfparams.TableMarginBottom);
            table.SetBorder(Border.NO_BORDER);
            table.SetKeepTogether(true);
            return table;
        }

        public static Cell Cell(string text, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell().Add(new Paragraph(TextCell(text, pdfparams)));
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        public static Cell Cell(string text, int columnspan, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell(1, columnspan).Add(new Paragraph(TextCell(text, pdfparams)));
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        /// <summary>
        /// The parameters come in columnspan, rowspan order, but the Cell constructor takes rowspan
        /// first.
        /// </summary>
        public static Cell Cell(string text, int columnspan, int rowspan, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell(rowspan, columnspan).Add(new Paragraph(TextCell(text, pdfparams)));
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        public static Cell TitleCell(string text, int columnspan, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell(1, columnspan).Add(new Paragraph(TextCellTitle(text, pdfparams)));
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        public static Cell BoldCell(string text, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell().Add(new Paragraph(TextCellHeader(text, pdfparams)));
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        public static Cell BoldCell(string text, int columnspan, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell(1, columnspan).Add(new Paragraph(TextCellHeader(text, pdfparams)));
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        /// <summary>
        /// Only this single-column form adds the extra top padding, which overrides the top value
        /// set by SetPadding.
        /// </summary>
        public static Cell ImageCell(Image image, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell().Add(image);
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetPaddingTop(pdfparams.PaddingCellTop);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        public static Cell ImageCell(Image image, int columnspan, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell(1, columnspan).Add(image);
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        public static Cell ImageCell(Image image, int columnspan, int rowspan, PdfParameterObject pdfparams)
        {
            Cell cell = new Cell(rowspan, columnspan).Add(image);
            cell.SetPadding(pdfparams.PaddingCell);
            cell.SetBorder(Border.NO_BORDER);
            return cell;
        }

        /// <summary>
        /// Changes the given cell and returns the same object. Any other mode leaves the cell
        /// unchanged.
        /// </summary>
        public static Cell TableCell(Cell cell, Constants.PdfTableCellModes mode)
        {
            switch (mode)
            {
                case Constants.PdfTableCellModes.Header:
                    return HeaderCell(cell);
                case Constants.PdfTableCellModes.Top:
                    return TopCell(cell);
                case Constants.PdfTableCellModes.Bottom:
                    return BottomCell(cell);
                default:
                    return cell;
            }
        }

        /// <summary>
        /// All rules are solid black, 0.8 wide. Each one first clears the existing borders, so
        /// modes do not add up.
        /// </summary>
        public static Cell HeaderCell(Cell cell)
        {
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderBottom(new SolidBorder(ColorConstants.BLACK, 0.8f));
            cell.SetBorderTop(new SolidBorder(ColorConstants.BLACK, 0.8f));
            return cell;
        }

        public static Cell TopCell(Cell cell)
        {
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderTop(new SolidBorder(ColorConstants.BLACK, 0.8f));
            return cell;
        }

        public static Cell BottomCell(Cell cell)
        {
            cell.SetBorder(Border.NO_BORDER);
            cell.SetBorderBottom(new SolidBorder(ColorConstants.BLACK, 0.8f));
            return cell;
        }

        /// <summary>
        /// Returns null for any other image mode, and the SVG route can also return null, so
        /// callers must check the result. Each route exports at width and height divided by
        /// scalefactor and then scales the image back up. For example, 800x400 at 2 is rendered at
        /// 400x200 and placed at 800x400, which makes lines and text larger relative to the plot.
        /// </summary>
        public static Image PlotToImage(PlotModel plot, int width, int height, float scalefactor, PdfParameterObject pdfparams, PdfDocument pdfdocument)
        {
            switch (pdfparams.ImageMode)
            {
                case Constants.PdfImageMode.Pdf:
                    return PlotToPdfImage(plot, width, height, scalefactor, pdfparams, pdfdocument);
                case Constants.PdfImageMode.Svg:
                    return PlotToSvgImage(plot, width, height, scalefactor, pdfdocument);
                default:
                    return null;
            }
        }

        private static Image PlotToPdfImage(PlotModel plot, int width, int height, float scalefactor, PdfParameterObject pdfparams, PdfDocument pdfdocument)
        {
            // The temporary file is named after the target document's current page count; for
            // example, "5.pdf" while it has five pages.
            string filename = System.IO.Path.Combine(pdfparams.TempDirectory, $"{pdfdocument.GetNumberOfPages()}.pdf");
            {
                PdfExporter pdf = new PdfExporter
                {
                    Width = width / scalefactor,
                    Height = height / scalefactor
                };
                using (MemoryStream ms = new MemoryStream())
                {
                    pdf.Export(plot, ms);
                    FileHelper.CreateFile(filename, ms);
                }
            }

            Image plotimage = null;
            using (PdfReader reader = new PdfReader(filename))
            {
                PdfDocument document = new PdfDocument(reader);
                // Copies page 1 of the exported file into the target document as a form XObject,
                // so the plot stays vector graphics.
                plotimage = new Image(document.GetPage(1).CopyAsFormXObject(pdfdocument));
                plotimage.Scale(scalefactor, scalefactor);
            }
            return plotimage;
        }

        private static Image PlotToSvgImage(PlotModel plot, int width, int height, float scalefactor, PdfDocument pdfdocument)
        {
            // Any failure in export or conversion returns null, the same result as an unsupported
            // mode.
            try
            {
                SvgExporter svg = new SvgExporter
                {
                    Width = width / scalefactor,
                    Height = height / scalefactor,
                    IsDocument = true,
                    // workaround for text centering issue
                    UseVerticalTextAlignmentWorkaround = true,
                };

                Image plotimage = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    svg.Export(plot, ms);
                    // Rewinds the stream, because Export leaves the position at its end and the
                    // converter would otherwise read nothing.
                    ms.Seek(0, SeekOrigin.Begin);
                    plotimage = SvgConverter.ConvertToImage(ms, pdfdocument);
                    plotimage.Scale(scalefactor, scalefactor);
                }
                return plotimage;
            }
            catch
            {
                return null;
            }
        }

        public static Stream ImageMelvatoLogo()
        {
            // The logo bytes come from the platform-specific IPdf implementation, resolved on each
            // call.
            return Mvx.IoCProvider.Resolve<IPdf>().ImageMelvatoLogo();
        }

        public static Stream ImageDirection(ProfilerPassageDirections direction)
        {
            return Mvx.IoCProvider.Resolve<IPdf>().ImageDirection(direction);
        }
    }
}
