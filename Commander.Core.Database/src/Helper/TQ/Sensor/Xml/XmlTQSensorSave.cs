/*
 * Serializes a TQ sensor to an XML file. SaveSensorXmlFile gets the target path from
 * XmlTQSensorHelper, builds a document with a "Sensor" root and an "Info" header (version, current
 * time, assembly name and version), then calls SaveSensorXml to append the sensor's fields before
 * writing to disk. The sensor's FileName, Version and Modified flag are updated only after the
 * write succeeds. SaveSensorXml can also be called alone to put a sensor inside another element,
 * and which child elements it writes depends on the amplifier type and measurement mode.
 */
using Commander.Core.Base.Services;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;
using MvvmCross;
using System;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.Sensor.Xml
{
    internal class XmlTQSensorSave
    {
        internal static int SaveSensorXmlFile(TQSensorObject sensor)
        {
            string filename;

            filename = XmlTQSensorHelper.XmlFilename(sensor);
            // Returns -16 when the name check fails, before any XML is built or the sensor is
            // changed.
            if (!FileHelper.CheckFileName(filename))
            {
                return -16;
            }

            XDocument xdoc = new XDocument();
            XElement xelm;

            xelm = new XElement("Sensor");
            xdoc.Add(xelm);

            IUIEnvironment uienvironment;

            uienvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            XElement xinfo;

            xinfo = XmlHelper.AddXElement(xelm, "Info");

            XmlHelper.AddXElement(xinfo, "Version", "2.1.2");
            XmlHelper.AddXElement(xinfo, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            XmlHelper.AddXElement(xinfo, "Info", uienvironment.AssemblyName() + " " + uienvironment.AssemblyVersion());

            int ret;
            // Keep the old flag, because SaveSensorXml clears Modified before the write is
            // attempted.
            bool modified = sensor.Modified;

            ret = SaveSensorXml(xelm, sensor);

            try
            {
                // Any exception thrown while storing the file is caught below and becomes -10.
                XmlHelper.StoreXmlFile(xdoc, filename);

                ret = 0;
            }
            catch
            {
                // Put the flag back so a sensor whose file could not be written still counts as
                // changed.
                sensor.Modified = modified;
                return -10;
            }
            

            sensor.FileName = filename;
            sensor.Version = "2.1.2";
            sensor.Modified = false;

            return ret;
        }

        internal static int SaveSensorXml(XElement xroot, TQSensorObject sensor)
        {
            XElement xel;

            // Given any other root, a new "Sensor" child is added; given a "Sensor" element,
            // fields go straight into it, which is how SaveSensorXmlFile calls it.
            if (xroot.Name != "Sensor")
            {
                xel = XmlHelper.AddXElement(xroot, "Sensor");
            }
            else
            {
                xel = xroot;
            }

            // The version is also written inside the sensor element, so a sensor nested in another
            // document still carries it.
            XmlHelper.AddXElement(xel, "Version", "2.1.2");
            XmlHelper.AddXElement(xel, "Creation", XmlHelper.DateTimeToXml(sensor.CreationTime));
            XmlHelper.AddXElement(xel, "ID", sensor.SensorID);
            // DeviceID is written in hex form and only for TQAmpV2 sensors.
            if (sensor.AmplifierType == Base.Helpers.TQ.TQAmplifierTypes.TQAmpV2)
            {
                XmlHelper.AddXElement(xel, "DeviceID", XmlHelper.UIntToHexXml(sensor.DeviceID));
            }
            XmlHelper.AddXElement(xel, "Label", sensor.Label);
            XmlHelper.AddXElement(xel, "AmplifierType", XmlHelper.EnumToXml<Base.Helpers.TQ.TQAmplifierTypes>(sensor.AmplifierType));
            if (sensor.AmplifierType == Base.Helpers.TQ.TQAmplifierTypes.TQAmpV2)
            {
                XmlHelper.AddXElement(xel, "ModuleType", XmlHelper.EnumToXml<Base.Helpers.TQ.TQModuleTypes>(sensor.ModuleType));
            }

            XmlHelper.AddXElement(xel, "SensorType", XmlHelper.EnumToXml<Base.Helpers.TQ.TQMeasurementModes>(sensor.TQMeasurementMode));

            // Maps the measurement mode to a fixed "Type" text; any mode other than these three
            // writes no "Type" element.
            switch (sensor.TQMeasurementMode)
            {
                case Base.Helpers.TQ.TQMeasurementModes.Conductivity:
                    XmlHelper.AddXElement(xel, "Type", "Salt");
                    break;
                case Base.Helpers.TQ.TQMeasurementModes.Fluorescence:
                    XmlHelper.AddXElement(xel, "Type", "Fluorescence");
                    break;
                case Base.Helpers.TQ.TQMeasurementModes.None:
                    XmlHelper.AddXElement(xel, "Type", "Undefined");
                    break;
            }

            if (sensor.TQMeasurementMode == Base.Helpers.TQ.TQMeasurementModes.Fluorescence)
            {
                XmlHelper.AddXElement(xel, "FluorescenceType", XmlHelper.EnumToXml<Base.Helpers.TQ.TQFluorescenceModes>(sensor.FluorescenceMode));
            }
            XmlHelper.AddXElement(xel, "Unit", sensor.Unit);
            // A null or empty device address leaves the element out.
            if (string.IsNullOrEmpty(sensor.DeviceAddress) == false)
            {
                XmlHelper.AddXElement(xel, "DeviceAddress", sensor.DeviceAddress);
            }
            if (sensor.AmplifierType == Base.Helpers.TQ.TQAmplifierTypes.TQAmpV2 && string.IsNullOrEmpty(sensor.RadioChannel) == false)
            {
                XmlHelper.AddXElement(xel, "RadioChannel", sensor.RadioChannel);
            }
            // The Bluetooth address is stored upper-case with colons removed, e.g. "a1:b2:c3"
            // becomes "A1B2C3"; a null address throws here.
            XmlHelper.AddXElement(xel, "Address", sensor.BluetoothAddress.ToUpper().Replace(":",""));
            // SerialNumber is written only for fluorescence sensors on a classic amplifier.
            if (sensor.TQMeasurementMode == Base.Helpers.TQ.TQMeasurementModes.Fluorescence && sensor.AmplifierType == Base.Helpers.TQ.TQAmplifierTypes.TQAmpClassic)
            {
                XmlHelper.AddXElement(xel, "SerialNumber", sensor.SerialNumber);
            }
            XmlHelper.AddXElement(xel, "AutoConnect", XmlHelper.BooleanToXml(sensor.AutoConnect));

            // Clears Modified even when this method is called on its own, without a file being
            // written.
            sensor.Modified = false;

            return 0;
        }
    }
}
