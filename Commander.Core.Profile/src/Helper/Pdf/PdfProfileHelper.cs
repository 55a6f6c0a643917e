// ReSharper disable InconsistentNaming
using System;
using System.IO;
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Base.Helpers.Pdf.Constants;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;

namespace Commander.Core.Profile.Helper.Pdf
{
    /// <summary>
    /// Writes the profile report into an iText document: a title, then one seven-column table
    /// holding the profile's parameters, its plot images and a numbered list of discharge items.
    /// </summary>
    internal class PdfProfileHelper
    {
        /// <summary>
        /// Returns 0 when the page was added and 99 when any exception escaped. Anything added
        /// before the failure, such as the title paragraph, stays in the document.
        /// </summary>
        internal static int AddPages(ProfileModel profile, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                AddProfilePage(profile, pdfparams, document);
                return 0;
            }
            catch
            {
                return 99;
            }
        }

        /// <summary>
        /// The table is built in memory and added to the document only at the end, so the title is
        /// the only content written before all rows exist.
        /// </summary>
        private static void AddProfilePage(ProfileModel profile, PdfParameterObject pdfparams, Document document)
        {
            ConfigObject config = ConfigObject.Instance;
            LanguageMng lng = LanguageMng.Instance;
            // Value converters turn model numbers into display text; they are called with null
            // target type, parameter and culture, and their result is cast to string.
            ProfileHeightValueConverter profileHeightValueConverter = new ProfileHeightValueConverter();
            Base.Converters.AreaValueConverter areaValueConverter = new Base.Converters.AreaValueConverter();
            Base.Converters.KFactorValueConverter kFactorValueConverter = new Base.Converters.KFactorValueConverter();
            ProfileDistanceValueConverter profileDistanceValueConverter = new ProfileDistanceValueConverter();
            Base.Converters.RoughnessValueConverter roughnessValueConverter = new Base.Converters.RoughnessValueConverter();
            Base.Converters.RoughnessTypeValueConverter roughnessTypeValueConverter = new Base.Converters.RoughnessTypeValueConverter();

            // Title
            document.Add(new Paragraph(PdfHelpers.TextTitle(lng.GetString("ProfilePdfTitle"), pdfparams)));

            // Seven equal column weights; every row below spans cells so that their widths add up
            // to seven.
            float[] values = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f };
            int numcols = values.Length;
            // Parameter rows put a two-column label beside a value spanning the remaining five.
            int width_label = 2; // Width of label

            Table table = PdfHelpers.Table(values, pdfparams);
            // A title takes precedence; the file row appears only when there is no title but a
            // FileLabel, and it prints the name part of FileName.
            if (!string.IsNullOrEmpty(profile.Title))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("ProfileParamTitle"), width_label, pdfparams));
                table.AddCell(PdfHelpers.Cell(profile.Title, numcols - width_label, pdfparams));
            }
            else if (!string.IsNullOrEmpty(profile.FileLabel))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("ProfileParamFileName"), width_label, pdfparams));
                table.AddCell(PdfHelpers.Cell(System.IO.Path.GetFileName(profile.FileName), numcols - width_label, pdfparams));
            }
            // Radar position, zero point and a single roughness value are printed only when
            // AreaRedMode is off.
            if (!profile.AreaRedMode)
            {
                table.AddCell(PdfHelpers.Cell($"{lng.GetString("ProfileParamRadarPosition")} [{profile.UnitDistanceLabel}]", width_label, pdfparams));
                table.AddCell(PdfHelpers.Cell((string)profileDistanceValueConverter.Convert(profile.RadarYPos, null, null, null), numcols - width_label, pdfparams));

                table.AddCell(PdfHelpers.Cell($"{lng.GetString("ProfileParamZeroPoint")} [{profile.UnitDistanceLabel}]", width_label, pdfparams));
                table.AddCell(PdfHelpers.Cell((string)profileDistanceValueConverter.Convert(profile.HCorr, null, null, null), numcols - width_label, pdfparams));

                // One profile-wide roughness row is printed only when the roughness list is empty;
                // otherwise each item row carries its own roughness.
                if (profile.RoughnessList.RoughnessItems.Count < 1)
                {
                    table.AddCell(PdfHelpers.Cell((string)roughnessTypeValueConverter.Convert(config.ProfileRoughnessType, null, null, null), width_label, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)roughnessValueConverter.Convert(profile.Roughness, null, null, null), numcols - width_label, pdfparams));
                }
            }

            Image image;
            double ratio = 1.0;
            // Outside AreaRedMode the profile plot fills the first four columns and the k-factor
            // plot the last three. In AreaRedMode only the k-factor plot is drawn, across all
            // seven columns at ratio 1.0.
            if (!profile.AreaRedMode)
            {
                int ratioPart1 = 4;

                double ratiox = 0;
                double ratioy = 0;
                for (int i = 0; i < numcols; i++)
                {
                    if (i < ratioPart1)
                        ratiox += values[i];
                    else
                        ratioy += values[i];
                }

                // With seven weights of 1, ratiox = 4 and ratioy = 3, so the profile image gets
                // 4/7 of the page width and the k-factor image 3/7.
                ratio = ratiox / (ratiox + ratioy);
                image = ProfileImage(profile, ratio, pdfparams, document);
                // A null image from a failed render leaves its cell out.
                if (image != null)
                {
                    image.SetAutoScale(true);
                    table.AddCell(PdfHelpers.ImageCell(image, ratioPart1, pdfparams));
                }

                ratio = ratioy / (ratiox + ratioy);
                image = KFactorImage(profile, ratio, pdfparams, document);
                if (image != null)
                {
                    image.SetAutoScale(true);
                    table.AddCell(PdfHelpers.ImageCell(image, numcols - ratioPart1, pdfparams));
                }
            }
            else
            {
                image = KFactorImage(profile, ratio, pdfparams, document);
                if (image != null)
                {
                    image.SetAutoScale(true);
                    table.AddCell(PdfHelpers.ImageCell(image, numcols, pdfparams));
                }
            }

            // Header row of the item table: an empty number column, headers for height, area and
            // k-factor, then a roughness-type header or a blank cell, and a two-column filler.
            PdfTableCellModes tableofprofile = PdfTableCellModes.Header;

            table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", pdfparams), tableofprofile));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell($"{lng.GetString("ProfileItemZPos")} [{profile.UnitDistanceLabel}]", pdfparams), tableofprofile));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell($"{lng.GetString("ParamArea")} [{profile.UnitAreaLabel}]", pdfparams), tableofprofile));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell($"{lng.GetString("ParamKFactor")} [{lng.GetString("UnitPercent_Percent")}]", pdfparams), tableofprofile));
            if (profile.RoughnessList.RoughnessItems.Count > 0)
            {
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)roughnessTypeValueConverter.Convert(config.ProfileRoughnessType, null, null, null), pdfparams), tableofprofile));
            }
            else
            {
                // With an empty roughness list the fifth column stays blank and is drawn in Normal
                // mode, not Header style.
                tableofprofile = PdfTableCellModes.Normal;
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", pdfparams), tableofprofile));
            }

            tableofprofile = PdfTableCellModes.Normal;
            // The filler spans numcols - 5 = 2 columns, so the five data cells and the filler make
            // seven.
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", numcols - 5, pdfparams), tableofprofile));

            // Item rows are numbered from 01 with format D2. Row 16 switches to Bottom mode, and
            // because the mode is not reset inside this loop, any rows past sixteen keep Bottom
            // mode too.
            int pos = 1;
            foreach (DischargeItem item in profile.DischargeList.ActiveDischargeItems)
            {
                if (pos == 16)
                    tableofprofile = PdfTableCellModes.Bottom;

                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(pos.ToString("D2"), pdfparams), tableofprofile));
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)profileHeightValueConverter.Convert(item.ZPos, null, null, null), pdfparams), tableofprofile));
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)areaValueConverter.Convert(item.Area, null, null, null), pdfparams), tableofprofile));
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)kFactorValueConverter.Convert(item.KFactor, null, null, null), pdfparams), tableofprofile));
                // Per-item roughness is shown only when a roughness list exists; otherwise the
                // cell stays empty. This check reads ProfileModel.Instance, not the profile
                // parameter.
                if (ProfileModel.Instance.RoughnessList.RoughnessItems.Count > 0)
                {
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)roughnessValueConverter.Convert(item.Roughness, null, null, null), pdfparams), tableofprofile));
                }
                else
                {
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", pdfparams), tableofprofile));
                }
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", numcols - 5, pdfparams), tableofprofile));

                pos++;
            }
            // Pads with empty numbered rows up to 16, so the list always shows at least sixteen
            // lines; e.g. after 5 items rows 06 to 16 are added, after 16 or more none.
            for (; pos < 17; pos++)
            {
                if (pos == 16)
                    tableofprofile = PdfTableCellModes.Bottom;

                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(pos.ToString("D2"), pdfparams), tableofprofile));
                // One empty cell spans the height, area and k-factor columns.
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", 3, pdfparams), tableofprofile));
                if (ProfileModel.Instance.RoughnessList.RoughnessItems.Count > 0)
                {
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", pdfparams), tableofprofile));
                }
                else
                {
                    // With an empty roughness list this blank cell is Normal even on row 16, and
                    // the filler after it is always Normal, so on padded row 16 only the leading
                    // cells get Bottom styling.
                    tableofprofile = PdfTableCellModes.Normal;
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", pdfparams), tableofprofile));
                }
                tableofprofile = PdfTableCellModes.Normal;
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", numcols - 5, pdfparams), tableofprofile));
            }

            document.Add(table);
        }

        /// <summary>
        /// Renders the profile plot for the PDF. The shared config font size and the plot's default
        /// font are swapped for the PDF settings, the title is cleared, and the plot is rendered.
        /// Font size and font are then put back and the plot is updated again. Any exception yields
        /// null.
        /// </summary>
        private static Image ProfileImage(ProfileModel profile, double ratio, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                ConfigObject config = ConfigObject.Instance;

                Image image = null;
                int plotsize = config.FontSize;
                string plotfont = profile.PlotModelProfile.Plot.DefaultFont;

                PdfDocument pdfdoc = document.GetPdfDocument();
                PageSize pageSize = pdfdoc.GetDefaultPageSize();
                try
                {
                    config.FontSize = pdfparams.PlotFontSize;
                    profile.PlotModelProfile.Plot.DefaultFont = pdfparams.FontName;
                    profile.PlotModelProfile.Plot.Title = "";
                    profile.PlotModelProfile.UpdatePlot(true);

                    // Width is the page width times ratio; height is pw / ratio / 2, about half
                    // the full page width whatever the ratio. E.g. a 700-wide page gives 400 x 350
                    // at ratio 4/7 and 300 x 350 at ratio 3/7, so side-by-side images share one
                    // height.
                    int pw = Convert.ToInt32(pageSize.GetWidth() * ratio);
                    int ph = Convert.ToInt32((pw / ratio) / 2);

                    image = PdfHelpers.PlotToImage(profile.PlotModelProfile.Plot, pw, ph, pdfparams.PdfScaleFactor, pdfparams, pdfdoc);
                }
                finally
                {
                    // Restored even when rendering throws, since ConfigObject.Instance is shared
                    // and its font size would otherwise stay at the PDF setting.
                    config.FontSize = plotsize;
                    profile.PlotModelProfile.Plot.DefaultFont = plotfont;
                    profile.PlotModelProfile.UpdatePlot(true);
                }
                if (image != null)
                    return image;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Follows the same render-and-restore sequence as ProfileImage, applied to the k-factor
        /// plot model; it returns null on any failure.
        /// </summary>
        private static Image KFactorImage(ProfileModel profile, double ratio, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                ConfigObject config = ConfigObject.Instance;

                Image image = null;
                int plotsize = config.FontSize;
                string plotfont = profile.PlotModelKFactor.Plot.DefaultFont;

                PdfDocument pdfdoc = document.GetPdfDocument();
                PageSize pageSize = pdfdoc.GetDefaultPageSize();
                try
                {
                    config.FontSize = pdfparams.PlotFontSize;
                    profile.PlotModelKFactor.Plot.DefaultFont = pdfparams.FontName;
                    profile.PlotModelKFactor.Plot.Title = "";
                    profile.PlotModelKFactor.UpdatePlot(true);

                    int pw = Convert.ToInt32(pageSize.GetWidth() * ratio);
                    int ph = Convert.ToInt32((pw / ratio) / 2);

                    image = PdfHelpers.PlotToImage(profile.PlotModelKFactor.Plot, pw, ph, pdfparams.PdfScaleFactor, pdfparams, pdfdoc);
                }
                finally
                {
                    config.FontSize = plotsize;
                    profile.PlotModelKFactor.Plot.DefaultFont = plotfont;
                    profile.PlotModelKFactor.UpdatePlot(true);
                }
                if (image != null)
                    return image;
            }
            catch
            {
            }
            return null;
        }
    }
}
