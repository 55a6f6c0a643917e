/*
 * Writes a ConnectionParamObject to its .xmlv file in the layout that XmlConnectionLoad reads
 * back. SaveConnectionXmlFile derives the path from the label and builds a document with an Info
 * header. It then passes the root to SaveConnectionXml, which adds the Connection section, the
 * type sections chosen by Type, and the Data section. After the file is stored, a connection
 * previously saved under another path has its old file deleted. The object is then updated to the
 * new path and version and marked unmodified. Each method returns a ConnectionLoadSaveStates code,
 * with 0 for success.
 */
using Commander.Core.Connections.Models;

namespace Commander.Core.Connections.Helper.Xml
{
    public class XmlConnectionSave
    {
        #region Methods Save

        /// <summary>
        /// Returns 0 on success. It gives the wrong-name code when the label does not yield an
        /// accepted path, the not-saved code when storing throws, and the not-removed code when
        /// deleting the old file throws. Only the wrong-name and not-saved paths leave the object
        /// untouched.
        /// </summary>
        internal static int SaveConnectionXmlFile(ConnectionParamObject connection)
        {
            int status;

            string filename = XmlConnectionHelper.XmlFilename(connection);
            if (!Melvato.Core.Common.Helpers.File.FileHelper.CheckFileName(filename))
            {
                return Constants.ConnectionLoadSaveStates.SAVE_ERROR_WRONG_NAME;
            }

            System.Xml.Linq.XDocument xdoc = new System.Xml.Linq.XDocument();

            System.Xml.Linq.XElement xroot = new System.Xml.Linq.XElement(XmlConnectionConstants.XML_ROOT_CONNECTION);
            xdoc.Add(xroot);

            Commander.Core.Base.Services.IUIEnvironment environment = MvvmCross.Mvx.IoCProvider.Resolve<Commander.Core.Base.Services.IUIEnvironment>();

            System.Xml.Linq.XElement xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_INFO);
            // This is the same literal assigned to connection.Version at the end, so the object
            // and the file agree on the version.
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xinfo, XmlConnectionConstants.XML_CONNECTION_VERSION, "1.0.2");
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xinfo, XmlConnectionConstants.XML_CONNECTION_TIME, Melvato.Core.Common.Helpers.Values.ValueHelper.DateTimeToISO8601(System.DateTime.Now));
            // Info nests a second element named Info holding the application's assembly name and
            // version. The loader reads only Version from this header.
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xinfo, XmlConnectionConstants.XML_CONNECTION_INFO, $"{environment.AssemblyName()} {environment.AssemblyVersion()}");

            // The result is ignored, so a None type still writes a file, only without a type
            // section or Data.
            SaveConnectionXml(xroot, connection);

            // A failed write returns at once, before the old file is touched, so both the old file
            // and the object stay as they were.
            try
            {
                Melvato.Core.Common.Helpers.Xml.XmlHelper.StoreXmlFile(xdoc, filename);
                status = Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
            }
            catch
            {
                return Constants.ConnectionLoadSaveStates.SAVE_ERROR_NOT_SAVED;
            }

            try
            {
                if (!string.IsNullOrEmpty(connection.FileName))
                {
                    // A differing stored path means the label or the connections directory changed
                    // since the last load or save, so the old file is removed. The comparison
                    // ignores case, so relabelling "Pump" to "PUMP" keeps the same path and
                    // deletes nothing.
                    if (!filename.Equals(connection.FileName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        Melvato.Core.Common.Helpers.File.FileHelper.DeleteFile(connection.FileName);
                        // If the old file still exists after DeleteFile, the object keeps pointing
                        // at the old path even though the new file was written.
                        if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(connection.FileName))
                        {
                            filename = connection.FileName;
                        }
                    }
                }
                status = Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
            }
            catch
            {
                // A throw while removing the old file still lets the object take the new path
                // below; only the returned code reports the problem.
                status = Constants.ConnectionLoadSaveStates.SAVE_ERROR_NOT_REMOVED;
            }

            connection.FileName = filename;
            connection.Version = "1.0.2";
            connection.Modified = false;
            return status;
        }

        /// <summary>
        /// Public so that other writers can embed a connection under their own root. Writes
        /// Connection with Guid, Label and Type, then the type sections as siblings of Connection,
        /// then Data. For an unhandled type it returns the invalid code with no type section or
        /// Data written, a value LoadConnectionXml also rejects.
        /// </summary>
        public static int SaveConnectionXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            System.Xml.Linq.XElement xconnection = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_CONNECTION);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xconnection, XmlConnectionConstants.XML_CONNECTION_GUID, connection.ID.ToString());
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xconnection, XmlConnectionConstants.XML_CONNECTION_LABEL, connection.Label);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xconnection, XmlConnectionConstants.XML_CONNECTION_TYPE, Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<Constants.ConnectionType>(connection.Type));

            switch (connection.Type)
            {
                case Constants.ConnectionType.Serial:
                    SaveConnectionSerialXml(xroot, connection);
                    break;
                case Constants.ConnectionType.IPCall:
                    SaveConnectionIPCallXml(xroot, connection);
                    break;
                case Constants.ConnectionType.Socket:
                    SaveConnectionSocketXml(xroot, connection);
                    break;
                // Modem writes both a Serial section with the line settings and a Modem section
                // with its strings, in the order the loader reads them.
                case Constants.ConnectionType.Modem:
                    SaveConnectionSerialXml(xroot, connection);
                    SaveConnectionModemXml(xroot, connection);
                    break;
                case Constants.ConnectionType.Radio:
                    SaveConnectionRadioXml(xroot, connection);
                    break;
                // Bluetooth writes no type section and continues to Data, matching the loader's
                // empty Bluetooth case.
                case Constants.ConnectionType.Bluetooth:
                    break;
                default:
                    return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            System.Xml.Linq.XElement xdata = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_DATA);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xdata, XmlConnectionConstants.XML_CONNECTION_TRANSFERMODE, Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<Constants.ConnectionDataTransferMode>(connection.DataTransferMode));

            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Writes all five serial settings unconditionally, so the Serial section always has every
        /// child the loader looks for.
        /// </summary>
        private static int SaveConnectionSerialXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_SERIAL);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PORT, Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(connection.Port));
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_BAUDRATE, Melvato.Core.Common.Helpers.Xml.XmlHelper.IntToXml(connection.BaudRate));
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_RTSCTS, Melvato.Core.Common.Helpers.Xml.XmlHelper.BooleanToXml(connection.RTSCTS));
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_XONXOFF, Melvato.Core.Common.Helpers.Xml.XmlHelper.BooleanToXml(connection.XonXoff));
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PARITYSTOPBITS, Melvato.Core.Common.Helpers.Xml.XmlHelper.EnumToXml<Constants.ConnectionParityStopBits>(connection.ParityStopBits));
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Port is written as the raw IPCallPort string, which the loader reads back as text
        /// without conversion.
        /// </summary>
        private static int SaveConnectionIPCallXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_IPCALL);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_SERVER, connection.IPCallServer);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PORT, connection.IPCallPort);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_WAITTIME, Melvato.Core.Common.Helpers.Xml.XmlHelper.IntToXml(connection.IPCallWaitTime));
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Writes only the socket wait time, in its own Socket element.
        /// </summary>
        private static int SaveConnectionSocketXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_SOCKET);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_WAITTIME, Melvato.Core.Common.Helpers.Xml.XmlHelper.IntToXml(connection.SocketWaitTime));
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        private static int SaveConnectionModemXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_MODEM);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_INIT, connection.ModemInit);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PREFIX, connection.ModemPrefix);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_CONFIG, connection.ModemConfig);
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Radio reuses the Serial element name and writes port, baud rate and WaitTime. It writes
        /// no flow control or parity, so those keep their prior values when such a file is loaded.
        /// </summary>
        private static int SaveConnectionRadioXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_SERIAL);
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PORT, Melvato.Core.Common.Helpers.Xml.XmlHelper.ByteToXml(connection.Port));
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_BAUDRATE, Melvato.Core.Common.Helpers.Xml.XmlHelper.IntToXml(connection.BaudRate));
            Melvato.Core.Common.Helpers.Xml.XmlHelper.AddXElement(xserial, XmlConnectionConstants.XML_CONNECTION_WAITTIME, Melvato.Core.Common.Helpers.Xml.XmlHelper.IntToXml(connection.RadioWaitTime));
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        #endregion
    }
}
