/*
 * Reads TQ sensor definitions from XML, either from a file in the configured sensors directory or
 * from an in-memory stream. Both entry loaders check that the document has a Sensor root and then
 * pass it to LoadSensorXml. LoadSensorXml copies each child element that is present onto the
 * sensor object and leaves the properties of absent elements untouched. LoadSensorInfoXml does the
 * same for a sensor info object with fewer fields. The measurement mode and amplifier type have
 * their own readers, which also accept an element that contains the Sensor element and fall back
 * to defaults. Loaders return 0 on success and a negative code otherwise.
 */
using System;

using Commander.Core.Database.Models.Items.TQ;

namespace Commander.Core.Database.Helper.TQ.Sensor.Xml
{
    #region xml-constants

    /// <summary>
    /// Xml sensor constants.
    /// </summary>
    internal class XmlTQSensorConstants
    {
        // root element
        public const string XML_ROOT_SENSOR = "Sensor";
        // sensor
        public const string XML_SENSOR_INFO = "Info";
        /// <summary>
        /// Version is read both inside Info and directly under Sensor. When both exist, the direct
        /// one is read second and wins.
        /// </summary>
        public const string XML_SENSOR_VERSION = "Version";
        public const string XML_SENSOR_TIME = "Time";
        public const string XML_SENSOR_CREATION = "Creation";
        public const string XML_SENSOR_ID = "ID";
        public const string XML_SENSOR_DEVICEID = "DeviceID";
        public const string XML_SENSOR_LABEL = "Label";
        public const string XML_SENSOR_AMPLIFIERTYPE = "AmplifierType";
        /// <summary>
        /// ModuleType takes precedence over ConnectionType. ConnectionType is consulted only when
        /// ModuleType is absent, and the other of the two is then derived through TQSensorHelpers.
        /// </summary>
        public const string XML_SENSOR_MODULETYPE = "ModuleType";
        public const string XML_SENSOR_CONNECTIONTYPE = "ConnectionType";
        /// <summary>
        /// SensorType holds an enum name. Type is read only when SensorType is absent, and only the
        /// exact texts Salt and Fluorescence are recognised.
        /// </summary>
        public const string XML_SENSOR_SENSORTYPE = "SensorType";
        public const string XML_SENSOR_FLUORESCENCETYPE = "FluorescenceType";
        public const string XML_SENSOR_TYPE = "Type";
        public const string XML_SENSOR_UNIT = "Unit";    
        public const string XML_SENSOR_DEVICEADDRESS = "DeviceAddress";
        public const string XML_SENSOR_RADIOCHANNEL = "RadioChannel";
        /// <summary>
        /// The Address element is stored in the sensor's BluetoothAddress property.
        /// </summary>
        public const string XML_SENSOR_ADDRESS = "Address";
        /// <summary>
        /// SerialNumber is read only for sensors whose measurement mode is Fluorescence.
        /// </summary>
        public const string XML_SENSOR_SERIALNUMBER = "SerialNumber";
        public const string XML_SENSOR_AUTOCONNECT = "AutoConnect";
    }

    /// <summary>
    /// Xml sensor helper.
    /// </summary>
    internal class XmlTQSensorHelper
    {
        /// <summary>
        /// Get the filename with path of the Sensor by sensor ID.
        /// </summary>
        /// <param name="sensor">Instance of the sensor.</param>
        /// <returns>The filename with path.</returns>
        internal static string XmlFilename(TQSensorObject sensor)
        {
            // Example: sensor ID "0000002A-F" gives "SE_0000002A-F", ChangeExtension turns it into
            // "SE_0000002A-F.xml", and the sensors directory is then prefixed.
            string filename = "SE_" + sensor.SensorID;
            filename = System.IO.Path.ChangeExtension(filename, ".xml");
            // The directory is read from the shared config instance at call time, so the path
            // follows whatever the config holds then.
            filename = System.IO.Path.Combine(Core.Base.Model.Config.ConfigObject.Instance.MelvatoDataSensorsDirectory, filename);
            return filename;
        }
    }
    #endregion

    #region tqsensor-xml

    /// <summary>
    /// TQ sensor XML loader.
    /// </summary>
    internal class XmlTQSensorLoad
    {
        /// <summary>
        /// Load a sensor from an Xml file.
        /// </summary>
        /// <param name="filename">File name of file to open.</param>
        /// <param name="sensor">Instance of the sensor.</param>
        /// <returns>0 if ok, else signed error number.</returns>
        internal static int LoadSensorXmlFile(string filename, TQSensorObject sensor)
        {
            // A missing file returns -14. A document that cannot be opened, has no root, or has a
            // root not named Sensor returns -13.
            if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(filename) == false)
            {
                return -14;
            }
            var xDocument = Melvato.Core.Common.Helpers.Xml.XmlHelper.OpenXmlFile(filename);
            if (xDocument == null)
            {
                return -13;
            }
            var xRoot = xDocument.Root;
            if (xRoot == null)
            {
                return -13;
            }
            if (xRoot.Name != XmlTQSensorConstants.XML_ROOT_SENSOR)
            {
                return -13;
            }          
            // The root was already checked to be Sensor, so LoadSensorXml uses it directly.
            // FileName and Modified are set only when it returns 0.
            int errorcode = LoadSensorXml(xRoot, sensor);
            if (errorcode == 0)
            {
                sensor.FileName = filename;
                sensor.Modified = false;
            }          
            return errorcode;
        }

        internal static int LoadSensorXmlStream(System.IO.MemoryStream stream, TQSensorObject sensor)
        {
            // A null stream returns -14, the same code as a missing file. The XML checks after it
            // match the file loader.
            if (stream == null)
            {
                return -14;
            }
            var xDocument = Melvato.Core.Common.Helpers.Xml.XmlHelper.OpenXmlStream(stream);
            if (xDocument == null)
            {
                return -13;
            }
            var xRoot = xDocument.Root;
            if (xRoot == null)
            {
                return -13;
            }
            if (xRoot.Name != XmlTQSensorConstants.XML_ROOT_SENSOR)
            {
                return -13;
            }
            int errorcode = LoadSensorXml(xRoot, sensor);
            if (errorcode == 0)
            {
                // There is no real file name for a stream, so one is built from the SensorID that
                // was just loaded. This must therefore run after LoadSensorXml, and only the name
                // part of the path is kept.
                sensor.FileName = System.IO.Path.GetFileName(XmlTQSensorHelper.XmlFilename(sensor));
                sensor.Modified = false;
            }
            return errorcode;
        }

        /// <summary>
        /// Load a Sensor from the Xml root element.
        /// </summary>
        /// <param name="xroot">Xml root element.</param>
        /// <param name="sensor">Instance of the sensor.</param>
        /// <returns>0 if ok, else signed error number.</returns>
        internal static int LoadSensorXml(System.Xml.Linq.XElement xroot, TQSensorObject sensor)
        {
            // Accepts either the Sensor element itself or an element in which SelectXElement finds
            // it. Returns -13 when xroot is null or no Sensor element is found; otherwise it
            // returns 0 whichever children are present.
            if (xroot != null)
            {
                // root 
                System.Xml.Linq.XElement xsensor = xroot;
                if (xsensor.Name != XmlTQSensorConstants.XML_ROOT_SENSOR)
                {
                    xsensor = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlTQSensorConstants.XML_ROOT_SENSOR);
                }
                // Properties whose element is absent keep their previous values, so reloading into
                // a reused object can mix old and new data. SerialNumber is the exception, because
                // it is always cleared below.
                if (xsensor != null)
                {
                    // info
                    System.Xml.Linq.XElement xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_INFO);
                    if (xinfo != null)
                    {
                        System.Xml.Linq.XElement xversion = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xinfo, XmlTQSensorConstants.XML_SENSOR_VERSION);
                        if (xversion != null)
                        {
                            // The version text is stored as it is, with no parsing.
                            sensor.Version = xversion.Value;   // freies Format !!!
                        }
                    }
                    // info children
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_VERSION);
                    if (xinfo != null)
                    {
                        sensor.Version = xinfo.Value;   // freies Format !!!
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_CREATION);
                    if (xinfo != null)
                    {
                        sensor.CreationTime = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToDateTime(xinfo.Value);
                    }
                    // Always assigned, None when neither SensorType nor Type is present. It must
                    // be set before the SerialNumber check below, which depends on it.
                    sensor.TQMeasurementMode = LoadTQMeasurementModeXml(xsensor);
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_AMPLIFIERTYPE);
                    // The amplifier type is loaded before ModuleType because DefaultConnectionType
                    // uses it to choose between BluetoothClassic and BluetoothLE. When the element
                    // is absent, the object's existing amplifier type is used there.
                    if (xinfo != null)
                    {
                        sensor.AmplifierType = Core.Base.Helpers.TQ.TQAmplifierTypes.None;  // default = NONE
                        sensor.AmplifierType = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQAmplifierTypes>(xinfo.Value);
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_ID);
                    if (xinfo != null)
                    {
                        sensor.SensorID = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_DEVICEID);
                    if (xinfo != null)
                    {
                        // DeviceID is stored in XML as hex text and converted with HexXmlToUInt.
                        sensor.DeviceID = Melvato.Core.Common.Helpers.Xml.XmlHelper.HexXmlToUInt(xinfo.Value);
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_LABEL);
                    if (xinfo != null)
                    {
                        sensor.Label = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_UNIT);
                    if (xinfo != null)
                    {
                        sensor.Unit = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_MODULETYPE);
                    if (xinfo != null)
                    {
                        sensor.ModuleType = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQModuleTypes>(xinfo.Value);
                        // Example: ModuleType Bluetooth with AmplifierType TQAmpV2 gives
                        // ConnectionType BluetoothLE, while a Radio module gives Radio whatever
                        // the amplifier.
                        sensor.ConnectionType = TQSensorHelpers.DefaultConnectionType(sensor.ModuleType, sensor.AmplifierType);
                    }
                    else
                    {
                        xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_CONNECTIONTYPE);
                        if (xinfo != null)
                        {
                            sensor.ConnectionType = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQConnectionTypes>(xinfo.Value);
                            // Only when ModuleType is missing: the stored connection type is kept,
                            // and the module type is derived from it. For example, BluetoothLE
                            // gives module type Bluetooth.
                            sensor.ModuleType = TQSensorHelpers.ModuleType(sensor.ConnectionType);
                        }
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_FLUORESCENCETYPE);
                    if (xinfo != null)
                    {
                        sensor.FluorescenceMode = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQFluorescenceModes>(xinfo.Value);
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_DEVICEADDRESS);
                    if (xinfo != null)
                    {
                        sensor.DeviceAddress = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_RADIOCHANNEL);
                    if (xinfo != null)
                    {
                        sensor.RadioChannel = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_ADDRESS);
                    if (xinfo != null)
                    {
                        sensor.BluetoothAddress = xinfo.Value;
                    }
                    // Cleared on every load, so a sensor that is not fluorescence never keeps a
                    // serial number, even if its XML contains one.
                    sensor.SerialNumber = string.Empty;
                    if (sensor.TQMeasurementMode == Core.Base.Helpers.TQ.TQMeasurementModes.Fluorescence)
                    {
                        xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_SERIALNUMBER);
                        if (xinfo != null)
                        {
                            sensor.SerialNumber = xinfo.Value;
                        }
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_AUTOCONNECT);
                    if (xinfo != null)
                    {
                        sensor.AutoConnect = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToBoolean(xinfo.Value);
                    }                 
                    // Set after all the assignments above, so the loaded object starts out marked
                    // as unmodified.
                    sensor.Modified = false;
                    return 0;
                }
            }
            return -13;
        }

        /// <summary>
        /// Load a Sensor Info from the Xml root element.
        /// </summary>
        /// <param name="xroot">Xml root element.</param>
        /// <param name="sensorinfo">Instance of the sensor info.</param>
        /// <returns>0 if ok, else signed error number.</returns>
        internal static int LoadSensorInfoXml(System.Xml.Linq.XElement xroot, TQSensorInfoObject sensorinfo)
        {
            // Same lookup and return codes as LoadSensorXml, but it fills a sensor info object.
            // Version, Creation, Unit and AutoConnect are not read, and no Modified flag is
            // touched.
            if (xroot != null)
            {
                // root 
                System.Xml.Linq.XElement xsensor = xroot;
                if (xsensor.Name != XmlTQSensorConstants.XML_ROOT_SENSOR)
                {
                    xsensor = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlTQSensorConstants.XML_ROOT_SENSOR);
                }
                if (xsensor != null)
                {
                    // The measurement mode and then the amplifier type are set first, for the same
                    // ordering reasons as in LoadSensorXml: the serial number check needs the mode
                    // and DefaultConnectionType needs the amplifier.
                    sensorinfo.TQMeasurementMode = LoadTQMeasurementModeXml(xsensor);
                    System.Xml.Linq.XElement xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_AMPLIFIERTYPE);
                    if (xinfo != null)
                    {
                        sensorinfo.AmplifierType = Core.Base.Helpers.TQ.TQAmplifierTypes.None;  // default = NONE
                        sensorinfo.AmplifierType = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQAmplifierTypes>(xinfo.Value);
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_ID);
                    if (xinfo != null)
                    {
                        sensorinfo.SensorID = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_DEVICEID);
                    if (xinfo != null)
                    {
                        sensorinfo.DeviceID = Melvato.Core.Common.Helpers.Xml.XmlHelper.HexXmlToUInt(xinfo.Value);
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_LABEL);
                    if (xinfo != null)
                    {
                        sensorinfo.Label = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_MODULETYPE);
                    if (xinfo != null)
                    {
                        sensorinfo.ModuleType = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQModuleTypes>(xinfo.Value);
                        sensorinfo.ConnectionType = TQSensorHelpers.DefaultConnectionType(sensorinfo.ModuleType, sensorinfo.AmplifierType);
                    }
                    else
                    {
                        xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_CONNECTIONTYPE);
                        if (xinfo != null)
                        {
                            sensorinfo.ConnectionType = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQConnectionTypes>(xinfo.Value);
                            sensorinfo.ModuleType = TQSensorHelpers.ModuleType(sensorinfo.ConnectionType);
                        }
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_FLUORESCENCETYPE);
                    if (xinfo != null)
                    {
                        sensorinfo.FluorescenceMode = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQFluorescenceModes>(xinfo.Value);
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_DEVICEADDRESS);
                    if (xinfo != null)
                    {
                        sensorinfo.DeviceAddress = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_RADIOCHANNEL);
                    if (xinfo != null)
                    {
                        sensorinfo.RadioChannel = xinfo.Value;
                    }
                    xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_ADDRESS);
                    if (xinfo != null)
                    {
                        sensorinfo.BluetoothAddress = xinfo.Value;
                    }
                    // Cleared on every load and refilled only for fluorescence, as in
                    // LoadSensorXml.
                    sensorinfo.SerialNumber = string.Empty;                    
                    if (sensorinfo.TQMeasurementMode == Core.Base.Helpers.TQ.TQMeasurementModes.Fluorescence)
                    {
                        xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_SERIALNUMBER);
                        if (xinfo != null)
                        {
                            sensorinfo.SerialNumber = xinfo.Value;
                        }
                    }
                    return 0;
                }
            }
            return -13;
        }

        /// <summary>
        /// Load a sensor TQ measurement mode from the Xml root element.
        /// </summary>
        /// <param name="xroot">Xml root element.</param>
        /// <returns>TQ measurement mode.</returns>
        internal static Core.Base.Helpers.TQ.TQMeasurementModes LoadTQMeasurementModeXml(System.Xml.Linq.XElement xroot)
        {
            // Accepts the Sensor element or an element containing it. Returns None when xroot is
            // null, no Sensor element is found, or neither type element gives a recognised value.
            if (xroot != null)
            {
                // root 
                System.Xml.Linq.XElement xsensor = xroot;
                if (xsensor.Name != XmlTQSensorConstants.XML_ROOT_SENSOR)
                {
                    xsensor = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlTQSensorConstants.XML_ROOT_SENSOR);
                }
                if (xsensor != null)
                {
                    // tq measurement mode
                    System.Xml.Linq.XElement xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_SENSORTYPE);
                    if (xinfo != null)
                    {
                        // SensorType wins whenever it is present, even if a Type element also
                        // exists.
                        return Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQMeasurementModes>(xinfo.Value);
                    }
                    else
                    {
                        xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_TYPE);
                        if (xinfo != null)
                        {
                            // The comparison is exact and case-sensitive, so "salt" or
                            // "Conductivity" in Type give None.
                            if (xinfo.Value == "Salt")
                            {
                                return Core.Base.Helpers.TQ.TQMeasurementModes.Conductivity;
                            }
                            else if (xinfo.Value == "Fluorescence")
                            {
                                return Core.Base.Helpers.TQ.TQMeasurementModes.Fluorescence;
                            }
                        }
                    }
                }
            }
            return Core.Base.Helpers.TQ.TQMeasurementModes.None; // Default = NONE
        }

        /// <summary>
        /// Load a sensor TQ amplifier type from the Xml root element.
        /// </summary>
        /// <param name="xroot">Xml root element.</param>
        /// <returns>TQ amplifer type.</returns>
        internal static Core.Base.Helpers.TQ.TQAmplifierTypes LoadAmplifierType(System.Xml.Linq.XElement xroot)
        {
            // Unlike LoadSensorXml, which leaves the amplifier type unchanged when the element is
            // absent, this reader returns TQAmpClassic when the element or the Sensor element is
            // missing, and also for a null xroot.
            if (xroot != null)
            {
                // root 
                System.Xml.Linq.XElement xsensor = xroot;
                if (xsensor.Name != XmlTQSensorConstants.XML_ROOT_SENSOR)
                {
                    xsensor = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlTQSensorConstants.XML_ROOT_SENSOR);
                }
                if (xsensor != null)
                {
                    // amplifier type
                    System.Xml.Linq.XElement xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsensor, XmlTQSensorConstants.XML_SENSOR_AMPLIFIERTYPE);
                    if (xinfo != null)
                    {
                        return Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Core.Base.Helpers.TQ.TQAmplifierTypes>(xinfo.Value);
                    }
                }
            }
            return Core.Base.Helpers.TQ.TQAmplifierTypes.TQAmpClassic;    // Default
        }
    }
    #endregion
}
