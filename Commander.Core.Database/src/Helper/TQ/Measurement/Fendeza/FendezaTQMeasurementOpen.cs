/*
 * Imports a tracer-gauging measurement from an XML file whose root element is BIBERTRACE into the
 * application's TQ measurement objects. The file entry points check that the file exists and has
 * that root, then work downward. First the setup is filled: measurement mode, station, calibration
 * parameters and one sensor calibration per TRACERPLOT. Then one time series is read per
 * TRACERPLOT, a result is built for each calibrated series and the calibration calculation runs.
 * The loaders return int status codes, mostly CStatus values, and stop at the first failing step,
 * leaving objects partly filled. The info entry point also saves the loaded measurement in the
 * native format, moves it to the temp directory and reads the info back from that copy.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Database.Helper.TQ.Measurement.Xml;
using Commander.Core.Database.Models.Charts.TQ;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Database.Helper.TQ.Measurement.Fendeza
{
    /// <summary>
    /// Holds no fields; every method is static and writes only into the objects passed to it.
    /// </summary>
    internal class FendezaTQMeasurementOpen
    {
        #region Procedures

        /// <summary>
        /// Entry point for a full measurement. It checks that the file exists, parses as XML and
        /// has a BIBERTRACE root, then hands the content to LoadMeasurementXmlFendeza.
        /// CheckXmlFendezaFile and LoadMeasurementInfoXmlFendezaFile run the same three checks in
        /// the same order.
        /// </summary>
        internal static int LoadMeasurementXmlFendezaFile(string filename, TQMeasurementObject measurement)
        {
            if (!FileHelper.FileExists(filename))
            {
                return (int)CStatus.StatusErrorFileNotFound;
            }

            // A null document from XmlHelper.OpenXmlFile is reported as StatusErrorXML, the same
            // code as a missing or wrongly named root, so callers can't tell those cases apart.
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return (int)CStatus.StatusErrorXML;
            }

            XElement xmeasurement = xdoc.Root;
            if (xmeasurement == null)
            {
                return (int)CStatus.StatusErrorXML;
            }

            // An XName compared with a plain string carries no namespace, so a BIBERTRACE root
            // inside an XML namespace fails this test.
            if (xmeasurement.Name != "BIBERTRACE")
            {
                return (int)CStatus.StatusErrorXML;
            }

            int res = LoadMeasurementXmlFendeza(xmeasurement, measurement, filename);
            if (res == (int)CStatus.StatusOk)
            {
                // FileName is pointed at the source file only when loading succeeded. The Modified
                // flag is cleared whether or not it did, so a partly filled measurement is not
                // marked as edited.
                measurement.FileName = filename;
                measurement.Modified = false;
            }
            measurement.Modified = false;

            return res;
        }

        /// <summary>
        /// Builds the whole measurement from a BIBERTRACE element or an element holding one, and
        /// the order matters. The setup comes first because its mode decides how series values are
        /// converted and its calibrations decide which series get results. Series, results and the
        /// time window follow, and CalculateCalibration runs last on everything set before it.
        /// </summary>
        private static int LoadMeasurementXmlFendeza(XElement xroot, TQMeasurementObject measurement, string filename)
        {
            if (xroot != null)
            {
                // An element already named BIBERTRACE is used as is; otherwise SelectXElement
                // looks for BIBERTRACE under it, and a null result falls through to StatusErrorXML
                // at the end. The other element loaders repeat this pattern for BIBERTRACE or
                // TRACERPLOT.
                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    // TRACERGAUGING is optional here. Without it, ID, CreationTime and Copy keep
                    // their values and no series are read, but the setup is still loaded.
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        // A new ID is drawn on every load, so loading the same file twice gives
                        // two measurements with different IDs.
                        measurement.ID = Guid.NewGuid();

                        var xattrib = XmlHelper.SelectXAttribute(xrecords, "TSTAMP");
                        if (xattrib != null)
                        {
                            // TSTAMP must match yyyy-MM-dd HH:mm exactly under the invariant
                            // culture. Any other layout, for example one with seconds, makes
                            // ParseExact throw FormatException, which nothing in this file
                            // catches. The parsed time is also the zero point for every series
                            // record's SECOND offset.
                            measurement.CreationTime = DateTime.ParseExact(xattrib.Value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        }

                        measurement.Copy = true;
                    }

                    // The setup loader reads TSTAMP again for itself. On success the setup's
                    // CreationTime is overwritten with the measurement's, so both match even when
                    // TSTAMP is absent and the measurement kept an earlier time.
                    int res = LoadMeasurementSetupXmlFendeza(xmeasurement, measurement.MeasurementSetup, filename);
                    if (res == (int)CStatus.StatusOk)
                    {
                        measurement.MeasurementSetup.CreationTime = measurement.CreationTime;
                    }
                    else
                    {
                        return res;
                    }

                    if (xrecords != null)
                    {
                        // Existing series are cleared only when TRACERGAUGING is present. Without
                        // it, series already in the object remain and still take part in the
                        // result and timestamp steps below.
                        measurement.TimeSeries.Clear();

                        foreach (XElement xserie in xrecords.Elements())
                        {
                            // Only TRACERPLOT children become series; other children of
                            // TRACERGAUGING are skipped. LoadCalibrationSetupXmlFendeza reads the
                            // same elements again for their calibration points.
                            if (xserie.Name == "TRACERPLOT")
                            {
                                TQTimeSeriesObject timeseries = new TQTimeSeriesObject();
                                // Each series gets the setup's measurement mode, which picks the
                                // unit conversion of its values. It also gets the measurement
                                // CreationTime as the start that its SECOND offsets are added to.
                                res = LoadTimeSeriesSetupXmlFendeza(xserie, timeseries, measurement.MeasurementSetup.TQMeasurementMode, measurement.CreationTime);
                                if (res == (int)CStatus.StatusOk)
                                {
                                    // Series are keyed by SensorID, which comes from the plot's
                                    // SENSOR NUMBER attribute. A plot without that attribute
                                    // leaves SensorID at whatever a new TQTimeSeriesObject starts
                                    // with.
                                    measurement.TimeSeries.Add(timeseries.SensorID, timeseries);
                                }
                                else
                                {
                                    // One failing plot ends the load with its status. Series
                                    // already added remain, and the result list below is not
                                    // rebuilt.
                                    return res;
                                }
                            }
                        }
                    }

                    // Results are rebuilt from scratch, one for each series whose key is also a
                    // key of SensorCalibrationsList. Series without a matching sensor calibration
                    // stay in TimeSeries without a result.
                    measurement.MeasurementResultList.Clear();
                    foreach (var timeseries in measurement.TimeSeries)
                    {
                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(timeseries.Key))
                        {
                            // LoadMeasurementSetupXmlFendeza cleared BaseValueList, so on this
                            // path the base value comes from the else branch unless this loop
                            // already added the same key.
                            TQBaseValueObject basevalue;
                            if (measurement.MeasurementSetup.BaseValueList.ContainsKey(timeseries.Key))
                            {
                                basevalue = measurement.MeasurementSetup.BaseValueList[timeseries.Key];
                            }
                            else
                            {
                                basevalue = new TQBaseValueObject();
                                if (measurement.TimeSeries[timeseries.Key].BaseMeasurementValues.Count > 0)
                                {
                                    // The base value is the Value of the first entry in the
                                    // series' BaseMeasurementValues. A series with no entries
                                    // leaves TQBaseValueObject's initial Value.
                                    basevalue.Value = measurement.TimeSeries[timeseries.Key].BaseMeasurementValues.Values.First().Value;
                                }

                                measurement.MeasurementSetup.BaseValueList.Add(timeseries.Key, basevalue);

                                // After each insertion the list is replaced by a new dictionary
                                // built from the entries ordered by key. The setup therefore ends
                                // up holding a different dictionary instance than before this
                                // loop.
                                measurement.MeasurementSetup.BaseValueList = measurement.MeasurementSetup.BaseValueList
                                                                             .OrderBy(obj => obj.Key)
                                                                             .ToDictionary(obj => obj.Key, obj => obj.Value);
                            }

                            // ConstantRateList was emptied by the setup loader and nothing in this
                            // file adds to it before this point, so on this path each result gets
                            // a new default TQConstantRateObject.
                            TQConstantRateObject constantrate;
                            if (measurement.MeasurementSetup.ConstantRateList.ContainsKey(timeseries.Key))
                            {
                                constantrate = measurement.MeasurementSetup.ConstantRateList[timeseries.Key];
                            }
                            else
                            {
                                constantrate = new TQConstantRateObject();
                            }
                            
                            // The result links the calibrated sensor object, not the series, with
                            // the mode, base value and constant rate, and is stored under the same
                            // key as the series.
                            TQMeasurementResultObject result = new TQMeasurementResultObject(measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.Key].Sensor, measurement.MeasurementSetup.TQMeasurementMode, basevalue, constantrate);
                            measurement.MeasurementResultList.Add(timeseries.Key, result);
                        }
                    }

                    // The window starts at CreationTime, which is also the zero point of every
                    // record's SECOND offset, so a record with SECOND 0 falls exactly on the
                    // start.
                    measurement.CalculationStartTimestamp = measurement.CreationTime;
                    foreach (var timeseries in measurement.TimeSeries)
                    {
                        if (timeseries.Value.BaseMeasurementValues.Count > 0)
                        {
                            // Each series with values overwrites the end, so the end is the last
                            // timestamp of the last such series in enumeration order, not the
                            // latest across all series. For two series ending 600 s and 900 s
                            // after the start, enumerated in that order, the end is at 900 s; in
                            // the reverse order it is at 600 s. If no series has values, the end
                            // keeps its previous value.
                            measurement.CalculationEndTimestamp = timeseries.Value.BaseMeasurementValues.Values.Last().TimeStamp;
                        }
                    }
                    // Called last, once results, base values and both window timestamps are in
                    // place.
                    measurement.CalculateCalibration();

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Fills a measurement setup: mode, station, the whole calibration setup, then the tracer
        /// attributes of TRACERGAUGING. Mode and station are read again, on their own, inside
        /// LoadCalibrationSetupXmlFendeza for the calibration setup's own Station and mode
        /// properties.
        /// </summary>
        internal static int LoadMeasurementSetupXmlFendeza(XElement xroot, TQMeasurementSetupObject measurementsetup, string filename)
        {
            if (xroot != null)
            {
                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        measurementsetup.ID = Guid.NewGuid();

                        var xattrib = XmlHelper.SelectXAttribute(xrecords, "TSTAMP");
                        if (xattrib != null)
                        {
                            measurementsetup.CreationTime = DateTime.ParseExact(xattrib.Value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        }
                    }

                    //TQMeasurementMode
                    measurementsetup.TQMeasurementMode = LoadTQMeasurementModeXml(xmeasurement);

                    //Station
                    int res = LoadStationXmlFendeza(xmeasurement, measurementsetup.Station, filename);
                    // LoadStationXmlFendeza reports an error only for a null element, and
                    // xmeasurement is non-null here, so this check passes.
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    //CalibrationSetup
                    res = LoadCalibrationSetupXmlFendeza(xmeasurement, measurementsetup.CalibrationSetup, filename);
                    // A calibration failure, such as one TRACERPLOT whose sensor calibration
                    // fails, ends the setup load before the tracer attributes below are read.
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    if (xrecords != null)
                    {
                        var xattrib = XmlHelper.SelectXAttribute(xrecords, "TRACER_QUANTITY");
                        if (xattrib != null)
                        {
                            // TRACER_QUANTITY is read in kilograms and converted into the base
                            // unit of the mode's mass list. Fluorescence uses the fluorescence
                            // mass list. Conductivity and every other mode, including None from a
                            // missing or unknown TRACERTYPE, use the conductivity mass list.
                            switch (measurementsetup.TQMeasurementMode)
                            {
                                case TQMeasurementModes.Fluorescence: measurementsetup.TracerInputAmount = (float)UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.UnitTypeTQMassFluorescence_kg); break;
                                case TQMeasurementModes.Conductivity: measurementsetup.TracerInputAmount = (float)UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.Mass_kg); break;
                                default: measurementsetup.TracerInputAmount = (float)UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.Mass_kg); break;
                            }
                        }

                        xattrib = XmlHelper.SelectXAttribute(xrecords, "TRACER_SUBSTANCE");
                        if (xattrib != null)
                        {
                            measurementsetup.TracerSubstance = xattrib.Value;
                        }

                        xattrib = XmlHelper.SelectXAttribute(xrecords, "INJDISTANCE");
                        if (xattrib != null)
                        {
                            // INJDISTANCE fills DissolutionDistance and STAGEBEGIN fills
                            // WaterLevel. Both are read in metres and converted by their own
                            // distance lists; a missing attribute leaves the earlier value.
                            measurementsetup.DissolutionDistance = (float)UnitTQDistanceDissolutionList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.Distance_m);
                        }

                        xattrib = XmlHelper.SelectXAttribute(xrecords, "STAGEBEGIN");
                        if (xattrib != null)
                        {
                            measurementsetup.WaterLevel = (float)UnitTQDistanceLevelList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.Distance_m);
                        }

                        xattrib = XmlHelper.SelectXAttribute(xrecords, "TEAM");
                        if (xattrib != null)
                        {
                            measurementsetup.Observer = xattrib.Value;
                        }
                    }

                    // Base values and constant rates are cleared here so that
                    // LoadMeasurementXmlFendeza rebuilds them from the series. The file supplies
                    // neither list.
                    measurementsetup.BaseValueList.Clear();
                    measurementsetup.ConstantRateList.Clear();
                    // Cleared after all the assignments above, so the newly loaded setup starts
                    // unmodified.
                    measurementsetup.Modified = false;

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Fills station fields from two sources. First come parts of the file name, without
        /// directory or extension, split on underscores. Then the STATIONNUMBER attribute of
        /// TRACERGAUGING's LOCATION child replaces the file-name StationID when present.
        /// </summary>
        private static int LoadStationXmlFendeza(XElement xroot, Commander.Core.Database.Models.Items.Database.DatabaseStationObject station, string filename)
        {
            if (xroot != null)
            {
                // Empty parts are dropped, so the indexes count only non-empty parts. For
                // A_B_123_River_Lake_Bridge.xml the parts are A, B, 123, River, Lake and Bridge,
                // giving StationID 123, Location River, Water Lake and Site Bridge; the first two
                // parts are never used. A__B_123 yields only three parts, so only StationID is set
                // and the other fields keep their values.
                string[] arr = Path.GetFileNameWithoutExtension(filename).Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);

                if (arr.Length > 2)
                {
                    station.StationID = arr[2];
                }

                if (arr.Length > 3)
                {
                    station.Location = arr[3];
                }
                
                if (arr.Length > 4)
                {
                    station.Water = arr[4];
                }
                
                if (arr.Length > 5)
                {
                    station.Site = arr[5];
                }

                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        var xlocations = XmlHelper.SelectXElement(xrecords, "LOCATION");
                        if (xlocations != null)
                        {
                            var xattrib = XmlHelper.SelectXAttribute(xlocations, "STATIONNUMBER");
                            if (xattrib != null)
                            {
                                station.StationID = xattrib.Value;
                            }
                        }
                    }
                }

                // Returns StatusOk whenever xroot is non-null, even if neither the file name nor
                // LOCATION supplied any field.
                station.Modified = false;

                return (int)CStatus.StatusOk;
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Builds the calibration setup: mode, station, calibration parameters, then one sensor
        /// calibration per TRACERPLOT, and finally a CalibrationItemsList update. The parameters
        /// must load before the plot loop because each sensor calibration uses their InitialVolume
        /// and AdditionVolume.
        /// </summary>
        internal static int LoadCalibrationSetupXmlFendeza(XElement xroot, TQCalibrationSetupObject calibrationsetup, string filename)
        {
            if (xroot != null)
            {
                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        calibrationsetup.ID = Guid.NewGuid();

                        var xattrib = XmlHelper.SelectXAttribute(xrecords, "TSTAMP");
                        if (xattrib != null)
                        {
                            calibrationsetup.CreationTime = DateTime.ParseExact(xattrib.Value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        }
                    }

                    //TQMeasurementMode
                    calibrationsetup.TQMeasurementMode = LoadTQMeasurementModeXml(xmeasurement);

                    //Station
                    int res = LoadStationXmlFendeza(xmeasurement, calibrationsetup.Station, filename);
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    //CalibrationParam
                    res = LoadCalibrationParamXmlFendeza(xmeasurement, calibrationsetup.CalibrationParam);
                    // LoadCalibrationParamXmlFendeza switches on the param object's own
                    // TQMeasurementMode; before that call this method sets only
                    // calibrationsetup.TQMeasurementMode.
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    if (xrecords != null)
                    {
                        // Both lists are emptied before the loop, and only when TRACERGAUGING
                        // exists, so a reload replaces the sensor calibrations rather than adding
                        // to them.
                        calibrationsetup.SensorCalibrationsList.Clear();

                        calibrationsetup.SensorsList.Clear();

                        foreach (XElement xserie in xrecords.Elements())
                        {
                            if (xserie.Name == "TRACERPLOT")
                            {
                                // Each new sensor calibration gets the setup's mode,
                                // CalibrationParam, Station and UncertaintyParam before parsing.
                                // LoadSensorCalibrationXmlFendeza reads the mode and the two
                                // volumes while it parses points.
                                TQSensorCalibrationObject sensorcalibration = new TQSensorCalibrationObject()
                                {
                                    TQMeasurementMode = calibrationsetup.TQMeasurementMode,
                                    CalibrationParam = calibrationsetup.CalibrationParam,
                                    Station = calibrationsetup.Station,
                                    UncertaintyParam = calibrationsetup.UncertaintyParam,
                                };
                                if (LoadSensorCalibrationXmlFendeza(xserie, sensorcalibration) == (int)CStatus.StatusOk)
                                {
                                    calibrationsetup.AddSensorCalibration(sensorcalibration);
                                }
                                else
                                {
                                    // Any failing plot makes the whole setup fail with
                                    // StatusErrorXML, whatever status the sensor loader gave.
                                    // Calibrations added for earlier plots remain in the lists.
                                    return (int)CStatus.StatusErrorXML;
                                }
                            }
                        }

                        // Called once, after every plot has been added, with the filled setup.
                        calibrationsetup.CalibrationItemsList.Update(calibrationsetup);
                    }

                    calibrationsetup.Modified = false;

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Reads one TRACERPLOT. Each CALCPOINT under CALIBRATION that has a VOLUME attribute
        /// becomes one calibration point, then the plot's SENSOR element fills the sensor. A
        /// CALCPOINT without VOLUME is skipped entirely, whatever other attributes it has.
        /// </summary>
        internal static int LoadSensorCalibrationXmlFendeza(XElement xroot, TQSensorCalibrationObject sensorcalibration)
        {
            if (xroot != null)
            {
                var xsensorcalibration = xroot;
                if (xsensorcalibration.Name != "TRACERPLOT")
                {
                    xsensorcalibration = XmlHelper.SelectXElement(xroot, "TRACERPLOT");
                }

                if (xsensorcalibration != null)
                {
                    var xcalibration = XmlHelper.SelectXElement(xsensorcalibration, "CALIBRATION");
                    if (xcalibration != null)
                    {
                        foreach (XElement porcal in xcalibration.Elements())
                        {
                            if (porcal.Name == "CALCPOINT")
                            {
                                var xattrib = XmlHelper.SelectXAttribute(porcal, "VOLUME");
                                if (xattrib != null)
                                {
                                    // VOLUME is read in millilitres and converted by the same
                                    // volume list as InitialVolume and AdditionVolume, so the
                                    // three can be subtracted and divided directly below.
                                    double volume = (double)UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.VolumeML);
                                    sensorcalibration.AddVolume(volume);
                                    // The addition count is how many AdditionVolume steps the
                                    // point lies beyond InitialVolume, rounded to absorb
                                    // floating-point error. With InitialVolume 1.0, AdditionVolume
                                    // 0.1 and a volume of 1.2 in base units, (1.2 − 1.0) / 0.1
                                    // comes out near 2 and rounds to 2. Math.Round sends halves to
                                    // the even neighbour, so 2.5 gives 2.
                                    int samples = (int)Math.Round((volume - sensorcalibration.CalibrationParam.InitialVolume) / sensorcalibration.CalibrationParam.AdditionVolume);
                                    sensorcalibration.AddAddition(samples);
                                    sensorcalibration.Activities.Add(true);

                                    // Concentration, value and temperature are converted by the
                                    // sensor calibration's mode. A point may lack any of them, and
                                    // that list then gets no entry, so these lists can end up with
                                    // different lengths.
                                    switch (sensorcalibration.TQMeasurementMode)
                                    {
                                        case TQMeasurementModes.Conductivity:

                                            xattrib = XmlHelper.SelectXAttribute(porcal, "CONCENTRATION");
                                            if (xattrib != null)
                                            {
                                                // Conductivity concentrations are divided by 1000
                                                // directly, not through a unit list; a CONCENTRATION
                                                // of 250 is stored as 0.25.
                                                double concentration = XmlHelper.XmlToFloat(xattrib.Value) / 1000;
                                                sensorcalibration.Concentrations.Add(concentration);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "VALUE");
                                            if (xattrib != null)
                                            {
                                                //uV -> V
                                                double value = XmlHelper.XmlToFloat(xattrib.Value) / 1000000;
                                                sensorcalibration.AddValue(value);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "TEMPERATURE");
                                            if (xattrib != null)
                                            {
                                                // Temperatures are stored exactly as read, with no
                                                // unit conversion, in every mode.
                                                double temperature = XmlHelper.XmlToFloat(xattrib.Value);
                                                sensorcalibration.AddTemperature(temperature);
                                            }
                                            break;
                                        case TQMeasurementModes.Fluorescence:
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "CONCENTRATION");
                                            if (xattrib != null)
                                            {
                                                // Calibration concentrations and values are
                                                // converted to base units with ValueToBase, like the
                                                // series and setup values.
                                                double concentration = (double)UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.ConcentrationFluorescence_g_per_l);
                                                sensorcalibration.Concentrations.Add(concentration);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "VALUE");
                                            if (xattrib != null)
                                            {
                                                // Fluorescence values are read in millivolts and
                                                // converted through the voltage list, the same
                                                // conversion the series loader applies to
                                                // fluorescence records.
                                                double value = (double)UnitVoltageList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.UnitTypeVoltage_mV);
                                                sensorcalibration.AddValue(value);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "TEMPERATURE");
                                            if (xattrib != null)
                                            {
                                                double temperature = XmlHelper.XmlToFloat(xattrib.Value);
                                                sensorcalibration.AddTemperature(temperature);
                                            }
                                            break;
                                        default:

                                            xattrib = XmlHelper.SelectXAttribute(porcal, "CONCENTRATION");
                                            if (xattrib != null)
                                            {
                                                double concentration = (double)UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.TQConcentrationGrammPerLiter);
                                                sensorcalibration.Concentrations.Add(concentration);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "VALUE");
                                            if (xattrib != null)
                                            {
                                                // For modes other than the two named, None included,
                                                // VALUE is read as microsiemens per centimetre and
                                                // converted through the conductivity list.
                                                double value = (double)UnitConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.CONDUCTIVITY_US_PER_CM);
                                                sensorcalibration.AddValue(value);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(porcal, "TEMPERATURE");
                                            if (xattrib != null)
                                            {
                                                double temperature = XmlHelper.XmlToFloat(xattrib.Value);
                                                sensorcalibration.AddTemperature(temperature);
                                            }
                                            break;
                                    }

                                    // The four lists each gain one zero for every point with a
                                    // VOLUME, in step with the volume, addition and activity
                                    // entries above.
                                    sensorcalibration.Deltas.Add(0);
                                    sensorcalibration.Deviations.Add(0);
                                    sensorcalibration.Coefficients.Add(0);
                                    sensorcalibration.Correlations.Add(0);
                                }
                            }
                        }
                    }

                    //Sensor
                    sensorcalibration.Sensor.TQMeasurementMode = sensorcalibration.TQMeasurementMode;
                    // The mode was set on the sensor just before this call. A sensor failure
                    // returns before CalibrationItemsList is updated or Modified is cleared.
                    int res = LoadSensorXmlFendeza(xsensorcalibration, sensorcalibration.Sensor);
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    sensorcalibration.CalibrationItemsList.Update(sensorcalibration);

                    sensorcalibration.Modified = false;

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        internal static int LoadCalibrationParamXmlFendeza(XElement xroot, TQCalibrationParamObject calibrationparam)
        {
            if (xroot != null)
            {   
                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    var xrecord = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecord != null)
                    {
                        calibrationparam.ID = Guid.NewGuid();

                        var xattrib = XmlHelper.SelectXAttribute(xrecord, "TSTAMP");
                        if (xattrib != null)
                        {
                            calibrationparam.CreationTime = DateTime.ParseExact(xattrib.Value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        }
                    }

                    if (xrecord != null)
                    {
                        var xattrib = XmlHelper.SelectXAttribute(xrecord, "CAL_VOLUME");
                        if (xattrib != null)
                        {
                            // CAL_VOLUME becomes InitialVolume and CAL_ADDVOLUME becomes
                            // AdditionVolume, both converted from millilitres by the volume list.
                            // LoadSensorCalibrationXmlFendeza later divides by AdditionVolume to
                            // count additions.
                            calibrationparam.InitialVolume = (float)UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.VolumeML);
                        }
                        xattrib = XmlHelper.SelectXAttribute(xrecord, "CAL_ADDVOLUME");
                        if (xattrib != null)
                        {
                            calibrationparam.AdditionVolume = (float)UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.VolumeML);
                        }
                        xattrib = XmlHelper.SelectXAttribute(xrecord, "CAL_CONCENTRATION");
                        if (xattrib != null)
                        {
                            // The list is chosen by the TQMeasurementMode already held by the
                            // param object, which this method does not set. The input is taken as
                            // grams per litre in every case, and only Fluorescence uses the
                            // fluorescence addition list.
                            switch (calibrationparam.TQMeasurementMode)
                            {
                                case TQMeasurementModes.Fluorescence: calibrationparam.AdditionConcentration = (float)UnitTQConcentrationAdditionFluorescenceList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.TQConcentrationGrammPerLiter); break;
                                case TQMeasurementModes.Conductivity: calibrationparam.AdditionConcentration = (float)UnitTQConcentrationAdditionConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.TQConcentrationGrammPerLiter); break;
                                default: calibrationparam.AdditionConcentration = (float)UnitTQConcentrationAdditionConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.TQConcentrationGrammPerLiter); break;
                            }
                        }
                    }

                    calibrationparam.Modified = false;
                }

                return (int)CStatus.StatusOk;
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Fills a sensor from a TRACERPLOT or an element holding one: an optional TRACERGAUGING
        /// TSTAMP sets its creation time, and SENSOR NUMBER sets SensorID and Label.
        /// </summary>
        internal static int LoadSensorXmlFendeza(XElement xroot, TQSensorObject sensor)
        {
            if (xroot != null)
            {
                var xsensor = xroot;
                if (xsensor.Name != "TRACERPLOT")
                {
                    xsensor = XmlHelper.SelectXElement(xroot, "TRACERPLOT");
                }

                if (xsensor != null)
                {
                    // Looks for a TRACERGAUGING child of the plot element itself; only when the
                    // plot has one does its TSTAMP set CreationTime, otherwise the earlier value
                    // stays.
                    var xrecord = XmlHelper.SelectXElement(xsensor, "TRACERGAUGING");
                    if (xrecord != null)
                    {
                        var xattrib = XmlHelper.SelectXAttribute(xrecord, "TSTAMP");
                        if (xattrib != null)
                        {
                            sensor.CreationTime = DateTime.ParseExact(xattrib.Value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        }
                    }

                    xrecord = XmlHelper.SelectXElement(xsensor, "SENSOR");
                    if (xrecord != null)
                    {
                        var xattrib = XmlHelper.SelectXAttribute(xrecord, "NUMBER");
                        if (xattrib != null)
                        {
                            // NUMBER is the same attribute LoadTimeSeriesSetupXmlFendeza uses for
                            // the series SensorID, so a plot's series and its calibrated sensor
                            // carry the same identifier.
                            sensor.SensorID = xattrib.Value;
                            sensor.Label = xattrib.Value;
                        }
                    }

                    sensor.Modified = false;

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Turns one TRACERPLOT into a time series: sensor number and amplifier type from SENSOR,
        /// flags set by mode, then one value for each SERIES RECORD that has a SECOND attribute.
        /// starttime is the zero point for those offsets.
        /// </summary>
        internal static int LoadTimeSeriesSetupXmlFendeza(XElement xroot, TQTimeSeriesObject timeseries, TQMeasurementModes tqmeasurementmode, DateTime starttime)
        {
            if (xroot != null)
            {
                var xserie = xroot;
                if (xserie.Name != "TRACERPLOT")
                {
                    xserie = XmlHelper.SelectXElement(xroot, "TRACERPLOT");
                }

                if (xserie != null)
                {
                    timeseries.ID = Guid.NewGuid();
                    var xsensor = XmlHelper.SelectXElement(xserie, "SENSOR");
                    if (xsensor != null)
                    {
                        var xattrib = XmlHelper.SelectXAttribute(xsensor, "NUMBER");
                        if (xattrib != null)
                        {
                            timeseries.SensorID = xattrib.Value;
                        }

                        xattrib = XmlHelper.SelectXAttribute(xsensor, "TYPE");
                        if (xattrib != null)
                        {
                            // Only the exact, case-sensitive TYPE TQAmp3 changes AmplifierType,
                            // and it sets TQAmpV2; any other TYPE leaves the default.
                            if (xattrib.Value.Equals("TQAmp3"))
                            {
                                timeseries.AmplifierType = TQAmplifierTypes.TQAmpV2;
                            }
                        }
                    }

                    timeseries.TQMeasurementMode = tqmeasurementmode;
                    // Every branch sets FluorescenceMode to Rhodamine. Only Conductivity also sets
                    // HasTemperature; the default branch, None included, reads TEMPERATURE below
                    // without setting it.
                    switch (timeseries.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Fluorescence:
                            timeseries.FluorescenceMode = TQFluorescenceModes.Rhodamine;
                            break;
                        case TQMeasurementModes.Conductivity:
                            timeseries.FluorescenceMode = TQFluorescenceModes.Rhodamine;
                            timeseries.HasTemperature = true;
                            break;
                        default:
                            timeseries.FluorescenceMode = TQFluorescenceModes.Rhodamine;
                            break;
                    }
                    // Every loaded series starts active.
                    timeseries.IsActive = true;

                    var xrecords = XmlHelper.SelectXElement(xserie, "SERIES");
                    if (xrecords != null)
                    {
                    
                        foreach (XElement xrecord in xrecords.Elements())
                        {
                            if (xrecord.Name == "RECORD")
                            {
                                // Records without SECOND are skipped entirely. A SECOND of 90.5
                                // puts the value 1 minute 30.5 seconds after starttime.
                                var xattrib = XmlHelper.SelectXAttribute(xrecord, "SECOND");
                                if (xattrib != null)
                                {
                                    TQMeasurementValueObject value = new TQMeasurementValueObject()
                                    {
                                        TimeStamp = starttime.AddSeconds(XmlHelper.XmlToFloat(xattrib.Value)),
                                        ValuesType = TQValuesTypes.Measurement
                                    };

                                    // Fluorescence VALUE is read in millivolts, every other mode's
                                    // in microsiemens per centimetre, and each is converted to its
                                    // list's base unit and narrowed to float.
                                    switch (tqmeasurementmode)
                                    {
                                        case TQMeasurementModes.Fluorescence:
                                            xattrib = XmlHelper.SelectXAttribute(xrecord, "VALUE");
                                            if (xattrib != null)
                                            {
                                                value.Value = (float)UnitVoltageList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.UnitTypeVoltage_mV);
                                            }
                                            break;
                                        case TQMeasurementModes.Conductivity:
                                            xattrib = XmlHelper.SelectXAttribute(xrecord, "VALUE");
                                            if (xattrib != null)
                                            {
                                                value.Value = (float)UnitConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.CONDUCTIVITY_US_PER_CM);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(xrecord, "TEMPERATURE");
                                            if (xattrib != null)
                                            {
                                                value.Temperature = XmlHelper.XmlToFloat(xattrib.Value);
                                            }
                                            break;
                                        default:
                                            xattrib = XmlHelper.SelectXAttribute(xrecord, "VALUE");
                                            if (xattrib != null)
                                            {
                                                value.Value = (float)UnitConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xattrib.Value), UnitTypes.CONDUCTIVITY_US_PER_CM);
                                            }
                                            xattrib = XmlHelper.SelectXAttribute(xrecord, "TEMPERATURE");
                                            if (xattrib != null)
                                            {
                                                value.Temperature = XmlHelper.XmlToFloat(xattrib.Value);
                                            }
                                            break;
                                    }
                                    // FillStretch runs once per record, right after that record's
                                    // value is added.
                                    timeseries.AddValue(value);
                                    timeseries.FillStretch();
                                }
                            }
                        }
                    }

                    // A plot with no SERIES still returns StatusOk and yields a series without
                    // values. The measurement loader then gives it a default base value and takes
                    // no end time from it.
                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Reads measurement info from a BIBERTRACE file, then converts the file. The full
        /// measurement is loaded again, saved in the native format and moved into the configured
        /// temp directory. The info is then reloaded from that native copy, and that reload's
        /// status is returned.
        /// </summary>
        internal static int LoadMeasurementInfoXmlFendezaFile(string filename, TQMeasurementInfoObject measurementinfo)
        {
            if (!FileHelper.FileExists(filename))
            {
                return (int)CStatus.StatusErrorFileNotFound;
            }

            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return (int)CStatus.StatusErrorXML;
            }

            XElement xmeasurement = xdoc.Root;
            if (xmeasurement == null)
            {
                return (int)CStatus.StatusErrorXML;
            }

            if (xmeasurement.Name != "BIBERTRACE")
            {
                return (int)CStatus.StatusErrorXML;
            }

            // This first pass fills only ID, CreationTime, Copy and station info. If it fails, the
            // conversion is skipped and its status is returned.
            int res = LoadMeasurementInfoXml(xmeasurement, measurementinfo, filename);
            if (res == (int)CStatus.StatusOk)
            {
                // A new measurement object, not the info object, takes the full load, and the
                // source file is opened and parsed a second time.
                TQMeasurementObject measurement = new TQMeasurementObject();
                
                res = LoadMeasurementXmlFendezaFile(filename, measurement);
                if (res == (int)CStatus.StatusOk)
                {
                    // The native save writes to its own file name and only then points
                    // measurement.FileName at it; until then FileName is the source file's path,
                    // so a failed save returns its status before anything is copied or deleted.
                    res = XmlTQMeasurementSave.SaveMeasurementXmlFile(measurement, false);
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    // The destination keeps the saved file's name but sits in the configured temp
                    // directory; TryCopy is told to overwrite a file already there.
                    filename = Path.Combine(Base.Model.Config.ConfigObject.Instance.TempDirectory, Path.GetFileName(measurement.FileName));
                    if (FileHelper.TryCopy(measurement.FileName, filename, true))
                    {
                        // The saved file is deleted only after a successful copy, so only the temp
                        // copy remains. The info object, already filled by the first pass, is then
                        // loaded again from that copy by the native loader.
                        FileHelper.DeleteFile(measurement.FileName);
                        return XmlTQMeasurementLoad.LoadMeasurementInfoXmlFile(filename, measurementinfo, true);
                    }
                    // When the copy fails, the saved file stays where it was and this fixed code
                    // is returned instead of a CStatus value.
                    return -15;
                }
            }

            return res;
        }

        /// <summary>
        /// Unlike the other element loaders, this one neither checks nor selects BIBERTRACE; it
        /// works on the root passed in by LoadMeasurementInfoXmlFendezaFile. Any setup-info failure
        /// is reported as StatusErrorXML.
        /// </summary>
        private static int LoadMeasurementInfoXml(XElement xroot, TQMeasurementInfoObject measurementinfo, string filename)
        {
            if (xroot != null)   
            {
                var xmeasurement = xroot;

                if (xmeasurement != null)
                {
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        measurementinfo.ID = Guid.NewGuid();

                        var xattrib = XmlHelper.SelectXAttribute(xrecords, "TSTAMP");
                        if (xattrib != null)
                        {
                            measurementinfo.CreationTime = DateTime.ParseExact(xattrib.Value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                        }

                        measurementinfo.Copy = true;
                    }

                    int res = LoadMeasurementSetupInfoXml(xmeasurement, measurementinfo.MeasurementSetupInfo, filename);
                    if (res != (int)CStatus.StatusOk)
                    {
                        return (int)CStatus.StatusErrorXML;
                    }

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// On this path the setup info receives only station info.
        /// </summary>
        private static int LoadMeasurementSetupInfoXml(XElement xroot, TQMeasurementSetupInfoObject measurementsetupinfo, string filename)
        {
            if (xroot != null)
            {
                var xmeasurement = xroot;

                if (xmeasurement != null)
                {
                    int res = LoadStationInfoXml(xmeasurement, measurementsetupinfo.StationInfo, filename);
                    if (res != (int)CStatus.StatusOk)
                    {
                        return res;
                    }

                    return (int)CStatus.StatusOk;
                }
            }
            return (int)CStatus.StatusErrorXML;
        }

        /// <summary>
        /// Same file-name and STATIONNUMBER rules as LoadStationXmlFendeza, applied to the info
        /// object. The file name is read first and STATIONNUMBER overrides it.
        /// </summary>
        private static int LoadStationInfoXml(XElement xroot, Commander.Core.Database.Models.Items.Database.DatabaseStationInfoObject stationinfo, string filename)
        {
            if (xroot != null)
            {
                // Unlike LoadStationXmlFendeza, this method resets no Modified flag.
                string[] arr = Path.GetFileNameWithoutExtension(filename).Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);

                if (arr.Length > 2)
                {
                    stationinfo.StationID = arr[2];
                }
                
                if (arr.Length > 3)
                {
                    stationinfo.Location = arr[3];
                }
                
                if (arr.Length > 4)
                {
                    stationinfo.Water = arr[4];
                }
                
                if (arr.Length > 5)
                {
                    stationinfo.Site = arr[5];
                }

                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        var xlocations = XmlHelper.SelectXElement(xrecords, "LOCATION");
                        if (xlocations != null)
                        {
                            var xattrib = XmlHelper.SelectXAttribute(xlocations, "STATIONNUMBER");
                            if (xattrib != null)
                            {
                                stationinfo.StationID = xattrib.Value;
                            }
                        }
                    }
                }

                return (int)CStatus.StatusOk;
            }
            return (int)CStatus.StatusErrorXML;
        }

        #endregion Procedures

        #region Function

        /// <summary>
        /// Maps TRACERGAUGING's TRACERTYPE to a mode, ignoring case: Salt gives Conductivity and
        /// Fluor gives Fluorescence. A missing element or attribute, or any other text such as
        /// Fluo, gives None. The tracer mass, series value and addition concentration switches
        /// handle None the same way as Conductivity.
        /// </summary>
        private static TQMeasurementModes LoadTQMeasurementModeXml(XElement xroot)
        {
            if (xroot != null)
            {
                var xmeasurement = xroot;
                if (xmeasurement.Name != "BIBERTRACE")
                {
                    xmeasurement = XmlHelper.SelectXElement(xroot, "BIBERTRACE");
                }

                if (xmeasurement != null)
                {
                    var xrecords = XmlHelper.SelectXElement(xmeasurement, "TRACERGAUGING");
                    if (xrecords != null)
                    {
                        var xattrib = XmlHelper.SelectXAttribute(xrecords, "TRACERTYPE");
                        if (xattrib != null)
                        {
                            if (xattrib.Value.Equals("Salt", StringComparison.OrdinalIgnoreCase))
                            {
                                return TQMeasurementModes.Conductivity;
                            }
                            else if (xattrib.Value.Equals("Fluor", StringComparison.OrdinalIgnoreCase))
                            {
                                return TQMeasurementModes.Fluorescence;
                            }
                        }                        
                    }
                }
            }
            return TQMeasurementModes.None;
        }

        /// <summary>
        /// Runs the same existence, XML and root-name checks as the load entry points and nothing
        /// more, so true doesn't mean TRACERGAUGING or any plot exists.
        /// </summary>
        internal static bool CheckXmlFendezaFile(string filename)
        {
            if (!FileHelper.FileExists(filename))
            {
                return false;
            }

            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return false;
            }

            XElement xmeasurement = xdoc.Root;
            if (xmeasurement == null)
            {
                return false;
            }

            if (xmeasurement.Name != "BIBERTRACE")
            {
                return false;
            }

            return true;
        }

        #endregion Function
    }
}
