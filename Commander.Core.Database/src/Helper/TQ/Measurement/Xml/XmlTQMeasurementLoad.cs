/*
 * Reads measurement XML files back into measurement objects and can also rewrite the station
 * stored inside a saved file. LoadMeasurementXmlFile and the two info loaders first check the
 * source, parse it and require a root named Measurement. They then hand that root to a private
 * reader, which fills the target object field by field and passes the setup, time-series and
 * uncertainty parts to their own loaders. Results are integer status codes: 0 on success, -14 when
 * the file or stream is absent, -13 for anything unreadable or structurally wrong, and -10 when
 * rewriting a file fails.
 */
namespace Commander.Core.Database.Helper.TQ.Measurement.Xml
{
    using Commander.Core.Database.Helper.TQ.Measurement.Fendeza;
    using Commander.Core.Database.Helper.TQ.MeasurementSetup.Xml;
    using Commander.Core.Database.Helper.TQ.TimeSeries.Xml;
    using Commander.Core.Database.Helper.TQ.Uncertainty.Xml;
    using Commander.Core.Database.Models.Items.Database;
    using Commander.Core.Database.Models.Items.TQ;
    using Melvato.Core.Common.Helpers.File;
    using Melvato.Core.Common.Helpers.Xml;
    using System;
    using System.IO;
    using System.Xml.Linq;

    /// <summary>
    /// Class XmlTQMeasurementLoad to load measurement.
    /// </summary>
    internal class XmlTQMeasurementLoad
    {
        /// <summary>
        /// Loads the measurement XML file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="measurement">The measurement.</param>
        /// <returns>System.Int32.</returns>
        internal static int LoadMeasurementXmlFile(string filename, TQMeasurementObject measurement)
        {
            // Each file-based entry point runs the same checks in the same order (the file exists,
            // it parses, it has a root, the root has the right name). Each failure therefore maps
            // to its own status before any field of the target object is touched.
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }

            XDocument xDoc = XmlHelper.OpenXmlFile(filename);
            if (xDoc == null)
            {
                return -13;
            }

            XElement xRoot = xDoc.Root;
            if (xRoot == null)
            {
                return -13;
            }

            if (xRoot.Name != "Measurement")
            {
                // A root named BIBERTRACE is handed whole to the Fendeza loader, and that loader's
                // status is returned unchanged. Unlike the info loader, this path needs no flag.
                return xRoot.Name == "BIBERTRACE"
                    ? FendezaTQMeasurementOpen.LoadMeasurementXmlFendezaFile(filename, measurement)
                    : -13;
            }

            // FileName is set only when the reader succeeds, so a failed load leaves it as it was.
            // Fields read before the failure still stay on the object.
            int result = LoadMeasurementXml(xRoot, measurement);
            if (result == 0)
            {
                measurement.FileName = filename;
                measurement.Modified = false;
            }

            // Modified is cleared whatever the reader returned, so a partly filled object left by
            // a failure is also reported as unmodified.
            measurement.Modified = false;
            return result;
        }

        /// <summary>
        /// Loads the measurement XML.
        /// </summary>
        /// <param name="xroot">The XML-root element.</param>
        /// <param name="measurement">The measurement.</param>
        /// <returns>System.Int32.</returns>
        private static int LoadMeasurementXml(XElement xroot, TQMeasurementObject measurement)
        {
            // Fills the measurement in a fixed order: header fields, setup, calculation window,
            // time series matched to the setup's sensors, then result objects and uncertainty.
            // Returns -13 for a null root or a missing Measurement element, otherwise the first
            // nonzero status from the setup or time-series loaders, or 0.
            if (xroot != null)
            {
                XElement xel = xroot;
                // The root may itself be Measurement, as the file loader ensures, or a wrapper
                // whose child Measurement element is used instead; SaveMeasurementXml adds such a
                // child when its root has another name.
                if (xel.Name != "Measurement")
                {
                    xel = XmlHelper.SelectXElement(xroot, "Measurement");
                }

                if (xel != null)
                {
                    XElement xelement = XmlHelper.SelectXElement(xel, "Info");
                    if (xelement != null)
                    {
                        XElement xversion = XmlHelper.SelectXElement(xelement, "Version");
                        if (xversion != null)
                        {
                            measurement.Version = Melvato.Core.Common.Helpers.Values.ValueHelper.VersionStringToString(xversion.Value);
                        }
                    }

                    // A Version element directly under Measurement overrides the one inside Info
                    // when both exist; the saver writes the format version in both places.
                    xelement = XmlHelper.SelectXElement(xel, "Version");
                    if (xelement != null)
                    {
                        measurement.Version = Melvato.Core.Common.Helpers.Values.ValueHelper.VersionStringToString(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "Creation");
                    if (xelement != null)
                    {
                        measurement.CreationTime = XmlHelper.XmlToDateTime(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "ID");
                    if (xelement != null)
                    {
                        measurement.ID = XmlHelper.XmlToGuid(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "Copy");
                    if (xelement != null)
                    {
                        measurement.Copy = XmlHelper.XmlToBoolean(xelement.Value);
                    }

                    // The setup must load before anything below it, because its sensor
                    // calibrations drive the time-series loop and the result list. On success the
                    // setup takes the measurement's creation time; any nonzero status ends the
                    // load with that status.
                    int result = XmlTQMeasurementSetupLoad.LoadMeasurementSetupXml(xel, measurement.MeasurementSetup);
                    if (result == 0)
                    {
                        measurement.MeasurementSetup.CreationTime = measurement.CreationTime;
                    }
                    else
                    {
                        return result;
                    }

                    // The calculation window has to be read before the time series, because the
                    // minimum and maximum below are taken only from values that fall inside it.
                    xelement = XmlHelper.SelectXElement(xel, "CalcStart");
                    if (xelement != null)
                    {
                        measurement.CalculationStartTimestamp = XmlHelper.XmlToDateTime(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "CalcEnd");
                    if (xelement != null)
                    {
                        measurement.CalculationEndTimestamp = XmlHelper.XmlToDateTime(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "TimeSeries");
                    if (xelement != null)
                    {
                        // Existing series are cleared only when a TimeSeries element is present.
                        // Without one, the old entries stay and still feed the result list below.
                        measurement.TimeSeries.Clear();
                        // The outer loop runs over calibrated sensor IDs and the inner loop scans
                        // every child element. Only series whose sensor ID matches a calibration
                        // are loaded, in calibration order, and a series for an unknown sensor is
                        // skipped. Every child is rescanned for each sensor, so n sensors and m
                        // series cost n times m ID lookups.
                        foreach (string sensorid in measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.Keys)
                        {
                            foreach (XElement ts in xelement.Elements())
                            {
                                if (ts.Name != "TimeSeries" || !XmlTQTimeSeriesLoad.LoadTimeSeriesSensorIDXml(ts).Equals(sensorid))
                                {
                                    continue;
                                }

                                TQTimeSeriesObject timeseries = new TQTimeSeriesObject();
                                // A failing series ends the whole load with its status, and series
                                // added before it remain in TimeSeries.
                                result = XmlTQTimeSeriesLoad.LoadTimeSeriesSetupXml(ts, measurement, timeseries);
                                if (result == 0)
                                {
                                    measurement.TimeSeries.Add(timeseries.SensorID, timeseries);
                                    if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(timeseries.SensorID))
                                    {
                                        // The bounds start at the infinities so that the first
                                        // value inside the window sets both of them. Example: with
                                        // a window of 10:00 to 11:00 and values 4.2 at 10:15, 3.1
                                        // at 10:40 and 9.0 at 11:30, min is 3.1 and max is 4.2,
                                        // since 11:30 lies outside. Both ends of the window are
                                        // inclusive.
                                        double min = double.PositiveInfinity;
                                        double max = double.NegativeInfinity;
                                        foreach (var mvalue in timeseries.BaseMeasurementValues)
                                        {
                                            if (mvalue.Value.TimeStamp >= measurement.CalculationStartTimestamp && mvalue.Value.TimeStamp <= measurement.CalculationEndTimestamp)
                                            {
                                                if (min > mvalue.Value.Value)
                                                {
                                                    min = mvalue.Value.Value;
                                                }

                                                if (max < mvalue.Value.Value)
                                                {
                                                    max = mvalue.Value.Value;
                                                }
                                            }
                                        }

                                        // If no value fell inside the window, the bound stays
                                        // infinite and the calibration keeps its previous minimum
                                        // or maximum.
                                        if (!double.IsInfinity(min))
                                        {
                                            measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.SensorID].MeasurementMinimum = min;
                                        }

                                        if (!double.IsInfinity(max))
                                        {
                                            measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.SensorID].MeasurementMaximum = max;
                                        }
                                    }
                                }
                                else
                                {
                                    return result;
                                }
                            }
                        }
                    }

                    // One result object is built for each calibration that has a loaded time
                    // series; calibrations without a series get none. Base value and constant rate
                    // are passed as null when the setup has no entry for that sensor.
                    measurement.MeasurementResultList.Clear();
                    foreach (var calibration in measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList)
                    {
                        if (measurement.TimeSeries.ContainsKey(calibration.Key))
                        {
                            TQBaseValueObject basevalue = null;
                            if (measurement.MeasurementSetup.BaseValueList.ContainsKey(calibration.Key))
                            {
                                basevalue = measurement.MeasurementSetup.BaseValueList[calibration.Key];
                            }

                            TQConstantRateObject constantrate = null;
                            if (measurement.MeasurementSetup.ConstantRateList.ContainsKey(calibration.Key))
                            {
                                constantrate = measurement.MeasurementSetup.ConstantRateList[calibration.Key];
                            }

                            TQMeasurementResultObject resultobject = new TQMeasurementResultObject(measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[calibration.Key].Sensor, measurement.MeasurementSetup.TQMeasurementMode, basevalue, constantrate);
                            measurement.MeasurementResultList.Add(calibration.Key, resultobject);
                            // Loading is set while the active flag, curve type and background
                            // offset are copied from the series, and it is reset afterwards. Any
                            // further copied properties belong inside this bracket.
                            resultobject.Loading = true;
                            resultobject.IsActive = measurement.TimeSeries[calibration.Key].IsActive;
                            resultobject.MeasurementCurveType = measurement.TimeSeries[calibration.Key].MeasurementCurveType;
                            resultobject.BackgroundOffsetTime = measurement.TimeSeries[calibration.Key].BackgroundOffsetTime;
                            resultobject.Loading = false;
                            // The calibration also takes its active and background flags from the
                            // series, so the series stored in the file decide these flags rather
                            // than the setup.
                            calibration.Value.IsActive = measurement.TimeSeries[calibration.Key].IsActive;
                            calibration.Value.IsBackground = measurement.TimeSeries[calibration.Key].IsBackground;
                        }
                    }

                    // The uncertainty loader's return value is ignored, so 0 is returned once the
                    // series and results are in place.
                    XmlTQUncertaintyLoad.LoadUncertaintyXml(xel, measurement);
                    return 0;
                }
            }

            return -13;
        }

        /// <summary>
        /// Loads the measurement information XML file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="measurementinfo">The measurement information.</param>
        /// <param name="fendeza">if set to <c>true</c> [fendeza].</param>
        /// <returns>System.Int32.</returns>
        internal static int LoadMeasurementInfoXmlFile(string filename, TQMeasurementInfoObject measurementinfo, bool fendeza)
        {
            // Reads only header fields, setup info and the result summary into an info object,
            // leaving time series unread. BIBERTRACE files are read only when fendeza is true, and
            // FileName is set only on success.
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }

            XDocument xDoc = XmlHelper.OpenXmlFile(filename);
            if (xDoc == null)
            {
                return -13;
            }

            XElement xRoot = xDoc.Root;
            if (xRoot == null)
            {
                return -13;
            }

            if (xRoot.Name != "Measurement")
            {
                // The tracer format is only accepted when the caller asks for it with fendeza.
                // Otherwise such a file counts as unreadable.
                return fendeza && xRoot.Name == "BIBERTRACE"
                    ? FendezaTQMeasurementOpen.LoadMeasurementInfoXmlFendezaFile(filename, measurementinfo)
                    : -13;
            }

            int result = LoadMeasurementInfoXml(xRoot, measurementinfo);
            if (result == 0)
            {
                measurementinfo.FileName = filename;
            }

            return result;
        }


        /// <summary>
        /// Loads the measurement information XML stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="measurementinfo">The measurement information.</param>
        /// <returns>System.Int32.</returns>
        internal static int LoadMeasurementInfoXmlStream(MemoryStream stream, TQMeasurementInfoObject measurementinfo)
        {
            // Works like the file variant, but the root must be Measurement and there is no
            // Fendeza fallback. A null stream gives -14, the same code as a missing file.
            if (stream == null)
            {
                return -14;
            }

            XDocument xDoc = XmlHelper.OpenXmlStream(stream);
            if (xDoc == null)
            {
                return -13;
            }

            XElement xRoot = xDoc.Root;
            if (xRoot == null)
            {
                return -13;
            }

            if (xRoot.Name != "Measurement")
            {
                return -13;
            }

            int result = LoadMeasurementInfoXml(xRoot, measurementinfo);
            if (result == 0)
            {
                // A stream has no path, so FileName is built from the name the helper would give
                // this measurement, keeping only its file-name part.
                measurementinfo.FileName = Path.GetFileName(XmlTQMeasurementHelper.XmlFilename(measurementinfo, true));
            }

            return result;
        }

        /// <summary>
        /// Loads the measurement information XML.
        /// </summary>
        /// <param name="xroot">The XML-root element.</param>
        /// <param name="measurementinfo">The measurement information.</param>
        /// <returns>System.Int32.</returns>
        private static int LoadMeasurementInfoXml(XElement xroot, TQMeasurementInfoObject measurementinfo)
        {
            // Unlike LoadMeasurementXml, ID, Creation and Copy are read straight under the given
            // root. There is no Info or Version lookup and no search for a nested Measurement
            // element.
            if (xroot != null)
            {
                XElement xel = xroot;
                if (xel != null)
                {
                    XElement xelement = XmlHelper.SelectXElement(xel, "ID");
                    if (xelement != null)
                    {
                        measurementinfo.ID = XmlHelper.XmlToGuid(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "Creation");
                    if (xelement != null)
                    {
                        measurementinfo.CreationTime = XmlHelper.XmlToDateTime(xelement.Value);
                    }

                    xelement = XmlHelper.SelectXElement(xel, "Copy");
                    if (xelement != null)
                    {
                        measurementinfo.Copy = XmlHelper.XmlToBoolean(xelement.Value);
                    }

                    // Any nonzero status from the setup-info loader is reported as -13 instead of
                    // being passed through as in the full loader.
                    if (XmlTQMeasurementSetupLoad.LoadMeasurementSetupInfoXml(xel, measurementinfo.MeasurementSetupInfo) != 0)
                    {
                        return -13;
                    }

                    // The result summary is read after the setup info because its water-level
                    // fallback uses the setup info's value. Its return value is ignored.
                    LoadMeasurementInfoResultXml(xel, measurementinfo);
                    return 0;
                }
            }

            return -13;
        }

        /// <summary>
        /// Loads the measurement information result XML.
        /// </summary>
        /// <param name="xelement">The XML-element.</param>
        /// <param name="measurementinfo">The measurement information.</param>
        /// <returns>System.Int32.</returns>
        private static int LoadMeasurementInfoResultXml(XElement xelement, TQMeasurementInfoObject measurementinfo)
        {
            // A missing Result element leaves DischargeMean and WaterLevel untouched and still
            // yields 0.
            XElement xresult = XmlHelper.SelectXElement(xelement, "Result");
            if (xresult != null)
            {
                XElement xel = XmlHelper.SelectXElement(xresult, "Discharge");
                if (xel != null)
                {
                    measurementinfo.DischargeMean = XmlHelper.XmlToFloat(xel.Value);
                }

                xel = XmlHelper.SelectXElement(xresult, "WaterLevel");
                if (xel != null)
                {
                    measurementinfo.WaterLevel = XmlHelper.XmlToFloat(xel.Value);
                }

                // When WaterLevel is NaN after reading, the setup info's water level replaces it,
                // so a summary without a usable value falls back to the setup.
                if (double.IsNaN(measurementinfo.WaterLevel))
                {
                    measurementinfo.WaterLevel = measurementinfo.MeasurementSetupInfo.WaterLevel;
                }
            }

            return 0;
        }

        /// <summary>
        /// Replaces the measurement station.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="station">The station.</param>
        /// <returns>System.Int32.</returns>
        internal static int ReplaceMeasurementStation(string filename, DatabaseStationObject station)
        {
            // Rewrites the station stored inside an existing measurement file: the parsed document
            // is changed under its MeasurementSetup element and written back over the same file.
            // Only roots named Measurement are accepted.
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }

            XDocument xDoc = XmlHelper.OpenXmlFile(filename);
            if (xDoc == null)
            {
                return -13;
            }

            XElement xRoot = xDoc.Root;
            if (xRoot == null)
            {
                return -13;
            }

            if (xRoot.Name != "Measurement")
            {
                return -13;
            }

            XElement xel = XmlHelper.SelectXElement(xRoot, "MeasurementSetup");
            if (xel == null)
            {
                return -13;
            }

            // Any failure of the station replacement becomes -13, and the file is then not
            // written.
            if (Database.Station.Xml.XmlDatabaseStationSave.ReplaceStationXml(xel, station) != 0)
            {
                return -13;
            }

            // An exception while writing the changed document gives -10.
            try
            {
                XmlHelper.StoreXmlFile(xDoc, filename);
                return 0;
            }
            catch
            {
                return -10;
            }
        }
    }
}
