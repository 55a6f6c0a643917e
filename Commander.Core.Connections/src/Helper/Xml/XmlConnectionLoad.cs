/*
 * Reads a connection definition from XML into an existing ConnectionParamObject.
 * LoadConnectionXmlFile opens and checks the file, reads the format version from Info, and then
 * hands the root to LoadConnectionXml. That method reads the Connection section and, depending on
 * the stored type, one or two type sections that sit beside Connection under the root. An absent
 * element leaves its property with whatever value the object already held. Results are
 * ConnectionLoadSaveStates codes, and only a zero result marks the object as loaded from that
 * file.
 */
using Commander.Core.Connections.Models;

namespace Commander.Core.Connections.Helper.Xml
{
    public class XmlConnectionLoad
    {
        #region Methods Load

        /// <summary>
        /// Returns 0 on success. A missing file gives the not-found code, and an unreadable
        /// document or a wrong root gives the invalid code. On any failure FileName and Modified
        /// stay unchanged, although Version, Guid, Label and Type may already have been
        /// overwritten.
        /// </summary>
        internal static int LoadConnectionXmlFile(string filename, ConnectionParamObject connection)
        {
            if (!Melvato.Core.Common.Helpers.File.FileHelper.FileExists(filename))
            {
                return Constants.ConnectionLoadSaveStates.SAVE_ERROR_NOT_FOUND;
            }

            System.Xml.Linq.XDocument document = Melvato.Core.Common.Helpers.Xml.XmlHelper.OpenXmlFile(filename);
            if (document == null)
            {
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            System.Xml.Linq.XElement xroot = document.Root;
            if (xroot == null)
            {
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }
            // The name check is exact, so a root with any other name or letter case is rejected as
            // invalid.
            if (xroot.Name != XmlConnectionConstants.XML_ROOT_CONNECTION)
            {
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            // The version is read only here and not in LoadConnectionXml, so callers that pass an
            // element straight to that method keep their current Version.
            System.Xml.Linq.XElement xinfo = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_INFO);
            if (xinfo != null)
            {
                System.Xml.Linq.XElement xversion = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xinfo, XmlConnectionConstants.XML_CONNECTION_VERSION);
                if (xversion != null)
                {
                    connection.Version = xversion.Value;
                }
            }

            // FileName and Modified are set only after the whole load succeeds, so a failed load
            // never marks the object as a clean copy of this file.
            int status = LoadConnectionXml(xroot, connection);
            if (status == Constants.ConnectionLoadSaveStates.LOAD_SUCCESS)
            {
                connection.FileName = filename;
                connection.Modified = false;
            }

            return status;
        }

        /// <summary>
        /// Public entry that works on any element laid out like the file root, with Connection and
        /// the type sections as its children. Connection and its Type are required; Guid, Label,
        /// the type sections and Data are optional. Returns 0 or the invalid code.
        /// </summary>
        public static int LoadConnectionXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            if (xroot == null)
            {
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            System.Xml.Linq.XElement xconnection = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_CONNECTION);
            if (xconnection == null)
            {
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            // Guid and Label are assigned as soon as they are found, before the type is checked.
            System.Xml.Linq.XElement xguid = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xconnection, XmlConnectionConstants.XML_CONNECTION_GUID);
            if (xguid != null)
            {
                connection.ID = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToGuid(xguid.Value);
            }

            System.Xml.Linq.XElement xlabel = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xconnection, XmlConnectionConstants.XML_CONNECTION_LABEL);
            if (xlabel != null)
            {
                connection.Label = xlabel.Value;
            }

            System.Xml.Linq.XElement xtype = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xconnection, XmlConnectionConstants.XML_CONNECTION_TYPE);
            if (xtype == null)
            {
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            // None or an unrecognised value falls to the default branch and fails the load,
            // although Guid and Label were already assigned.
            connection.Type = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Constants.ConnectionType>(xtype.Value);
            // The sub-loaders' results are ignored. They can only return a non-zero code for a
            // null root, and that case is already ruled out above. For example, type Modem first
            // reads the Serial section for port, baud rate and flow control, and then the Modem
            // section for init, prefix and config.
            switch (connection.Type)
            {
                // Bluetooth has no section of its own and goes straight on to Data.
                case Constants.ConnectionType.Bluetooth:
                    break;
                case Constants.ConnectionType.Serial:
                    LoadConnectionSerialXml(xroot, connection);
                    break;
                case Constants.ConnectionType.IPCall:
                    LoadConnectionIPCallXml(xroot, connection);
                    break;
                case Constants.ConnectionType.Socket:
                    LoadConnectionSocketXml(xroot, connection);
                    break;
                case Constants.ConnectionType.Modem:
                    LoadConnectionSerialXml(xroot, connection);
                    LoadConnectionModemXml(xroot, connection);
                    break;
                // Radio shares the Serial element with serial connections, but reads only port,
                // baud rate and WaitTime from it.
                case Constants.ConnectionType.Radio:
                    LoadConnectionRadioXml(xroot, connection);
                    break;
                default:
                    return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;
            }

            // Data sits beside Connection under the root. If Data or its TransferMode is missing,
            // DataTransferMode keeps its prior value.
            System.Xml.Linq.XElement xdata = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_DATA);
            if (xdata != null)
            {
                System.Xml.Linq.XElement xtransfermode = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xdata, XmlConnectionConstants.XML_CONNECTION_TRANSFERMODE);
                if (xtransfermode != null)
                {
                    connection.DataTransferMode = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Constants.ConnectionDataTransferMode>(xtransfermode.Value);
                }
            }

            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Reads port, baud rate, RTS/CTS, XON/XOFF and parity-stop-bits from the Serial element.
        /// Each child is optional. A missing Serial element changes nothing but still reports
        /// success.
        /// </summary>
        private static int LoadConnectionSerialXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            if (xroot == null)
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;

            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_SERIAL);
            if (xserial != null)
            {
                System.Xml.Linq.XElement xport = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PORT);
                if (xport != null)
                {
                    // The port is parsed as a byte, the same key type that ConnectionPortsList
                    // uses.
                    connection.Port = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToByte(xport.Value);
                }

                System.Xml.Linq.XElement xbaudrate = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_BAUDRATE);
                if (xbaudrate != null)
                {
                    connection.BaudRate = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToInt(xbaudrate.Value);
                }

                System.Xml.Linq.XElement xrtscts = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_RTSCTS);
                if (xrtscts != null)
                {
                    connection.RTSCTS = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToBoolean(xrtscts.Value);
                }

                System.Xml.Linq.XElement xxonxoff = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_XONXOFF);
                if (xxonxoff != null)
                {
                    connection.XonXoff = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToBoolean(xxonxoff.Value);
                }

                System.Xml.Linq.XElement xparitystopbits = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PARITYSTOPBITS);
                if (xparitystopbits != null)
                {
                    connection.ParityStopBits = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToEnum<Constants.ConnectionParityStopBits>(xparitystopbits.Value);
                }
            }
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Reads server, port and wait time from the IPCall element. Unlike the serial port, this
        /// port is kept as the raw text, while the wait time is parsed as an integer.
        /// </summary>
        private static int LoadConnectionIPCallXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            if (xroot == null)
                return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;

            System.Xml.Linq.XElement xipcall = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_IPCALL);
            if (xipcall != null)
            {
                System.Xml.Linq.XElement xserver = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xipcall, XmlConnectionConstants.XML_CONNECTION_SERVER);
                if (xserver != null)
                {
                    connection.IPCallServer = xserver.Value;
                }

                System.Xml.Linq.XElement xport = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xipcall, XmlConnectionConstants.XML_CONNECTION_PORT);
                if (xport != null)
                {
                    connection.IPCallPort = xport.Value;
                }

                System.Xml.Linq.XElement xwaittime = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xipcall, XmlConnectionConstants.XML_CONNECTION_WAITTIME);
                if (xwaittime != null)
                {
                    connection.IPCallWaitTime = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToInt(xwaittime.Value);
                }
            }
            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Socket connections store only a wait time, in their own Socket element.
        /// </summary>
        private static int LoadConnectionSocketXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            if (xroot == null)
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;

            System.Xml.Linq.XElement xsocket = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_SOCKET);
            if (xsocket != null)
            {
                System.Xml.Linq.XElement xwaittime = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xsocket, XmlConnectionConstants.XML_CONNECTION_WAITTIME);
                if (xwaittime != null)
                {
                    connection.SocketWaitTime = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToInt(xwaittime.Value);
                }
            }

            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Reads the three modem strings as plain text. LoadConnectionXml calls this after
        /// LoadConnectionSerialXml, since a modem file also holds a Serial section with the line
        /// settings.
        /// </summary>
        private static int LoadConnectionModemXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            if (xroot == null)
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;

            System.Xml.Linq.XElement xmodem = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_MODEM);
            if (xmodem != null)
            {
                System.Xml.Linq.XElement xinit = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xmodem, XmlConnectionConstants.XML_CONNECTION_INIT);
                if (xinit != null)
                {
                    connection.ModemInit = xinit.Value;
                }

                System.Xml.Linq.XElement xprefix = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xmodem, XmlConnectionConstants.XML_CONNECTION_PREFIX);
                if (xprefix != null)
                {
                    connection.ModemPrefix = xprefix.Value;
                }

                System.Xml.Linq.XElement xconfig = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xmodem, XmlConnectionConstants.XML_CONNECTION_CONFIG);
                if (xconfig != null)
                {
                    connection.ModemConfig = xconfig.Value;
                }
            }

            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        /// <summary>
        /// Reads the radio settings from the Serial element rather than a section of its own,
        /// matching SaveConnectionRadioXml; WaitTime there goes to RadioWaitTime. A file saved as
        /// Serial has no WaitTime, so reading it as Radio leaves RadioWaitTime unchanged.
        /// </summary>
        private static int LoadConnectionRadioXml(System.Xml.Linq.XElement xroot, ConnectionParamObject connection)
        {
            if (xroot == null)
                return Constants.ConnectionLoadSaveStates.LOAD_ERROR_INVALID;

            System.Xml.Linq.XElement xserial = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xroot, XmlConnectionConstants.XML_CONNECTION_TYPE_SERIAL);
            if (xserial != null)
            {
                System.Xml.Linq.XElement xport = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_PORT);
                if (xport != null)
                {
                    connection.Port = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToByte(xport.Value);
                }

                System.Xml.Linq.XElement xbaudrate = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_BAUDRATE);
                if (xbaudrate != null)
                {
                    connection.BaudRate = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToInt(xbaudrate.Value);
                }

                System.Xml.Linq.XElement xwaittime = Melvato.Core.Common.Helpers.Xml.XmlHelper.SelectXElement(xserial, XmlConnectionConstants.XML_CONNECTION_WAITTIME);
                if (xwaittime != null)
                {
                    connection.RadioWaitTime = Melvato.Core.Common.Helpers.Xml.XmlHelper.XmlToInt(xwaittime.Value);
                }
            }

            return Constants.ConnectionLoadSaveStates.LOAD_SUCCESS;
        }

        #endregion
    }

}
