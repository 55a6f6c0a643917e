/*
 * Loads the frequency filter entries for one radio region from an XML resource file into a
 * collection supplied by the caller, and returns 0 on success or an error code. XmlFilterOpen gets
 * the file name from the IoC container and checks that the file exists, parses and has the filter
 * root element. It then passes the root to OpenRegionXml, which picks the first Region element
 * whose ID matches. OpenFilterXml then turns each Item of that region into a RadioFilterItem.
 */
using Commander.Core.Base.Helpers.Error;
using System;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Commander.Core.Radio.Helpers.Filter;
using Commander.Core.Radio.Helpers.Constants;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.File;
using MvvmCross;
using Commander.Core.Base.Services;

namespace Commander.Core.Radio.Helpers.Xml
{
    class XmlRadioFilterOpen
    {
        //*******************************************************************
        // XML Radio Filter
        //********************************************************************
        #region Xml Radio Filter
        internal static int XmlFilterOpen(ObservableCollection<RadioFilterItem> filteritems, RadioRegions region) 
        {            
            // The collection is cleared before any check, so every return starts from an empty
            // list. If OpenFilterXml fails partway through, the items added before the failure
            // stay in the collection.
            filteritems.Clear();

            // No filter items for no region or all regions
            if (region == RadioRegions.None ||
                region == RadioRegions.All)
            {
                // The file is not looked up for None or All, and the call reports success with an
                // empty list.
                return 0;
            }

            // Open Xmlfile
            String filename = Mvx.IoCProvider.Resolve<IUIEnvironment>().RadioFilterResourceFile();

            if (!FileHelper.FileExists(filename))
            {
                // A missing file gets its own error code, separate from the format error that the
                // later checks return.
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }
            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }
            // Check that it is a radio filter file
            if (xroot.Name != XmlRadioConstants.XML_RADIOFILTER_ROOT)
            {
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }

            return OpenRegionXml(xroot, filteritems, region);
        }

        /// <summary>
        /// Region elements without an ID are skipped, and the search stops at the first match. If
        /// no region matches, the call returns a format error even though the file parsed.
        /// </summary>
        static int OpenRegionXml(XElement xroot, ObservableCollection<RadioFilterItem> filteritems, RadioRegions region)
        {
            foreach (XElement x in xroot.Elements())
            {
                if (x != null)
                {
                    if (x.Name == XmlRadioConstants.XML_RADIO_REGION)
                    {
                        XAttribute? xid = XmlHelper.SelectXAttribute(x, XmlRadioConstants.XML_RADIO_ID);
                        if (xid != null)
                        {
                            // The ID text is converted to the enum and then compared with the
                            // requested region.
                            RadioRegions regionx = XmlHelper.XmlToEnum<RadioRegions>(xid.Value);
                            if (regionx.Equals(region))
                            {
                                return OpenFilterXml(x, filteritems);
                            }
                        }
                    }
                }
            }
            return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
        }

        /// <summary>
        /// A region without an Items element is a format error. An empty Items element succeeds
        /// with no entries, and children of Items with other names are ignored.
        /// </summary>
        static int OpenFilterXml(XElement xroot, ObservableCollection<RadioFilterItem> filteritems)
        {
            XElement? xitems = XmlHelper.SelectXElement(xroot, XmlRadioConstants.XML_RADIO_ITEMS);
            if (xitems != null)
            {
                foreach (XElement x in xitems.Elements())
                {
                    if (x != null)
                    {
                        if (x.Name == XmlRadioConstants.XML_RADIO_ITEM)
                        {
                            XAttribute? xMin = XmlHelper.SelectXAttribute(x, XmlRadioConstants.XML_RADIO_MIN);
                            XAttribute? xMax = XmlHelper.SelectXAttribute(x, XmlRadioConstants.XML_RADIO_MAX);
                            // Both bounds are required, so one item missing either attribute stops
                            // the load with a format error.
                            if (xMin == null || xMax == null)
                            {
                                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                            }
                            RadioFilterItem radioFilterItem = new RadioFilterItem()
                            {
                                Min = XmlHelper.XmlToFloat(xMin.Value),
                                Max = XmlHelper.XmlToFloat(xMax.Value)
                            };
                            // Type and Power are optional; when one is absent, the item keeps the
                            // value RadioFilterItem already had for Type or PowerMax.
                            XElement? xType = XmlHelper.SelectXElement(x, XmlRadioConstants.XML_RADIO_TYPE);
                            if (xType != null)
                            {
                                XAttribute? xTypeId = XmlHelper.SelectXAttribute(xType, XmlRadioConstants.XML_RADIO_ID);
                                if (xTypeId != null)
                                {
                                    radioFilterItem.Type = XmlHelper.XmlToEnum<RadioBandTypes>(xTypeId.Value);
                                }
                            }
                            // The xType variable is reused for the Power element, whose Max
                            // attribute is read as an integer into PowerMax.
                            xType = XmlHelper.SelectXElement(x, XmlRadioConstants.XML_RADIO_POWER);
                            if (xType != null)
                            {
                                XAttribute? xTypeId = XmlHelper.SelectXAttribute(xType, XmlRadioConstants.XML_RADIO_MAX);
                                if (xTypeId != null)
                                {
                                    radioFilterItem.PowerMax = XmlHelper.XmlToInt(xTypeId.Value);
                                }
                            }
                            filteritems.Add(radioFilterItem);
                        }
                    }
                }
                return 0;
            }
            return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
        }
        #endregion
    }
}
