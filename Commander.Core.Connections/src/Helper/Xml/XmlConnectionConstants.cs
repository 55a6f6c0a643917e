/*
 * Element names shared by the XML loader and saver, so each read matches its write. The root and
 * the section under it are both named "Connection"; Info holds Version, Time and a nested Info.
 * Serial, IPCall, Socket and Modem name type sections that sit beside Connection. Bluetooth only
 * appears as a Type value with no section of its own, and Radio has no name here because it reuses
 * Serial. WaitTime is shared by the IPCall, Socket and radio Serial sections.
 */
namespace Commander.Core.Connections.Helper.Xml
{
    public class XmlConnectionConstants
    {
        public const string XML_ROOT_CONNECTION = "Connection";
        public const string XML_CONNECTION_INFO = "Info";
        public const string XML_CONNECTION_VERSION = "Version";
        public const string XML_CONNECTION_TIME = "Time";
        public const string XML_CONNECTION_GUID = "Guid";
        public const string XML_CONNECTION_CONNECTION = "Connection";
        public const string XML_CONNECTION_LABEL = "Label";

        public const string XML_CONNECTION_TYPE = "Type";
        public const string XML_CONNECTION_TYPE_SERIAL = "Serial";
        public const string XML_CONNECTION_TYPE_BLUETOOTH = "Bluetooth";
        public const string XML_CONNECTION_TYPE_IPCALL = "IPCall";
        public const string XML_CONNECTION_TYPE_SOCKET = "Socket";
        public const string XML_CONNECTION_TYPE_MODEM = "Modem";

        public const string XML_CONNECTION_PORT = "Port";
        public const string XML_CONNECTION_BAUDRATE = "BaudRate";
        public const string XML_CONNECTION_RTSCTS = "RTSCTS";
        public const string XML_CONNECTION_XONXOFF = "XonXoff";
        public const string XML_CONNECTION_PARITYSTOPBITS = "ParityStopBits";

        public const string XML_CONNECTION_SERVER = "Server";

        public const string XML_CONNECTION_INIT = "Init";
        public const string XML_CONNECTION_PREFIX = "Prefix";
        public const string XML_CONNECTION_CONFIG = "Config";

        public const string XML_CONNECTION_DATA = "Data";
        public const string XML_CONNECTION_TRANSFERMODE = "TransferMode";

        public const string XML_CONNECTION_WAITTIME = "WaitTime";
    }
}
