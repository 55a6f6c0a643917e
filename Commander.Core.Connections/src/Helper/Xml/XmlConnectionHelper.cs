/*
 * Maps a connection's label to its file path: the label's extension is replaced with .xmlv and the
 * result is placed in the configured connections directory, so "Pump.v1" becomes "Pump.xmlv"
 * there. An empty or null label gives an empty string.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Connections.Models;

namespace Commander.Core.Connections.Helper.Xml
{
    internal class XmlConnectionHelper
    {
        internal static string XmlFilename(ConnectionParamObject connection)
        {
            string result = connection.Label;
            if (string.IsNullOrEmpty(result))
            {
                return "";
            }

            result = System.IO.Path.ChangeExtension(result, ".xmlv");
            result = System.IO.Path.Combine(ConfigObject.Instance.ConnectionsDirectory, result);

            return result;
        }
    }
}
