/*
 * Reads a base-value XML block into an entry that already exists in a dictionary keyed by sensor
 * ID, setting the constant value and the start and end line points. LoadBaseValueXml finds the
 * block and checks that the sensor ID is known. It reads the constant, then passes each LinePoint
 * child to LoadBaseValueLinePointXml. A line-point error code stops the load and is returned. It
 * reads the layout that XmlTQBaseValueSave writes, and the element names come from
 * XmlTQBaseValueConstants.
 */
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.BaseValue.Xml
{
    internal class XmlTQBaseValueLoad
    {
        #region methods

        /// <summary>
        /// Returns ERR_OK as soon as a known sensor ID is found, even when Constant or Line is
        /// missing. It returns ERR_FILE_CONTENT for a null root, no BaseValue element, no SensorID,
        /// or an ID that is not already a key in basevaluelist. Only the fields whose elements are
        /// present are overwritten.
        /// </summary>
        internal static int LoadBaseValueXml(XElement xroot, Dictionary<string, TQBaseValueObject> basevaluelist)
        {
            if (xroot != null)
            {
                XElement rootchild = xroot;
                // The caller may pass the BaseValue element itself or its parent. In the parent
                // case the child is looked up, and the result is checked for null below.
                if (rootchild.Name != XmlTQBaseValueConstants.XML_ROOT_BASEVALUE)
                    rootchild = xroot.SelectXElement(XmlTQBaseValueConstants.XML_ROOT_BASEVALUE);
                if (rootchild != null)
                {
                    XElement el = rootchild.SelectXElement(XmlTQBaseValueConstants.XML_BASEVALUE_SENSORID);
                    if (el != null)
                    {
                        string id = el.Value;
                        // New entries are never added. An ID that is not in the dictionary ends
                        // the load with ERR_FILE_CONTENT.
                        if (basevaluelist.ContainsKey(id))
                        {
                            el = rootchild.SelectXElement(XmlTQBaseValueConstants.XML_BASEVALUE_CONSTANT);
                            if (el != null)
                            {
                                XElement xvalue = el.SelectXElement(XmlTQBaseValueConstants.XML_BASEVALUE_VALUE);
                                if (xvalue != null)
                                {
                                    // NaN is passed as the fallback, so a value that reads as NaN
                                    // leaves the stored Value unchanged instead of overwriting it.
                                    double myvalue = xvalue.Value.XmlToFloat(double.NaN);
                                    if (!double.IsNaN(myvalue))
                                        basevaluelist[id].Value = myvalue;
                                }
                            }
                            el = rootchild.SelectXElement(XmlTQBaseValueConstants.XML_BASEVALUE_LINE);
                            if (el != null)
                            {
                                // Counts only LinePoint children that were read successfully.
                                // Index 0 becomes the start and index 1 the end. With three
                                // LinePoint elements, the third reaches index 2, matches no case
                                // and is ignored.
                                int index = 0;
                                foreach (XElement xe in el.Elements())
                                {
                                    // Children with any other name are skipped, and the index does
                                    // not advance.
                                    if (xe.Name == XmlTQBaseValueConstants.XML_ROOT_BASEVALUELINEPOINT)
                                    {
                                        // A new point is created for each element so the start and
                                        // end never share one instance.
                                        TQBaseValueLinePoint linepoint = new TQBaseValueLinePoint();
                                        int errid = LoadBaseValueLinePointXml(xe, linepoint);
                                        if (errid == Base.Helpers.Error.ErrorConstants.ERR_OK)
                                        {
                                            try
                                            {
                                                switch (index)
                                                {
                                                    case 0:
                                                        {
                                                            basevaluelist[id].LinePointStart = linepoint;
                                                            break;
                                                        }
                                                    case 1:
                                                        {
                                                            basevaluelist[id].LinePointEnd = linepoint;
                                                            break;
                                                        }
                                                }
                                                index++;
                                            }
                                            catch
                                            {
                                                // Do nothing;
                                            }
                                        }
                                        else
                                        {
                                            // The line-point error is returned as it is. Any point
                                            // assigned before it stays on the object.
                                            return errid;
                                        }
                                    }
                                }
                            }
                            return Base.Helpers.Error.ErrorConstants.ERR_OK;
                        }
                    }
                }
            }
            return Base.Helpers.Error.ErrorConstants.ERR_FILE_CONTENT;
        }

        /// <summary>
        /// Fills linepoint from its Time and Value children. A missing child leaves that field as
        /// it was. Returns ERR_FILE_CONTENT only when xroot is null or no LinePoint element can be
        /// found.
        /// </summary>
        private static int LoadBaseValueLinePointXml(XElement xroot, TQBaseValueLinePoint linepoint)
        {
            if (xroot != null)
            {
                XElement rootchild = xroot;
                if (rootchild.Name != XmlTQBaseValueConstants.XML_ROOT_BASEVALUELINEPOINT)
                    rootchild = xroot.SelectXElement(XmlTQBaseValueConstants.XML_ROOT_BASEVALUELINEPOINT);
                if (rootchild != null)
                {
                    XElement el = rootchild.SelectXElement(XmlTQBaseValueConstants.XML_BASEVALUELINEPOINT_TIME);
                    if (el != null)
                        linepoint.TimeStamp = el.Value.XmlToDateTime();
                    el = rootchild.SelectXElement(XmlTQBaseValueConstants.XML_BASEVALUELINEPOINT_VALUE);
                    // No fallback is passed here, unlike the constant value, so a value that
                    // cannot be read is whatever XmlToFloat gives by default.
                    if (el != null)
                        linepoint.Value = el.Value.XmlToFloat();
                    // Cleared after the fields are set, so a point that has just been loaded is
                    // not marked as modified.
                    linepoint.Modified = false;
                    return Base.Helpers.Error.ErrorConstants.ERR_OK;
                }
            }
            return Base.Helpers.Error.ErrorConstants.ERR_FILE_CONTENT;
        }

        #endregion methods
    }
}
