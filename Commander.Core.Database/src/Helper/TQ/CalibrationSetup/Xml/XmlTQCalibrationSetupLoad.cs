/*
 * Reads calibration setup XML, from a file or a memory stream, into either a full setup object or
 * a lighter info object, and can rewrite the station part of a stored file in place. The file and
 * stream entry points check that the source exists, parse it and require a root named
 * CalibrationSetup before handing over to the element-level loaders. The full loader reads the
 * header fields, then the station, the calibration parameters, each sensor calibration and finally
 * the uncertainty parameters, and stops at the first nonzero code. Codes are 0 for success, -14
 * for a missing file or null stream, -13 for unreadable or malformed XML and -10 for a failed
 * write. Codes from nested loaders are passed through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.TQ.CalibrationParam.Xml;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml
{
    public class XmlTQCalibrationSetupLoad
    {
        /// <summary>
        /// On success the setup is bound to the file name and marked unmodified. On failure the
        /// object may already hold part of the file, because the loader assigns fields as it reads
        /// them.
        /// </summary>
        public static int LoadCalibrationSetupXmlFile(string filename, TQCalibrationSetupObject calibrationsetup)
        {
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }
            XDocument doc = XmlHelper.OpenXmlFile(filename);
            if (doc == null)
            {
                return -13;
            }
            XElement xroot = doc.Root;
            if (xroot == null)
            {
                return -13;
            }
            if (xroot.Name != "CalibrationSetup")
            {
                return -13;
            }
            int num = LoadCalibrationSetupXml(xroot, calibrationsetup);
            if (num == 0)
            {
                calibrationsetup.FileName = filename;
                calibrationsetup.Modified = false;
            }
            return num;
        }

        /// <summary>
        /// Accepts either the CalibrationSetup element itself or a parent that holds it as a child,
        /// and returns -13 when neither is the case. Header elements that are missing leave the
        /// object's current values untouched.
        /// </summary>
        internal static int LoadCalibrationSetupXml(XElement xroot, TQCalibrationSetupObject calibrationsetup)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "CalibrationSetup")
                {
                    xelement = xroot.SelectXElement("CalibrationSetup");
                }
                if (xelement != null)
                {
                    XElement xelement2 = xelement.SelectXElement("Info");
                    if (xelement2 != null)
                    {
                        XElement xelement3 = xelement2.SelectXElement("Version");
                        if (xelement3 != null)
                        {
                            calibrationsetup.Version = xelement3.Value;
                        }
                    }
                    // A top-level Version element is read after the one inside Info, so it wins
                    // when both are present.
                    xelement2 = xelement.SelectXElement("Version");
                    if (xelement2 != null)
                    {
                        calibrationsetup.Version = xelement2.Value;
                    }
                    xelement2 = xelement.SelectXElement("Creation");
                    if (xelement2 != null)
                    {
                        calibrationsetup.CreationTime = XmlHelper.XmlToDateTime(xelement2.Value);
                    }
                    xelement2 = xelement.SelectXElement("ID");
                    if (xelement2 != null)
                    {
                        calibrationsetup.ID = XmlHelper.XmlToGuid(xelement2.Value);
                    }
                    calibrationsetup.TQMeasurementMode = LoadTQMeasurementModeXml(xelement);
                    // When there is no InjectionMode element, SlugInjection is used.
                    xelement2 = xelement.SelectXElement("InjectionMode");
                    if (xelement2 != null)
                    {
                        calibrationsetup.InjectionMode = XmlHelper.XmlToEnum<TQInjectionModes>(xelement2.Value);
                    }
                    else
                    {
                        calibrationsetup.InjectionMode = TQInjectionModes.SlugInjection;
                    }
                    xelement2 = xelement.SelectXElement("Comment");
                    if (xelement2 != null)
                    {
                        calibrationsetup.Comment = XmlHelper.XmlToMultiline(xelement2.Value);
                    }
                    // Station and calibration parameters must load before the sensors, because
                    // each sensor is seeded from the setup's calibration parameters below. A
                    // nonzero code returns at once and leaves the fields assigned so far in place.
                    int num = XmlDatabaseStationLoad.LoadStationXml(xelement, calibrationsetup.Station);
                    if (num != 0)
                    {
                        return num;
                    }
                    num = XmlTQCalibrationParamLoad.LoadCalibrationParamXml(xelement, calibrationsetup.CalibrationParam);
                    if (num != 0)
                    {
                        return num;
                    }
                    xelement2 = xelement.SelectXElement("SensorCalibrations");
                    if (xelement2 != null)
                    {
                        // The lists are cleared only when a SensorCalibrations element exists.
                        // Without it, any sensor calibrations already in the object are kept.
                        calibrationsetup.SensorCalibrationsList.Clear();
                        calibrationsetup.SensorsList.Clear();
                        using (IEnumerator<XElement> enumerator = xelement2.Elements().GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                XElement xelement3 = enumerator.Current;
                                // Child elements with any other name are skipped.
                                if (xelement3.Name == "SensorCalibration")
                                {
                                    TQSensorCalibrationObject tqsensorCalibrationObject = new TQSensorCalibrationObject();
                                    // Loading stays true while the sensor is filled and is reset
                                    // at the end of the iteration. A sensor that fails to load is
                                    // returned from with the flag still set, but it is never added
                                    // to the setup.
                                    tqsensorCalibrationObject.Loading = true;
                                    TQCalibrationCalculationTypes calculationType = calibrationsetup.CalibrationParam.CalculationType;
                                    // Only TwoComponents and ThreeComponents are pushed down to
                                    // the sensor. Any other setup type leaves the sensor's own
                                    // calculation type as it is before the sensor XML is read.
                                    switch (calculationType)
                                    {
                                        case TQCalibrationCalculationTypes.TwoComponents:
                                        case TQCalibrationCalculationTypes.ThreeComponents:
                                            tqsensorCalibrationObject.CalibrationParam.CalculationType = calibrationsetup.CalibrationParam.CalculationType;
                                            break;
                                    }
                                    tqsensorCalibrationObject.CalibrationParam.CalculationUsedPoints = calibrationsetup.CalibrationParam.CalculationUsedPoints;
                                    tqsensorCalibrationObject.CalibrationParam.TemperatureCorrection = calibrationsetup.CalibrationParam.TemperatureCorrection;
                                    if (XmlTQSensorCalibrationLoad.LoadSensorCalibrationXml(xelement3, tqsensorCalibrationObject) != 0)
                                    {
                                        return -13;
                                    }
                                    // While the setup still has no calculation type, it takes the
                                    // type of the first sensor whose coefficients were not edited
                                    // by hand.
                                    if (calibrationsetup.CalibrationParam.CalculationType == TQCalibrationCalculationTypes.None && !tqsensorCalibrationObject.CoefficientIsEdit)
                                    {
                                        calibrationsetup.CalibrationParam.CalculationType = tqsensorCalibrationObject.CalibrationParam.CalculationType;
                                    }
                                    // Used points and temperature correction are copied back after
                                    // every sensor, so the setup ends up with the values of the
                                    // last sensor loaded. HasTemperature only ever turns on: it
                                    // becomes true if any sensor has it.
                                    calibrationsetup.CalibrationParam.CalculationUsedPoints = tqsensorCalibrationObject.CalibrationParam.CalculationUsedPoints;
                                    if (!calibrationsetup.CalibrationParam.HasTemperature)
                                    {
                                        calibrationsetup.CalibrationParam.HasTemperature = tqsensorCalibrationObject.CalibrationParam.HasTemperature;
                                    }
                                    calibrationsetup.CalibrationParam.TemperatureCorrection = tqsensorCalibrationObject.CalibrationParam.TemperatureCorrection;
                                    calibrationsetup.AddSensorCalibration(tqsensorCalibrationObject);
                                    // When the setup's parameters have no creation time
                                    // (DateTime.MinValue), the sensor's parameters are copied in
                                    // whole. This repeats for later sensors for as long as the
                                    // creation time is still MinValue after the copy.
                                    DateTime creationTime = calibrationsetup.CalibrationParam.CreationTime;
                                    if (creationTime.Equals(DateTime.MinValue))
                                    {
                                        calibrationsetup.CalibrationParam.CopyFrom(tqsensorCalibrationObject.CalibrationParam);
                                    }
                                    tqsensorCalibrationObject.Loading = false;
                                }
                            }
                        }
                        // If no sensor supplied a calculation type, the configured default is
                        // applied to the setup and to every sensor, so that they agree.
                        if (calibrationsetup.CalibrationParam.CalculationType == TQCalibrationCalculationTypes.None)
                        {
                            calibrationsetup.CalibrationParam.CalculationType = ConfigObject.Instance.CalibrationCalculationType;
                            foreach (TQSensorCalibrationObject tqsensorCalibrationObject2 in calibrationsetup.SensorCalibrations)
                            {
                                tqsensorCalibrationObject2.CalibrationParam.CalculationType = calibrationsetup.CalibrationParam.CalculationType;
                            }
                        }
                        calibrationsetup.CalibrationItemsList.Update(calibrationsetup);
                    }
                    // The lists are rebuilt in order of sensor label and then device ID. For
                    // example, labels "B" and "A" are added back as "A" and then "B". This also
                    // runs when the XML had no SensorCalibrations element but the object already
                    // held entries.
                    if (calibrationsetup.SensorCalibrationsList.Count > 0)
                    {
                        ObservableCollection<TQSensorCalibrationObject> observableCollection = new ObservableCollection<TQSensorCalibrationObject>(from sc in calibrationsetup.SensorCalibrationsList.Values
                                                                                                                                                    orderby sc.Sensor.Label, sc.Sensor.DeviceID
                                                                                                                                                    select sc);
                        calibrationsetup.SensorCalibrationsList.Clear();
                        calibrationsetup.SensorsList.Clear();
                        foreach (TQSensorCalibrationObject tqsensorCalibrationObject3 in observableCollection)
                        {
                            calibrationsetup.AddSensorCalibration(tqsensorCalibrationObject3);
                        }
                    }
                    // Uncertainty parameters are read last. A failure here returns its code after
                    // all of the other fields have been set.
                    num = XmlTQUncertaintyParamLoad.LoadUncertaintyParamCalibrationXml(xelement, calibrationsetup.UncertaintyParam);
                    if (num != 0)
                    {
                        return num;
                    }
                    // Cleared at the end, so that a freshly loaded setup counts as unmodified.
                    calibrationsetup.Modified = false;
                    return 0;
                }
            }
            return -13;
        }

        /// <summary>
        /// Unlike the full loader, this one only sets FileName on success and does not touch
        /// Modified.
        /// </summary>
        internal static int LoadCalibrationSetupInfoXmlFile(string filename, TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }
            XDocument doc = XmlHelper.OpenXmlFile(filename);
            if (doc == null)
            {
                return -13;
            }
            XElement xroot = doc.Root;
            if (xroot == null)
            {
                return -13;
            }
            if (xroot.Name != "CalibrationSetup")
            {
                return -13;
            }
            int num = LoadCalibrationSetupInfoXml(xroot, calibrationsetupinfo);
            if (num == 0)
            {
                calibrationsetupinfo.FileName = filename;
            }
            return num;
        }

        /// <summary>
        /// The stream carries no path, so on success FileName is the file-name part of the name
        /// derived from the loaded info by XmlFilename.
        /// </summary>
        internal static int LoadCalibrationSetupInfoXmlStream(MemoryStream stream, TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            if (stream == null)
            {
                return -14;
            }
            XDocument doc = XmlHelper.OpenXmlStream(stream);
            if (doc == null)
            {
                return -13;
            }
            XElement xroot = doc.Root;
            if (xroot == null)
            {
                return -13;
            }
            if (xroot.Name != "CalibrationSetup")
            {
                return -13;
            }
            int num = LoadCalibrationSetupInfoXml(xroot, calibrationsetupinfo);
            if (num == 0)
            {
                calibrationsetupinfo.FileName = Path.GetFileName(XmlTQCalibrationSetupHelper.XmlFilename(calibrationsetupinfo, true));
            }
            return num;
        }

        /// <summary>
        /// Expects xroot to be the CalibrationSetup element itself. Unlike the full loader, it does
        /// not search its children for one.
        /// </summary>
        private static int LoadCalibrationSetupInfoXml(XElement xroot, TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement != null)
                {
                    XElement xelement2 = xelement.SelectXElement("ID");
                    if (xelement2 != null)
                    {
                        calibrationsetupinfo.ID = XmlHelper.XmlToGuid(xelement2.Value);
                    }
                    xelement2 = xelement.SelectXElement("Creation");
                    if (xelement2 != null)
                    {
                        calibrationsetupinfo.CreationTime = XmlHelper.XmlToDateTime(xelement2.Value);
                    }
                    calibrationsetupinfo.TQMeasurementMode = LoadTQMeasurementModeXml(xelement);
                    xelement2 = xelement.SelectXElement("InjectionMode");
                    if (xelement2 != null)
                    {
                        calibrationsetupinfo.InjectionMode = XmlHelper.XmlToEnum<TQInjectionModes>(xelement2.Value);
                    }
                    else
                    {
                        calibrationsetupinfo.InjectionMode = TQInjectionModes.SlugInjection;
                    }
                    int num = XmlDatabaseStationLoad.LoadStationInfoXml(xelement, calibrationsetupinfo.StationInfo);
                    if (num != 0)
                    {
                        return num;
                    }
                    string text = "";
                    xelement2 = xelement.SelectXElement("SensorCalibrations");
                    if (xelement2 != null)
                    {
                        using (IEnumerator<XElement> enumerator = xelement2.Elements().GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                // Every child of SensorCalibrations is read as a sensor
                                // calibration info, whatever its name. The first one that fails
                                // aborts the whole load with -13.
                                XElement xroot2 = enumerator.Current;
                                TQSensorCalibrationInfoObject tqsensorCalibrationInfoObject = new TQSensorCalibrationInfoObject();
                                if (XmlTQSensorCalibrationLoad.LoadSensorCalibrationInfoXml(xroot2, tqsensorCalibrationInfoObject) != 0)
                                {
                                    return -13;
                                }
                                // An empty or duplicate label is replaced by a number made from
                                // the entry count plus an offset, tried upward until the key is
                                // free. For example, with one entry already stored under "A", a
                                // second "A" becomes 1+1, formatted with "0". If that key is also
                                // taken, 1+2 is tried next.
                                if (string.IsNullOrEmpty(tqsensorCalibrationInfoObject.SensorLabel) || calibrationsetupinfo.SensorCalibrationInfosList.ContainsKey(tqsensorCalibrationInfoObject.SensorLabel))
                                {
                                    int labeloffset = 1;
                                    do
                                    {
                                        tqsensorCalibrationInfoObject.SensorInfo.Label = ValueHelper.IntToString(calibrationsetupinfo.SensorCalibrationInfosList.Count + labeloffset, "0");
                                        labeloffset++;
                                    }
                                    while (calibrationsetupinfo.SensorCalibrationInfosList.ContainsKey(tqsensorCalibrationInfoObject.SensorLabel));
                                }
                                // The label check above keeps Add from meeting a key that is
                                // already present. SensorIDs receives every sensor's ID, including
                                // repeats.
                                calibrationsetupinfo.SensorCalibrationInfosList.Add(tqsensorCalibrationInfoObject.SensorLabel, tqsensorCalibrationInfoObject);
                                calibrationsetupinfo.SensorIDs.Add(tqsensorCalibrationInfoObject.SensorInfo.SensorID);
                            }
                        }
                        // SensorLabels joins the keys with ", " in the list's key order, for
                        // example "A, B". It is empty when there is no SensorCalibrations element
                        // or that element has no children.
                        foreach (string text2 in calibrationsetupinfo.SensorCalibrationInfosList.Keys)
                        {
                            if (!string.IsNullOrEmpty(text))
                            {
                                text += ", ";
                            }
                            text += text2;
                        }
                    }
                    calibrationsetupinfo.SensorLabels = text;
                    return 0;
                }
            }
            return -13;
        }

        /// <summary>
        /// Tries three sources in order. First a MeasurementMode element. Then the older Mode
        /// element, where "Salt" maps to Conductivity, "Fluor" maps to Fluorescence and any other
        /// value falls through. Last comes the first sensor calibration's own mode. Returns None
        /// when none of these is found.
        /// </summary>
        internal static TQMeasurementModes LoadTQMeasurementModeXml(XElement xroot)
        {
            TQMeasurementModes result = TQMeasurementModes.None;
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "CalibrationSetup")
                {
                    xelement = xroot.SelectXElement("CalibrationSetup");
                }
                if (xelement != null)
                {
                    XElement xelement2 = xelement.SelectXElement("MeasurementMode");
                    if (xelement2 != null)
                    {
                        return XmlHelper.XmlToEnum<TQMeasurementModes>(xelement2.Value);
                    }
                    xelement2 = xelement.SelectXElement("Mode");
                    if (xelement2 != null)
                    {
                        if (xelement2.Value == "Salt")
                        {
                            return TQMeasurementModes.Conductivity;
                        }
                        if (xelement2.Value == "Fluor")
                        {
                            return TQMeasurementModes.Fluorescence;
                        }
                    }
                    xelement2 = xelement.SelectXElement("SensorCalibrations");
                    if (xelement2 != null)
                    {
                        using (IEnumerator<XElement> enumerator = xelement2.Elements().GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                XElement xroot2 = enumerator.Current;
                                // Returns from the first child only. Later sensors are never
                                // looked at.
                                return XmlTQSensorCalibrationLoad.LoadTQMeasurementModeXml(xroot2);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects each amplifier type other than None once, in the order the sensors first show
        /// it.
        /// </summary>
        internal static List<TQAmplifierTypes> LoadAmplifierTypes(XElement xroot)
        {
            List<TQAmplifierTypes> result = new List<TQAmplifierTypes>();
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "CalibrationSetup")
                {
                    xelement = xroot.SelectXElement("CalibrationSetup");
                }
                if (xelement != null)
                {
                    XElement xelement2 = xelement.SelectXElement("SensorCalibrations");
                    if (xelement2 != null)
                    {
                        using (IEnumerator<XElement> enumerator = xelement2.Elements().GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                XElement xroot2 = enumerator.Current;
                                TQAmplifierTypes tqamplifierTypes = XmlTQSensorCalibrationLoad.LoadAmplifierType(xroot2);
                                if (tqamplifierTypes != TQAmplifierTypes.None && !result.Contains(tqamplifierTypes))
                                {
                                    result.Add(tqamplifierTypes);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Swaps the station data inside an existing setup file and writes the document back to the
        /// same path. Any exception from the write is caught and reported as -10.
        /// </summary>
        internal static int ReplaceCalibrationSetupStation(string filename, DatabaseStationObject station)
        {
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }
            XDocument doc = XmlHelper.OpenXmlFile(filename);
            if (doc == null)
            {
                return -13;
            }
            XElement xroot = doc.Root;
            if (xroot == null)
            {
                return -13;
            }
            if (xroot.Name != "CalibrationSetup")
            {
                return -13;
            }
            if (XmlDatabaseStationSave.ReplaceStationXml(xroot, station) != 0)
            {
                return -13;
            }
            try
            {
                XmlHelper.StoreXmlFile(doc, filename);
                return 0;
            }
            catch
            {
            }
            return -10;
        }
    }
}
