/*
 * Persists telescope calibration setup descriptions to and from one XML index file whose path
 * comes from the shared configuration. Saving writes a header block, then one Item per setup with
 * its info, station, sensor labels and per-sensor calibration values. Only the bare file name of
 * each setup is stored. Loading reverses this: it parses each Item, rebuilds the full setup file
 * path from the station's data folder or from a generated name, and keeps only setups whose file
 * exists on disk. The measurement mode is stored alongside the values because base values are
 * converted according to that mode in both directions.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Helper.Database;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.Convert;

namespace Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml
{
    /// <summary>
    /// Handles Commander Telescope-Querrohr Calibrationsetup
    /// </summary>
    public class XmlTQCalibrationSetupInfos
    {
        #region Xml


        #region Xml (public)

        /// <summary>
        /// Save all calibration infos in external xml file "CalibrationSetupInfos.xml"
        /// </summary>
        public static int XmlSaveInfos(Dictionary<Guid, TQCalibrationSetupInfoObject> calibrationsetupinfoobjects)
        {
            // Saving and loading both use this same configured path, so the file written here is
            // the one XmlLoadInfos reads back.
            string filename = ConfigObject.Instance.MelvatoDataTQCalibrationSetupsFile;

            // open
            XDocument xdoc = new XDocument();
            // The root name must stay "CalibrationSetupInfos", because XmlLoadInfos rejects any
            // file whose root has a different name with -13.
            XElement xroot = new XElement("CalibrationSetupInfos");
            xdoc.Add(xroot);

            // UI Environment
            var uienvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            // add first
            XElement xinfo = xroot.AddXElement("Info");
            // This header block is written for information only; XmlLoadInfos never reads the
            // header Info element.
            xinfo.AddXElement("Version", "2.1.1");
            // Local time at the moment of saving, formatted as ISO 8601 by ValueHelper.
            xinfo.AddXElement("Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            xinfo.AddXElement("Info", $"{uienvironment.AssemblyName()} {uienvironment.AssemblyVersion()}");


            // add calibration setup infos
            XElement xbase = xroot.AddXElement("CalibrationSetupInfos");
            // Only the dictionary values are written; the Guid keys are not stored, and each
            // item's ID is written from the object itself.
            foreach (var calibrationsetupinfo in calibrationsetupinfoobjects)
            {
                XmlSaveCalibrationSetupInfo(xbase, calibrationsetupinfo.Value);
            }

            // ok save all
            try
            {
                // Only the file store is inside the try block. A failure while building the
                // document, such as resolving IUIEnvironment, is not caught here and propagates to
                // the caller.
                xdoc.StoreXmlFile(filename);
            }
            catch
            {
                // Any exception from storing is reduced to the single code -10. The caller gets no
                // exception details, and 0 means success.
                return -10;
            }

            return 0;
        }

        #endregion Xml (public)


        #region Xml (save)

        /// <summary>
        /// Save TQCalibrationSetupInfo object to xml element
        /// </summary>
        private static void XmlSaveCalibrationSetupInfo(XElement xroot, TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            // add item
            XElement xitem = xroot.AddXElement("Item");
            // Only the file name is kept, without its directory. For example, a setup stored under
            // some station folder as "setup.xml" is written as File="setup.xml", and XmlLoadInfos
            // later rebuilds the folder part.
            xitem.AddXAttribute("File", Path.GetFileName(calibrationsetupinfo.FileName));

            // Info
            XElement xinfo = xitem.AddXElement("Info");
            xinfo.AddXElement("Creation", calibrationsetupinfo.CreationTime.DateTimeToXml());
            xinfo.AddXElement("ID", calibrationsetupinfo.ID.GuidToXml());
            // The measurement mode must be written, because XmlLoadCalibrationSetupInfo reads it
            // from Info before it parses any BaseValue with that mode.
            xinfo.AddXElement("MeasurementMode", XmlHelper.EnumToXml<TQMeasurementModes>(calibrationsetupinfo.TQMeasurementMode));
            xinfo.AddXElement("InjectionMode", XmlHelper.EnumToXml<TQInjectionModes>(calibrationsetupinfo.InjectionMode));

            // Station
            XElement xstation = xitem.AddXElement("Station");
            xstation.AddXElement("ID", calibrationsetupinfo.StationID);
            xstation.AddXElement("Location", calibrationsetupinfo.Location);
            xstation.AddXElement("Water", calibrationsetupinfo.Water);
            xstation.AddXElement("Site", calibrationsetupinfo.Site);

            // Sensors
            XElement xsensors = xitem.AddXElement("Sensors");
            // Labels is written as a single element holding the SensorLabels value as one string.
            xsensors.AddXElement("Labels", calibrationsetupinfo.SensorLabels);

            // Sensor calibrations
            XElement xcalibrations = xitem.AddXElement("SensorCalibrations");
            // Each entry becomes one SensorCalibration element. Only the entry's Value is used, so
            // the list's keys are rebuilt on load from the label or the sensor ID.
            foreach (var calibration in calibrationsetupinfo.SensorCalibrationInfosList)
            {
                // calibration
                XElement xcalibration = xcalibrations.AddXElement("SensorCalibration");
                xcalibration.AddXElement("ID", calibration.Value.SensorInfo.SensorID);
                // Label is left out when it is empty. On load its absence makes the calibration
                // fall back to being keyed by sensor ID, unless SensorLabel is set some other way.
                if (!string.IsNullOrEmpty(calibration.Value.SensorInfo.Label))
                {
                    xcalibration.AddXElement("Label", calibration.Value.SensorInfo.Label);
                }
                xcalibration.AddXElement("AmplifierType", XmlHelper.EnumToXml<TQAmplifierTypes>(calibration.Value.SensorInfo.AmplifierType));

                // values
                xcalibration.AddXElement("Factor", XmlHelper.FloatToXml(calibration.Value.Coefficient, 16, ".", true));
                // The base value's text form depends on the setup's measurement mode. Reading it
                // back with a different mode would interpret the same text differently.
                xcalibration.AddXElement("BaseValue", TQConvertObject.Instance.MeasurementValueToXml(calibration.Value.BaseValue, calibrationsetupinfo.TQMeasurementMode));
                xcalibration.AddXElement("Temperature", XmlHelper.FloatToXml(calibration.Value.Temperature, 2, ".", true));
            }
        }

        #endregion Xml (save)


        #region Xml (load)

        /// <summary>
        /// Load all calibration infos from external xml file "CalibrationSetupInfos.xml"
        /// </summary>
        public static int XmlLoadInfos(Dictionary<Guid, TQCalibrationSetupInfoObject> calibrationsetupinfoobjects)
        {
            // check file
            string filename = ConfigObject.Instance.MelvatoDataTQCalibrationSetupsFile;
            // A missing index file gives -14, distinct from -13, which covers a file that is
            // present but unreadable or has the wrong root.
            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }

            // open
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return -13;
            }
            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return -13;
            }

            // Infos
            if (xroot.Name != "CalibrationSetupInfos")
            {
                return -13;
            }

            // Calibration setup infos
            XElement xbase = xroot.SelectXElement("CalibrationSetupInfos");
            // If the inner CalibrationSetupInfos element is missing, nothing is added and the
            // method still returns 0. Entries are appended to the caller's dictionary, which is
            // not cleared first.
            if (xbase != null)
            {
                // infos
                foreach (XElement xinfo in xbase.Elements())
                {
                    // get calibration setup info from xml
                    TQCalibrationSetupInfoObject calibrationsetupinfo = XmlLoadCalibrationSetupInfo(xinfo);
                    // Children that are not Item elements come back as null and are skipped.
                    if (calibrationsetupinfo == null)
                    {
                        continue;
                    }

                    // create filename
                    if (!string.IsNullOrEmpty(calibrationsetupinfo.FileName))
                    {
                        // The first choice is to resolve the station from its stored details and
                        // use that station's TQ data folder for the setup's data type.
                        DatabaseStationObject folderstation = MelvatoDataHelpers.Station(calibrationsetupinfo.StationInfo);
                        if (folderstation != null)
                        {
                            string folder = MelvatoDataHelpers.Folder(folderstation, ProgramSession.TQ, calibrationsetupinfo.DataType);
                            calibrationsetupinfo.FileName = Path.Combine(folder, calibrationsetupinfo.FileName);
                        }
                        else if (!string.IsNullOrEmpty(calibrationsetupinfo.StationInfo.Folder))
                        {
                            string folder = MelvatoDataHelpers.Folder(calibrationsetupinfo.StationInfo.Folder, ProgramSession.TQ, calibrationsetupinfo.DataType);
                            calibrationsetupinfo.FileName = Path.Combine(folder, calibrationsetupinfo.FileName);
                        }
                    }
                    // try to create filename
                    else
                    {
                        // With no stored file name, a name is generated from the setup's own data
                        // by the helper. It may come back empty, in which case the setup is
                        // dropped below.
                        calibrationsetupinfo.FileName = XmlTQCalibrationSetupHelper.XmlFilename(calibrationsetupinfo);
                    }

                    // add
                    if (!string.IsNullOrEmpty(calibrationsetupinfo.FileName) && FileHelper.FileExists(calibrationsetupinfo.FileName))
                    {
                        // Dictionary.Add throws ArgumentException when the ID is already present,
                        // whether from a duplicate Item or from an entry the caller already had.
                        // That exception is not caught here.
                        calibrationsetupinfoobjects.Add(calibrationsetupinfo.ID, calibrationsetupinfo);
                    }
                }
            }

            // ok
            return 0;
        }

        /// <summary>
        /// Load TQCalibrationSetupInfo object from xml element
        /// </summary>
        private static TQCalibrationSetupInfoObject XmlLoadCalibrationSetupInfo(XElement xroot)
        {
            // check type
            if (xroot.Name == "Item")
            {
                TQCalibrationSetupInfoObject calibrationsetupinfo = new TQCalibrationSetupInfoObject();

                // Attributes
                XAttribute xattribute = xroot.SelectXAttribute("File");
                if (xattribute != null)
                {
                    calibrationsetupinfo.FileName = xattribute.Value;
                }

                // Info
                XElement xinfo = xroot.SelectXElement("Info");
                if (xinfo != null)
                {
                    XElement xvalue = xinfo.SelectXElement("Creation");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.CreationTime = xvalue.Value.XmlToDateTime();
                    }
                    xvalue = xinfo.SelectXElement("ID");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.ID = xvalue.Value.XmlToGuid();
                    }
                    xvalue = xinfo.SelectXElement("MeasurementMode");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.TQMeasurementMode = xvalue.Value.XmlToEnum<TQMeasurementModes>();
                    }
                    xvalue = xinfo.SelectXElement("InjectionMode");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.InjectionMode = xvalue.Value.XmlToEnum<TQInjectionModes>();
                    }
                }

                // Station
                XElement xstation = xroot.SelectXElement("Station");
                if (xstation != null)
                {
                    XElement xvalue = xstation.SelectXElement("ID");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.StationInfo.StationID = xvalue.Value;
                    }
                    xvalue = xstation.SelectXElement("Location");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.StationInfo.Location = xvalue.Value;
                    }
                    xvalue = xstation.SelectXElement("Water");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.StationInfo.Water = xvalue.Value;
                    }
                    xvalue = xstation.SelectXElement("Site");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.StationInfo.Site = xvalue.Value;
                    }
                }

                // Sensor basic infos
                XElement xsensors = xroot.SelectXElement("Sensors");
                if (xsensors != null)
                {
                    XElement xvalue = xsensors.SelectXElement("Labels");
                    if (xvalue != null)
                    {
                        calibrationsetupinfo.SensorLabels = xvalue.Value;
                    }
                }

                // Sensor calibrations
                XElement xcalibrations = xroot.SelectXElement("SensorCalibrations");
                if (xcalibrations != null)
                {
                    // elements
                    foreach (XElement xcalibration in xcalibrations.Elements())
                    {
                        // check name
                        if (xcalibration.Name == "SensorCalibration")
                        {
                            XElement xvalue = xcalibration.SelectXElement("ID");
                            // A SensorCalibration without an ID element is skipped entirely, so
                            // every kept calibration has a sensor ID.
                            if (xvalue != null)
                            {
                                // defaults
                                TQSensorCalibrationInfoObject calibration = new TQSensorCalibrationInfoObject();
                                calibration.SensorInfo.SensorID = xvalue.Value;
                                xvalue = xcalibration.SelectXElement("Label");
                                if (xvalue != null)
                                {
                                    calibration.SensorInfo.Label = xvalue.Value;
                                }
                                xvalue = xcalibration.SelectXElement("AmplifierType");
                                if (xvalue != null)
                                {
                                    calibration.SensorInfo.AmplifierType = xvalue.Value.XmlToEnum<TQAmplifierTypes>();
                                }

                                // values
                                xvalue = xcalibration.SelectXElement("Factor");
                                if (xvalue != null)
                                {
                                    calibration.Coefficient = xvalue.Value.XmlToFloat();
                                }
                                xvalue = xcalibration.SelectXElement("BaseValue");
                                if (xvalue != null)
                                {
                                    // The conversion uses the setup's measurement mode. If Info or
                                    // MeasurementMode was absent, this is whatever default the
                                    // object started with.
                                    calibration.BaseValue = TQConvertObject.Instance.XmlToMeasurementValue(xvalue.Value, calibrationsetupinfo.TQMeasurementMode);
                                }

                                xvalue = xcalibration.SelectXElement("Temperature");
                                if (xvalue != null)
                                {
                                    calibration.Temperature = xvalue.Value.XmlToFloat();
                                }

                                // add
                                if (!string.IsNullOrEmpty(calibration.SensorLabel))
                                {
                                    calibrationsetupinfo.SensorCalibrationInfosList.Add(calibration.SensorLabel, calibration);
                                }
                                else
                                {
                                    calibrationsetupinfo.SensorCalibrationInfosList.Add(calibration.SensorInfo.SensorID, calibration);
                                }
                                // Sensor IDs are collected for every kept calibration, whichever
                                // key was used for the list above.
                                calibrationsetupinfo.SensorIDs.Add(calibration.SensorInfo.SensorID);
                            }
                        }
                    }
                }

                return calibrationsetupinfo;
            }

            // Null signals a non-Item element to the caller.
            return null;
        }

        #endregion Xml (load)


        #endregion Xml
    }
}
