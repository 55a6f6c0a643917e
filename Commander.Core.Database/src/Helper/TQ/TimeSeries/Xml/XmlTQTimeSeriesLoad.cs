/*
 * Reads a time series from XML into a TQTimeSeriesObject. The sensor's measurement mode,
 * fluorescence mode and temperature flag come from the calibration setup of the given measurement
 * rather than from the file. LoadTimeSeriesSetupXml accepts either the TimeSeries element or a
 * parent that contains it, then reads the header fields, the measurement ID list, the offset and
 * each value item. The sensor ID must be read before the calibration lookups, because they are
 * keyed by it. LoadTimeSeriesSensorIDXml reads only the sensor ID, using the same root lookup.
 */
using System;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.Values;
using System.Xml.Linq;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.TimeSeries.Constants;
using static Commander.Core.Database.Helper.TQ.TimeSeries.Xml.XmlTQTimeSeriesConstants;

namespace Commander.Core.Database.Helper.TQ.TimeSeries.Xml
{
    internal class XmlTQTimeSeriesLoad
    {
        #region Methods

        #region Internal

        /// <summary>
        /// Returns 0 once a TimeSeries element is found, even if it has no children, and -13 when
        /// xroot is null or holds no TimeSeries child. A missing element leaves the matching
        /// timeseries property unchanged.
        /// </summary>
        internal static int LoadTimeSeriesSetupXml(XElement xroot, TQMeasurementObject measurement, TQTimeSeriesObject timeseries)
        {
            if (xroot != null)
            {
                var xroot1 = xroot;
                if (xroot1.Name != XML_ROOT_TIMESERIES)
                {
                    xroot1 = xroot.SelectXElement(XML_ROOT_TIMESERIES);
                }
                if (xroot1 != null)
                {
                    // A Version inside Info is read first, and a root-level Version, when present,
                    // overrides it.
                    var info = xroot1.SelectXElement(XML_TIMESERIES_INFO);
                    if (info != null)
                    {
                        var xver = info.SelectXElement(XML_TIMESERIES_VERSION);
                        if (xver != null)
                        {
                            timeseries.Version = xver.Value.VersionStringToString();
                        }
                    }

                    var xelement = xroot1.SelectXElement(XML_TIMESERIES_VERSION);
                    if (xelement != null)
                    {
                        timeseries.Version = xelement.Value.VersionStringToString();
                    }
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_ID);
                    if (xelement != null)
                    {
                        timeseries.ID = xelement.Value.XmlToGuid();
                    }
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_SENSORID);
                    if (xelement != null)
                    {
                        timeseries.SensorID = xelement.Value;
                    }
                    // When AmplifierType is absent, it is copied from the calibrated sensor only
                    // if that sensor is in the calibration list and the loaded version word is
                    // below TIMESERIES_VERSION_LIMIT_AMPLIFIERTYPE. Otherwise it stays as it was.
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_AMPLIFIERTYPE);
                    if (xelement != null)
                    {
                        timeseries.AmplifierType = xelement.Value.XmlToEnum<TQAmplifierTypes>();
                    }
                    else
                    {
                        if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(timeseries.SensorID) && timeseries.Version.VersionStringToWord() < TQTimeSeriesConstants.TIMESERIES_VERSION_LIMIT_AMPLIFIERTYPE)
                        {
                            timeseries.AmplifierType = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.SensorID].Sensor.AmplifierType;
                        }
                    }

                    // If the sensor ID is not in the calibration list, measurement mode,
                    // fluorescence mode and HasTemperature are not touched. FluorescenceMode is
                    // copied only in Fluorescence measurement mode and is reset to None in any
                    // other mode.
                    if (measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(timeseries.SensorID))
                    {
                        timeseries.TQMeasurementMode = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.SensorID].Sensor.TQMeasurementMode;
                        if (timeseries.TQMeasurementMode == TQMeasurementModes.Fluorescence)
                        {
                            timeseries.FluorescenceMode = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.SensorID].Sensor.FluorescenceMode;
                        }
                        else
                        {
                            timeseries.FluorescenceMode = TQFluorescenceModes.None;
                        }

                        timeseries.HasTemperature = measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[timeseries.SensorID].Sensor.HasTemperature;
                    }

                
                    // Two layouts are accepted: a SensorMeasurements list of Item entries, or,
                    // only when that list is absent, a single MeasurementID and StartTime directly
                    // under the root. An entry needs both values, the ID is parsed as hex, and for
                    // a duplicate ID the first start time is kept.
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_SENSORMEASUREMENTS);
                    if (xelement != null)
                    {
                        foreach (var xitem in xelement.Elements())
                        {
                            // Children with other names are ignored.
                            if (xitem.Name == XML_TIMESERIES_ITEM)
                            {
                                var x1 = xitem.SelectXElement(XML_TIMESERIES_MEASUREMENTID);
                                if (x1 != null)
                                {
                                    uint measid = x1.Value.HexXmlToUInt();

                                    x1 = xitem.SelectXElement(XML_TIMESERIES_STARTTIME);
                                    if (x1 != null)
                                    {
                                        var startTime = x1.Value.XmlToDateTime();

                                        if (!timeseries.SensorMeasurementIDs.ContainsKey(measid))
                                        {
                                            timeseries.SensorMeasurementIDs.Add(measid, startTime);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var x1 = xroot1.SelectXElement(XML_TIMESERIES_MEASUREMENTID);
                        if (x1 != null)
                        {
                            uint measid = x1.Value.HexXmlToUInt();

                            x1 = xroot1.SelectXElement(XML_TIMESERIES_STARTTIME);
                            if (x1 != null)
                            {
                                var startTime = x1.Value.XmlToDateTime();

                                if (!timeseries.SensorMeasurementIDs.ContainsKey(measid))
                                {
                                    timeseries.SensorMeasurementIDs.Add(measid, startTime);
                                }
                            }
                        }
                    }

                    xelement = xroot1.SelectXElement(XML_TIMESERIES_ACTIVE);
                    if (xelement != null)
                    {
                        timeseries.IsActive = xelement.Value.XmlToBoolean();
                    }
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_CURVETYPE);
                    if (xelement != null)
                    {
                        timeseries.MeasurementCurveType = xelement.Value.XmlToEnum<TQMeasurementCurveTypes>();
                    }
                    // Offset holds a Time child in seconds and a nested Offset child with the
                    // background value; either may be missing.
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_OFFSET);
                    if (xelement != null)
                    {
                        var xitem1 = xelement.SelectXElement(XML_TIMESERIES_TIME);
                        if (xitem1 != null)
                        {
                            timeseries.BackgroundOffsetTime = xitem1.Value.XmlToTimeSpanSeconds();
                        }
                        xitem1 = xelement.SelectXElement(XML_TIMESERIES_OFFSET);
                        if (xitem1 != null)
                        {
                            timeseries.BackgroundOffsetValue = TQConvertObject.Instance.XmlToMeasurementValue(xitem1.Value);
                        }
                    }
                    xelement = xroot1.SelectXElement(XML_TIMESERIES_ITEMS);
                    if (xelement != null)
                    {
                        foreach (var xitem in xelement.Elements())
                        {
                            if (xitem.Name == XML_TIMESERIES_ITEM)
                            {
                                // Each Item becomes a measurement-type value; all three of its
                                // children are optional.
                                var val = new TQMeasurementValueObject
                                {
                                    ValuesType = TQValuesTypes.Measurement
                                };
                                var x1 = xitem.SelectXElement(XML_TIMESERIES_TIMESTAMP);
                                if (x1 != null)
                                {
                                    val.TimeStamp = x1.Value.XmlToDateTime();
                                }
                                x1 = xitem.SelectXElement(XML_TIMESERIES_VALUE);
                                if (x1 != null)
                                {
                                    val.Value = TQConvertObject.Instance.XmlToMeasurementValue(x1.Value);
                                }
                                x1 = xitem.SelectXElement(XML_TIMESERIES_TEMPERATURE);
                                if (x1 != null)
                                {
                                    // NaN is the fallback passed to XmlToFloat, and a stored value
                                    // of exactly 327.65 is also replaced by NaN. The comparison is
                                    // exact, so 327.651 is kept.
                                    val.Temperature = x1.Value.XmlToFloat(double.NaN);
                                    if (val.Temperature.Equals(327.65))
                                    {
                                        val.Temperature = double.NaN;
                                    }
                                }
                                // An item with no timestamp keeps the default DateTime and is
                                // dropped. Each kept value is added and FillStretch is then
                                // called, once per value rather than once at the end.
                                if (val.TimeStamp != new DateTime())
                                {
                                    timeseries.AddValue(val);
                                    timeseries.FillStretch();
                                }
                            }
                        }
                    }
                    return 0;
                }
            }
            return -13;
        }

        /// <summary>
        /// Reads only the sensor ID, using the same root lookup as the full load. Returns
        /// string.Empty when xroot is null, no TimeSeries element is found or it has no SensorID.
        /// </summary>
        internal static string LoadTimeSeriesSensorIDXml(XElement xroot)
        {
            if (xroot != null)
            {
                var xroot1 = xroot;
                if (xroot1.Name != XML_ROOT_TIMESERIES)
                {
                    xroot1 = xroot.SelectXElement(XML_ROOT_TIMESERIES);
                }
                if (xroot1 != null)
                {
                    var xelement = xroot1.SelectXElement(XML_TIMESERIES_SENSORID);
                    if (xelement != null)
                    {
                        return xelement.Value;
                    }
                }
            }
            return string.Empty;
        }

        #endregion Internal

        #endregion Methods
    }
}
