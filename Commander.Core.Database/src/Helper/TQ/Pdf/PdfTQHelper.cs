/*
 * Builds the tracer-measurement report pages into an iText layout Document. AddPages always writes
 * the main measurement page first. It then adds optional pictures, calibration, prominent-points
 * and uncertainty pages in a fixed order, depending on ConfigObject flags. Each page reads the
 * TQMeasurementObject, turns raw doubles into text through value converters, takes unit strings
 * from the config, and places cells in PdfHelpers tables. Empty cells pad rows so that every row
 * keeps its table's column count. Charts are exported by temporarily changing shared plot models,
 * the config font size and session state, then restoring them in finally blocks.
 */
using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using OxyPlot;
using System;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Base.Helpers.Pdf.Constants;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Pdf
{
    /// <summary>
    /// Helps with pages
    /// </summary>
    internal class PdfTQHelper
    {
        #region PDF
        /// <summary>
        /// Appends every report page for one measurement to document. Returns 0 when all pages were
        /// written and 99 when any page threw. Pages already added stay in the document after a
        /// failure, so callers must check the returned code rather than expect an exception.
        /// </summary>
        internal static int AddPages(TQMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                // The measurement page is unconditional and goes first. Every optional page below
                // starts with its own page break, so none of them continues the measurement page.
                MeasurementPage(measurement, pdfparams, document);
                // Each flag is read from the config singleton at call time. A cleared flag skips
                // the page entirely. A page method may still add nothing, for example when no
                // sensor is active or no picture file exists.
                if (ConfigObject.Instance.ReportPicturesPage) { PicturesPage(measurement, pdfparams, document); }
                if (ConfigObject.Instance.ReportCalibrationPage) { CalibrationPage(measurement, pdfparams, document); }
                if (ConfigObject.Instance.ReportProminentPointsPage) { ProminentPointsPage(measurement, pdfparams, document); }
                if (ConfigObject.Instance.ReportPageUncertainty) { PageUncertainty(measurement, pdfparams, document); }
                return 0;
            }
            catch
            {
                // Any exception from building tables, reading images or rendering charts is
                // swallowed here and surfaces only through this value.
                return 99;
            }
        }

        /// <summary>
        /// Writes the main page as a sequence of six-column tables: station data, measurement
        /// setup, discharge per sensor, a calibration summary (only when some sensor is active) and
        /// the measurement chart. Every row must add up to exactly six columns, so empty cells
        /// stand in wherever a mode-specific value is absent. Dropping any of them shifts every
        /// following cell into the wrong column.
        /// </summary>
        private static void MeasurementPage(TQMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            var config = ConfigObject.Instance;
            var lng = LanguageMng.Instance;
            // The converters are created once per call and reused for all cells. They produce the
            // number text, while the matching unit strings are appended separately from config.
            var levelConverter = new TQDistanceLevelValueConverter();
            var dissolutionConverter = new TQDistanceDissolutionValueConverter();
            var massConverter = new TQMassConductivityValueConverter();
            var fluorConverter = new TQMassFluorescenceValueConverter();
            var injectionModeConverter = new TQInjectionModeValueConverter();
            var injectionRateConverter = new TQInjectionRateValueConverter();
            var conductivityConverter = new ConductivityValueConverter();
            var voltageConverter = new VoltageValueConverter();
            var temperatureConverter = new TemperatureValueConverter();
            var coefficientConverter = new TQCoefficientValueConverter();
            var correlationConverter = new TQCorrelationValueConverter();
            var dischargeConverter = new DischargeValueConverter();
            var percentConverter = new PercentValueConverter();

            // tlen holds relative widths: the label column is 1.5 times as wide as each of the
            // other five. cols must equal tlen.Length so that title cells span the whole row.
            int cols = 6;
            float[] tlen = new float[] { 1.5f, 1f, 1f, 1f, 1f, 1f };
            // Page heading above the tables, taken from the language resources like every label in
            // this file.
            var tx1 = PdfHelpers.TextTitle(lng.GetString("ReportTitle"), pdfparams);
            document.Add(new Paragraph(tx1));

            var table = PdfHelpers.Table(tlen, pdfparams);

            // Title row spanning all six columns; each table in this method starts with one.
            table.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseStation"), cols, pdfparams));

            table.AddCell(PdfHelpers.Cell(lng.GetString("StationID"), pdfparams));
            // The first data row holds the label, a two-column value, and then the comment label
            // and comment block added below, giving 1 + 2 + 1 + 2 = 6 columns.
            table.AddCell(PdfHelpers.Cell(measurement.MeasurementSetup.Station.StationID, 2, pdfparams));

            // The comment block is added in the first row with the arguments 2 and 4. These match
            // a two-column area covering the ID, location, water and site rows. Each later row
            // contributes only four columns (label, two-wide value, spacer), which leaves room for
            // that block.
            var stationc = measurement.MeasurementSetup.Station.Comment;
            if (!string.IsNullOrEmpty(stationc))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("BaseComment"), pdfparams));
                table.AddCell(PdfHelpers.Cell(stationc, 2, 4, pdfparams));
            }
            else
            {
                // With no station comment, a block of the same shape is still added, empty, so the
                // rows below keep their six-column alignment.
                table.AddCell(PdfHelpers.Cell("", pdfparams));
                table.AddCell(PdfHelpers.Cell("", 2, 4, pdfparams));
            }

            table.AddCell(PdfHelpers.Cell(lng.GetString("StationLocation"), pdfparams));
            table.AddCell(PdfHelpers.Cell(measurement.MeasurementSetup.Station.Location, 2, pdfparams));
            // Spacer before the area occupied by the comment block; location, water and site rows
            // all end this way.
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            table.AddCell(PdfHelpers.Cell(lng.GetString("StationWater"), pdfparams));
            table.AddCell(PdfHelpers.Cell(measurement.MeasurementSetup.Station.Water, 2, pdfparams));
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            table.AddCell(PdfHelpers.Cell(lng.GetString("StationSite"), pdfparams));
            table.AddCell(PdfHelpers.Cell(measurement.MeasurementSetup.Station.Site, 2, pdfparams));
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            // Each section is added to the document as soon as it is complete, and the variable is
            // reused for the next table.
            document.Add(table);

            table = PdfHelpers.Table(tlen, pdfparams);

            table.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseMeasurement"), cols, pdfparams));

            table.AddCell(PdfHelpers.Cell(lng.GetString("BaseDateTime"), pdfparams));
            // DateTimeMinute formats the creation time for display. The row then gets the comment
            // label and block, which fill its remaining three columns.
            table.AddCell(PdfHelpers.Cell(TQConvertObject.Instance.DateTimeMinute(measurement.MeasurementSetup.CreationTime), 2, pdfparams));

            var measurementc = measurement.MeasurementSetup.Comment;
            // measurementcrows is the height of the comment block in rows: date, operators,
            // injection data, input site, dissolution distance and water level. Slug injection
            // uses one injection row, giving 6. Constant rate uses two (mode and rate), so the
            // count is raised to 7.
            int measurementcrows = 6;
            if (measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate)
            {
                measurementcrows += 1;//one additional row
            }
            if (!string.IsNullOrEmpty(measurementc))
            {
                table.AddCell(PdfHelpers.Cell(lng.GetString("BaseComment"), pdfparams));
                table.AddCell(PdfHelpers.Cell(measurementc, 2, measurementcrows, pdfparams));
            }
            else
            {
                table.AddCell(PdfHelpers.Cell("", pdfparams));
                table.AddCell(PdfHelpers.Cell("", 2, measurementcrows, pdfparams));
            }

            table.AddCell(PdfHelpers.Cell(lng.GetString("MeasurementSetupOperators"), pdfparams));
            table.AddCell(PdfHelpers.Cell(measurement.MeasurementSetup.Observer, 2, pdfparams));
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            // Slug injection shows the tracer input amount, using the mass converter and unit that
            // match the measurement mode. Constant rate shows the injection mode text and the
            // injection rate on two separate rows.
            switch (measurement.MeasurementSetup.InjectionMode)
            {
                case TQInjectionModes.SlugInjection:
                    table.AddCell(PdfHelpers.Cell(lng.GetString("MeasurementSetupTracerInputAmount"), pdfparams));
                    // NaN marks an unset amount. The value cell is then blank but still two
                    // columns wide, followed by the usual spacer.
                    if (!double.IsNaN(measurement.MeasurementSetup.TracerInputAmount))
                    {
                        switch (measurement.MeasurementSetup.TQMeasurementMode)
                        {
                            case TQMeasurementModes.Conductivity:
                                // Conductivity and fluorescence use different mass converters and
                                // units; the unit is read from config at the time the cell is
                                // built.
                                table.AddCell(PdfHelpers.Cell(string.Format("{0} {1}", (string)massConverter.Convert(measurement.MeasurementSetup.TracerInputAmount, null, null, null), config.UnitTQMassConductivity), 2, pdfparams));
                                break;
                            case TQMeasurementModes.Fluorescence:
                                table.AddCell(PdfHelpers.Cell(string.Format("{0} {1}", (string)fluorConverter.Convert(measurement.MeasurementSetup.TracerInputAmount, null, null, null), config.UnitTQMassFluorescence), 2, pdfparams));
                                break;
                        }
                    }
                    else
                    {
                        table.AddCell(PdfHelpers.Cell("", 2, pdfparams));
                    }
                    table.AddCell(PdfHelpers.Cell("", pdfparams));
                    break;

                case TQInjectionModes.ConstantRate:
                    table.AddCell(PdfHelpers.Cell(lng.GetString("BaseInjection"), pdfparams));
                    // In this branch InjectionMode is always ConstantRate, so the converter
                    // supplies that mode's display text.
                    table.AddCell(PdfHelpers.Cell((string)injectionModeConverter.Convert(measurement.MeasurementSetup.InjectionMode, null, null, null), 2, pdfparams));
                    table.AddCell(PdfHelpers.Cell("", pdfparams));

                    table.AddCell(PdfHelpers.Cell(lng.GetString("BaseInjectionRate"), pdfparams));
                    // The rate is NaN-checked like the tracer amount, so an unset rate prints as a
                    // blank two-column cell.
                    if (!double.IsNaN(measurement.MeasurementSetup.TracerInjectionRate))
                    {
                        table.AddCell(PdfHelpers.Cell(string.Format("{0} {1}", (string)injectionRateConverter.Convert(measurement.MeasurementSetup.TracerInjectionRate, null, null, null), config.UnitTQInjectionRate), 2, pdfparams));
                    }
                    else
                    {
                        table.AddCell(PdfHelpers.Cell("", 2, pdfparams));
                    }
                    table.AddCell(PdfHelpers.Cell("", pdfparams));
                    break;
            }

            table.AddCell(PdfHelpers.Cell(lng.GetString("MeasurementSetupInputSite"), pdfparams));
            table.AddCell(PdfHelpers.Cell(measurement.MeasurementSetup.InputSite, 2, pdfparams));
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            table.AddCell(PdfHelpers.Cell(lng.GetString("ParamSetupDissolutionDistance"), pdfparams));
            // Unset distances and levels also come through as NaN and produce blank value cells
            // instead of converter output.
            if (!double.IsNaN(measurement.MeasurementSetup.DissolutionDistance))
            {
                table.AddCell(PdfHelpers.Cell(string.Format("{0} {1}", (string)dissolutionConverter.Convert(measurement.MeasurementSetup.DissolutionDistance, null, null, null), config.UnitTQDistanceDissolution), 2, pdfparams));
            }
            else
            {
                table.AddCell(PdfHelpers.Cell("", 2, pdfparams));
            }
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            table.AddCell(PdfHelpers.Cell(lng.GetString("ParamSetupWaterLevel"), pdfparams));
            if (!double.IsNaN(measurement.MeasurementSetup.WaterLevel))
            {
                table.AddCell(PdfHelpers.Cell(string.Format("{0} {1}", (string)levelConverter.Convert(measurement.MeasurementSetup.WaterLevel, null, null, null), config.UnitTQDistanceLevel), 2, pdfparams));
            }
            else
            {
                table.AddCell(PdfHelpers.Cell("", 2, pdfparams));
            }
            table.AddCell(PdfHelpers.Cell("", pdfparams));

            // Station and setup tables are complete at this point; the result tables below depend
            // on which sensors are active.
            document.Add(table);

            // cnt counts sensors that have a series in TimeSeries flagged active and not flagged
            // background. It decides whether a deviation column and a mean-value footer appear,
            // and how many padding cells keep the table at six columns. A sensor without a
            // matching series is not counted.
            int cnt = 0;
            foreach (var item in measurement.Sensors)
            {
                if (measurement.TimeSeries.ContainsKey(item.SensorID))
                {
                    if (measurement.TimeSeries[item.SensorID].IsActive)
                    {
                        if (!measurement.TimeSeries[item.SensorID].IsBackground)
                        {
                            cnt++;
                        }
                    }
                }
            }
            // The discharge table is built even when cnt is zero. It then holds only its title and
            // header row.
            table = PdfHelpers.Table(tlen, pdfparams);

            table.AddCell(PdfHelpers.TitleCell(lng.GetString("ParamDischarge"), cols, pdfparams));

            // header stays Normal throughout this method and is passed to TableCell for every
            // header-style cell.
            PdfTableCellModes header = PdfTableCellModes.Normal;

            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDischargeShort"), config.UnitDischarge), pdfparams), header));
            // The deviation column appears only when more than one sensor is counted. For one or
            // no sensor, its place is taken by the padding cell added after the mode-specific
            // headers.
            if (cnt > 1)
            {
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), lng.GetString("UnitPercent_Percent")), pdfparams), header));
            }

            // The base-value header follows the measurement mode: conductivity units for
            // conductivity, voltage units for fluorescence.
            switch (measurement.MeasurementSetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity), pdfparams), header));
                    break;

                case TQMeasurementModes.Fluorescence:
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamBaseValueFluorescenceShort"), config.UnitVoltage), pdfparams), header));
                    break;
            }

            // The next column is the peak for slug injection or the constant-rate offset, in the
            // mode's unit. It is followed by temperature for conductivity or a blank header for
            // fluorescence. The header row totals label + discharge + deviation-or-padding + base
            // + peak/offset + temperature-or-blank = 6.
            switch (measurement.MeasurementSetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    switch (measurement.MeasurementSetup.InjectionMode)
                    {
                        case TQInjectionModes.SlugInjection:
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("BaseMaximumShort"), config.UnitConductivity), pdfparams), header));
                            break;

                        case TQInjectionModes.ConstantRate:
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("BaseConstantRateOffset"), config.UnitConductivity), pdfparams), header));
                            break;
                    }
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature), pdfparams), header));
                    break;

                case TQMeasurementModes.Fluorescence:
                    switch (measurement.MeasurementSetup.InjectionMode)
                    {
                        case TQInjectionModes.SlugInjection:
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("BaseMaximumShort"), config.UnitVoltage), pdfparams), header));
                            break;
                        case TQInjectionModes.ConstantRate:
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("BaseConstantRateOffset"), config.UnitVoltage), pdfparams), header));
                            break;
                    }
                    // Fluorescence has no temperature value, so this blank header keeps the column
                    // in place.
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
                    break;
            }

            if (cnt <= 1)
            {
                // Padding for the missing deviation column, keeping the header at six cells when
                // cnt is 0 or 1.
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
            }

            // bkgrndname holds the calibration label of the background sensor and is printed in
            // the base-value column for non-background results. It stays empty when
            // BackgroundTimeSeries returns null or the sensor ID is missing from SensorsList.
            string bkgrndname = string.Empty;
            var timeSeries = TQMeasurementCalculationHelper.BackgroundTimeSeries(measurement);
            if (timeSeries != null)
            {
                if (measurement.MeasurementSetup.CalibrationSetup.SensorsList.ContainsKey(timeSeries.SensorID))
                {
                    bkgrndname = measurement.MeasurementSetup.CalibrationSetup.SensorsList[timeSeries.SensorID].Label;
                }
            }

            // The loop index i, not a count of printed rows, goes to CellHeaderSensorLine. The
            // colour therefore depends on the sensor's position in measurement.Sensors and stays
            // the same when earlier sensors are skipped.
            for (int i = 0; i < measurement.Sensors.Count; i++)
            {
                var sensor = measurement.Sensors[i];
                if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                {
                    if (measurement.TimeSeries[sensor.SensorID].IsActive)
                    {
                        if (!measurement.TimeSeries[sensor.SensorID].IsBackground)
                        {
                            // A row is written only for a sensor with a stored result. cnt does
                            // not check this, so the deviation column and padding follow the
                            // active-sensor count rather than the number of printed rows.
                            if (measurement.MeasurementResultList.ContainsKey(sensor.SensorID))
                            {
                                var result = measurement.MeasurementResultList[sensor.SensorID];

                                // First cell: coloured line plus label; then the converted
                                // discharge value.
                                table.AddCell(CellHeaderSensorLine(sensor.Label, i, pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dischargeConverter.Convert(result.Discharge, null, null, null), pdfparams));
                                if (cnt > 1)
                                {
                                    // Deviation is formatted with one decimal place, in the same
                                    // conditional column as its header.
                                    table.AddCell(PdfHelpers.Cell(ValueHelper.FloatToString(result.Deviation, 1, false), pdfparams));
                                }
                                                                
                                // When the measurement has a background and this result is not
                                // one, the base-value column shows the background sensor's label
                                // instead of the result's own base value text.
                                if (measurement.HasBackground && !result.IsBackground)
                                {
                                    table.AddCell(PdfHelpers.Cell(bkgrndname, pdfparams));
                                }
                                else
                                {
                                    table.AddCell(PdfHelpers.Cell(result.BaseValueText, pdfparams));
                                }
                                // All three values start as NaN. They stay NaN when the matching
                                // index is -1 or, for injectionrate, when ConstantRateList has no
                                // entry for the sensor. The converters below then receive NaN.
                                double maxval = double.NaN;
                                double injectionrate = double.NaN;
                                double bkgrndtemp = double.NaN;
                                if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                                {
                                    // The indices select entries of CalcMeasurementValues.Values,
                                    // and -1 means not determined. The temperature is taken at the
                                    // calculation start point, not at the maximum.
                                    if (result.IndexMaximum > -1) { maxval = measurement.TimeSeries[sensor.SensorID].CalcMeasurementValues.Values[result.IndexMaximum].Value; }
                                    if (result.IndexCalculationStart > -1) { bkgrndtemp = measurement.TimeSeries[sensor.SensorID].CalcMeasurementValues.Values[result.IndexCalculationStart].Temperature; }
                                }
                                // For constant rate, the sensor's offset fills the column that
                                // holds the maximum for slug injection, matching the header chosen
                                // for the mode.
                                if (measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate)
                                {
                                    if (measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensor.SensorID))
                                    {
                                        injectionrate = measurement.MeasurementSetup.ConstantRateList[sensor.SensorID].Offset;
                                    }
                                }

                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                {
                                    case TQMeasurementModes.Conductivity:
                                        switch (measurement.MeasurementSetup.InjectionMode)
                                        {
                                            case TQInjectionModes.SlugInjection:
                                                // Every conductivity value in this file passes true
                                                // as the converter's third argument; its meaning
                                                // lies inside the converter.
                                                table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(maxval, null, true, null), pdfparams));
                                                break;
                                            case TQInjectionModes.ConstantRate:
                                                table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(injectionrate, null, true, null), pdfparams));
                                                break;
                                        }
                                        // Temperature at the calculation start fills the
                                        // conductivity temperature column.
                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(bkgrndtemp, null, null, null), pdfparams));
                                        break;

                                    case TQMeasurementModes.Fluorescence:
                                        switch (measurement.MeasurementSetup.InjectionMode)
                                        {
                                            case TQInjectionModes.SlugInjection:
                                                table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(maxval, null, null, null), pdfparams));
                                                break;
                                            case TQInjectionModes.ConstantRate:
                                                table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(injectionrate, null, null, null), pdfparams));
                                                break;
                                        }
                                        // Fluorescence rows leave the temperature column blank,
                                        // matching the blank header.
                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                        break;
                                }

                                // Row padding that mirrors the header padding when there is no
                                // deviation column.
                                if (cnt <= 1)
                                {
                                    table.AddCell(PdfHelpers.Cell("", pdfparams));
                                }
                            }
                        }
                    }
                }
            }

            // Footer only when at least one sensor was counted. It consists of a label cell and a
            // five-column value cell, giving six columns.
            if (cnt > 0)
            {
                header = PdfTableCellModes.Normal;
                if (cnt > 1)
                {
                    // The footer is labelled as a mean for several sensors, and simply as
                    // discharge when cnt is 1.
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("BaseMeanValue"), pdfparams), header));
                }
                else if (cnt == 1)
                {
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ParamDischarge"), pdfparams), header));
                }
                // The extended footer requires the uncertainty module in the session,
                // UncertaintyShow in config and a computed UncertaintyResult. Its text is mean
                // ±absolute uncertainty, then the relative uncertainty in parentheses with the
                // percent unit text. For example, converted strings 1.23, 0.05 and 4.1 give "1.23
                // ±0.05 (±4.1" plus the unit text and ")".
                if (ConfigSession.Instance.ModuleUncertainty && config.UncertaintyShow && !double.IsNaN(measurement.UncertaintyResult))
                {
                    string meandischarge = (string)dischargeConverter.Convert(measurement.DischargeMean, null, null, null);
                    string deviation = (string)dischargeConverter.Convert(measurement.UncertaintyDischarge, null, null, null);
                    string plusMinus = (string)percentConverter.Convert(measurement.UncertaintyResult, null, null, null);
                    string c = string.Format("{0} ±{1} (±{2}{3})", meandischarge, deviation, plusMinus, lng.GetString("UnitPercent_Percent"));
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(c, 5, pdfparams), header));
                }
                else
                {
                    // Without uncertainty data, only the converted mean discharge fills the
                    // five-column cell.
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)dischargeConverter.Convert(measurement.DischargeMean, null, null, null), 5, pdfparams), header));
                }
            }

            document.Add(table);

            // The calibration summary needs at least one active series. SensorsActive also counts
            // background series, so this can be true while cnt is 0.
            if (SensorsActive(measurement))
            {
                table = PdfHelpers.Table(tlen, pdfparams);

                table.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseCalibration"), cols, pdfparams));

                // When the calibration setup has IsEdit set, the date row is left out and every
                // header after the coefficient becomes a single blank four-column cell.
                if (!measurement.MeasurementSetup.CalibrationSetup.IsEdit)
                {
                    table.AddCell(PdfHelpers.Cell(lng.GetString("BaseDateTime"), pdfparams));
                    // Label plus a five-column date cell fills the row.
                    table.AddCell(PdfHelpers.Cell(TQConvertObject.Instance.DateTimeMinute(measurement.MeasurementSetup.CalibrationSetup.CreationTime), 5, pdfparams));
                }

                header = PdfTableCellModes.Normal;
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ParamCoefficient"), pdfparams), header));
                if (measurement.MeasurementSetup.CalibrationSetup.IsEdit)
                {
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", 4, pdfparams), header));
                }
                else
                {
                    // Full header: label, coefficient, correlation, base value, temperature or
                    // blank, and a trailing blank, giving six columns.
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ParamCorrelation"), pdfparams), header));
                    switch (measurement.MeasurementSetup.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity), pdfparams), header));
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature), pdfparams), header));
                            break;

                        case TQMeasurementModes.Fluorescence:
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamBaseValueFluorescenceShort"), config.UnitVoltage), pdfparams), header));
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
                            break;
                    }
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
                }

                // Sensors are grouped by curve type. First come all sensors whose series has curve
                // type Values, then, if the measurement has a background, those of type
                // Background. Within each group the order of measurement.Sensors is kept.
                foreach (var curveType in CurveTypeList(measurement))
                {
                    for (int i = 0; i < measurement.Sensors.Count; i++)
                    {
                        var sensor = measurement.Sensors[i];
                        if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                        {
                            if (measurement.TimeSeries[sensor.SensorID].IsActive)
                            {
                                if (!measurement.TimeSeries[sensor.SensorID].IsBackground)
                                {
                                    if (measurement.TimeSeries[sensor.SensorID].MeasurementCurveType == curveType)
                                    {
                                        // Sensors without an entry in SensorCalibrationsList get
                                        // no row.
                                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensor.SensorID))
                                        {
                                            var calibration = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensor.SensorID];

                                            table.AddCell(CellHeaderSensorLine(sensor.Label, i, pdfparams));
                                            table.AddCell(PdfHelpers.Cell((string)coefficientConverter.Convert(calibration.Coefficient, null, null, null), pdfparams));
                                            // With CoefficientIsEdit set, only the coefficient is
                                            // printed, and the remaining four columns become one
                                            // blank cell.
                                            if (calibration.CoefficientIsEdit)
                                            {
                                                table.AddCell(PdfHelpers.Cell("", 4, pdfparams));
                                            }
                                            else
                                            {
                                                // Correlation, base value, temperature (or blank for
                                                // fluorescence) and a trailing blank complete the
                                                // six columns, mirroring the header.
                                                table.AddCell(PdfHelpers.Cell((string)correlationConverter.Convert(calibration.Correlation, null, null, null), pdfparams));
                                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                                {
                                                    case TQMeasurementModes.Conductivity:
                                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(calibration.BaseValue, null, true, null), pdfparams));
                                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(calibration.Temperature, null, null, null), pdfparams));
                                                        break;

                                                    case TQMeasurementModes.Fluorescence:
                                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(calibration.BaseValue, null, null, null), pdfparams));
                                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                                        break;
                                                }
                                                table.AddCell(PdfHelpers.Cell("", pdfparams));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                document.Add(table);
            }

            // The chart sits in its own one-cell table spanning all six columns. If
            // GetMeasurementImage returns null, an empty table is still added.
            table = PdfHelpers.Table(tlen, pdfparams);

            // ratio 1.0 renders the chart at full page width; GetMeasurementImage derives the
            // height from it.
            var ratio = 1.0;
            var image = GetMeasurementImage(measurement, ratio, pdfparams, document);
            if (image != null)
            {
                // SetAutoScale lets iText scale the image down to fit the cell.
                image.SetAutoScale(true);
                table.AddCell(PdfHelpers.ImageCell(image, tlen.Length, pdfparams));
            }

            document.Add(table);
        }

        /// <summary>
        /// Adds a page with the station picture and the measurement picture, each in its own titled
        /// one-column table. Nothing is added, not even the page break, when no sensor is active or
        /// neither picture path names an existing file.
        /// </summary>
        private static void PicturesPage(TQMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            if (!SensorsActive(measurement)) { return; }

            Image imgStation = null;
            // Both the non-empty check and the existence check must pass. The path is then wrapped
            // in a Uri and read through CreateJpeg, and any exception from that read propagates to
            // AddPages, which returns 99.
            if (!string.IsNullOrEmpty(measurement.MeasurementSetup.Station.Picture) && FileHelper.FileExists(measurement.MeasurementSetup.Station.Picture))
            {
                imgStation = new Image(iText.IO.Image.ImageDataFactory.CreateJpeg(new Uri(measurement.MeasurementSetup.Station.Picture)));
            }
            Image imgMeasurement = null;
            if (!string.IsNullOrEmpty(measurement.MeasurementSetup.Picture) && FileHelper.FileExists(measurement.MeasurementSetup.Picture))
            {
                imgMeasurement = new Image(iText.IO.Image.ImageDataFactory.CreateJpeg(new Uri(measurement.MeasurementSetup.Picture)));
            }
            // Checked before the page break, so the report never gets a pictures page without
            // pictures.
            if (imgStation == null && imgMeasurement == null) { return; }

            var lng = LanguageMng.Instance;

            document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
            var tx1 = PdfHelpers.TextTitle(lng.GetString("BasePictures"), pdfparams);
            document.Add(new Paragraph(tx1));

            int cols = 1;
            float[] tlen = new float[] { 1f };

            // psize caps each picture at a third of the default page height; for a page 842 points
            // high, that is 842 / 3 ≈ 280.7 points.
            float psize = document.GetPdfDocument().GetDefaultPageSize().GetHeight();
            psize /= 3;

            if (imgStation != null)
            {
                var table = PdfHelpers.Table(tlen, pdfparams);
                table.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseStation"), cols, pdfparams));
                // Only pictures taller than the cap are resized; smaller ones keep their own
                // height from GetImageHeight.
                if (imgStation.GetImageHeight() > psize)
                {
                    imgStation.SetHeight(psize);
                }
                table.AddCell(PdfHelpers.ImageCell(imgStation, cols-1, pdfparams));

                document.Add(table);
            }

            if (imgMeasurement != null)
            {
                // The measurement picture gets the same treatment as the station picture, in a
                // separate table with its own title.
                var table = PdfHelpers.Table(tlen, pdfparams);
                table.AddCell(PdfHelpers.TitleCell(lng.GetString("BaseMeasurement"), cols, pdfparams));
                if (imgMeasurement.GetImageHeight() > psize)
                {
                    imgMeasurement.SetHeight(psize);
                }
                table.AddCell(PdfHelpers.ImageCell(imgMeasurement, cols - 1, pdfparams));

                document.Add(table);
            }
        }

        /// <summary>
        /// Adds a calibration page: the calibration chart and a summary row per sensor in one
        /// table, then one table of calibration additions per sensor. It is skipped when the
        /// calibration setup has IsEdit set, and when no active sensor has a calibration with more
        /// than one volume entry.
        /// </summary>
        private static void CalibrationPage(TQMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            if (measurement.MeasurementSetup.CalibrationSetup.IsEdit) { return; }

            // showcalibration becomes true when any active sensor's calibration holds more than
            // one volume. A calibration with a single volume never triggers the page on its own.
            bool showcalibration = false;
            foreach (var sensor in measurement.Sensors)
            {
                if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                {
                    if (measurement.TimeSeries[sensor.SensorID].IsActive)
                    {
                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensor.SensorID))
                        {
                            if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensor.SensorID].Volumes.Count > 1)
                            {
                                showcalibration = true;
                            }
                        }
                    }
                }
            }

            if (!showcalibration) { return; }

            var config = ConfigObject.Instance;
            var lng = LanguageMng.Instance;
            var volumeConverter = new VolumeValueConverter();
            var concentrationConverterCon = new TQConcentrationConductivityValueConverter();
            var concentrationConverterFluor = new TQConcentrationFluorescenceValueConverter();
            var conductivityConverter = new ConductivityValueConverter();
            var voltageConverter = new VoltageValueConverter();
            var temperatureConverter = new TemperatureValueConverter();
            var coefficientConverter = new TQCoefficientValueConverter();
            var correlationConverter = new TQCorrelationValueConverter();

            // The page break follows both early returns, so a skipped calibration page leaves no
            // empty page behind.
            document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
            var tx1 = PdfHelpers.TextTitle(lng.GetString("BaseCalibration"), pdfparams);
            document.Add(new Paragraph(tx1));

            // cols starts with 4 base columns (additions, volume, concentration, value in the
            // detail tables). One is added for the optional deviation column and one for
            // temperature in conductivity mode. For example, conductivity with deviation gives 6,
            // and fluorescence without it gives 4.
            int cols = 4;
            if (config.CalibrationColumnsDeviation) { cols += 1; }
            switch (measurement.MeasurementSetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    cols += 1;
                    break;
            }
            // All columns get the same relative width.
            float[] tlen = new float[cols];
            for (int i = 0; i < cols; i++)
            {
                tlen[i] = 1f;
            }
            var table = PdfHelpers.Table(tlen, pdfparams);
            var ratio = 1.0;
            // The chart cell spans every column and sits above the summary header in the same
            // table.
            var image = GetCalibrationImage(measurement, ratio, pdfparams, document);
            if (image != null)
            {
                image.SetAutoScale(true);
                table.AddCell(PdfHelpers.ImageCell(image, tlen.Length, pdfparams));
            }

            PdfTableCellModes header = PdfTableCellModes.Normal;

            // The summary header has four meaningful cells: label, coefficient, correlation and
            // base value.
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ParamCoefficient"), pdfparams), header));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ParamCorrelation"), pdfparams), header));
            switch (measurement.MeasurementSetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamBaseValueConductivityShort"), config.UnitConductivity), pdfparams), header));
                    break;

                case TQMeasurementModes.Fluorescence:
                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamBaseValueFluorescenceShort"), config.UnitVoltage), pdfparams), header));
                    break;
            }
            // Any columns beyond four are filled by one blank header cell spanning tlen.Length -
            // 4, for example 2 when there are six columns.
            if (tlen.Length > 4)
            {
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", tlen.Length - 4, pdfparams), header));
            }

            foreach (var curveType in CurveTypeList(measurement))
            {
                for (int i = 0; i < measurement.Sensors.Count; i++)
                {
                    var sensor = measurement.Sensors[i];
                    if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                    {
                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensor.SensorID))
                        {
                            // Summary rows skip background series and use the same curve-type
                            // grouping as the measurement page.
                            if (measurement.TimeSeries[sensor.SensorID].IsActive && !measurement.TimeSeries[sensor.SensorID].IsBackground)
                            {
                                if (measurement.TimeSeries[sensor.SensorID].MeasurementCurveType == curveType)
                                {
                                    var calibration = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensor.SensorID];

                                    table.AddCell(CellHeaderSensorLine(sensor.Label, i, pdfparams));
                                    table.AddCell(PdfHelpers.Cell((string)coefficientConverter.Convert(calibration.Coefficient, null, null, null), pdfparams));
                                    // With CoefficientIsEdit, the row shows only label and
                                    // coefficient, and one blank cell spans the other tlen.Length
                                    // - 2 columns.
                                    if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensor.SensorID].CoefficientIsEdit)
                                    {
                                        table.AddCell(PdfHelpers.Cell("", tlen.Length - 2, pdfparams));
                                    }
                                    else
                                    {
                                        table.AddCell(PdfHelpers.Cell((string)correlationConverter.Convert(calibration.Correlation, null, null, null), pdfparams));
                                        switch (measurement.MeasurementSetup.TQMeasurementMode)
                                        {
                                            case TQMeasurementModes.Conductivity:
                                                table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(calibration.BaseValue, null, true, null), pdfparams));
                                                break;

                                            case TQMeasurementModes.Fluorescence:
                                                table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(calibration.BaseValue, null, null, null), pdfparams));
                                                break;
                                        }
                                        // Rows are padded to the table width in the same way as
                                        // the header.
                                        if (tlen.Length > 4)
                                        {
                                            table.AddCell(PdfHelpers.Cell("", tlen.Length - 4, pdfparams));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            document.Add(table);

            // paramcb is a copy of the PDF parameters with grey text. Copying leaves the caller's
            // pdfparams unchanged while unused calibration points are printed in grey.
            var paramcb = new PdfParameterObject();
            paramcb.CopyFrom(pdfparams);
            paramcb.FontColor = ColorConstants.GRAY;

            // One additions table is written per sensor, in curve-type groups. This loop filters
            // on the active flag, the curve type and a coefficient that was not edited.
            foreach (var curveType in CurveTypeList(measurement))
            {
                foreach (var sensor in measurement.Sensors)
                {
                    if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                    {
                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(sensor.SensorID))
                        {
                            if (measurement.TimeSeries[sensor.SensorID].IsActive)
                            {
                                if (measurement.TimeSeries[sensor.SensorID].MeasurementCurveType == curveType)
                                {
                                    if (!measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[sensor.SensorID].CoefficientIsEdit)
                                    {
                                        // Each sensor gets a fresh table with the same column
                                        // widths as the summary.
                                        table = PdfHelpers.Table(tlen, pdfparams);

                                        header = PdfTableCellModes.Normal;

                                        // The sensor label spans all cols. The header row that
                                        // follows adds up to cols: additions, volume,
                                        // concentration, value, optional deviation and, for
                                        // conductivity, temperature.
                                        table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(sensor.Label, cols, pdfparams), header));
                                        table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("ParamAdditionsShort"), pdfparams), header));
                                        table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamVolumeShort"), config.UnitVolume), pdfparams), header));
                                        switch (measurement.MeasurementSetup.TQMeasurementMode)
                                        {
                                            case TQMeasurementModes.Conductivity:
                                                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamConcentrationShort"), config.UnitTQConcentrationConductivity), pdfparams), header));
                                                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitConductivity), pdfparams), header));
                                                if (config.CalibrationColumnsDeviation)
                                                {
                                                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), config.UnitConductivity), pdfparams), header));
                                                }
                                                break;

                                            case TQMeasurementModes.Fluorescence:
                                                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamConcentrationShort"), config.UnitTQConcentrationFluorescence), pdfparams), header));
                                                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitVoltage), pdfparams), header));
                                                if (config.CalibrationColumnsDeviation)
                                                {
                                                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamDeviationShort"), config.UnitVoltage), pdfparams), header));
                                                }
                                                break;
                                        }
                                        switch (measurement.MeasurementSetup.TQMeasurementMode)
                                        {
                                            case TQMeasurementModes.Conductivity:
                                                table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature), pdfparams), header));
                                                break;
                                        }

                                        // Each calibration item holds values keyed by sensor ID.
                                        // Items without an entry for this sensor are skipped, so a
                                        // table can have fewer rows than CalibrationItems.
                                        foreach (var item in measurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList.CalibrationItems)
                                        {
                                            if (item.ItemsList.ContainsKey(sensor.SensorID))
                                            {
                                                var calibrationItem = item.ItemsList[sensor.SensorID];
                                                // Points marked Used print in the normal font; all
                                                // others use the grey copy.
                                                var fontParams = calibrationItem.Used ? pdfparams : paramcb;
                                                table.AddCell(PdfHelpers.Cell(calibrationItem.Additions.ToString(), fontParams));
                                                table.AddCell(PdfHelpers.Cell((string)volumeConverter.Convert(calibrationItem.Volume, null, true, null), fontParams));
                                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                                {
                                                    case TQMeasurementModes.Conductivity:
                                                        table.AddCell(PdfHelpers.Cell((string)concentrationConverterCon.Convert(calibrationItem.Concentration, null, null, null), fontParams));
                                                        // The value and optional deviation use the mode's
                                                        // converter, matching the header units chosen above.
                                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(calibrationItem.ValueFloat, null, true, null), fontParams));
                                                        if (config.CalibrationColumnsDeviation)
                                                        {
                                                            table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(calibrationItem.DeviationFloat, null, true, null), fontParams));
                                                        }
                                                        break;

                                                    case TQMeasurementModes.Fluorescence:
                                                        table.AddCell(PdfHelpers.Cell((string)concentrationConverterFluor.Convert(calibrationItem.Concentration, null, null, null), fontParams));
                                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(calibrationItem.ValueFloat, null, null, null), fontParams));
                                                        if (config.CalibrationColumnsDeviation)
                                                        {
                                                            table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(calibrationItem.DeviationFloat, null, null, null), fontParams));
                                                        }
                                                        break;
                                                }
                                                // Temperature is appended only in conductivity mode,
                                                // which is also the only mode that added the
                                                // temperature column to cols.
                                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                                {
                                                    case TQMeasurementModes.Conductivity:
                                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(calibrationItem.Temperature, null, null, null), fontParams));
                                                        break;
                                                }
                                            }
                                        }

                                        document.Add(table);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a page with one table per active, non-background sensor. It lists the calculation
        /// start, passage start, maximum, passage end and calculation end points with date, time,
        /// value and, for conductivity, temperature. The page is not written for constant-rate
        /// injection or when no sensor is active.
        /// </summary>
        private static void ProminentPointsPage(TQMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            if (!SensorsActive(measurement)) { return; }
            if (measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate) { return; }

            var config = ConfigObject.Instance;
            var lng = LanguageMng.Instance;
            var conductivityConverter = new ConductivityValueConverter();
            var voltageConverter = new VoltageValueConverter();
            var temperatureConverter = new TemperatureValueConverter();
            var dateTimeConverter = new Melvato.Core.Common.Converters.DateTimeValueConverter();

            document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
            var tx1 = PdfHelpers.TextTitle(lng.GetString("BaseProminentPoints"), pdfparams);
            document.Add(new Paragraph(tx1));

            foreach (var sensor in measurement.Sensors)
            {
                if (measurement.TimeSeries.ContainsKey(sensor.SensorID))
                {
                    if (measurement.TimeSeries[sensor.SensorID].IsActive)
                    {
                        if (!measurement.TimeSeries[sensor.SensorID].IsBackground)
                        {
                            // Each point stays null unless the sensor has a result and the point's
                            // index is above -1. A null point gives no row, so a table may contain
                            // only its header.
                            TQMeasurementValueObject valueCalcStart = null;
                            TQMeasurementValueObject valuePassageStart = null;
                            TQMeasurementValueObject valueMaximum = null;
                            TQMeasurementValueObject valuePassageEnd = null;
                            TQMeasurementValueObject valueCalcEnd = null;
                            if (measurement.MeasurementResultList.ContainsKey(sensor.SensorID))
                            {
                                // The result's indices select entries from the list returned by
                                // CalcMeasurementValuesList.
                                var calcValues = measurement.TimeSeries[sensor.SensorID].CalcMeasurementValuesList();
                                if (measurement.MeasurementResultList[sensor.SensorID].IndexCalculationStart > -1) { valueCalcStart = calcValues[measurement.MeasurementResultList[sensor.SensorID].IndexCalculationStart]; }
                                if (measurement.MeasurementResultList[sensor.SensorID].IndexPassageStart > -1) { valuePassageStart = calcValues[measurement.MeasurementResultList[sensor.SensorID].IndexPassageStart]; }
                                if (measurement.MeasurementResultList[sensor.SensorID].IndexMaximum > -1) { valueMaximum = calcValues[measurement.MeasurementResultList[sensor.SensorID].IndexMaximum]; }
                                if (measurement.MeasurementResultList[sensor.SensorID].IndexPassageEnd > -1) { valuePassageEnd = calcValues[measurement.MeasurementResultList[sensor.SensorID].IndexPassageEnd]; }
                                if (measurement.MeasurementResultList[sensor.SensorID].IndexCalculationEnd > -1) { valueCalcEnd = calcValues[measurement.MeasurementResultList[sensor.SensorID].IndexCalculationEnd]; }
                            }

                            // Five columns: a label column twice as wide as the date, time, value
                            // and temperature columns.
                            int cols = 5;
                            var table = PdfHelpers.Table(new float[] { 2f, 1f, 1f, 1f, 1f }, pdfparams);

                            var header = PdfTableCellModes.Normal;
                            // The sensor label spans the full table, followed by a header row of
                            // five cells.
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(sensor.Label, cols, pdfparams), header));
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("BaseDate"), pdfparams), header));
                            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("BaseTime"), pdfparams), header));
                            switch (measurement.MeasurementSetup.TQMeasurementMode)
                            {
                                case TQMeasurementModes.Conductivity:
                                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitConductivity), pdfparams), header));
                                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamTemperatureShort"), config.UnitTemperature), pdfparams), header));
                                    break;

                                case TQMeasurementModes.Fluorescence:
                                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("ParamValueShort"), config.UnitVoltage), pdfparams), header));
                                    // Fluorescence keeps a blank temperature header so that each
                                    // point row still has five cells.
                                    table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell("", pdfparams), header));
                                    break;
                            }

                            // Every point row has the same shape: bold label, date (converter
                            // argument true), time (false), value, and temperature or blank. The
                            // true/false order matches the Date and Time header columns.
                            if (valueCalcStart != null)
                            {
                                table.AddCell(PdfHelpers.BoldCell(lng.GetString("MeasurementCalculationStart"), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valueCalcStart.TimeStamp, null, true, null), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valueCalcStart.TimeStamp, null, false, null), pdfparams));
                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                {
                                    case TQMeasurementModes.Conductivity:
                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(valueCalcStart.Value, null, true, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(valueCalcStart.Temperature, null, null, null), pdfparams));
                                        break;

                                    case TQMeasurementModes.Fluorescence:
                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(valueCalcStart.Value, null, null, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                        break;
                                }
                            }
                            if (valuePassageStart != null)
                            {
                                table.AddCell(PdfHelpers.BoldCell(lng.GetString("MeasurementPassageStart"), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valuePassageStart.TimeStamp, null, true, null), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valuePassageStart.TimeStamp, null, false, null), pdfparams));
                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                {
                                    case TQMeasurementModes.Conductivity:
                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(valuePassageStart.Value, null, true, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(valuePassageStart.Temperature, null, null, null), pdfparams));
                                        break;

                                    case TQMeasurementModes.Fluorescence:
                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(valuePassageStart.Value, null, null, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                        break;
                                }
                            }
                            if (valueMaximum != null)
                            {
                                table.AddCell(PdfHelpers.BoldCell(lng.GetString("BaseMaximum"), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valueMaximum.TimeStamp, null, true, null), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valueMaximum.TimeStamp, null, false, null), pdfparams));
                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                {
                                    case TQMeasurementModes.Conductivity:
                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(valueMaximum.Value, null, true, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(valueMaximum.Temperature, null, null, null), pdfparams));
                                        break;

                                    case TQMeasurementModes.Fluorescence:
                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(valueMaximum.Value, null, null, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                        break;
                                }
                            }
                            if (valuePassageEnd != null)
                            {
                                table.AddCell(PdfHelpers.BoldCell(lng.GetString("MeasurementPassageEnd"), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valuePassageEnd.TimeStamp, null, true, null), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valuePassageEnd.TimeStamp, null, false, null), pdfparams));
                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                {
                                    case TQMeasurementModes.Conductivity:
                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(valuePassageEnd.Value, null, true, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(valuePassageEnd.Temperature, null, null, null), pdfparams));
                                        break;

                                    case TQMeasurementModes.Fluorescence:
                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(valuePassageEnd.Value, null, null, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                        break;
                                }
                            }
                            if (valueCalcEnd != null)
                            {
                                table.AddCell(PdfHelpers.BoldCell(lng.GetString("MeasurementCalculationEnd"), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valueCalcEnd.TimeStamp, null, true, null), pdfparams));
                                table.AddCell(PdfHelpers.Cell((string)dateTimeConverter.Convert(valueCalcEnd.TimeStamp, null, false, null), pdfparams));
                                switch (measurement.MeasurementSetup.TQMeasurementMode)
                                {
                                    case TQMeasurementModes.Conductivity:
                                        table.AddCell(PdfHelpers.Cell((string)conductivityConverter.Convert(valueCalcEnd.Value, null, true, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell((string)temperatureConverter.Convert(valueCalcEnd.Temperature, null, null, null), pdfparams));
                                        break;

                                    case TQMeasurementModes.Fluorescence:
                                        table.AddCell(PdfHelpers.Cell((string)voltageConverter.Convert(valueCalcEnd.Value, null, null, null), pdfparams));
                                        table.AddCell(PdfHelpers.Cell("", pdfparams));
                                        break;
                                }
                            }

                            // One table is added per qualifying sensor, in the order of
                            // measurement.Sensors.
                            document.Add(table);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the uncertainty page: one row per uncertainty component, the combined result at 95
        /// % confidence, and the uncertainty chart.
        /// </summary>
        private static void PageUncertainty(TQMeasurementObject measurement, PdfParameterObject pdfparams, Document document)
        {
            // These are the same three conditions as the extended discharge footer on the
            // measurement page.
            if (!ConfigSession.Instance.ModuleUncertainty || !ConfigObject.Instance.UncertaintyShow || double.IsNaN(measurement.UncertaintyResult)) { return; }
            if (!SensorsActive(measurement)) { return; }
            // An active sensor and slug injection are also required, as on the prominent-points
            // page.
            if (measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate) { return; }

            var lng = LanguageMng.Instance;
            var percentConverter = new PercentValueConverter();
            var uncetaintyTypesConverter = new TQUncertaintyTypesValueConverter();

            document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
            var tx1 = PdfHelpers.TextTitle(lng.GetString("BaseUncertainty"), pdfparams);
            document.Add(new Paragraph(tx1));

            // Two columns, with values twice as wide as labels; section headings span both.
            float[] tlen = new float[] { 1f, 2f };
            var table = PdfHelpers.Table(tlen, pdfparams);

            var header = PdfTableCellModes.Normal;

            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("UncertaintyAtk1"), 2, pdfparams), header));

            // UncertaintyList is enumerated as key/value pairs. The types converter turns each key
            // into a display name, and the value is formatted as a percentage.
            foreach (var item in measurement.UncertaintyList)
            {
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell(string.Format("{0} [{1}]", uncetaintyTypesConverter.Convert(item.Key, null, null, null), lng.GetString("UnitPercent_Percent")), pdfparams), header));
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.Cell((string)percentConverter.Convert(item.Value, null, null, null), pdfparams), header));
            }

            // Closing section: heading, then the sum label and the overall UncertaintyResult.
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(lng.GetString("UncertaintyAt95ConfidenceLevel"), 2, pdfparams), header));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell(string.Format("{0} [{1}]", lng.GetString("BaseSum"), lng.GetString("UnitPercent_Percent")), pdfparams), header));
            table.AddCell(PdfHelpers.TableCell(PdfHelpers.BoldCell((string)percentConverter.Convert(measurement.UncertaintyResult, null, null, null), pdfparams), header));
            document.Add(table);

            // The chart goes into a second table with the same widths, its cell spanning both
            // columns.
            table = PdfHelpers.Table(tlen, pdfparams);

            var ratio = 1.0;
            var image = GetUncertaintyImage(measurement, ratio, pdfparams, document);
            if (image != null)
            {
                image.SetAutoScale(true);
                table.AddCell(PdfHelpers.TableCell(PdfHelpers.ImageCell(image, tlen.Length, pdfparams), header));
            }

            document.Add(table);
        }

        /// <summary>
        /// Renders the measurement chart as an image sized to the page width. The config font size,
        /// the session edit and display types and several plot-model properties are shared state.
        /// Their values are saved, replaced for printing and restored in finally, even when
        /// rendering throws. Any exception then reaches the outer catch, and null is returned.
        /// </summary>
        private static Image GetMeasurementImage(TQMeasurementObject measurement, double ratio, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                var config = ConfigObject.Instance;
                var session = ConfigSession.Instance;

                Image result = null;

                int defSize = config.FontSize;
                string defFont = measurement.MeasurementPlotModel.Plot.DefaultFont;
                string selSensor = measurement.MeasurementPlotModel.SelectedSensorId;
                bool showRange = measurement.MeasurementPlotModel.ShowRange;
                TQMeasurementEditTypes editType = session.TQMeasurementEditType;
                TQMeasurementDisplayTypes displayType = session.TQMeasurementDisplayType;
                try
                {
                    config.FontSize = pdfparams.PlotFontSize;
                    // Edit type, selected sensor, title and range display are cleared. UpdatePlot
                    // is then called, so the export uses the plot rebuilt under these settings.
                    session.TQMeasurementEditType = TQMeasurementEditTypes.None;
                    measurement.MeasurementPlotModel.Plot.DefaultFont = pdfparams.FontName;
                    measurement.MeasurementPlotModel.SelectedSensorId = string.Empty;
                    measurement.MeasurementPlotModel.Plot.Title = string.Empty;
                    measurement.MeasurementPlotModel.ShowRange = false;
                    measurement.MeasurementPlotModel.UpdatePlot();
                    measurement.MeasurementPlotModel.PdfWorkaround();

                    var pdf = document.GetPdfDocument();
                    // The default page size of the underlying PdfDocument sets the chart's
                    // dimensions.
                    var size = pdf.GetDefaultPageSize();

                    // width = page width × ratio and height = (width / ratio) / 2, so the height
                    // stays about half the page width whatever the ratio. For a 595-point page and
                    // ratio 1.0 this gives 595 × 298, because Convert.ToInt32 rounds 297.5 to the
                    // even 298.
                    int width = System.Convert.ToInt32(size.GetWidth() * ratio);
                    int height = System.Convert.ToInt32((width/ratio)/2.0);
                    // PdfScaleFactor and pdfparams go to PlotToImage together with the target
                    // PdfDocument.
                    result = PdfHelpers.PlotToImage(measurement.MeasurementPlotModel.Plot, width, height, pdfparams.PdfScaleFactor, pdfparams, pdf);
                }
                finally
                {
                    // Restoring ends with UpdatePlot, so the plot model is rebuilt under the
                    // original settings after the export.
                    config.FontSize = defSize;
                    measurement.MeasurementPlotModel.Plot.DefaultFont = defFont;
                    session.TQMeasurementEditType = editType;
                    session.TQMeasurementDisplayType = displayType;
                    measurement.MeasurementPlotModel.SelectedSensorId = selSensor;
                    measurement.MeasurementPlotModel.ShowRange = showRange;
                    measurement.MeasurementPlotModel.UpdatePlot();
                }
                // result is still null only if PlotToImage returned null; the method then falls
                // through to return null.
                if (result != null)
                {
                    return result;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the same save, override and restore sequence for the calibration plot model. During
        /// export, UpdatePlot is called with the setup and false. During restore, it is called with
        /// the setup alone.
        /// </summary>
        private static Image GetCalibrationImage(TQMeasurementObject measurement, double ratio, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                var config = ConfigObject.Instance;

                Image result = null;

                // Only the font size and three calibration plot-model properties are changed here;
                // session state is left untouched.
                int defSize = config.FontSize;
                string defFont = measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.Plot.DefaultFont;
                string selSensor = measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.SelectedSensorId;
                bool showRange = measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.ShowRange;
                try
                {
                    config.FontSize = pdfparams.PlotFontSize;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.Plot.DefaultFont = pdfparams.FontName;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.SelectedSensorId = string.Empty;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.ShowRange = false;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.UpdatePlot(measurement.MeasurementSetup.CalibrationSetup, false);

                    var pdf = document.GetPdfDocument();
                    var size = pdf.GetDefaultPageSize();

                    int width = System.Convert.ToInt32(size.GetWidth() * ratio);
                    // Same size rule as the measurement chart: about half the page width high at
                    // any ratio.
                    int height = System.Convert.ToInt32((width / ratio) / 2.0);
                    result = PdfHelpers.PlotToImage(measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.Plot, width, height, pdfparams.PdfScaleFactor, pdfparams, pdf);
                }
                finally
                {
                    config.FontSize = defSize;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.Plot.DefaultFont = defFont;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.SelectedSensorId = selSensor;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.ShowRange = showRange;
                    measurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel.UpdatePlot(measurement.MeasurementSetup.CalibrationSetup);
                }
                if (result != null)
                {
                    return result;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the same pattern for the uncertainty plot model, saving and restoring only the font
        /// size and the default font.
        /// </summary>
        private static Image GetUncertaintyImage(TQMeasurementObject measurement, double ratio, PdfParameterObject pdfparams, Document document)
        {
            try
            {
                var config = ConfigObject.Instance;
                var session = ConfigSession.Instance;

                Image result = null;

                int defSize = config.FontSize;
                string defFont = measurement.UncertaintyPlotModel.Plot.DefaultFont;
                try
                {
                    config.FontSize = pdfparams.PlotFontSize;
                    measurement.UncertaintyPlotModel.Plot.DefaultFont = pdfparams.FontName;
                    measurement.UncertaintyPlotModel.Plot.Title = string.Empty;
                    measurement.UncertaintyPlotModel.UpdatePlot();

                    var pdf = document.GetPdfDocument();
                    var size = pdf.GetDefaultPageSize();

                    int width = System.Convert.ToInt32(size.GetWidth() * ratio);
                    // The height divisor is 1.5 instead of 2, so this chart is taller: for a
                    // 595-point page, 595 / 1.5 ≈ 396.7, rounded to 397.
                    int height = System.Convert.ToInt32((width / ratio) / 1.5);
                    result = PdfHelpers.PlotToImage(measurement.UncertaintyPlotModel.Plot, width, height, pdfparams.PdfScaleFactor, pdfparams, pdf);
                }
                finally
                {
                    config.FontSize = defSize;
                    measurement.UncertaintyPlotModel.Plot.DefaultFont = defFont;
                    measurement.UncertaintyPlotModel.UpdatePlot();
                }
                if (result != null)
                {
                    return result;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Builds the first cell of a sensor row: a short line in the sensor's palette colour
        /// followed by the bold label. The line is a one-column borderless table whose first cell
        /// has only a coloured bottom border 1.2 wide. Its right margin of 4 keeps the line apart
        /// from the text. Being public, it is reachable from outside this class.
        /// </summary>
        public static Cell CellHeaderSensorLine(string text, int index, PdfParameterObject pdfparams)
        {
            // The index wraps around the palette; with a palette of 8 colours, sensor index 10
            // would use colour 2.
            index %= TQPlotConstants.COLORS.Length;
            var plotColor = TQPlotConstants.COLORS[index];
            // The palette's RGB components are converted to a CMYK colour for the border.
            var pdfColor = Color.ConvertRgbToCmyk(new DeviceRgb(plotColor.R, plotColor.G, plotColor.B));

            var table = new Table(new float[] { 1f });
            table.AddCell(new Cell().SetBorder(iText.Layout.Borders.Border.NO_BORDER).SetBorderBottom(new SolidBorder(pdfColor, 1.2f)));
            table.AddCell(new Cell().SetBorder(iText.Layout.Borders.Border.NO_BORDER));
            table.SetMarginRight(4);
            Paragraph paragraph = new Paragraph();
            paragraph.Add(table);
            paragraph.Add(PdfHelpers.BoldCell(text, pdfparams));
            // Paragraph and cell padding are set to zero, and the cell border is removed, so the
            // label sits in the table like an ordinary cell.
            paragraph.SetPadding(0);
            
            Cell cell = new Cell().Add(paragraph);
            cell.SetPadding(0);
            cell.SetBorder(iText.Layout.Borders.Border.NO_BORDER);
            return cell;
        }

        /// <summary>
        /// Sets the group order used when listing sensors: Values always comes first, and
        /// Background is added only when the measurement has a background.
        /// </summary>
        private static TQMeasurementCurveTypes[] CurveTypeList(TQMeasurementObject measurement)
        {
            if (measurement.HasBackground)
            {
                return new TQMeasurementCurveTypes[] { TQMeasurementCurveTypes.Values, TQMeasurementCurveTypes.Background };
            }
            else
            {
                return new TQMeasurementCurveTypes[] { TQMeasurementCurveTypes.Values };
            }
        }

        /// <summary>
        /// Returns true at the first sensor whose series is flagged active; background series count
        /// as well. An empty sensor list, or no matching active series, gives false.
        /// </summary>
        private static bool SensorsActive(TQMeasurementObject measurement)
        {
            foreach (var item in measurement.Sensors)
            {
                if (measurement.TimeSeries.ContainsKey(item.SensorID))
                {
                    if (measurement.TimeSeries[item.SensorID].IsActive)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
