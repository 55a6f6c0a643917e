/*
 * Reads a stored tracer measurement setup from XML, either in full into a TQMeasurementSetupObject
 * or as summary fields into a TQMeasurementSetupInfoObject. The full loader reads the header
 * fields first. It then resolves the measurement mode and hands the station, calibration setup and
 * uncertainty parameters to their own loaders. After that it reads the scalar fields, converting
 * numeric ones to base units through singleton unit lists. The per-sensor base value and constant
 * rate dictionaries are rebuilt from the setup's Sensors before their XML entries are read, so a
 * constant rate entry can only fill a key that already exists. Results are integer codes: 0 for
 * success, -13 for a missing element or unknown sensor, or a sub-loader's own code, and the first
 * nonzero code stops the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Logging;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Helper.TQ.BaseValue.Xml;
using Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml;

namespace Commander.Core.Database.Helper.TQ.MeasurementSetup.Xml
{
    /// <summary>
    /// Holds only static methods. The mode resolver is shared by both internal loaders, while the
    /// constant rate reader serves only the full loader.
    /// </summary>
    class XmlTQMeasurementSetupLoad
    {
        /// <summary>
        /// Fills the setup from XML and returns 0 on success, -13 when no MeasurementSetup element
        /// is found, or the first nonzero error from a sub-loader. xroot may be the
        /// MeasurementSetup element itself or a parent that holds it.
        /// </summary>
        internal static int LoadMeasurementSetupXml(XElement xroot, TQMeasurementSetupObject measurementsetup)
        {
            if (xroot != null)
            {
                XElement xmeasurementsetup = xroot;
                // When xroot is not the MeasurementSetup element itself, the element is looked up
                // beneath it. A null result from that lookup leads to the -13 return further down.
                if (xmeasurementsetup.Name != XmlTQMeasurementSetupConstants.XML_ROOT_MEASUREMENTSETUP)
                {
                    xmeasurementsetup = XmlHelper.SelectXElement(xroot, XmlTQMeasurementSetupConstants.XML_ROOT_MEASUREMENTSETUP);
                }

                // Loading is set to true before any field is assigned. It is cleared only on the
                // not-found path, and every return after this point leaves it true.
                measurementsetup.Loading = true;

                if (xmeasurementsetup != null)
                {
                    XElement xinfo = null;

                    // Version is nested inside an Info child. Creation time, ID and the other
                    // fields below are read as direct children of MeasurementSetup.
                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_INFO);
                    if (xinfo != null)
                    {
                        XElement xversion = XmlHelper.SelectXElement(xinfo, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_VERSION);
                        if (xversion != null)
                        {
                            // Version is kept as raw element text, without parsing.
                            measurementsetup.Version = xversion.Value;
                        }
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_CREATION);
                    if (xinfo != null)
                    {
                        // The creation time and the ID go through XmlHelper converters rather than
                        // being assigned as text. A missing element leaves the current value in
                        // place.
                        measurementsetup.CreationTime = XmlHelper.XmlToDateTime(xinfo.Value);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_ID);
                    if (xinfo != null)
                    {
                        measurementsetup.ID = XmlHelper.XmlToGuid(xinfo.Value);
                    }

                    // The mode must be read before TracerAmount, because it chooses the unit list
                    // used to convert that amount.
                    measurementsetup.TQMeasurementMode = LoadTQMeasurementModeXml(xmeasurementsetup);

                    // Sub-loaders run in this order and the first error aborts the load, leaving
                    // the setup partly filled.
                    int err = XmlDatabaseStationLoad.LoadStationXml(xmeasurementsetup, measurementsetup.Station);
                    // Station, calibration setup and uncertainty parameters are each filled in
                    // place on the objects the setup already owns. No new objects are created for
                    // them.
                    if (err != 0) return err;

                    err = XmlTQCalibrationSetupLoad.LoadCalibrationSetupXml(xmeasurementsetup, measurementsetup.CalibrationSetup);
                    if (err != 0) return err;

                    err = XmlTQUncertaintyParamLoad.LoadUncertaintyParamMeasurementXml(xmeasurementsetup, measurementsetup.UncertaintyParam);
                    if (err != 0) return err;

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_INJECTIONTMODE);
                    // A present InjectionMode element is parsed as a TQInjectionModes value. When
                    // the element is absent, the else branch assigns
                    // TQInjectionModes.SlugInjection.
                    if (xinfo != null)
                    {
                        measurementsetup.InjectionMode = XmlHelper.XmlToEnum<TQInjectionModes>(xinfo.Value);
                    }
                    else
                    {
                        // A file without InjectionMode is read as PulseFast.
                        measurementsetup.InjectionMode = TQInjectionModes.SlugInjection;
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_TRACERAMOUNT);
                    if (xinfo != null)
                    {
                        // Any mode other than Fluor, including None, converts with the
                        // conductivity mass unit list.
                        switch (measurementsetup.TQMeasurementMode)
                        {
                            // Conductivity and the default branch make the identical call. A
                            // stored amount therefore loads to the same base value whether the
                            // mode is Conductivity or None.
                            case TQMeasurementModes.Conductivity:
                                // Stored values are converted to base units on load; the info form
                                // below keeps WaterLevel as written, unconverted.
                                measurementsetup.TracerInputAmount = UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.Mass_kg);
                                break;
                            // Fluorescence uses its own unit list and its own source unit,
                            // UnitTypeTQMassFluorescence_kg. The same stored number can therefore
                            // give a different base value than in the conductivity branch.
                            case TQMeasurementModes.Fluorescence:
                                measurementsetup.TracerInputAmount = UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.UnitTypeTQMassFluorescence_kg);
                                break;
                            // Covers None and any other TQMeasurementModes value not matched
                            // above.
                            default:
                                measurementsetup.TracerInputAmount = UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.Mass_kg);
                                break;
                        }
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_INJECTIONRATE);
                    if (xinfo != null)
                    {
                        // The stored rate is read as litres per second (Discharge_l_per_s) and
                        // converted to the base unit of the injection-rate list.
                        measurementsetup.TracerInjectionRate = UnitTQInjectionRateList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.Discharge_l_per_s);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_TRACERSUBSTANCE);
                    if (xinfo != null)
                    {
                        measurementsetup.TracerSubstance = xinfo.Value;
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_SITE);
                    if (xinfo != null)
                    {
                        measurementsetup.InputSite = xinfo.Value;
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_DISTANCE);
                    if (xinfo != null)
                    {
                        // The stored dissolution distance is read in metres. Water level is also
                        // read in metres but goes through a separate unit list, so the two lists
                        // may use different base units.
                        measurementsetup.DissolutionDistance = UnitTQDistanceDissolutionList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.Distance_m);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_WATERLEVEL);
                    if (xinfo != null)
                    {
                        measurementsetup.WaterLevel = UnitTQDistanceLevelList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.Distance_m);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_OPERATOR);
                    if (xinfo != null)
                    {
                        // Observer, like TracerSubstance and InputSite above, is taken as raw
                        // element text.
                        measurementsetup.Observer = xinfo.Value;
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_COMMENT);
                    if (xinfo != null)
                    {
                        // Only the comment passes through XmlToMultiline; the other text fields
                        // are assigned unchanged.
                        measurementsetup.Comment = XmlHelper.XmlToMultiline(xinfo.Value);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_INTERVAL);
                    if (xinfo != null)
                    {
                        // The interval is read in seconds and converted through the general time
                        // unit list.
                        measurementsetup.MeasurementInterval = UnitTimeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(xinfo.Value), UnitTypes.Second);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_PICTURE);
                    if (xinfo != null)
                    {
                        // An empty Picture element leaves the current Picture unchanged rather
                        // than clearing it.
                        if (!string.IsNullOrEmpty(xinfo.Value))
                        {
                            measurementsetup.Picture = xinfo.Value;
                        }
                    }

                    // create empty list from sensors
                    measurementsetup.BaseValueList.Clear();
                    // Each sensor gets a fresh TQBaseValueObject, which discards any base values
                    // held before the load. A SensorID that appears twice in Sensors would make
                    // Dictionary.Add throw ArgumentException. The sort that follows uses OrderBy
                    // with the default string comparer and assigns a newly built dictionary back
                    // to BaseValueList.
                    foreach (TQSensorObject sensor in measurementsetup.Sensors)
                    {
                        measurementsetup.BaseValueList.Add(sensor.SensorID, new TQBaseValueObject());
                    }

                    // sort the list
                    measurementsetup.BaseValueList = measurementsetup.BaseValueList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);


                    // Entries are read into the rebuilt, sorted dictionary. Objects that
                    // BaseValueList held before this call are no longer referenced by the setup.
                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_BASEVALUES);
                    if (xinfo != null)
                    {
                        foreach (XElement xoffset in xinfo.Elements())
                        {
                            // BaseValue entries are read into the prefilled dictionary;
                            // nonmatching children are ignored.
                            if (xoffset.Name == XmlTQBaseValueConstants.XML_ROOT_BASEVALUE)
                            {
                                // The whole dictionary is passed on, so the base value loader
                                // decides which key each entry fills. Its first nonzero code ends
                                // both the loop and the load.
                                err = XmlTQBaseValueLoad.LoadBaseValueXml(xoffset, measurementsetup.BaseValueList);
                                if (err != 0) return err;
                            }
                        }
                    }

                    // create empty list from sensors
                    measurementsetup.ConstantRateList.Clear();
                    // Rebuilt the same way as the base values: one fresh TQConstantRateObject per
                    // sensor, with Add throwing on a duplicate SensorID, then sorted by key into a
                    // new dictionary.
                    foreach (TQSensorObject sensor in measurementsetup.Sensors)
                    {
                        measurementsetup.ConstantRateList.Add(sensor.SensorID, new TQConstantRateObject());
                    }

                    // sort the list
                    measurementsetup.ConstantRateList = measurementsetup.ConstantRateList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);

                    // Example: with sensors S1 and S2, a ConstantRate with SensorID S1 and Offset
                    // 0.5 sets S1's offset to 0.5. S2 keeps the default of its fresh object. A
                    // ConstantRate naming S3 returns -13.
                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_CONSTANTRATES);
                    if (xinfo != null)
                    {
                        foreach (XElement xoffset in xinfo.Elements())
                        {
                            if (xoffset.Name == XmlTQMeasurementSetupConstants.XML_ROOT_CONSTANTRATE)
                            {
                                err = LoadConstantRateXml(xoffset, measurementsetup.ConstantRateList);
                                // A ConstantRate whose SensorID is not among the current sensors
                                // returns -13, and this aborts the whole load.
                                if (err != 0) return err;
                            }
                        }
                    }

                    // Zoom holds a TimeAxis and a ValueAxis, each with an optional Minimum and
                    // Maximum. Each of these four values is set or kept independently.
                    XElement xzoom = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_ZOOM);
                    if (xzoom != null)
                    {
                        XElement xaxis = XmlHelper.SelectXElement(xzoom, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_TIMEAXIS);
                        if (xaxis != null)
                        {
                            XElement xval = XmlHelper.SelectXElement(xaxis, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_MINIMUM);
                            if (xval != null)
                            {
                                // An unparsable zoom value is stored as NaN; a missing element
                                // keeps the previous value.
                                measurementsetup.TimeAxisMinimum = XmlHelper.XmlToFloat(xval.Value, double.NaN);
                            }

                            xval = XmlHelper.SelectXElement(xaxis, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_MAXIMUM);
                            if (xval != null)
                            {
                                measurementsetup.TimeAxisMaximum = XmlHelper.XmlToFloat(xval.Value, double.NaN);
                            }
                        }

                        xaxis = XmlHelper.SelectXElement(xzoom, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_VALUEAXIS);
                        if (xaxis != null)
                        {
                            XElement xval = XmlHelper.SelectXElement(xaxis, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_MINIMUM);
                            if (xval != null)
                            {
                                measurementsetup.ValueAxisMinimum = XmlHelper.XmlToFloat(xval.Value, double.NaN);
                            }

                            xval = XmlHelper.SelectXElement(xaxis, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_MAXIMUM);
                            if (xval != null)
                            {
                                measurementsetup.ValueAxisMaximum = XmlHelper.XmlToFloat(xval.Value, double.NaN);
                            }
                        }

                    }

                    // Clears the change flag that the assignments above may have set, so a freshly
                    // loaded setup counts as unmodified.
                    measurementsetup.Modified = false;

                    // Success leaves Loading true, as the earlier comment states. It is not reset
                    // here.
                    return 0;
                }
                // Reached only when no MeasurementSetup element was found. A null xroot skips this
                // line entirely and returns -13 without touching Loading.
                measurementsetup.Loading = false;
            }

            return -13;
        }

        /// <summary>
        /// Reads only the summary fields. Unlike the full loader, xroot must contain a
        /// MeasurementSetup child, because the element itself is not accepted.
        /// </summary>
        internal static int LoadMeasurementSetupInfoXml(XElement xroot, TQMeasurementSetupInfoObject measurementsetupinfo)
        {
            if (xroot != null)
            {
                XElement xmeasurementsetup = XmlHelper.SelectXElement(xroot, XmlTQMeasurementSetupConstants.XML_ROOT_MEASUREMENTSETUP);
                if (xmeasurementsetup != null)
                {
                    // Mode resolution is the same as in the full loader. Here nothing is converted
                    // by mode, because the info object stores WaterLevel without unit conversion.
                    measurementsetupinfo.TQMeasurementMode = LoadTQMeasurementModeXml(xmeasurementsetup);

                    // Amplifier types are read through the calibration setup loader directly from
                    // the MeasurementSetup element, without loading a full calibration setup.
                    measurementsetupinfo.AmplifierTypes = XmlTQCalibrationSetupLoad.LoadAmplifierTypes(xmeasurementsetup);

                    XElement xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_INJECTIONTMODE);
                    if (xinfo != null)
                    {
                        measurementsetupinfo.InjectionMode = XmlHelper.XmlToEnum<TQInjectionModes>(xinfo.Value);
                    }
                    else
                    {
                        // As in the full loader, a missing InjectionMode element gives
                        // SlugInjection.
                        measurementsetupinfo.InjectionMode = TQInjectionModes.SlugInjection;
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_WATERLEVEL);
                    if (xinfo != null)
                    {
                        // This uses XmlToFloat without a fallback argument, unlike the zoom and
                        // offset reads, which pass NaN.
                        measurementsetupinfo.WaterLevel = XmlHelper.XmlToFloat(xinfo.Value);
                    }

                    xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_PICTURE);
                    if (xinfo != null)
                    {
                        if (!string.IsNullOrEmpty(xinfo.Value))
                        {
                            measurementsetupinfo.Picture = xinfo.Value;
                        }
                    }

                    // Station info is read last. If it fails, the fields above are already set on
                    // the info object, and its code is returned unchanged.
                    int err = XmlDatabaseStationLoad.LoadStationInfoXml(xmeasurementsetup, measurementsetupinfo.StationInfo);
                    if (err != 0) return err;

                    return 0;
                }
            }

            // Returned for a null xroot or when no MeasurementSetup child is found. In both cases
            // the info object is left untouched.
            return -13;
        }

        /// <summary>
        /// Resolution order: MeasurementMode, then legacy Mode, then the calibration setup's own
        /// mode. A null input or a missing MeasurementSetup gives None.
        /// </summary>
        private static TQMeasurementModes LoadTQMeasurementModeXml(XElement xroot)
        {
            if (xroot != null)
            {
                XElement xmeasurementsetup = xroot;
                // Accepts either the MeasurementSetup element or a parent, the same lookup as in
                // the full loader.
                if (xmeasurementsetup.Name != XmlTQMeasurementSetupConstants.XML_ROOT_MEASUREMENTSETUP)
                {
                    xmeasurementsetup = XmlHelper.SelectXElement(xroot, XmlTQMeasurementSetupConstants.XML_ROOT_MEASUREMENTSETUP);
                }
                if (xmeasurementsetup != null)
                {
                    XElement xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_TQMEASUREMENTMODE);
                    if (xinfo != null)
                    {
                        // An explicit MeasurementMode element takes precedence even when a legacy
                        // Mode element is also present. Its text goes straight to XmlToEnum.
                        return XmlHelper.XmlToEnum<TQMeasurementModes>(xinfo.Value);
                    }
                    else
                    {
                        xinfo = XmlHelper.SelectXElement(xmeasurementsetup, XmlTQMeasurementSetupConstants.XML_MEASUREMENTSETUP_MODE);
                        if (xinfo != null)
                        {
                            // The legacy values are matched by exact, case-sensitive string
                            // comparison: "Salt" gives Conductivity and "Fluor" gives
                            // Fluorescence. Other spellings such as "salt" do not match.
                            if (xinfo.Value == "Salt")
                            {
                                return TQMeasurementModes.Conductivity;
                            }
                            else if (xinfo.Value == "Fluor")
                            {
                                return TQMeasurementModes.Fluorescence;
                            }
                        }

                        // A Mode text other than Salt or Fluor also falls through to the
                        // calibration setup.
                        return XmlTQCalibrationSetupLoad.LoadTQMeasurementModeXml(xmeasurementsetup);
                    }
                }
            }

            // None is returned only for a null xroot or a missing MeasurementSetup element.
            // Whenever the element exists, one of the three sources above decides the mode.
            return TQMeasurementModes.None;
        }

        /// <summary>
        /// Sets Offset for one sensor's existing entry and never adds keys. It returns 0 when the
        /// sensor is known, even if Offset is missing or unparsable, and -13 when SensorID is
        /// absent or unknown.
        /// </summary>
        private static int LoadConstantRateXml(XElement xroot, Dictionary<String, TQConstantRateObject> constantratelist)
        {
            if (xroot != null)
            {
                XElement xconstantrate = xroot;
                // Accepts either the ConstantRate element itself or a parent that holds it.
                if (xconstantrate.Name != XmlTQMeasurementSetupConstants.XML_ROOT_CONSTANTRATE)
                {
                    xconstantrate = XmlHelper.SelectXElement(xroot, XmlTQMeasurementSetupConstants.XML_ROOT_CONSTANTRATE);
                }
                if (xconstantrate != null)
                {
                    XElement xinfo = XmlHelper.SelectXElement(xconstantrate, XmlTQMeasurementSetupConstants.XML_CONSTANTRATE_SENSORID);
                    if (xinfo != null)
                    {
                        string sensorid = xinfo.Value;

                        // The dictionary comes from ToDictionary without a comparer, so keys are
                        // matched by default ordinal, case-sensitive string equality. For example,
                        // "s1" does not match a sensor "S1" and gives -13.
                        if (constantratelist.ContainsKey(sensorid))
                        {
                            xinfo = XmlHelper.SelectXElement(xconstantrate, XmlTQMeasurementSetupConstants.XML_CONSTANTRATE_OFFSET);
                            if (xinfo != null)
                            {
                                double offset = XmlHelper.XmlToFloat(xinfo.Value, double.NaN);
                                // A NaN result from a failed parse keeps the default offset
                                // instead of overwriting it.
                                if (!double.IsNaN(offset))
                                {
                                    // The object already stored under this key is changed in
                                    // place, so the reference held in ConstantRateList stays the
                                    // same.
                                    constantratelist[sensorid].Offset = offset;
                                }
                            }

                            // good
                            return 0;
                        }
                    }
                }
            }

            // -13 covers a null input, a missing ConstantRate element, a missing SensorID element
            // and a SensorID that is not in the dictionary.
            return -13;
        }
    }
}
