/*
 * Exports one tracer measurement as an XML document with a BIBERTRACE root and writes it to a
 * file. SaveMeasurementXmlFendezaFile checks the file name and builds the document header, then
 * has SaveMeasurementXmlFendeza add the gauging attributes, location, device and one TRACERPLOT
 * per active sensor, and stores the file only when that build returns 0. The measurement mode
 * picks the unit lists, tracer type and which attributes are written; any mode other than
 * Fluorescence is written like Conductivity. Each sensor series becomes one RECORD per second,
 * with linear fill across gaps and padding to a common length, and SaveMeasurementValueXmlFendeza
 * writes every RECORD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Commander.Core.Base;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Profile;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Logging;

namespace Commander.Core.Database.Helper.TQ.Measurement.Fendeza
{
    internal class FendezaTQMeasurementSave
    {
        /// <summary>
        /// Return codes: 0 when the file was written, -16 when the file name fails the check
        /// (nothing is written), -12 when building the content fails (nothing is written), -10
        /// when storing fails.
        /// </summary>
        internal static int SaveMeasurementXmlFendezaFile(TQMeasurementObject measurement, string filename)
        {
            // The name is checked before anything is built, so a bad name costs no XML work and
            // leaves any existing file untouched.
            if (!FileHelper.CheckFileName(filename))
            {
                return -16;
            }

            // The declaration asks for ISO-8859-1 encoding, and the leading comment records the
            // local date the export ran, before the root element.
            var xdoc = new XDocument();
            xdoc.Declaration = new XDeclaration("1.0", "ISO-8859-1", "yes");
            xdoc.Add(new XComment(" Created: " + DateTime.Now.ToString("yyyy-MM-dd") + " "));
            var xroot = new XElement("BIBERTRACE");
            xdoc.Add(xroot);
            // The root is already named BIBERTRACE here, so the builder fills it directly and adds
            // no nested BIBERTRACE child.
            int result = SaveMeasurementXmlFendeza(xroot, measurement);
            // A failed build returns its code at once, so a partly filled document is never
            // written to disk.
            if (result != 0)
            {
                return result;
            }

            // A false store result and an exception thrown while storing both give -10, so callers
            // cannot tell them apart.
            try
            {
                return XmlHelper.StoreXmlFile(xdoc, filename) == FileHelper.RESULT_OK ? 0 : -10;
            }
            catch
            {
                return -10;
            }
        }

        /// <summary>
        /// Builds the BIBERTRACE content into xroot, or into a new BIBERTRACE child when xroot has
        /// another name. Numbers are written with a comma as the decimal separator, and each value
        /// is converted from the base unit through the matching unit list first. Any exception ends
        /// the build at that point and returns -12.
        /// </summary>
        private static int SaveMeasurementXmlFendeza(XElement xroot, TQMeasurementObject measurement)
        {
            var xe = xroot;
            // XElement.Name is an XName, and the string is converted to XName for this comparison,
            // which is why a plain literal works here.
            if (xe.Name != "BIBERTRACE")
            {
                xe = XmlHelper.AddXElement(xroot, "BIBERTRACE");
            }

            // Any exception from here on, such as a null MeasurementSetup, Station or
            // CalibrationSetup, is caught below and becomes -12. Elements added before the throw
            // stay in the tree, but the file method does not store it.
            try
            {
                XmlHelper.AddXAttribute(xe, "VERSION", "0.9.2");

                // All gauging-level data hangs off this single TRACERGAUGING element. LOCATION,
                // DEVICE and every TRACERPLOT are added as its children in that order.
                var xe2 = XmlHelper.AddXElement(xe, "TRACERGAUGING");
                XmlHelper.AddXAttribute(xe2, "TSTAMP", measurement.CreationTime.ToString("yyyy-MM-dd HH:mm"));
                // A null or empty observer is written as three dashes, so TEAM is always present.
                if (string.IsNullOrEmpty(measurement.MeasurementSetup.Observer))
                    XmlHelper.AddXAttribute(xe2, "TEAM", "---");
                else
                    XmlHelper.AddXAttribute(xe2, "TEAM", measurement.MeasurementSetup.Observer);
                // STAGEBEGIN and STAGEEND are both filled from the single WaterLevel value,
                // converted to metres through the distance level list.
                XmlHelper.AddXAttribute(xe2, "STAGEBEGIN", XmlHelper.FloatToXml(UnitTQDistanceLevelList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.WaterLevel, UnitTypes.Distance_m), 2, ","));
                XmlHelper.AddXAttribute(xe2, "STAGEEND", XmlHelper.FloatToXml(UnitTQDistanceLevelList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.WaterLevel, UnitTypes.Distance_m), 2, ","));
                // The dissolution distance is converted through its own list, separate from the
                // water level one, and is written with more digits than the stage values.
                XmlHelper.AddXAttribute(xe2, "INJDISTANCE", XmlHelper.FloatToXml(UnitTQDistanceDissolutionList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.DissolutionDistance, UnitTypes.Distance_m), 4, ","));
                XmlHelper.AddXAttribute(xe2, "METHOD", "INTEGRATION");
                // This mode switch and the next two run one after another on the same mode. Their
                // default branches repeat the Conductivity branch, so an unknown mode still yields
                // SALT and the conductivity units.
                switch(measurement.MeasurementSetup.TQMeasurementMode)
                {
                    case TQMeasurementModes.Conductivity:
                        XmlHelper.AddXAttribute(xe2, "TRACERTYPE", "SALT");
                        break;
                    case TQMeasurementModes.Fluorescence:
                        XmlHelper.AddXAttribute(xe2, "TRACERTYPE", "FLUORESCENCE");
                        break;
                    default:
                        XmlHelper.AddXAttribute(xe2, "TRACERTYPE", "SALT");
                        break;
                }
                switch(measurement.MeasurementSetup.TQMeasurementMode)
                {
                    case TQMeasurementModes.Conductivity:
                        XmlHelper.AddXAttribute(xe2, "TRACER_QUANTITY", XmlHelper.FloatToXml(UnitTQMassConductivityList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.TracerInputAmount, UnitTypes.Mass_kg), 2, ","));
                        break;
                    case TQMeasurementModes.Fluorescence:
                        // In fluorescence mode the tracer quantity goes through the fluorescence
                        // mass list with its own kilogram unit type, not Mass_kg.
                        XmlHelper.AddXAttribute(xe2, "TRACER_QUANTITY", XmlHelper.FloatToXml(UnitTQMassFluorescenceList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.TracerInputAmount, UnitTypes.UnitTypeTQMassFluorescence_kg), 2, ","));
                        break;
                    default:
                        XmlHelper.AddXAttribute(xe2, "TRACER_QUANTITY", XmlHelper.FloatToXml(UnitTQMassConductivityList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.TracerInputAmount, UnitTypes.Mass_kg), 2, ","));
                        break;
                }
                XmlHelper.AddXAttribute(xe2, "TRACER_SUBSTANCE", measurement.MeasurementSetup.TracerSubstance);
                switch (measurement.MeasurementSetup.TQMeasurementMode)
                {
                    case TQMeasurementModes.Conductivity:
                        // The calibration volumes and addition volumes are written in millilitres
                        // through the same volume list in every mode. Only the concentration list
                        // depends on the mode.
                        XmlHelper.AddXAttribute(xe2, "CAL_VOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume, UnitTypes.VolumeML), 0, ","));
                        XmlHelper.AddXAttribute(xe2, "CAL_ADDVOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume, UnitTypes.VolumeML), 2, ","));
                        XmlHelper.AddXAttribute(xe2, "CAL_CONCENTRATION", XmlHelper.FloatToXml(UnitTQConcentrationAdditionConductivityList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration, UnitTypes.TQConcentrationGrammPerLiter), 2, ","));
                        break;
                    case TQMeasurementModes.Fluorescence:
                        XmlHelper.AddXAttribute(xe2, "CAL_VOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume, UnitTypes.VolumeML), 0, ","));
                        XmlHelper.AddXAttribute(xe2, "CAL_ADDVOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume, UnitTypes.VolumeML), 2, ","));
                        XmlHelper.AddXAttribute(xe2, "CAL_CONCENTRATION", XmlHelper.FloatToXml(UnitTQConcentrationAdditionFluorescenceList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration, UnitTypes.TQConcentrationGrammPerLiter), 2, ","));
                        break;
                    default:
                        XmlHelper.AddXAttribute(xe2, "CAL_VOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.InitialVolume, UnitTypes.VolumeML), 0, ","));
                        XmlHelper.AddXAttribute(xe2, "CAL_ADDVOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionVolume, UnitTypes.VolumeML), 2, ","));
                        XmlHelper.AddXAttribute(xe2, "CAL_CONCENTRATION", XmlHelper.FloatToXml(UnitTQConcentrationAdditionConductivityList.Instance.ValueFromBaseAsFloat(measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.AdditionConcentration, UnitTypes.TQConcentrationGrammPerLiter), 2, ","));
                        break;
                }
                XElement xline = XmlHelper.AddXElement(xe2, "LOCATION");
                // StationID is passed as it stands. If Station is null, the catch block turns the
                // whole export into -12.
                XmlHelper.AddXAttribute(xline, "STATIONNUMBER", measurement.MeasurementSetup.Station.StationID);

                xline = XmlHelper.AddXElement(xe2, "DEVICE");
                // The device number comes from the process-wide ConfigObject singleton, so every
                // export written in one run carries the same value.
                XmlHelper.AddXAttribute(xline, "NUMBER", ConfigObject.Instance.FendezaDeviceNumber );
                XmlHelper.AddXAttribute(xline, "MANUFACTURER", "MELVATO GMBH");

                // calculate the end second
                int mxsecond = 0;
                // First pass: find the longest span, in seconds, from the first to the last
                // reading over all active sensors that have data. The second pass pads each of
                // these series to this span. Example: spans of 120 s and 95 s give mxsecond =
                // 120, so each series gets 121 records.
                foreach (TQSensorCalibrationObject sensor in measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
                {
                    // A sensor counts only if it has an entry in TimeSeries, is active and has at
                    // least one reading. The span uses the first and last entries of the
                    // collection, with no search for the earliest or latest time stamp.
                    if (measurement.TimeSeries.ContainsKey(sensor.Sensor.SensorID) && measurement.TimeSeries[sensor.Sensor.SensorID].IsActive && measurement.TimeSeries[sensor.Sensor.SensorID].BaseMeasurementValues.Count > 0)
                    {
                        DateTime tMin = measurement.TimeSeries[sensor.Sensor.SensorID].BaseMeasurementValues.First().Value.TimeStamp;
                        DateTime tMax = measurement.TimeSeries[sensor.Sensor.SensorID].BaseMeasurementValues.Last().Value.TimeStamp;
                        int mySeconds = ValueHelper.TimeSpanToSeconds(tMax.Subtract(tMin));
                        if (mySeconds > mxsecond)
                        {
                            mxsecond = mySeconds;
                        }
                    }
                }

                // save sensors
                foreach (TQSensorCalibrationObject sensor in measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
                {
                    // This check, unlike the one above, does not require readings. An active
                    // sensor with an empty series still gets its SENSOR and CALIBRATION elements
                    // and an empty SERIES.
                    if (measurement.TimeSeries.ContainsKey(sensor.Sensor.SensorID) && measurement.TimeSeries[sensor.Sensor.SensorID].IsActive)
                    {
                        // Each qualifying sensor gets its own TRACERPLOT under TRACERGAUGING, in
                        // the order of SensorCalibrations, not the order of TimeSeries.
                        xline = XmlHelper.AddXElement(xe2, "TRACERPLOT");
                        XElement xelem = XmlHelper.AddXElement(xline, "SENSOR");
                        XmlHelper.AddXAttribute(xelem, "NUMBER", sensor.Sensor.Label);
                        // TYPE is written only for TQAmpV2 amplifiers. Any other amplifier type
                        // leaves the SENSOR element without a TYPE attribute.
                        if (sensor.Sensor.AmplifierType == TQAmplifierTypes.TQAmpV2)
                        {
                            XmlHelper.AddXAttribute(xelem, "TYPE", "TQAmp3");
                        }
                        XmlHelper.AddXAttribute(xelem, "MANUFACTURER", "MELVATO GMBH");

                        // save calibration
                        xelem = XmlHelper.AddXElement(xline, "CALIBRATION");
                        switch (measurement.MeasurementSetup.TQMeasurementMode)
                        {
                            case TQMeasurementModes.Conductivity:
                                // Calibration points are indexed through Volumes.Count, so
                                // Concentrations, Values and Temperatures need at least as many
                                // entries. Otherwise the index throws and the export fails.
                                for (int iv = 0; iv < sensor.Volumes.Count; iv++)
                                {
                                    XElement xcalcpoint = XmlHelper.AddXElement(xelem, "CALCPOINT");
                                    XmlHelper.AddXAttribute(xcalcpoint, "VOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(sensor.Volumes[iv], UnitTypes.VolumeML), 2, ","));
                                    XmlHelper.AddXAttribute(xcalcpoint, "CONCENTRATION", XmlHelper.FloatToXml(UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(sensor.Concentrations[iv], UnitTypes.TQConcentrationGrammPerLiter), 4, ","));
                                    XmlHelper.AddXAttribute(xcalcpoint, "VALUE", XmlHelper.FloatToXml(UnitConductivityList.Instance.ValueFromBaseAsFloat(sensor.Values[iv], UnitTypes.CONDUCTIVITY_US_PER_CM), 2, ","));
                                    // Calibration temperatures are written as stored, with no unit
                                    // conversion, unlike the other calibration values.
                                    XmlHelper.AddXAttribute(xcalcpoint, "TEMPERATURE", XmlHelper.FloatToXml(sensor.Temperatures[iv], 2, ","));
                                }
                                break;
                            case TQMeasurementModes.Fluorescence:
                                // Fluorescence calibration points carry no TEMPERATURE and never
                                // read sensor.Temperatures. Only Volumes, Concentrations and
                                // Values must line up here.
                                for (int iv = 0; iv < sensor.Volumes.Count; iv++)
                                {
                                    XElement xcalcpoint = XmlHelper.AddXElement(xelem, "CALCPOINT");
                                    XmlHelper.AddXAttribute(xcalcpoint, "VOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(sensor.Volumes[iv], UnitTypes.VolumeML), 2, ","));
                                    // The fluorescence concentration uses the fluorescence
                                    // concentration list and its own grams-per-litre unit type.
                                    // VALUE is converted to millivolts instead of conductivity.
                                    XmlHelper.AddXAttribute(xcalcpoint, "CONCENTRATION", XmlHelper.FloatToXml(UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(sensor.Concentrations[iv], UnitTypes.ConcentrationFluorescence_g_per_l), 4, ","));
                                    XmlHelper.AddXAttribute(xcalcpoint, "VALUE", XmlHelper.FloatToXml(UnitVoltageList.Instance.ValueFromBaseAsFloat(sensor.Values[iv], UnitTypes.UnitTypeVoltage_mV), 2, ","));
                                }
                                break;
                            default:
                                // Any other mode writes the same calibration points as
                                // Conductivity, so it carries the same index requirement on all
                                // four lists.
                                for (int iv = 0; iv < sensor.Volumes.Count; iv++)
                                {
                                    XElement xcalcpoint = XmlHelper.AddXElement(xelem, "CALCPOINT");
                                    XmlHelper.AddXAttribute(xcalcpoint, "VOLUME", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(sensor.Volumes[iv], UnitTypes.VolumeML), 2, ","));
                                    XmlHelper.AddXAttribute(xcalcpoint, "CONCENTRATION", XmlHelper.FloatToXml(UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(sensor.Concentrations[iv], UnitTypes.TQConcentrationGrammPerLiter), 4, ","));
                                    XmlHelper.AddXAttribute(xcalcpoint, "VALUE", XmlHelper.FloatToXml(UnitConductivityList.Instance.ValueFromBaseAsFloat(sensor.Values[iv], UnitTypes.CONDUCTIVITY_US_PER_CM), 2, ","));
                                    XmlHelper.AddXAttribute(xcalcpoint, "TEMPERATURE", XmlHelper.FloatToXml(sensor.Temperatures[iv], 2, ","));
                                }
                                break;
                        }

                        // save values
                        xelem = XmlHelper.AddXElement(xline, "SERIES");
                        // The index restarts at 0 for each sensor and becomes the SECOND
                        // attribute. It counts written records, not seconds measured from the
                        // first time stamp.
                        int index = 0;
                        // An active sensor with no readings skips this block, including the
                        // padding below. Its SERIES stays empty even when other sensors set
                        // mxsecond.
                        if (measurement.TimeSeries.ContainsKey(sensor.Sensor.SensorID) && measurement.TimeSeries[sensor.Sensor.SensorID].BaseMeasurementValues.Count > 0)
                        {
                            // Each sensor's readings are walked in the order of the
                            // BaseMeasurementValues collection, and the first reading is its own
                            // predecessor, so its gap is zero and no fill is written before it.
                            List<TQMeasurementValueObject> mvs = new List<TQMeasurementValueObject>(measurement.TimeSeries[sensor.Sensor.SensorID].BaseMeasurementValues.Values);
                            TQMeasurementValueObject mvlast = mvs.First();
                            foreach (TQMeasurementValueObject mv in mvs)
                            {
                                // The gap is in whole seconds from ValueHelper. A gap of 0 or 1,
                                // or a negative gap from out-of-order stamps, writes the reading
                                // with no fill, so index can run ahead of the real elapsed time.
                                int mySeconds = ValueHelper.TimeSpanToSeconds(mv.TimeStamp.Subtract(mvlast.TimeStamp));
                                if (mySeconds > 1)
                                {
                                    // The per-second slope is used for both value and temperature.
                                    // Example: readings of 100 at 10 s and 130 at 13 s give
                                    // mySeconds = 3 and dV = 10. Records of 110 and 120 are then
                                    // written for 11 s and 12 s, followed by the real reading of
                                    // 130.
                                    double dV = (mv.Value - mvlast.Value) / mySeconds;
                                    double dT = (mv.Temperature - mvlast.Temperature) / mySeconds;
                                    // The loop starts at 1 and stops before mySeconds, so neither
                                    // the previous reading nor the current one is written twice.
                                    for (int i = 1; i < mySeconds; i++)
                                    {
                                        TQMeasurementValueObject mvi = new TQMeasurementValueObject
                                        {
                                            TimeStamp = mvlast.TimeStamp.AddSeconds(i),
                                            Value = mvlast.Value + (i * dV),
                                            Temperature = mvlast.Temperature + (i * dT)
                                        };
                                        // Each filled record uses the next index, the same counter
                                        // the real readings use, so SECOND values stay consecutive
                                        // without gaps.
                                        SaveMeasurementValueXmlFendeza(xelem, measurement, mvi, index);
                                        index++;
                                    }
                                }
                                SaveMeasurementValueXmlFendeza(xelem, measurement, mv, index);
                                // mvlast moves only after the current reading is written, so the
                                // next gap is measured from the last real reading and never from a
                                // filled one.
                                mvlast = mv;
                                index++;
                            }
                            // Every active series with readings is padded to mxsecond + 1
                            // records, so all their TRACERPLOTs cover seconds 0 through mxsecond.
                            // A series that already reaches that length is left as it is.
                            if (index < mxsecond + 1)
                            {
                                // When exactly one record is missing, the last real reading is
                                // repeated at SECOND mxsecond. Example: mxsecond = 120 and index =
                                // 120 write the last reading once, for 121 records. The index is
                                // not advanced because nothing follows.
                                if (mxsecond == index)
                                {
                                    SaveMeasurementValueXmlFendeza(xelem, measurement, mvs.Last(), index);
                                }
                                else
                                {
                                    // When two or more records are missing, freshly constructed
                                    // value objects fill the rest. NaN values and temperatures
                                    // among them are written as 0 by
                                    // SaveMeasurementValueXmlFendeza.
                                    while (index < mxsecond + 1)
                                    {
                                        TQMeasurementValueObject mv = new TQMeasurementValueObject();
                                        SaveMeasurementValueXmlFendeza(xelem, measurement, mv, index);
                                        index++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return -12;
            }
            // 0 is returned only when every attribute and every record was added without an
            // exception.
            return 0;
        }

        /// <summary>
        /// Appends one RECORD to the SERIES element. The record has SECOND from the caller's index
        /// and a mode-dependent VALUE, plus TEMPERATURE for any mode other than Fluorescence.
        /// Exceptions are not caught here and reach the catch block of SaveMeasurementXmlFendeza.
        /// </summary>
        private static void SaveMeasurementValueXmlFendeza(XElement xroot, TQMeasurementObject measurement, TQMeasurementValueObject measurementvalue, int second)
        {
            XElement xeItem = XmlHelper.AddXElement(xroot, "RECORD");
            XmlHelper.AddXAttribute(xeItem, "SECOND", XmlHelper.IntToXml(second));
            switch (measurement.MeasurementSetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    // A NaN value is written as 0 rather than left out, so each RECORD has a VALUE
                    // attribute.
                    if (!double.IsNaN(measurementvalue.Value))
                    {
                        XmlHelper.AddXAttribute(xeItem, "VALUE", XmlHelper.FloatToXml(UnitConductivityList.Instance.ValueFromBaseAsFloat(measurementvalue.Value, UnitTypes.CONDUCTIVITY_US_PER_CM), 2, ","));
                    }
                    else
                    {
                        XmlHelper.AddXAttribute(xeItem, "VALUE", XmlHelper.FloatToXml(0, 2, ","));
                    }
                    if (!double.IsNaN(measurementvalue.Temperature))
                    {
                        // The record temperature is written as stored, with no conversion, just
                        // like the calibration temperatures.
                        XmlHelper.AddXAttribute(xeItem, "TEMPERATURE", XmlHelper.FloatToXml(measurementvalue.Temperature, 2, ","));
                    }
                    else
                    {
                        XmlHelper.AddXAttribute(xeItem, "TEMPERATURE", XmlHelper.FloatToXml(0, 2, ","));
                    }
                    break;
                case TQMeasurementModes.Fluorescence:
                    // Fluorescence records have no TEMPERATURE attribute. The interpolated
                    // temperatures computed for them are therefore never written.
                    if (!double.IsNaN(measurementvalue.Value))
                    {
                        // FENDEZATraceMeasurement voltage values have to exported with UnitTypes.VOLTAGE!
                        XmlHelper.AddXAttribute(xeItem, "VALUE", XmlHelper.FloatToXml(UnitVoltageList.Instance.ValueFromBaseAsFloat(measurementvalue.Value, UnitTypes.UnitTypeVoltage_mV), 2, ","));
                    }
                    else
                    {
                        XmlHelper.AddXAttribute(xeItem, "VALUE", XmlHelper.FloatToXml(0, 2, ","));
                    }
                    break;
                default:
                    // Any other mode writes records exactly like Conductivity, in line with the
                    // default branches used for the gauging and calibration data.
                    if (!double.IsNaN(measurementvalue.Value))
                    {
                        XmlHelper.AddXAttribute(xeItem, "VALUE", XmlHelper.FloatToXml(UnitConductivityList.Instance.ValueFromBaseAsFloat(measurementvalue.Value, UnitTypes.CONDUCTIVITY_US_PER_CM), 2, ","));
                    }
                    else
                    {
                        XmlHelper.AddXAttribute(xeItem, "VALUE", XmlHelper.FloatToXml(0, 2, ","));
                    }
                    if (!double.IsNaN(measurementvalue.Temperature))
                    {
                        XmlHelper.AddXAttribute(xeItem, "TEMPERATURE", XmlHelper.FloatToXml(measurementvalue.Temperature, 2, ","));
                    }
                    else
                    {
                        XmlHelper.AddXAttribute(xeItem, "TEMPERATURE", XmlHelper.FloatToXml(0, 2, ","));
                    }
                    break;
            }
        }
    }
}
