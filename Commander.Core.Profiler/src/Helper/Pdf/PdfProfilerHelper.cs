/*
 * Renders a profiler measurement into an iText PDF layout Document: a summary page with station,
 * measurement, plot and per-passage statistics, then one page for each active passage. AddPages is
 * the only entry point; it builds the summary page first and then goes through the active
 * passages, making each the selected passage before its page is built. The two plot helpers
 * temporarily change the shared ConfigObject font size and the plot model's font to the PDF
 * settings, render the plot to an image, and restore both in a finally block. Row and column
 * counts are worked out by hand so that image row spans and per-row cell counts fit each table's
 * column widths.
 */
using System;
using System.IO;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Base.Helpers.Pdf.Constants;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.Profiler;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Commander.Core.Profiler.Converters;
using MvvmCross.Converters;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using iText.IO.Image;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace Commander.Core.Profiler.Helper.Pdf
{
    /// <summary>
    /// Stateless static helper; every call gets the measurement, PDF parameters and target Document
    /// as arguments, and nothing is kept between calls apart from the side effects on the
    /// measurement's passage selection and plot models.
    /// </summary>
    internal class PdfProfilerHelper
    {
        #region Methods

        #region Static methods

        /// <summary>
        /// Add measurement pdf pages to pdf document.
        /// </summary>
        /// <param name="measurement">Profiler measurement</param>
        /// <param name="pdfparams">Parameter for pdf properties</param>
        /// <param name="document">Pdf document to add pages</param>
        /// <returns>0=Success, 99=Error</returns>
        internal static int AddPages(ProfilerMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            // Any exception from page building or image loading ends here and becomes return code
            // 99; content already added to the document before the exception is not removed.
            try
            {
                // Add profiler measurement 
                AddProfilerPage(measurement, pdfparams, document);

                // Add transect pages
                int selectedIndex = measurement.PassagesList.SelectedIndex;
                // Only active passages get a page, in PassageItems order, so the page sequence
                // follows the list order and not passage.Index.
                foreach (ProfilerPassageObject passage in measurement.PassagesList.PassageItems)
                {
                    if (passage.Active)
                    {
                        // AddTransectPage draws its plot from measurement.PlotModelPassage rather
                        // than from the passage argument, so each passage is made the selected
                        // item before its page is built.
                        measurement.PassagesList.SelectedItem = passage;
                        AddTransectPage(passage, measurement, pdfparams, document);
                    }
                }
                // Restores the selection the caller had before the loop, so building the PDF
                // leaves the measurement's selected passage as it was on the success path.
                measurement.PassagesList.SelectedIndex = selectedIndex;

                // Success
                return 0;
            }
            catch
            {
                // Error
                return 99;
            }
        }

        /// <summary>
        /// Add profiler page.
        /// </summary>
        /// <param name="measurement">Profiler measurement</param>
        /// <param name="pdfparams">Parameter for pdf properties</param>
        /// <param name="document">Pdf document to add pages</param>
        private static void AddProfilerPage(ProfilerMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            // Converters are created per call and used through their Convert method with null
            // target type, parameter and culture; the returned object is cast to string for the
            // cell text.
            LanguageMng lng = LanguageMng.Instance;
            DischargeValueConverter dischargeConverter = new DischargeValueConverter();
            AreaValueConverter areaConverter = new AreaValueConverter();
            DistanceValueConverter distanceConverter = new DistanceValueConverter();
            FloatValueConverter floatConverter = new FloatValueConverter();
            // Copies only the padding and the enlarged cell font size into a separate parameter
            // object, used for the direction arrow images in the statistics table.
            PdfParameterObject pdfparamsarrow = PdfParameterImageArrow(pdfparams);

            // Page title
            Paragraph title = new Paragraph(PdfHelpers.TextTitle(lng.GetString("ProfilerPdfTitle"), pdfparams));
            document.Add(title);

            // Create main table
            float[] colWidths = new float[] { 1.5f, 1, 1, 1, 1 };
            // Column counts are spans in the five-column grid: the key column spans 1, a picture
            // takes 2, and a value spans what is left, 5 - 1 - 2 = 2 with a picture or 5 - 1 - 0 =
            // 4 without one.
            int colWidthsCount = colWidths.Length;
            int colWidthsCountKey = 1;
            // Starts at 3 for the always-present StationID, Location and Water rows and grows by
            // one for each optional row written below, so the picture cell's row span matches the
            // number of rows beside it; the optional checks here must match the ones used when
            // adding rows.
            int rowWidthsCount = 3;
            if (!string.IsNullOrEmpty(measurement.Station.Site)) { rowWidthsCount++; }
            if (!double.IsNaN(measurement.Station.Latitude)) { rowWidthsCount++; }
            if (!double.IsNaN(measurement.Station.Longitude)) { rowWidthsCount++; }
            if (!string.IsNullOrEmpty(measurement.Station.Comment)) { rowWidthsCount++; }

            // Create image
            Image img = null;
            // The picture is only loaded when a path is set and the file exists; it is read as
            // JPEG through a file Uri, and a failure while loading propagates up to AddPages.
            if (!string.IsNullOrEmpty(measurement.Station.Picture) && FileHelper.FileExists(measurement.Station.Picture))
            {
                img = new Image(ImageDataFactory.CreateJpeg(new Uri(measurement.Station.Picture)));
            }

            // Stays 0 when there is no station picture, so value cells then span all four non-key
            // columns.
            int colWidthsCountValue = 0;
            float maxImgWidth = 0;
            float maxImgHeight = 0;
            if (img != null)
            {
                // The picture is limited to two of the five nominal columns of page width and to
                // the page height divided by 5.5; for a 595 x 842 point page that is 595 / 5 * 2 =
                // 238 points wide and 842 / 5.5 ≈ 153 points high.
                colWidthsCountValue = 2;
                PageSize defaultpagesize = document.GetPdfDocument().GetDefaultPageSize();
                maxImgWidth = defaultpagesize.GetWidth();
                maxImgWidth /= colWidthsCount;
                maxImgWidth *= colWidthsCountValue;
                maxImgHeight = defaultpagesize.GetHeight();
                maxImgHeight /= 5.5f;
            }

            // Create station table
            Table tableStation = PdfHelpers.Table(colWidths, pdfparams);
            tableStation.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseStation"), colWidthsCount, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(lng.GetString("StationID"), colWidthsCountKey, pdfparams));
            // The picture cell is added right after the first key/value pair, so it starts in the
            // StationID row and spans rowWidthsCount rows down the right side of the table.
            tableStation.AddCell(PdfHelpers.Cell(measurement.Station.StationID, colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            if (img != null)
            {
                // Each maximum is set only when the picture is larger than the limit, so smaller
                // pictures keep their natural size.
                if (img.GetImageWidth() > maxImgWidth) { img.SetMaxWidth(maxImgWidth); }
                if (img.GetImageHeight() > maxImgHeight) { img.SetMaxHeight(maxImgHeight); }
                // A row span of rowWidthsCount makes the picture cover all the station rows
                // counted above; a different count would shift the following key/value cells into
                // the wrong columns.
                tableStation.AddCell(PdfHelpers.ImageCell(img, colWidthsCountValue, rowWidthsCount, pdfparams));
            }

            tableStation.AddCell(PdfHelpers.Cell(lng.GetString("StationLocation"), colWidthsCountKey, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(measurement.Station.Location, colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(lng.GetString("StationWater"), colWidthsCountKey, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(measurement.Station.Water, colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            if (!string.IsNullOrEmpty(measurement.Station.Site))
            {
                tableStation.AddCell(PdfHelpers.Cell(lng.GetString("StationSite"), colWidthsCountKey, pdfparams));
                tableStation.AddCell(PdfHelpers.Cell(measurement.Station.Site, colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            }
            if (!double.IsNaN(measurement.Station.Latitude))
            {
                tableStation.AddCell(PdfHelpers.Cell(lng.GetString("BaseLatitude"), colWidthsCountKey, pdfparams));
                tableStation.AddCell(PdfHelpers.Cell(ValueHelper.FloatToString(measurement.Station.Latitude), colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            }
            if (!double.IsNaN(measurement.Station.Longitude))
            {
                tableStation.AddCell(PdfHelpers.Cell(lng.GetString("BaseLongitude"), colWidthsCountKey, pdfparams));
                tableStation.AddCell(PdfHelpers.Cell(ValueHelper.FloatToString(measurement.Station.Longitude), colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            }
            if (!string.IsNullOrEmpty(measurement.Station.Comment))
            {
                tableStation.AddCell(PdfHelpers.Cell(lng.GetString("BaseComment"), colWidthsCountKey, pdfparams));
                tableStation.AddCell(PdfHelpers.Cell(measurement.Station.Comment, colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            }
            document.Add(tableStation);

            // Create image
            Image imgMeasurement = null;
            // The measurement picture follows the same load rule as the station picture: a
            // non-empty path to an existing file, read as JPEG.
            if (!string.IsNullOrEmpty(measurement.Picture) && FileHelper.FileExists(measurement.Picture))
            {
                imgMeasurement = new Image(ImageDataFactory.CreateJpeg(new Uri(measurement.Picture)));
            }
            // The size limits are only computed when the station table did not already compute
            // them; otherwise the earlier values are reused, since both are derived the same way
            // from the same page size.
            if (imgMeasurement != null && colWidthsCountValue == 0)
            {
                colWidthsCountValue = 2;
                PageSize defaultpagesize = document.GetPdfDocument().GetDefaultPageSize();
                maxImgWidth = defaultpagesize.GetWidth();
                maxImgWidth /= colWidthsCount;
                maxImgWidth *= colWidthsCountValue;
                maxImgHeight = defaultpagesize.GetHeight();
                maxImgHeight /= 5.5f;
            }
            // Without a measurement picture the value cells of the measurement table take the full
            // four columns, even when the station table had a picture.
            if (imgMeasurement == null) { colWidthsCountValue = 0; }
            // Reset for the measurement table; it is the row span given to the measurement picture
            // cell.
            rowWidthsCount = 3;

            // Create measurement table
            tableStation = PdfHelpers.Table(colWidths, pdfparams);
            tableStation.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseMeasurement"), colWidthsCount, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(lng.GetString("BaseDate"), colWidthsCountKey, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(ValueHelper.DateTimeToMelvatoDate(measurement.CreationTime), colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            if (imgMeasurement != null)
            {
                if (imgMeasurement.GetImageWidth() > maxImgWidth) { imgMeasurement.SetMaxWidth(maxImgWidth); }
                if (imgMeasurement.GetImageHeight() > maxImgHeight) { imgMeasurement.SetMaxHeight(maxImgHeight); }
                tableStation.AddCell(PdfHelpers.ImageCell(imgMeasurement, colWidthsCountValue, rowWidthsCount, pdfparams));
            }

            // Labels combine the localized parameter name with the configured unit in brackets,
            // e.g. "Discharge [m³/s]" if that is the configured discharge unit.
            string paramDischarge = string.Format("{0} [{1}]", lng.GetString("ParamDischarge"), ConfigObject.Instance.UnitDischarge);
            string paramArea = string.Format("{0} [{1}]", lng.GetString("ParamArea"), ConfigObject.Instance.UnitArea);
            string paramLevel = string.Format("{0} [{1}]", lng.GetString("ParamLevel"), ConfigObject.Instance.UnitDistance);
            // With more than one active passage the discharge and area labels switch to their mean
            // variants; the level label and the values shown (the measurement means) stay the same
            // in both cases.
            if (measurement.PassagesList.ActiveCount > 1)
            {
                paramDischarge = string.Format("{0} [{1}]", lng.GetString("ParamDischargeMean"), ConfigObject.Instance.UnitDischarge);
                paramArea = string.Format("{0} [{1}]", lng.GetString("ParamAreaMean"), ConfigObject.Instance.UnitArea);
            }

            // Add rows
            tableStation.AddCell(PdfHelpers.BoldCell(paramDischarge, colWidthsCountKey, pdfparams));
            // Discharge is the only bold row of this table, both label and value.
            tableStation.AddCell(PdfHelpers.BoldCell((string)dischargeConverter.Convert(measurement.DischargeMean, null, null, null), colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(paramArea, colWidthsCountKey, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell((string)areaConverter.Convert(measurement.AreaMean, null, null, null), colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell(paramLevel, colWidthsCountKey, pdfparams));
            tableStation.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(measurement.WaterLevelMean, null, null, null), colWidthsCount - colWidthsCountKey - colWidthsCountValue, pdfparams));
            document.Add(tableStation);

            // Create plot table
            tableStation = PdfHelpers.Table(colWidths, pdfparams);
            // A ratio of 1.0 makes the plot as wide as the page and half as high; see
            // ProfilerImage for the size calculation.
            double ratio = 1.0;
            // ProfilerImage returns null on any failure, in which case an empty table with no
            // cells is added in its place.
            Image imgProfiler = ProfilerImage(measurement, ratio, pdfparams, document);
            if (imgProfiler != null)
            {
                // Auto scale lets iText shrink the rendered plot to fit the full-width cell.
                imgProfiler.SetAutoScale(true);
                tableStation.AddCell(PdfHelpers.ImageCell(imgProfiler, colWidthsCount, pdfparams));
            }
            document.Add(tableStation);

            // Statistics

            // Create main table
            colWidths = new float[] { 1, 1, 1, 1, 1, 1 };
            // The statistics table has six equal columns: passage, direction, start time,
            // discharge, area and level; every row below must add six cells or the matching spans.
            tableStation = PdfHelpers.Table(colWidths, pdfparams);
            // The cell mode passed with each cell selects Header, Normal or Bottom styling in
            // PdfHelpers.TableCell; the mode is switched between row groups below.
            PdfTableCellModes mode = PdfTableCellModes.Header;

            // Create header rows
            tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ProfilerPassage"), pdfparams), mode));
            tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ProfilerParamPassageDirection"), pdfparams), mode));
            tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("BaseTimeStart"), pdfparams), mode));
            tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDischarge"), ConfigObject.Instance.UnitDischarge), pdfparams), mode));
            tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamArea"), ConfigObject.Instance.UnitArea), pdfparams), mode));
            // The level header takes its unit label from the measurement's profile, while the
            // other two units come from the global configuration.
            tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamLevel"), measurement.Profile.Profile.UnitDistanceLabel), pdfparams), mode));

            // Add passage rows
            mode = PdfTableCellModes.Normal;
            foreach (ProfilerPassageObject passage in measurement.PassagesList.PassageItems)
            {
                if (passage.Active)
                {
                    // Passage numbers are shown one-based, so Index 0 is printed as "1".
                    tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(ValueHelper.IntToString(passage.Index + 1, ""), pdfparams), mode));

                    // An undefined direction gets an empty cell so the row still has six cells.
                    if (passage.Direction == ProfilerPassageDirections.Undefined)
                    {
                        tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", pdfparams), mode));
                    }
                    else
                    {
                        // The plot variable is reused for the arrow image; the plot itself was
                        // already added to its own table above.
                        imgProfiler = new Image(ImageDataFactory.Create(FileHelper.StreamToByteArray(PdfHelpers.ImageDirection(passage.Direction))));
                        imgProfiler.SetAutoScale(false);
                        // The arrow is drawn at a height equal to the enlarged font size from
                        // pdfparamsarrow, e.g. a cell font size of 9 gives an arrow 11 points
                        // high.
                        imgProfiler.SetHeight(pdfparamsarrow.FontSizeCell);
                        tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.ImageCell(imgProfiler, pdfparamsarrow), mode));
                    }
                    tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(ValueHelper.DateTimeToMelvatoDateTimeMinutes(passage.DateTimeStart), pdfparams), mode));

                    tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)dischargeConverter.Convert(passage.Discharge, null, null, null), pdfparams), mode));
                    tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)areaConverter.Convert(passage.Area, null, null, null), pdfparams), mode));
                    tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.WaterLevel, null, null, null), pdfparams), mode));
                }
            }

            // Add footer row
            if (measurement.PassagesList.ActiveCount > 1)
            {
                // Mean row: the label spans the first three columns and the three mean values fill
                // discharge, area and level, giving six cells in total.
                mode = PdfTableCellModes.Bottom;
                // The means shown here are the same measurement values used in the measurement
                // table above.
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("BaseMean"), 3, pdfparams), mode));
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)dischargeConverter.Convert(measurement.DischargeMean, null, null, null), pdfparams), mode));
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)areaConverter.Convert(measurement.AreaMean, null, null, null), pdfparams), mode));
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)distanceConverter.Convert(measurement.WaterLevelMean, null, null, null), pdfparams), mode));
                mode = PdfTableCellModes.Normal;
                // The standard deviation row applies to discharge only; its value cell spans the
                // last three columns so the row still totals six.
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(lng.GetString("BaseStandardDeviation"), 3, pdfparams), mode));
                // The discharge converter formats the standard deviation, so it is shown with the
                // same formatting as discharge values.
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)dischargeConverter.Convert(measurement.DischargeStandardDeviation, null, null, null), 3, pdfparams), mode));
                mode = PdfTableCellModes.Bottom;
                // The coefficient of variation row uses a different Cell overload with two count
                // arguments; its label still fills three columns, like the other footer rows.
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("BaseCoefficientOfVariation"), lng.GetString("UnitPercent_Percent")), 3, colWidthsCountKey, pdfparams), mode));
                // Unlike the other conversions, this one passes 1 as the converter parameter to
                // the float converter.
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)floatConverter.Convert(measurement.DischargeCoefficientOfVariation, null, 1, null), 3, pdfparams), mode));
            }
            else
            {
                // With a single active passage no mean or spread is shown; one empty Bottom-mode
                // cell spanning all six columns closes the table instead.
                mode = PdfTableCellModes.Bottom;
                tableStation.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell("", colWidths.Length, pdfparams), mode));
            }

            document.Add(tableStation);
        }

        /// <summary>
        /// Add transect page.
        /// </summary>
        /// <param name="passage">Transect passage</param>
        /// <param name="measurement">Profiler measurement</param>
        /// <param name="pdfparams">Parameter for pdf properties</param>
        /// <param name="document">Pdf document to add pages</param>
        private static void AddTransectPage(ProfilerPassageObject passage, ProfilerMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            // Converters and arrow parameters are created again here, as in AddProfilerPage,
            // because nothing is shared between the two methods.
            LanguageMng lng = LanguageMng.Instance;
            ProfilerWaterLevelTypeValueConverter waterLevelTypeConverter = new ProfilerWaterLevelTypeValueConverter();
            DistanceValueConverter distanceConverter = new DistanceValueConverter();
            ProfilerDistanceValueConverter profilerDistanceConverter = new ProfilerDistanceValueConverter();
            ProfilerHeightValueConverter profilerHeightConverter = new ProfilerHeightValueConverter();
            VelocityValueConverter velocityConverter = new VelocityValueConverter();
            AreaValueConverter areaConverter = new AreaValueConverter();
            KFactorValueConverter kFactorConverter = new KFactorValueConverter();
            DischargeValueConverter dischargeConverter = new DischargeValueConverter();
            // Same arrow parameter object as on the summary page, so arrows have the same size on
            // both.
            PdfParameterObject pdfparamsarrow = PdfParameterImageArrow(pdfparams);

            // Page title
            document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
            // Each passage page starts with a page break and a title made of the localized passage
            // label and the one-based passage index.
            Paragraph title = new Paragraph(PdfHelpers.TextCellTitle(string.Format("{0} {1}", lng.GetString("ProfilerPassage"), passage.Index + 1), pdfparams));
            document.Add(title);

            // Create main table
            float[] colWidths = new float[] { 1, 1, 1, 1, 1 };
            // Here all five columns are equal and there is no picture, so every value spans 5 - 1
            // = 4 columns.
            int colWidthsCount = colWidths.Length;
            int colWidthsCountKey = 1;

            // Create table
            Table table = PdfHelpers.Table(colWidths, pdfparams);
            table.AddCell(PdfHelpers.Cell(lng.GetString("BaseTimeStart"), colWidthsCountKey, pdfparams));
            table.AddCell(PdfHelpers.Cell(ValueHelper.DateTimeToMelvatoDateTimeMinutes(passage.DateTimeStart), colWidthsCount - colWidthsCountKey, pdfparams));
            table.AddCell(PdfHelpers.Cell(lng.GetString("ProfilerParamWaterLevelType"), colWidthsCountKey, pdfparams));
            // The converter is called through its MvxValueConverter<ProfilerWaterLevelTypes,
            // string> base to turn the measurement's water level type into display text.
            table.AddCell(PdfHelpers.Cell((string)((MvxValueConverter<ProfilerWaterLevelTypes, string>)waterLevelTypeConverter).Convert(measurement.WaterLevelType, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
            // The rows shown depend on the measurement's water level type: only the start level,
            // only the end level, start and end plus the mean, or start and end for any other
            // type.
            switch (measurement.WaterLevelType)
            {
                // Only the passage's start Z position is shown for this type.
                case ProfilerWaterLevelTypes.StartValue:
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ProfilerLevelStart"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.ZPosStart, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    break;

                // Only the passage's end Z position is shown for this type.
                case ProfilerWaterLevelTypes.EndValue:
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ProfilerLevelEnd"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.ZPosEnd, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    break;

                // The mean row shows passage.WaterLevel through the profiler height converter,
                // while start and end use the general distance converter.
                case ProfilerWaterLevelTypes.Mean:
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ProfilerLevelStart"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.ZPosStart, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ProfilerLevelEnd"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.ZPosEnd, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ParamLevelMean"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)profilerHeightConverter.Convert(passage.WaterLevel, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    break;

                // Any other water level type shows the start and end levels without a mean row.
                default:
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ProfilerLevelStart"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.ZPosStart, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ProfilerLevelEnd"), measurement.Profile.Profile.UnitDistanceLabel), colWidthsCountKey, pdfparams));
                    table.AddCell(PdfHelpers.Cell((string)distanceConverter.Convert(passage.ZPosEnd, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
                    break;
            }
            // The direction row is left out completely when the direction is undefined, unlike the
            // summary table, which keeps an empty cell.
            if (passage.Direction != ProfilerPassageDirections.Undefined)
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("ProfilerParamPassageDirection"), colWidthsCountKey, pdfparams));
                Image imgDirection = new Image(ImageDataFactory.Create(FileHelper.StreamToByteArray(PdfHelpers.ImageDirection(passage.Direction))));
                imgDirection.SetAutoScale(false);
                imgDirection.SetHeight(pdfparamsarrow.FontSizeCell);
                // The arrow cell spans the four value columns and uses the arrow parameters for
                // padding and size.
                table.AddCell(PdfHelpers.ImageCell(imgDirection, colWidthsCount - colWidthsCountKey, pdfparamsarrow));
            }
            // Discharge is bold, the same way it is emphasised on the summary page.
            table.AddCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDischarge"), ConfigObject.Instance.UnitDischarge), colWidthsCountKey, pdfparams));
            table.AddCell(PdfHelpers.BoldCell((string)dischargeConverter.Convert(passage.Discharge, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
            table.AddCell(PdfHelpers.Cell(string.Format("{0} [{1}]", lng.GetString("ParamArea"), ConfigObject.Instance.UnitArea), colWidthsCountKey, pdfparams));
            table.AddCell(PdfHelpers.Cell((string)areaConverter.Convert(passage.Area, null, null, null), colWidthsCount - colWidthsCountKey, pdfparams));
            document.Add(table);

            // Create plot table
            table = PdfHelpers.Table(colWidths, pdfparams);
            // Same full-width, half-height plot sizing as on the summary page; see TransectImage.
            double ratio = 1.0;
            // On failure TransectImage returns null and an empty table is added instead of the
            // plot.
            Image imgTransect = TransectImage(measurement, ratio, pdfparams, document);
            if (imgTransect != null)
            {
                imgTransect.SetAutoScale(true);
                table.AddCell(PdfHelpers.ImageCell(imgTransect, colWidthsCount, pdfparams));
            }
            document.Add(table);

            // Statistics

            // Create main table
            colWidths = ConfigSession.Instance.FlagProfilerShowKFactor ? new float[] { 1, 1, 1, 1, 1, 1, 1, 1 } : new float[] { 1, 1, 1, 1, 1, 1, 1 };
            // The section table has seven columns, or eight when the K-factor column is enabled;
            // colWidthsCount is updated to match even though only the width array defines the
            // table.
            colWidthsCount = colWidths.Length;
            table = PdfHelpers.Table(colWidths, pdfparams);
            PdfTableCellModes mode = PdfTableCellModes.Header;

            // Create header rows
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ProfilerSection"), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ProfileItemPosition"), measurement.Profile.Profile.UnitDistanceLabel), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamVelocity"), ConfigObject.Instance.UnitVelocity), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamLevel"), measurement.Profile.Profile.UnitDistanceLabel), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamWaterDepth"), measurement.Profile.Profile.UnitDistanceLabel), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamArea"), ConfigObject.Instance.UnitArea), pdfparams), mode));
            // The same session flag is tested in the header, in each section row and in the
            // footer, so every row has exactly as many cells as columns; testing it in only some
            // places would shift cells into the wrong columns.
            if (ConfigSession.Instance.FlagProfilerShowKFactor)
            {
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("BasePercent"), lng.GetString("UnitPercent_Percent")), pdfparams), mode));
            }
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDischargeShort"), ConfigObject.Instance.UnitDischarge), pdfparams), mode));

            // Add section rows
            mode = PdfTableCellModes.Normal;
            // Only active sections are listed, in SectionItems order, with their one-based index
            // in the first column.
            foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
            {
                if (section.Active)
                {
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(ValueHelper.IntToString(section.Index + 1, ""), pdfparams), mode));
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)profilerDistanceConverter.Convert(section.YPos, null, null, null), pdfparams), mode));
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)velocityConverter.Convert(section.Velocity, null, null, null), pdfparams), mode));
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)profilerHeightConverter.Convert(section.WaterLevel, null, null, null), pdfparams), mode));
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)profilerDistanceConverter.Convert(section.Depth, null, null, null), pdfparams), mode));
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)areaConverter.Convert(section.Area, null, null, null), pdfparams), mode));
                    // K-factor cell, present only when the extra column exists.
                    if (ConfigSession.Instance.FlagProfilerShowKFactor)
                    {
                        table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)kFactorConverter.Convert(section.KFactor, null, null, null), pdfparams), mode));
                    }
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)dischargeConverter.Convert(section.Discharge, null, null, null), pdfparams), mode));
                }
            }

            // Add footer row
            mode = PdfTableCellModes.Header;
            // The footer uses Header styling; the section and position columns stay blank, and
            // passage-level totals or means fill the remaining columns.
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)velocityConverter.Convert(passage.VelocityMean, null, null, null), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)profilerHeightConverter.Convert(passage.WaterLevel, null, null, null), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)profilerDistanceConverter.Convert(passage.DepthMean, null, null, null), pdfparams), mode));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)areaConverter.Convert(passage.Area, null, null, null), pdfparams), mode));
            // A blank cell keeps the footer aligned with the optional K-factor column, for which
            // no passage total is shown.
            if (ConfigSession.Instance.FlagProfilerShowKFactor)
            {
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), mode));
            }
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)dischargeConverter.Convert(passage.Discharge, null, null, null), pdfparams), mode));

            document.Add(table);
        }

        /// <summary>
        /// Create profiler plot.
        /// </summary>
        /// <param name="measurement">Measurement object</param>
        /// <param name="ratio">Background canvas width ratio</param>
        /// <param name="pdfparams">Parameter for pdf properties</param>
        /// <param name="document">Pdf document to add content</param>
        /// <returns>Profiler plot</returns>
        private static Image ProfilerImage(ProfilerMeasurementObject measurement, double ratio, PdfParameterObject pdfparams, Document document)
        {
            // Every exception, including one from the restoring finally block, is swallowed and
            // turns into a null return, so a failed plot never aborts the PDF.
            try
            {
                ConfigObject config = ConfigObject.Instance;

                Image pimage = null;
                // The global font size and the plot's default font are saved first so the finally
                // block can put them back after rendering with the PDF settings.
                int fontsize = config.FontSize;
                string defaultfont = measurement.PlotModelProfiler.Plot.DefaultFont;

                PdfDocument pdf = document.GetPdfDocument();
                PageSize pagesize = pdf.GetDefaultPageSize();
                try
                {
                    // ConfigObject.Instance is shared application state, so the PDF font size is
                    // in effect for anything reading it until the finally block runs.
                    config.FontSize = pdfparams.PlotFontSize;
                    measurement.PlotModelProfiler.Plot.DefaultFont = pdfparams.FontName;
                    // The plot title is cleared before rendering and is not set back afterwards.
                    measurement.PlotModelProfiler.Plot.Title = "";
                    measurement.PlotModelProfiler.UpdatePlot(false);
                    // Width is the page width times the ratio, rounded to an integer; for a 595.28
                    // point page and ratio 1.0 that gives 595.
                    int width = Convert.ToInt32(pagesize.GetWidth() * ratio);
                    // Height is the width divided back by the ratio and halved, with
                    // Convert.ToInt32 rounding to the nearest even number at .5: 595 / 1.0 / 2.0 =
                    // 297.5 becomes 298.
                    int height = Convert.ToInt32(width / ratio / 2.0);
                    pimage = PdfHelpers.PlotToImage(measurement.PlotModelProfiler.Plot, width, height, pdfparams.PdfScaleFactor, pdfparams, pdf);
                }
                finally
                {
                    // Restores the saved settings and updates the plot again even when rendering
                    // threw, so the on-screen plot goes back to its normal font.
                    config.FontSize = fontsize;
                    measurement.PlotModelProfiler.Plot.DefaultFont = defaultfont;
                    measurement.PlotModelProfiler.UpdatePlot(true);
                }
                // Returns the rendered image only if PlotToImage produced one; otherwise it falls
                // through to null.
                if (pimage != null)
                {
                    return pimage;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Create transect plot.
        /// </summary>
        /// <param name="measurement">Measurement object</param>
        /// <param name="ratio">Background canvas width ratio</param>
        /// <param name="pdfparams">Parameter for pdf properties</param>
        /// <param name="document">Pdf document to add content</param>
        /// <returns>Transect plot</returns>
        private static Image TransectImage(ProfilerMeasurementObject measurement, double ratio, PdfParameterObject pdfparams, Document document)
        {
            // Same steps as ProfilerImage, applied to the passage plot model instead of the
            // profiler plot model.
            try
            {
                ConfigObject config = ConfigObject.Instance;

                Image pimage = null;
                int fontsize = config.FontSize;
                string defaultfont = measurement.PlotModelPassage.Plot.DefaultFont;

                PdfDocument pdf = document.GetPdfDocument();
                PageSize pagesize = pdf.GetDefaultPageSize();
                try
                {
                    config.FontSize = pdfparams.PlotFontSize;
                    measurement.PlotModelPassage.Plot.DefaultFont = pdfparams.FontName;
                    measurement.PlotModelPassage.Plot.Title = "";
                    // The passage plot is updated before rendering so the PDF font and cleared
                    // title take effect, and updated again in the finally block after the settings
                    // are restored.
                    measurement.PlotModelPassage.UpdatePlot(false);
                    int width = Convert.ToInt32(pagesize.GetWidth() * ratio);
                    int height = Convert.ToInt32(width / ratio / 2.0);
                    pimage = PdfHelpers.PlotToImage(measurement.PlotModelPassage.Plot, width, height, pdfparams.PdfScaleFactor, pdfparams, pdf);
                }
                finally
                {
                    // Restores the global font size and the plot font exactly as in ProfilerImage,
                    // whether or not rendering succeeded.
                    config.FontSize = fontsize;
                    measurement.PlotModelPassage.Plot.DefaultFont = defaultfont;
                    measurement.PlotModelPassage.UpdatePlot(true);
                }
                if (pimage != null)
                {
                    return pimage;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Create PdfParameterObject for pdf arrow image helper.
        /// </summary>
        private static PdfParameterObject PdfParameterImageArrow(PdfParameterObject pdfparams)
        {
            // A new parameter object is built rather than a copy of pdfparams, so only the two
            // properties set here differ from the PdfParameterObject defaults.
            PdfParameterObject pdfparamsarrow = new PdfParameterObject();
            pdfparamsarrow.PaddingCellTop = 1.0f;
            // The arrow's cell font size is two points above the normal cell font; callers use it
            // as the arrow image height.
            pdfparamsarrow.FontSizeCell = pdfparams.FontSizeCell + 2.0f;
            return pdfparamsarrow;
        }

        #endregion

        #endregion
    }
}
