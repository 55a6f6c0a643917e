/*
 * Loads the APN list from the resource file named by the UI environment service, keeping only
 * usable entries and attaching a country to each. OpenFile parses each "apn" element's attributes
 * into an APNItem and filters it. It then looks up countries for the kept items and appends one
 * hand-built entry through ManualItems. A file that is missing, cannot be opened or has no root
 * gives an empty list.
 */
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;

using System.Xml.Linq;
using Commander.Core.Base.Services;
using Commander.Core.Base.Helpers.Country;
using System.Collections.ObjectModel;

using MvvmCross;

namespace Commander.Core.Schema.Helper.APN
{
    public class APNXml
    {
        public static ObservableCollection<APNItem> OpenFile()
        {
            ObservableCollection<APNItem> list = new ObservableCollection<APNItem>();

            string file = Mvx.IoCProvider.Resolve<IUIEnvironment>().APNResourceFile();
            // These early returns skip ManualItems too, so a missing or unreadable file yields an
            // empty list rather than one holding the hand-built entry.
            if (!FileHelper.FileExists(file))
            {
                return list;
            }

            XDocument doc = XmlHelper.OpenXmlFile(file);
            if (doc == null)
            {
                return list;
            }

            XElement root = doc.Root;
            if(root == null)
            {
                return list;
            }

            foreach (XElement xe in root.Elements(APNConstants.ITEM))
            {
                // Found starts true and any failed check clears it, but every attribute is still
                // read; the item is added only if no check failed. Carrier, mcc, mnc and apn must
                // exist, apn must not be empty and mcc must not equal MCC_TEST, while user,
                // password and type are optional.
                bool Found = true;

                APNItem item = new APNItem();

                // Carrier
                XAttribute attr = XmlHelper.SelectXAttribute(xe, APNConstants.CARRIER);
                if (attr == null)
                {
                    Found = false;
                }
                else
                {
                    item.Carrier = attr.Value;
                }

                // MCC
                attr = XmlHelper.SelectXAttribute(xe, APNConstants.MCC);
                if (attr == null)
                {
                    Found = false;
                }
                else
                {
                    item.MCC = attr.Value;
                    // Check Test MCC
                    if(item.MCC == APNConstants.MCC_TEST)
                    {
                        Found = false;
                    }
                }

                // MNC
                attr = XmlHelper.SelectXAttribute(xe, APNConstants.MNC);
                if (attr == null)
                {
                    Found = false;
                }
                else
                {
                    item.MNC = attr.Value;
                }

                // APN
                attr = XmlHelper.SelectXAttribute(xe, APNConstants.APN);
                if (attr == null)
                {
                    Found = false;
                }
                else
                {
                    item.APN = attr.Value;
                    // Needed
                    if (string.IsNullOrEmpty(item.APN))
                    {
                        Found = false;
                    }
                }

                // User
                attr = XmlHelper.SelectXAttribute(xe, APNConstants.USER);
                if (attr != null)
                {
                    item.User = attr.Value;
                }

                // Password
                attr = XmlHelper.SelectXAttribute(xe, APNConstants.PASSWORD);
                if (attr != null)
                {
                    item.Password = attr.Value;
                }

                // Type
                attr = XmlHelper.SelectXAttribute(xe, APNConstants.TYPE);
                if (attr != null)
                {
                    // Type is compared exactly, so only a type of exactly "mms" drops the entry;
                    // "MMS" or "default,mms" are kept.
                    item.Type = attr.Value;
                    // Check Type
                    if(item.Type == APNConstants.TYPE_MMS)
                    {
                        Found = false;
                    }
                }

                // If found
                if (Found)
                {
                    list.Add(item);
                }
            }

            // Countries are assigned only after filtering, with one CountryObject reused for every
            // kept item.
            CountryObject country = new CountryObject();
            foreach (APNItem item1 in list)
            {
                item1.Country = country.CountryOfMcc(item1.MCC);
            }

            // For now
            ManualItems(list);

            return list;
        }

        /// <summary>
        /// Appends one fixed entry with carrier, APN and MCC set and its country looked up the same
        /// way; its user, password, type and MNC stay empty. It skips the filters OpenFile applies.
        /// </summary>
        private static void ManualItems(ObservableCollection<APNItem> list)
        {
            CountryObject country = new CountryObject();
            // 1Nce iot.1nce.net 901
            APNItem item = new APNItem();
            item.Carrier = "1nce";
            item.APN = "iot.1nce.net";
            item.MCC = "901";
            item.Country = country.CountryOfMcc(item.MCC);

            list.Add(item);
        }
    }
}
