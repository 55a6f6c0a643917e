/*
 * Writes one sensor's base value as XML: the SensorID, the Constant with its Value, and a Line
 * holding the start and end LinePoints, in the layout XmlTQBaseValueLoad reads back.
 * SaveBaseValueXml builds the block and calls SaveBaseValueLinePointXml for each point. Each point
 * written has Modified cleared, and both methods return ERR_OK.
 */
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.BaseValue.Xml
{
    internal class XmlTQBaseValueSave
    {
        #region methods

        /// <summary>
        /// If xroot is already the BaseValue element, children are added to it directly. Otherwise
        /// a new BaseValue child is appended first.
        /// </summary>
        internal static int SaveBaseValueXml(XElement xroot, string sensorid, TQBaseValueObject basevalue)
        {
            XElement rootchild = xroot;
            if (rootchild.Name != XmlTQBaseValueConstants.XML_ROOT_BASEVALUE)
                rootchild = xroot.AddXElement(XmlTQBaseValueConstants.XML_ROOT_BASEVALUE);
            rootchild.AddXElement(XmlTQBaseValueConstants.XML_BASEVALUE_SENSORID, sensorid);
            XElement el = rootchild.AddXElement(XmlTQBaseValueConstants.XML_BASEVALUE_CONSTANT);
            el.AddXElement(XmlTQBaseValueConstants.XML_BASEVALUE_VALUE, basevalue.Value.FloatToXml());
            el = rootchild.AddXElement(XmlTQBaseValueConstants.XML_BASEVALUE_LINE);
            // The order matters: the loader treats the first LinePoint as the start and the second
            // as the end.
            SaveBaseValueLinePointXml(el, basevalue.LinePointStart);
            SaveBaseValueLinePointXml(el, basevalue.LinePointEnd);
            return Base.Helpers.Error.ErrorConstants.ERR_OK;
        }

        /// <summary>
        /// It receives the Line element, whose name never matches LinePoint, so each call appends a
        /// new LinePoint child.
        /// </summary>
        private static int SaveBaseValueLinePointXml(XElement xroot, TQBaseValueLinePoint linepoint)
        {
            XElement rootchild = xroot;
            if (rootchild.Name != XmlTQBaseValueConstants.XML_ROOT_BASEVALUELINEPOINT)
                rootchild = xroot.AddXElement(XmlTQBaseValueConstants.XML_ROOT_BASEVALUELINEPOINT);
            rootchild.AddXElement(XmlTQBaseValueConstants.XML_BASEVALUELINEPOINT_TIME, linepoint.TimeStamp.DateTimeToXml());
            rootchild.AddXElement(XmlTQBaseValueConstants.XML_BASEVALUELINEPOINT_VALUE, linepoint.Value.FloatToXml());
            linepoint.Modified = false;
            return Base.Helpers.Error.ErrorConstants.ERR_OK;
        }

        #endregion methods
    }
}
