/*
 * Builds a lookup of time zones from an XML resource file whose path comes from the IUIEnvironment
 * service, resolved through MvvmCross. OpenFile checks the file, the parsed document and the root
 * name, then walks the Item elements under Items. Each entry is keyed by its Seconds attribute and
 * formatted as its ID plus a label in the configured language, falling back to the default
 * language. A missing file, a null document or a wrong root returns an empty dictionary.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Models;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Commander.Core.Base.Helpers.TimeZones
{
    public class TimeZonesXml
    {
        /// <summary>
        /// The method returns the same dictionary instance on every path, so the result is never
        /// null, only possibly empty.
        /// </summary>
        public static Dictionary<int, string> OpenFile()
        {
            Dictionary<int, string> _timezones = new Dictionary<int, string>();

            string xmlPath = Mvx.IoCProvider.Resolve<IUIEnvironment>().TimeZonesResourceFile();

            if (!FileHelper.FileExists(xmlPath))
            {
                return _timezones;
            }

            XDocument xmlDocument = XmlHelper.OpenXmlFile(xmlPath);
            if (xmlDocument == null)
            {
                return _timezones;
            }

            XElement xmlRoot = xmlDocument.Root;
            if (xmlRoot == null || xmlRoot.Name != TimeZonesXmlConstants.ROOT)
            {
                return _timezones;
            }
            var xmlItems = XmlHelper.SelectXElement(xmlRoot, TimeZonesXmlConstants.ITEMS).Elements(TimeZonesXmlConstants.ITEM);

            // Label child elements are looked up by this upper-cased name; for example, a language
            // of "en" matches an element named EN.
            string selectedlanguage = ConfigObject.Instance.Language.ToUpper();

            foreach (var item in xmlItems)
            {
                if (item.Name == TimeZonesXmlConstants.ITEM)
                {
                    var id = XmlHelper.SelectXAttribute(item, TimeZonesXmlConstants.ID);
                    // An item missing its ID, its Seconds attribute or its Label element is
                    // skipped without any message.
                    if (id != null)
                    {
                        string zoneid = id.Value;

                        var seconds = XmlHelper.SelectXAttribute(item, TimeZonesXmlConstants.SECONDS);
                        if (seconds != null)
                        {
                            int zoneseconds = XmlHelper.XmlToInt(seconds.Value);

                            var label = XmlHelper.SelectXElement(item, TimeZonesXmlConstants.LABEL);
                            if (label != null)
                            {
                                // If neither the configured nor the default language has a label,
                                // this stays empty and the item is skipped below.
                                string zonedescr = "";
                                var labelnode = XmlHelper.SelectXElement(label, selectedlanguage);
                                if (labelnode != null)
                                {
                                    zonedescr = labelnode.Value;
                                }
                                else
                                {
                                    // This fallback runs only when the configured language has no
                                    // label element at all.
                                    labelnode = XmlHelper.SelectXElement(label, CommonConstants.COMMON_DEF_LANGUAGE.ToUpper());
                                    if (labelnode != null)
                                    {
                                        zonedescr = labelnode.Value;
                                    }
                                }

                                if (!string.IsNullOrEmpty(zonedescr))
                                {
                                    // The first item wins for a given Seconds value. For example,
                                    // if two items both have Seconds 3600, only the earlier one is
                                    // kept, because dictionary keys must be unique.
                                    if (!_timezones.ContainsKey(zoneseconds))
                                    {
                                        // For example, an ID of "CET" with a label of "Central"
                                        // produces "CET (Central)".
                                        _timezones.Add(zoneseconds, string.Format("{0} ({1})", zoneid, zonedescr));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return _timezones;
        }

    }
}
