/*
 * Writes a calibration setup to an XML file whose name is derived from the setup. The file has a
 * CalibrationSetup root, an Info header holding the version, the current time and the
 * application's assembly name and version, and then the setup body. The body is written in this
 * order: version, creation time, ID, station, calibration parameters, each sensor calibration,
 * uncertainty parameters, comment, measurement mode with the older Mode element, and injection
 * mode. After a successful write, a file left under an earlier name is removed, and FileName,
 * Version and Modified are updated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Services;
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
    internal class XmlTQCalibrationSetupSave
    {
        /// <summary>
        /// Returns a nested save's error code if building the XML fails, -16 for an invalid
        /// derived filename, -10 if the write fails, or -15 if removing
        /// the old file throws.
        /// </summary>
        internal static int SaveCalibrationSetupXmlFile(TQCalibrationSetupObject calibrationsetup)
        {
            string text = XmlTQCalibrationSetupHelper.XmlFilename(calibrationsetup);
            if (!FileHelper.CheckFileName(text))
            {
                return -16;
            }
            XDocument xdocument = new XDocument();
            XElement xelement = new XElement("CalibrationSetup");
            xdocument.Add(xelement);
            IUIEnvironment iuienvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            XElement xelement2 = xelement.AddXElement("Info");
            // The same version literal is written in the body and assigned to the object after
            // saving, so the three places have to change together.
            xelement2.AddXElement("Version", "2.1.1");
            xelement2.AddXElement("Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            xelement2.AddXElement("Info", iuienvironment.AssemblyName() + " " + iuienvironment.AssemblyVersion());
            // If building the XML fails, its error code is returned and no file is written.
            bool modified = calibrationsetup.Modified;
            int num = SaveCalibrationSetupXml(xelement, calibrationsetup);
            if (num != 0)
            {
                return num;
            }
            try
            {
                XmlHelper.StoreXmlFile(xdocument, text);
                num = 0;
            }
            catch
            {
                // SaveCalibrationSetupXml already cleared Modified before the write failed, so the
                // earlier value is put back. This keeps the setup marked as unsaved.
                calibrationsetup.Modified = modified;
                return -10;
            }
            try
            {
                // A setup that was never saved has no old file to remove.
                if (!string.IsNullOrEmpty(calibrationsetup.FileName))
                {
                    string fileName = Path.GetFileName(text);
                    string fileName2 = Path.GetFileName(calibrationsetup.FileName);
                    // When the derived name differs from the previous file's name other than in
                    // letter case, the old file is deleted. If it still exists afterward, the
                    // setup stays bound to the old path.
                    if (!fileName.Equals(fileName2, StringComparison.OrdinalIgnoreCase))
                    {
                        FileHelper.DeleteFile(calibrationsetup.FileName);
                        if (FileHelper.FileExists(calibrationsetup.FileName))
                        {
                            text = calibrationsetup.FileName;
                        }
                    }
                }
                num = 0;
            }
            catch
            {
                // Deleting the old file failed, but the new file was written, so the object is
                // still bound to the new name below and -15 is returned.
                num = -15;
            }
            calibrationsetup.FileName = text;
            calibrationsetup.Version = "2.1.1";
            calibrationsetup.Modified = false;
            return num;
        }

        internal static int SaveCalibrationSetupXml(XElement xroot, TQCalibrationSetupObject calibrationsetup)
        {
            XElement xelement = xroot;
            if (xelement.Name != "CalibrationSetup")
            {
                // When given a parent element, a CalibrationSetup child is created under it and
                // filled instead.
                xelement = xroot.AddXElement("CalibrationSetup");
            }

            xelement.AddXElement("Version", "2.1.1");
            xelement.AddXElement("Creation", XmlHelper.DateTimeToXml(calibrationsetup.CreationTime));
            xelement.AddXElement("ID", XmlHelper.GuidToXml(calibrationsetup.ID));
            int num = XmlDatabaseStationSave.SaveStationXml(xelement, calibrationsetup.Station);
            if (num != 0)
            {
                return num;
            }
            num = XmlTQCalibrationParamSave.SaveCalibrationParamXml(xelement, calibrationsetup.CalibrationParam);
            if (num != 0)
            {
                return num;
            }
            XElement xroot2 = xelement.AddXElement("SensorCalibrations");
            using (IEnumerator<TQSensorCalibrationObject> enumerator = calibrationsetup.SensorCalibrations.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    TQSensorCalibrationObject sensorcalibration = enumerator.Current;
                    num = XmlTQSensorCalibrationSave.SaveSensorCalibrationXml(xroot2, sensorcalibration);
                    if (num != 0)
                    {
                        return num;
                    }
                }
            }
            num = XmlTQUncertaintyParamSave.SaveUncertaintyParamCalibrationXml(xelement, calibrationsetup.UncertaintyParam);
            if (num != 0)
            {
                return num;
            }
            xelement.AddXElement("Comment", calibrationsetup.Comment);
            xelement.AddXElement("MeasurementMode", XmlHelper.EnumToXml<TQMeasurementModes>(calibrationsetup.TQMeasurementMode));
            // The older Mode element is written only for Conductivity and Fluorescence, using the
            // same "Salt" and "Fluor" values the loader maps back.
            switch (calibrationsetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    xelement.AddXElement("Mode", "Salt");
                    break;
                case TQMeasurementModes.Fluorescence:
                    xelement.AddXElement("Mode", "Fluor");
                    break;
            }
            // Reads the injection mode from the _injectionmode field directly rather than through
            // the InjectionMode property.
            xelement.AddXElement("InjectionMode", XmlHelper.EnumToXml<TQInjectionModes>(calibrationsetup._injectionmode));
            calibrationsetup.Modified = false;
            return 0;
        }
    }
}
