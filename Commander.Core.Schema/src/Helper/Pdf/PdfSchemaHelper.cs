/*
 * Adds a spectrum page to an iText document: a title paragraph, then a seven-column table whose
 * rows pair a two-column label cell with a five-column value cell, ending with the rendered
 * spectrum plot across the full width. Device, software and serial rows appear only when their
 * values are non-empty. The measurement rows depend on the selected spectrum's type, and for
 * non-USH spectra the Service authorization adds raw RMS values. SpectrumImage renders the shared
 * plot after temporarily switching the global font size and the plot font to the PDF settings, and
 * restores both afterwards.
 */
using System;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout.Element;
using iText.Layout;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Pdf;
using Melvato.Core.Common.Helpers.Strings;
using Commander.Core.Schema.Helper.Spectrum.Constants;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Base.Model.Config;
using Commander.Core.Schema.Models;
using Commander.Core.Base.Helpers;

namespace Commander.Core.Schema.Helper.Pdf
{
    internal class PdfSchemaHelper
    {
        #region Pdf

        #region Spectrum

        internal static void AddSpectrumPage(SchemaObject schema, PdfParameterObject pdfparams, Document document)
        {
            ConfigObject config = ConfigObject.Instance;
            LanguageMng lng = LanguageMng.Instance;

            Paragraph paragraph = new Paragraph(PdfHelpers.TextTitle(lng.GetString("SpectrumPdfTitle"), pdfparams));
            document.Add(paragraph);

            // Seven equal relative widths. With columnleftcount at 2, each label spans two columns
            // and its value spans the other five, so each pair fills exactly one table row.
            float[] columnwidths = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f };
            int columncount = columnwidths.Length;
            int columnleftcount = 2;

            Table table = PdfHelpers.Table(columnwidths, pdfparams);

            if (!string.IsNullOrEmpty(schema.SpectrumList.Device))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("InfoDeviceName"), columnleftcount, pdfparams));
                table.AddCell(PdfHelpers.Cell(schema.SpectrumList.Device, columncount - columnleftcount, pdfparams));
            }
            if (!string.IsNullOrEmpty(schema.SpectrumList.SoftwareVersion))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("InfoSoftwareVersion"), columnleftcount, pdfparams));
                table.AddCell(PdfHelpers.Cell(schema.SpectrumList.SoftwareVersion, columncount - columnleftcount, pdfparams));
            }
            if (!string.IsNullOrEmpty(schema.SpectrumList.SerialNumber))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("InfoSerialNumber"), columnleftcount, pdfparams));
                table.AddCell(PdfHelpers.Cell(schema.SpectrumList.SerialNumber, columncount - columnleftcount, pdfparams));
            }

            table.AddCell(PdfHelpers.Cell(lng.GetString("InfoDateTime"), columnleftcount, pdfparams));
            // This row is always written, so SelectedSpectrum must be non-null here; the branches
            // below read it as well.
            table.AddCell(PdfHelpers.Cell(ValueHelper.DateTimeToMelvatoDateTime(schema.SpectrumList.SelectedSpectrum.DateTime), columncount - columnleftcount, pdfparams));

            // For USH spectra, the depth row takes its value, label and unit from
            // SelectedSpectrum.Velocity. Its header falls back to the localized ParamSnowDepth
            // text when that label is empty.
            if (schema.SpectrumList.SelectedSpectrum.SpectrumType == SpectrumType.USH)
            {
                string headerdepth = lng.GetString("ParamSnowDepth");
                MeasurementItem depthitem = schema.SpectrumList.SelectedSpectrum.Velocity;
                if (depthitem != null)
                {
                    if (!string.IsNullOrEmpty(depthitem.Label)) { headerdepth = depthitem.Label; }
                    if (!string.IsNullOrEmpty(depthitem.Unit))
                    {
                        // Example: label "Depth" with unit "m" gives the header cell "Depth [m]".
                        table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", headerdepth, depthitem.Unit), columnleftcount, pdfparams));
                    }
                    else
                    {
                        table.AddCell(PdfHelpers.Cell(headerdepth, columnleftcount, pdfparams));
                    }
                    table.AddCell(PdfHelpers.Cell(depthitem.Value, columncount - columnleftcount, pdfparams));
                }
                else
                {
                    // With no measurement, the header alone spans all seven columns, so the row is
                    // still complete.
                    table.AddCell(PdfHelpers.Cell(headerdepth, columncount, pdfparams));
                }

                string headerquality = lng.GetString("MeasurementValueQuality");
                MeasurementItem qualityitem = schema.SpectrumList.SelectedSpectrum.Quality;
                if (qualityitem != null)
                {
                    if (!string.IsNullOrEmpty(qualityitem.Label)) { headerquality = qualityitem.Label; }
                    table.AddCell(PdfHelpers.Cell(headerquality, columnleftcount, pdfparams));
                    table.AddCell(PdfHelpers.Cell(qualityitem.Value, columncount - columnleftcount, pdfparams));
                }
            }
            else
            {
                string headervelocity = lng.GetString("MeasurementValueVelocity");
                MeasurementItem velocityitem = schema.SpectrumList.SelectedSpectrum.Velocity;
                if (velocityitem != null)
                {
                    if (!string.IsNullOrEmpty(velocityitem.Label)) { headervelocity = velocityitem.Label; }
                    if (!string.IsNullOrEmpty(velocityitem.Unit))
                    {
                        table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", headervelocity, velocityitem.Unit), columnleftcount, pdfparams));
                    }
                    else
                    {
                        table.AddCell(PdfHelpers.Cell(headervelocity, columnleftcount, pdfparams));
                    }
                    table.AddCell(PdfHelpers.Cell(velocityitem.Value, columncount - columnleftcount, pdfparams));
                }
                else
                {
                    // With no velocity measurement, the header plus the list-level VelocityUnit
                    // spans all seven columns and no value is shown.
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", headervelocity, schema.SpectrumList.VelocityUnit), columncount, pdfparams));
                }
                string headerquality = lng.GetString("MeasurementValueQuality");
                MeasurementItem qualityitem = schema.SpectrumList.SelectedSpectrum.Quality;
                if (qualityitem != null)
                {
                    if (!string.IsNullOrEmpty(qualityitem.Label)) { headerquality = qualityitem.Label; }
                    table.AddCell(PdfHelpers.Cell(headerquality, columnleftcount, pdfparams));
                    table.AddCell(PdfHelpers.Cell(qualityitem.Value, columncount - columnleftcount, pdfparams));
                }

                // Raw RMS amplitudes for the two channels are printed only for the Service
                // authorization type, and only for non-USH spectra.
                if(config.AuthorizationType == Base.Helpers.ProgramMode.AuthorizationType.Service)
                {
                    table.AddCell(PdfHelpers.Cell("RMS IF-I", columnleftcount, pdfparams));
                    table.AddCell(PdfHelpers.Cell(schema.SpectrumList.SelectedSpectrum.AmpRMS1.ToString(), columncount - columnleftcount, pdfparams));

                    table.AddCell(PdfHelpers.Cell("RMS IF-Q", columnleftcount, pdfparams));
                    table.AddCell(PdfHelpers.Cell(schema.SpectrumList.SelectedSpectrum.AmpRMS2.ToString(), columncount - columnleftcount, pdfparams));
                }
            }

            // A ratio of 1 sizes the plot to the full page width.
            double ratio = 1;
            Image imageSpectrum = SpectrumImage(schema, ratio, pdfparams, document);
            // When rendering fails the image is null, so the plot is simply left out and the table
            // is still added.
            if (imageSpectrum != null)
            {
                imageSpectrum.SetAutoScale(true);
                table.AddCell(PdfHelpers.ImageCell(imageSpectrum, columncount, pdfparams));
            }

            document.Add(table);
        }

        /// <summary>
        /// Returns null instead of throwing: any exception, including one from reading the page
        /// size or the plot, is caught and discarded.
        /// </summary>
        private static Image SpectrumImage(SchemaObject schema, double ratio, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                ConfigObject config = ConfigObject.Instance;
                Image image = null;

                // The current global font size and plot font are saved, so the finally block can
                // restore them even if rendering throws.
                int fontsize = config.FontSize;
                string fontname = schema.SpectrumList.PlotModel.Plot.DefaultFont;

                PdfDocument pdfdocument = document.GetPdfDocument();
                PageSize pagesize = pdfdocument.GetDefaultPageSize();

                try
                {
                    // ConfigObject.Instance is shared, so other readers see the PDF font size
                    // until the finally block runs.
                    config.FontSize = pdfparams.PlotFontSize;
                    schema.SpectrumList.PlotModel.Plot.DefaultFont = pdfparams.FontName;
                    // The title is set empty before rendering; the finally block restores the
                    // fonts but not the title.
                    schema.SpectrumList.PlotModel.Plot.Title = "";
                    schema.SpectrumList.PlotModel.InvalidatePlotSeries();

                    int width = Convert.ToInt32(pagesize.GetWidth() * ratio);
                    // Height is two thirds of the width divided by the ratio. For a 600-point page
                    // and ratio 1, width is 600 and height is (600 / 1) * 2 / 3 = 400.
                    // Convert.ToInt32 rounds fractional results to the nearest integer.
                    int height = Convert.ToInt32((width / ratio) * 2d / 3d);
                    image = PdfHelpers.PlotToImage(schema.SpectrumList.PlotModel.Plot, width, height, pdfparams.PdfScaleFactor, pdfparams, pdfdocument);
                }
                finally
                {
                    config.FontSize = fontsize;
                    schema.SpectrumList.PlotModel.Plot.DefaultFont = fontname;
                    schema.SpectrumList.PlotModel.InvalidatePlotSeries();
                }

                if (image != null)
                {
                    return image;
                }
            }
            catch
            {

            }

            return null;
        }

        #endregion

        #endregion
    }
}
