/*
 * Reads sensor calibration XML into a full TQSensorCalibrationObject or a lighter
 * TQSensorCalibrationInfoObject, and can rewrite the station section of an existing calibration
 * file. The file and stream entry points check the source, open it with XmlHelper and require the
 * document root to be the calibration root element before passing it to the element-level loaders.
 * Those loaders fill the object section by section and hand the sensor, calibration parameter,
 * station and uncertainty sections to sibling loaders, stopping at the first of these that fails.
 * The full file load raises the object's Loading flag around the element parse, and it sets
 * FileName and clears Modified only when the result is RESULT_OK. Measurement mode and amplifier
 * type are resolved through fallback chains that end in the default constants.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Schema;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.Unit.Constants;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;

using Commander.Core.Database.Models.Items.TQ;

using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.TQ.Sensor.Xml;
using Commander.Core.Database.Helper.TQ.CalibrationParam.Xml;
using Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml;
using Commander.Core.Database.Helper.TQ.Convert;

namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Xml
{
    /// <summary>
    /// Static helpers that fill calibration objects from the XML layout written by
    /// XmlTQSensorCalibrationSave. Every method returns a FileHelper.RESULT_* code instead of
    /// throwing.
    /// </summary>
    class XmlTQSensorCalibrationLoad
    {
        // ------------------------------------------------------------------------
        //  Load
        // ------------------------------------------------------------------------
        internal static int LoadSensorCalibrationXmlFile(string filename, TQSensorCalibrationObject sensorcalibration)
        {
            // Datei noch vorhanden?
            if (!FileHelper.FileExists(filename))
                return FileHelper.RESULT_ERROR_NOT_FOUND;   // Datei nicht vorhanden

            // XML file open
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            // A null document from OpenXmlFile becomes RESULT_ERROR_ACCESS rather than
            // RESULT_ERROR_NOT_FOUND, so callers can tell an unreadable file from a missing one.
            if (xdoc == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Open failed

            // XML file parse
            XElement xroot = xdoc.Root;
            if (xroot == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed
            // The file entry point accepts only a document whose root is the calibration element
            // itself; the element loader it calls would also search a child, but that path is
            // never reached from here.
            if (xroot.Name != XmlTQSensorCalibrationDefaults.ROOT)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed

            // Daten
            sensorcalibration.Loading = true;

            // Loading is set just before this call and reset just after it, whatever result code
            // comes back, so it is true only while the sections are being read.
            int result = LoadSensorCalibrationXml(xroot, sensorcalibration);

            sensorcalibration.Loading = false;

            // On a failed load, FileName and Modified keep their old values, but sections read
            // before the failing step have already been written into the object.
            if (result == FileHelper.RESULT_OK)
            {
                sensorcalibration.FileName = filename;
                sensorcalibration.Modified = false;
            }

            return result;
        }

        // ------------------------------------------------------------------------
        internal static int LoadSensorCalibrationXml(XElement xroot, TQSensorCalibrationObject sensorcalibration)
        {
            XElement xelement;

            if (xroot != null)
            {
                XElement xcalibration = xroot;
                // The calibration element may be passed directly or as the parent of one, so this
                // loader also works on a calibration embedded in a larger document.
                if (xcalibration.Name != XmlTQSensorCalibrationDefaults.ROOT)
                    xcalibration = xroot.SelectXElement(XmlTQSensorCalibrationDefaults.ROOT);

                if (xcalibration != null)
                {
                    // Version
                    xelement = xcalibration.SelectXElement("Info");
                    // Version is read from Info/Version first and then from a top-level Version
                    // element, so when both exist the top-level value is the one kept.
                    if (xelement != null)
                    {
                        var xversion = xelement.SelectXElement("Version");
                        if (xversion != null)
                            sensorcalibration.Version = xversion.Value;
                    }

                    xelement = xcalibration.SelectXElement("Version");
                    if (xelement != null)
                        sensorcalibration.Version = xelement.Value;

                    // Creation
                    xelement = xcalibration.SelectXElement("Creation");
                    if (xelement != null)
                        sensorcalibration.CreationTime = xelement.Value.XmlToDateTime();

                    // ID
                    xelement = xcalibration.SelectXElement("ID");
                    // ID, Creation and CalibrationID are assigned only when their element exists;
                    // otherwise the object keeps whatever value it already had.
                    if (xelement != null)
                        sensorcalibration.ID = xelement.Value.XmlToGuid();

                    // Messmodus
                    sensorcalibration.TQMeasurementMode = LoadTQMeasurementModeXml(xcalibration);

                    // InjectionMethode
                    xelement = xcalibration.SelectXElement("InjectionMode");
                    // A missing InjectionMode is not left as it was but reset to the default
                    // constant.
                    if (xelement != null)
                        sensorcalibration.InjectionMode = xelement.Value.XmlToEnum<TQInjectionModes>();
                    else
                        sensorcalibration.InjectionMode = XmlTQSensorCalibrationDefaults.INJECTIONMODE;

                    // Sensor
                    int result = XmlTQSensorLoad.LoadSensorXml(xcalibration, sensorcalibration.Sensor);
                    // A failing sensor section is returned with its own code, while a failing
                    // calibration-parameter section below is always reported as
                    // RESULT_ERROR_ACCESS.
                    if (result != FileHelper.RESULT_OK)
                        return result;

                    // Calibration param
                    result = XmlTQCalibrationParamLoad.LoadCalibrationParamXml(xcalibration, sensorcalibration.CalibrationParam);
                    if (result != FileHelper.RESULT_OK)
                        return FileHelper.RESULT_ERROR_ACCESS;

                    // Volume und Zusätze laden
                    xelement = xcalibration.SelectXElement("Volumes");
                    // Each list is cleared before its element is looked up, so a missing element
                    // leaves the list empty rather than holding entries from an earlier load.
                    sensorcalibration.Volumes.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            // Only children named Item are read; other children are ignored. Each
                            // volume is read as millilitres and converted to the base volume unit
                            // through UnitVolumeList before it is added.
                            if (xvalue.Name == "Item")
                                sensorcalibration.AddVolume(UnitVolumeList.Instance.ValueToBaseAsFloat(xvalue.Value.XmlToFloat(), UnitTypes.VolumeML));
                        }
                    }

                    xelement = xcalibration.SelectXElement("Additions");
                    sensorcalibration.Additions.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.AddAddition(xvalue.Value.XmlToInt());
                        }
                    }

                    // When the file has no Additions items, the counts are derived from the
                    // volumes loaded above, which requires CalibrationParam to be loaded first.
                    if (sensorcalibration.Additions.Count < 1)
                    {
                        // Volumen konvertieren in Anzahl Zusätze
                        foreach (double measvol in sensorcalibration.Volumes)
                        {
                            // The count is the volume above the initial volume divided by one
                            // addition's volume, rounded to the nearest integer. With a volume of
                            // 12, InitialVolume 10 and AdditionVolume 0.5, the count is 4.
                            // Math.Round uses banker's rounding, so an exact half such as 2.5
                            // rounds to 2.
                            int add = (int)Math.Round((measvol - sensorcalibration.CalibrationParam.InitialVolume) / sensorcalibration.CalibrationParam.AdditionVolume);
                            sensorcalibration.AddAddition(add);
                        }
                    }

                    // CA-korrigierte Konzentrationen laden
                    xelement = xcalibration.SelectXElement("Concentrations");
                    sensorcalibration.Concentrations.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.Concentrations.Add(TQConvertObject.Instance.XmlToConcentration(xvalue.Value));
                        }
                    }

                    // Aktivitäten laden
                    xelement = xcalibration.SelectXElement("Activities");
                    sensorcalibration.Activities.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.Activities.Add(xvalue.Value.XmlToBoolean());
                        }
                    }
                    else
                    {
                        // Without an Activities element, every loaded volume is marked active by
                        // padding the list with true up to the volume count. When the element
                        // exists, its items are taken as they are, even if their count differs
                        // from the volume count.
                        while (sensorcalibration.Activities.Count < sensorcalibration.Volumes.Count)
                            sensorcalibration.Activities.Add(true);
                    }

                    // Messwerte laden
                    xelement = xcalibration.SelectXElement("MeasValues");
                    sensorcalibration.Values.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.AddValue(TQConvertObject.Instance.XmlToMeasurementValue(xvalue.Value));
                        }
                    }

                    // Messabweichungen laden
                    xelement = xcalibration.SelectXElement("Deviations");
                    sensorcalibration.Deviations.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.Deviations.Add(TQConvertObject.Instance.XmlToMeasurementValue(xvalue.Value));
                        }
                    }

                    // Faktoren laden
                    xelement = xcalibration.SelectXElement("Factors");
                    sensorcalibration.Coefficients.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.Coefficients.Add(xvalue.Value.XmlToFloat());
                        }
                    }

                    // Korrelationen laden
                    xelement = xcalibration.SelectXElement("Correlations");
                    sensorcalibration.Correlations.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                                sensorcalibration.Correlations.Add(xvalue.Value.XmlToFloat());
                        }
                    }

                    // Temperaturen laden
                    xelement = xcalibration.SelectXElement("Temperatures");
                    sensorcalibration.Temperatures.Clear();
                    if (xelement != null)
                    {
                        foreach (var xvalue in xelement.Elements())
                        {
                            if (xvalue.Name == "Item")
                            {
                                double temperature = xvalue.Value.XmlToFloat();
                                // Temperatures are compared with exact double equality, and a
                                // stored 327.65 is turned into NaN before it is added.
                                if (temperature.Equals(327.65))
                                    temperature = double.NaN;
                                sensorcalibration.AddTemperature(temperature);
                            }
                        }
                    }

                    // Calculate calibration
                    sensorcalibration.CalculateCalibration();

                    // Wert laden
                    xelement = xcalibration.SelectXElement("Factor");
                    // Factor, Offset and Correlation are read after CalculateCalibration, so
                    // values stored in the file replace whatever the calculation produced.
                    if (xelement != null)
                    {
                        // CalculationTypeOfCoefficient receives the stored value before
                        // Coefficient is compared or set.
                        double coeff = xelement.Value.XmlToFloat();

                        // Convert outdated coefficient type
                        sensorcalibration.CalculationTypeOfCoefficient(coeff);
                    
                        // Coefficient is assigned only when it differs from the stored value by
                        // more than ValueHelper.DoubleEqual allows, so an equal value leaves the
                        // property untouched.
                        if (!ValueHelper.DoubleEqual(sensorcalibration.Coefficient, coeff))
                            sensorcalibration.Coefficient = coeff;
                    }

                    // Offset
                    xelement = xcalibration.SelectXElement("Offset");
                    if (xelement != null)
                        sensorcalibration.Offset = TQConvertObject.Instance.XmlToConcentration(xelement.Value);

                    // Korrelation
                    xelement = xcalibration.SelectXElement("Correlation");
                    if (xelement != null)
                        sensorcalibration.Correlation = xelement.Value.XmlToFloat();

                    // Calibration ID
                    xelement = xcalibration.SelectXElement("CalibrationID");
                    // CalibrationID is parsed from hexadecimal text into an unsigned 32-bit value.
                    if (xelement != null)
                        sensorcalibration.CalibrationID = xelement.Value.HexXmlToUInt();

                    // Station
                    result = XmlDatabaseStationLoad.LoadStationXml(xcalibration, sensorcalibration.Station);
                    // Station and uncertainty failures are returned with their own codes, so
                    // sections after the failing one stay as they were before the load.
                    if (result != FileHelper.RESULT_OK)
                        return result;

                    // Uncertainty param
                    result = XmlTQUncertaintyParamLoad.LoadUncertaintyParamCalibrationXml(xcalibration, sensorcalibration.UncertaintyParam);
                    if (result != FileHelper.RESULT_OK)
                        return result;

                    // List update
                    sensorcalibration.CalibrationItemsList.Update(sensorcalibration);

                    // Set unmodified
                    sensorcalibration.Modified = false;

                    // Modified is cleared only after every setter and the items list update above
                    // have run.
                    return FileHelper.RESULT_OK;
                }
            }

            // Reached when xroot is null or when neither xroot nor any child it searches is the
            // calibration element.
            return FileHelper.RESULT_ERROR_ACCESS;
        }

        // ------------------------------------------------------------------------
        internal static int LoadSensorCalibrationInfoXmlFile(string filename, TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            // Datei noch vorhanden?
            if (!FileHelper.FileExists(filename))
                return FileHelper.RESULT_ERROR_NOT_FOUND;   // Datei nicht vorhanden

            // XML file open
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Open failed

            // XML file parse
            XElement xroot = xdoc.Root;
            if (xroot == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed
            // The info file path makes the same root checks as the full load but sets no Loading
            // flag and does not touch Modified.
            if (xroot.Name != XmlTQSensorCalibrationDefaults.ROOT)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed

            // Daten laden
            int result = LoadSensorCalibrationInfoXml(xroot, sensorcalibrationinfo);

            if (result == FileHelper.RESULT_OK)
            {
                sensorcalibrationinfo.FileName = filename;
            }

            return result;
        }

        // ------------------------------------------------------------------------
        internal static int LoadSensorCalibrationInfoXmlStream(MemoryStream stream, TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            // A null stream is reported with the same code as a missing file.
            if (stream == null)
                return FileHelper.RESULT_ERROR_NOT_FOUND;   // Datei nicht vorhanden

            // XML file open
            XDocument xdoc = XmlHelper.OpenXmlStream(stream);
            if (xdoc == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Open failed

            // XML file parse
            XElement xroot = xdoc.Root;
            if (xroot == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed
            if (xroot.Name != XmlTQSensorCalibrationDefaults.ROOT)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed

            // Daten laden
            int result = LoadSensorCalibrationInfoXml(xroot, sensorcalibrationinfo);

            if (result == FileHelper.RESULT_OK)
            {
                // A stream carries no file name, so one is built from the loaded info through
                // XmlFilename and reduced to its last path part. This has to run after the load
                // because the name is built from the loaded fields.
                sensorcalibrationinfo.FileName = Path.GetFileName(XmlTQSensorCalibrationHelper.XmlFilename(sensorcalibrationinfo, true));
            }

            return result;
        }

        // ------------------------------------------------------------------------
        internal static int LoadSensorCalibrationInfoXml(XElement xroot, TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            if (xroot != null)
            {
                // Unlike the full loader, this one does no child lookup; the element passed in is
                // read as the calibration.
                XElement xcalibration = xroot;
                if (xcalibration != null)
                {
                    // ID
                    XElement xelement = xcalibration.SelectXElement("ID");
                    if (xelement != null)
                        sensorcalibrationinfo.ID = xelement.Value.XmlToGuid();

                    // Creation
                    xelement = xcalibration.SelectXElement("Creation");
                    if (xelement != null)
                        sensorcalibrationinfo.CreationTime = xelement.Value.XmlToDateTime();

                    // Messmodus
                    sensorcalibrationinfo.TQMeasurementMode = LoadTQMeasurementModeXml(xcalibration);

                    // InjectionMethode
                    xelement = xcalibration.SelectXElement("InjectionMode");
                    if (xelement != null)
                        sensorcalibrationinfo.InjectionMode = xelement.Value.XmlToEnum<TQInjectionModes>();
                    else
                        sensorcalibrationinfo.InjectionMode = XmlTQSensorCalibrationDefaults.INJECTIONMODE;

                    // Temperatur
                    xelement = xcalibration.SelectXElement("Temperatures");
                    if (xelement != null)
                    {
                        // Only the first Item under Temperatures is read, as the single info
                        // temperature, and its value is stored as read.
                        var xtemperature = xelement.SelectXElement("Item");
                        if (xtemperature != null)
                            sensorcalibrationinfo.Temperature = xtemperature.Value.XmlToFloat();
                    }

                    // Wert laden
                    xelement = xcalibration.SelectXElement("Factor");
                    if (xelement != null)
                        sensorcalibrationinfo.Coefficient = xelement.Value.XmlToFloat();

                    // Base value
                    xelement = xcalibration.SelectXElement("BaseValue");
                    // BaseValue is read only on the info path; the full loader does not look for
                    // it.
                    if (xelement != null)
                        sensorcalibrationinfo.BaseValue = TQConvertObject.Instance.XmlToMeasurementValue(xelement.Value);

                    // Station
                    int result = XmlDatabaseStationLoad.LoadStationInfoXml(xcalibration, sensorcalibrationinfo.StationInfo);
                    // Station info is loaded before sensor info, and the first failure is
                    // returned.
                    if (result != FileHelper.RESULT_OK)
                        return result;

                    // Sensor
                    result = XmlTQSensorLoad.LoadSensorInfoXml(xcalibration, sensorcalibrationinfo.SensorInfo);
                    if (result != FileHelper.RESULT_OK)
                        return result;

                    return FileHelper.RESULT_OK;
                }
            }

            return FileHelper.RESULT_ERROR_ACCESS;
        }

        // ------------------------------------------------------------------------
        //  TQ Measurement mode xml load/save
        // ------------------------------------------------------------------------
        internal static TQMeasurementModes LoadTQMeasurementModeXml(XElement xroot)
        {
            if (xroot != null)
            {
                XElement xcalibration = xroot;
                // Uses the same lookup rule as the full loader: the element itself, or a
                // calibration child of it.
                if (xcalibration.Name != XmlTQSensorCalibrationDefaults.ROOT)
                    xcalibration = xroot.SelectXElement(XmlTQSensorCalibrationDefaults.ROOT);

                if (xcalibration != null)
                {
                    XElement xelement;

                    // Messmodus
                    xelement = xcalibration.SelectXElement("MeasurementMode");
                    // An explicit MeasurementMode element takes priority over every other source.
                    if (xelement != null)
                        return xelement.Value.XmlToEnum<TQMeasurementModes>();

                    // Zeroversion prüfen
                    xelement = xcalibration.SelectXElement("Mode");
                    // Otherwise a Mode element is checked. "Salt" maps to Conductivity and "Fluor"
                    // maps to Fluorescence; any other text falls through to the sensor section.
                    if (xelement != null)
                    {
                        if (xelement.Value == "Salt")
                            return TQMeasurementModes.Conductivity;
                        else
                          if (xelement.Value == "Fluor")
                            return TQMeasurementModes.Fluorescence;
                    }

                    // The sensor loader decides the mode when neither element gives one.
                    return XmlTQSensorLoad.LoadTQMeasurementModeXml(xcalibration);
                }
            }

            // The default is returned only when there is no element or no calibration element was
            // found, not when the elements above are missing.
            return XmlTQSensorCalibrationDefaults.MEASUREMENTMODE;
        }

        // ------------------------------------------------------------------------
        //  Amplifier type xml load/save
        // ------------------------------------------------------------------------
        internal static TQAmplifierTypes LoadAmplifierType(XElement xroot)
        {
            if (xroot != null)
            {
                XElement xcalibration = xroot;
                if (xcalibration.Name != XmlTQSensorCalibrationDefaults.ROOT)
                    xcalibration = xroot.SelectXElement(XmlTQSensorCalibrationDefaults.ROOT);

                if (xcalibration != null)
                {
                    // Amplifier type is always taken from the sensor section after the same
                    // calibration-element lookup.
                    return XmlTQSensorLoad.LoadAmplifierType(xcalibration);
                }
            }

            return XmlTQSensorCalibrationDefaults.AMPLIFIERTYPE;
        }

        // ------------------------------------------------------------------------
        //  Seriennummer ersetzen
        // ------------------------------------------------------------------------
        internal static int ReplaceSensorCalibrationStation(string filename, Models.Items.Database.DatabaseStationObject station)
        {
            // Datei noch vorhanden?
            if (!FileHelper.FileExists(filename))
                return FileHelper.RESULT_ERROR_NOT_FOUND;   // Datei nicht vorhanden

            // XML file open
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Open failed

            // XML file parse
            XElement xroot = xdoc.Root;
            if (xroot == null)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed
            if (xroot.Name != XmlTQSensorCalibrationDefaults.ROOT)
                return FileHelper.RESULT_ERROR_ACCESS;  // Parse failed

            // The station section is replaced in the loaded tree, and if that fails the file is
            // not written.
            if (XmlDatabaseStationSave.ReplaceStationXml(xroot, station) != FileHelper.RESULT_OK)
                return FileHelper.RESULT_ERROR_ACCESS;

            // Datei speichern
            try
            {
                // The same file is overwritten with the changed document, and any exception while
                // storing becomes RESULT_ERROR_ACCESS.
                xdoc.StoreXmlFile(filename);
                return FileHelper.RESULT_OK;
            }
            catch
            {
                return FileHelper.RESULT_ERROR_ACCESS;   // Datei nicht schreibbar
            }
        }
    }
}
