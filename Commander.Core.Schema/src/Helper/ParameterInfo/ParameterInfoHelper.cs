/*
 * Finds the XML parameter-info file that describes a given device type and builds a
 * ParameterInfoItem for one parameter from it, in the UI language with English as the fallback.
 * DeviceFilename is called first to pick the file, and its result is then passed to ParameterInfo;
 * both read the folder given by the IoC-resolved IUIEnvironment. ParameterInfo turns the device
 * type and config id into a set of condition flags. It then fills the label, description, options
 * or range, notification and image. Every XML Item or child that carries a Cond attribute is used
 * only when its flags share a named flag with that set. The language and the %Software.Name% text
 * come from the shared ConfigObject.Instance.
 */
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System;

using MvvmCross;

using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Services;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.Device;

using Commander.Core.Schema.Helper.ParameterInfo.Constants;
using Commander.Core.Schema.Helper.ParameterInfo.Items;

namespace Commander.Core.Schema.Helper.ParameterInfo
{
    /// <summary>
    /// Holds no state of its own: every member is static, and each call opens and parses the XML
    /// files again rather than caching them.
    /// </summary>
    public class ParameterInfoHelper
    {
        #region Public Functions

        /// <summary>
        /// Makes two passes over the folder. The first pass prefers a file whose name encodes the
        /// device type and whose content also lists it. The second pass accepts any file whose
        /// content lists the device type, in the order GetFilesIn returns them.
        /// </summary>
        public static string DeviceFilename(byte devicetype)
        {
            // When the folder does not exist, the method skips both passes and returns null.
            var di = Mvx.IoCProvider.Resolve<IUIEnvironment>().ParameterInfoDirectory();
            if (FileHelper.FolderExists(di))
            {
                var files = FileHelper.GetFilesIn(di);
                foreach (var filename in files)
                {
                    var name = Path.GetFileNameWithoutExtension(filename);
                    // For example, "T1A.xml" gives the name "T1A", the substring "1A" and the byte
                    // 0x1A, so it is a candidate for device type 0x1A. Names shorter than 3
                    // characters are skipped before Substring can throw. A name whose hex part
                    // does not parse yields the fallback 0xFF, and CheckDeviceType must still
                    // confirm the file.
                    if (name.Length >= 3 && name.StartsWith("T", StringComparison.OrdinalIgnoreCase) && ValueHelper.HexStrToByte(name.Substring(1, 2), 0xFF) == devicetype && CheckDeviceType(filename, devicetype))
                    {
                        return filename;
                    }
                }
                // Files rejected in the first pass only because of their name are checked here
                // again by content alone. Files whose content failed the first time are also
                // opened and parsed a second time.
                foreach (var filename in files)
                {
                    if (CheckDeviceType(filename, devicetype))
                    {
                        return filename;
                    }
                }
            }
            // Null means either the folder is missing or no file lists the device type, and
            // ParameterInfo then returns null for that filename.
            return null;
        }

        /// <summary>
        /// Returns null when the file, the parameter or any language section is missing. Otherwise
        /// it returns an item whose concrete subclass matches the parameter's Type attribute.
        /// Sections absent from the XML leave the matching properties as the item's constructor set
        /// them.
        /// </summary>
        public static ParameterInfoItem ParameterInfo(string filename, string parameterid, byte devicetypeid, byte configid, byte overlaynumber)
        {
            // This lets callers pass the result of DeviceFilename straight in, even when no file
            // was found.
            if (string.IsNullOrEmpty(filename))
            {
                return null;
            }

            // The whole file is parsed again on every call, so looking up many parameters reads
            // the same file many times.
            var xroot = ParameterInfoElement(filename, parameterid);
            if (xroot == null)
            {
                return null;
            }

            // If the configured language is, say, "de" and the Parameter element has no Lng child
            // with ID "de", the method retries with "en". The lng passed on to the item and to the
            // image lookup is then "en", not "de".
            var lng = ConfigObject.Instance.Language;
            var xparameter = xroot.SelectDescendantsElement("Lng", "ID", lng);
            if (xparameter == null)
            {
                lng = "en";
                xparameter = xroot.SelectDescendantsElement("Lng", "ID", lng);
            }

            if (xparameter == null)
            {
                return null;
            }

            // Type is read from the Parameter element itself, not from the chosen Lng element, so
            // it is the same in every language.
            var xattribute = xroot.SelectXAttribute("Type");

            var parametertype = ParameterInfoTypes.Normal;
            if (xattribute != null)
            {
                parametertype = XmlHelper.XmlToEnum<ParameterInfoTypes>(xattribute.Value);
            }
            ParameterInfoItem parameterinfoitem;
            // Selection and Options share the options subclass, Range gets the range subclass, and
            // any other type, including the default Normal, gets the base item.
            switch (parametertype)
            {
                case ParameterInfoTypes.Selection:
                case ParameterInfoTypes.Options:
                    parameterinfoitem = new ParameterInfoItemOptions(parameterid, parametertype, lng);
                    break;
                case ParameterInfoTypes.Range:
                    parameterinfoitem = new ParameterInfoItemRange(parameterid, parametertype, lng);
                    break;
                default:
                    parameterinfoitem = new ParameterInfoItem(parameterid, parametertype, lng);
                    break;
            }

            // The product family flag is combined with the member flag for this configuration. For
            // example, a device that maps to the Sensor family and to a member flag ends up with
            // both bits set, so Items conditioned on either one match.
            var conditionproduct = ConditionProduct(devicetypeid);
            var conditionmember = ConditionMember(devicetypeid, configid);
            // A device or configuration with no member mapping keeps only its family flag. An
            // unknown device therefore ends with None, and only Items without a Cond attribute, or
            // with All, match.
            if (conditionmember != ParameterInfoConditionProduct.None)
            {
                conditionproduct = conditionproduct | conditionmember;
            }

            var xlabel = xparameter.SelectXElement("Label");
            if (xlabel != null)
            {
                ParameterLabel(xlabel, parameterinfoitem, conditionproduct, devicetypeid, configid, overlaynumber);
            }

            var xdescription = xparameter.SelectXElement("Description");
            if (xdescription != null)
            {
                ParameterDescription(xdescription, parameterinfoitem, conditionproduct, devicetypeid, configid, overlaynumber);
            }

            // The same parametertype decided the subclass above, so these as-casts cannot yield
            // null. Other types get no options or range section.
            switch (parametertype)
            {
                case ParameterInfoTypes.Selection:
                case ParameterInfoTypes.Options:
                    ParameterOptions(xparameter, parameterinfoitem as ParameterInfoItemOptions, conditionproduct, devicetypeid, configid, overlaynumber);
                    break;
                case ParameterInfoTypes.Range:
                    ParameterRange(xparameter, parameterinfoitem as ParameterInfoItemRange, conditionproduct, devicetypeid, configid, overlaynumber);
                    break;
            };

            var xnotification = xparameter.SelectXElement("Notification");
            if (xnotification != null)
            {
                ParameterNotification(xnotification, parameterinfoitem, conditionproduct, devicetypeid, configid, overlaynumber);
            }

            // The image folder uses lng after the fallback, so an English fallback also looks in
            // the English image folder.
            var ximage = xparameter.SelectXElement("Image");
            if (ximage != null)
            {
                ParameterImage(ximage, parameterinfoitem, lng);
            }

            return parameterinfoitem;
        }        

        #endregion

        #region Private Functions

        /// <summary>
        /// Returns the matching Parameter element only when the document's root has the expected
        /// name. A file that cannot be opened, or whose root has another name, gives null.
        /// </summary>
        private static XElement ParameterInfoElement(string filename, string parameterid)
        {
            var xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc != null)
            {
                var xroot = xdoc.Root;
                if (xroot != null && xroot.Name == "MelvatoParameterInfo")
                {
                    return xroot.SelectDescendantsElement("Parameter", "ID", parameterid);
                }
            }
            return null;
        }

        /// <summary>
        /// Only the first Item whose condition matches sets the label. When none matches, Label
        /// keeps its earlier value.
        /// </summary>
        private static void ParameterLabel(XElement xroot, ParameterInfoItem parameterinfo, ParameterInfoConditionProduct conditionproduct, byte devicetypeid, byte configid, byte overlaynumber)
        {
            if (xroot != null)
            {
                foreach (var xitem in xroot.Elements("Item"))
                {
                    var condition = ParameterInfoConditionProduct.All;
                    var xcondition = xitem.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                    if (xcondition != null)
                    {
                        condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                    }
                    if (CheckCondition(condition, conditionproduct))
                    {
                        parameterinfo.Label = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the label, every matching Item is appended, so the description collects all texts
        /// that apply to this device.
        /// </summary>
        private static void ParameterDescription(XElement xroot, ParameterInfoItem parameterinfo, ParameterInfoConditionProduct conditionproduct, byte devicetypeid, byte configid, byte overlaynumber)
        {
            if (xroot != null)
            {
                foreach (var xitem in xroot.Elements("Item"))
                {
                    var condition = ParameterInfoConditionProduct.All;
                    var xcondition = xitem.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                    if (xcondition != null)
                    {
                        condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                    }
                    if (CheckCondition(condition, conditionproduct))
                    {
                        // The line break goes in front of each text except the first, so two
                        // matching Items give "A" + newline + "B" with no trailing separator.
                        if (!string.IsNullOrEmpty(parameterinfo.Description))
                        {
                            parameterinfo.Description += Environment.NewLine;
                        }
                        parameterinfo.Description += ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                }
            }
        }

        /// <summary>
        /// The Header is optional and is read without any condition. The option list is then
        /// rebuilt from the Items whose conditions match, in document order.
        /// </summary>
        private static void ParameterOptions(XElement xroot, ParameterInfoItemOptions parameterinfo, ParameterInfoConditionProduct conditionproduct, byte devicetypeid, byte configid, byte overlaynumber)
        {
            var xoption = xroot.SelectXElement("Options");
            if (xoption != null)
            {
                var xheader = xoption.SelectXElement("Header");
                if (xheader != null)
                {
                    // A header object is created only when a Header element exists. Its ID, Option
                    // and Description stay unset when their child elements are missing.
                    parameterinfo.Header = new ParameterInfoItemOptionItem();

                    var xitem = xheader.SelectXElement("ID");
                    if (xitem != null)
                    {
                        parameterinfo.Header.ID = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                    xitem = xheader.SelectXElement("Option");
                    if (xitem != null)
                    {
                        parameterinfo.Header.Option = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                    xitem = xheader.SelectXElement("Description");
                    if (xitem != null)
                    {
                        parameterinfo.Header.Description = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                }


                // Clearing first means the list holds only the entries added by this call,
                // whatever the item held before.
                parameterinfo.Options.Clear();
                foreach (var xoptionitem in xoption.Elements("Item"))
                {
                    var optionitem = new ParameterInfoItemOptionItem();

                    var condition = ParameterInfoConditionProduct.All;
                    var xcondition = xoptionitem.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                    if (xcondition != null)
                    {
                        condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                    }
                    // An Item that fails its own condition is skipped whole, ID, Option and
                    // Description alike, and adds no entry.
                    if (CheckCondition(condition, conditionproduct))
                    {
                        // An Item may carry several ID children with different conditions. The
                        // first match wins, and when none matches the entry's ID is left unset.
                        foreach (var xid in xoptionitem.Elements("ID"))
                        {
                            condition = ParameterInfoConditionProduct.All;
                            xcondition = xid.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                            if (xcondition != null)
                            {
                                condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                            }
                            if (CheckCondition(condition, conditionproduct))
                            {
                                optionitem.ID = ReplaceVariables(xid.Value, devicetypeid, configid, overlaynumber);
                                break;
                            }
                        }

                        var xop = xoptionitem.SelectXElement("Option");
                        if (xop != null)
                        {
                            optionitem.Option = ReplaceVariables(xop.Value, devicetypeid, configid, overlaynumber);
                        }
                        var xde = xoptionitem.SelectXElement("Description");
                        if (xde != null)
                        {
                            optionitem.Description = ReplaceVariables(xde.Value, devicetypeid, configid, overlaynumber);
                        }
                        // The entry is added even when no ID child matched, as long as the Item's
                        // own condition matched.
                        parameterinfo.Options.Add(optionitem);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the options, the range has no list. Each field holds one value, so a later
        /// matching Item overwrites the fields set by an earlier one.
        /// </summary>
        private static void ParameterRange(XElement xroot, ParameterInfoItemRange parameterinfo, ParameterInfoConditionProduct conditionproduct, byte devicetypeid, byte configid, byte overlaynumber)
        {
            var xrange = xroot.SelectXElement("Range");
            if (xrange != null)
            {
                var xheader = xrange.SelectXElement("Header");
                if (xheader != null)
                {
                    var xitem = xheader.SelectXElement("Range");
                    if (xitem != null)
                    {
                        parameterinfo.HeaderRange = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                    xitem = xheader.SelectXElement("Default");
                    if (xitem != null)
                    {
                        parameterinfo.HeaderDefault = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                    xitem = xheader.SelectXElement("Unit");
                    if (xitem != null)
                    {
                        parameterinfo.HeaderUnit = ReplaceVariables(xitem.Value, devicetypeid, configid, overlaynumber);
                    }
                }

                // Within one Item, the first matching Range, Default and Unit children are taken.
                // Across Items, the last Item that has a matching child for a field decides that
                // field.
                foreach (var xrangeitem in xrange.Elements("Item").ToList())
                {
                    var condition = ParameterInfoConditionProduct.All;
                    var xcondition = xrangeitem.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                    if (xcondition != null)
                    {
                        condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                    }
                    if (CheckCondition(condition, conditionproduct))
                    {
                        foreach (var xvalue in xrangeitem.Elements("Range").ToList())
                        {
                            condition = ParameterInfoConditionProduct.All;
                            xcondition = xvalue.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                            if (xcondition != null)
                            {
                                condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                            }
                            if (CheckCondition(condition, conditionproduct))
                            {
                                parameterinfo.ValueRange = ReplaceVariables(xvalue.Value, devicetypeid, configid, overlaynumber);
                                break;
                            }
                        }

                        foreach (var xvalue in xrangeitem.Elements("Default").ToList())
                        {
                            condition = ParameterInfoConditionProduct.All;
                            xcondition = xvalue.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                            if (xcondition != null)
                            {
                                condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                            }
                            if (CheckCondition(condition, conditionproduct))
                            {
                                parameterinfo.ValueDefault = ReplaceVariables(xvalue.Value, devicetypeid, configid, overlaynumber);
                                break;
                            }
                        }

                        foreach (var xvalue in xrangeitem.Elements("Unit").ToList())
                        {
                            condition = ParameterInfoConditionProduct.All;
                            xcondition = xvalue.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                            if (xcondition != null)
                            {
                                condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                            }
                            if (CheckCondition(condition, conditionproduct))
                            {
                                parameterinfo.ValueUnit = ReplaceVariables(xvalue.Value, devicetypeid, configid, overlaynumber);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Notification element's own Cond attribute gates the whole section. Inside it, every
        /// matching Item is joined with line breaks, as the description is.
        /// </summary>
        private static void ParameterNotification(XElement xroot, ParameterInfoItem parameterinfo, ParameterInfoConditionProduct conditionproduct, byte devicetypeid, byte configid, byte overlaynumber)
        {
            if (xroot != null)
            {
                var condition = ParameterInfoConditionProduct.All;
                var xcondition = xroot.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                if (xcondition != null)
                {
                    condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                }
                if (CheckCondition(condition, conditionproduct))
                {
                    var xattribute = xroot.SelectXAttribute("Type");
                    // Without a Type attribute, nothing is set, so NotificationType and
                    // Notification keep the values the item was created with.
                    if (xattribute != null)
                    {
                        parameterinfo.NotificationType = XmlHelper.XmlToEnum<ParameterInfoConditionNotification>(xattribute.Value);
                        // Notification is reset before the items are appended, so only this
                        // element's texts are collected and the separator logic starts from an
                        // empty string.
                        parameterinfo.Notification = "";

                        foreach (var xnotitem in xroot.Elements("Item"))
                        {
                            condition = ParameterInfoConditionProduct.All;
                            xcondition = xnotitem.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals("Cond", StringComparison.OrdinalIgnoreCase));
                            if (xcondition != null)
                            {
                                condition = (ParameterInfoConditionProduct)XmlHelper.XmlToUInt(xcondition.Value);
                            }
                            if (CheckCondition(condition, conditionproduct))
                            {
                                if (!string.IsNullOrEmpty(parameterinfo.Notification))
                                {
                                    parameterinfo.Notification += Environment.NewLine;
                                }
                                parameterinfo.Notification += ReplaceVariables(xnotitem.Value, devicetypeid, configid, overlaynumber);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Image only when the resolved file exists. A missing file, or an empty Image
        /// element, leaves Image unchanged.
        /// </summary>
        private static void ParameterImage(XElement xroot, ParameterInfoItem parameterinfo, string lng)
        {
            if (xroot != null && !string.IsNullOrEmpty(xroot.Value))
            {
                // For lng "en" and an element value "pump.jpg", the path becomes
                // <folder>/Image_EN/pump.png. Any extension in the XML is replaced by .png, and a
                // value without one gets .png added.
                var filename = Path.Combine(Mvx.IoCProvider.Resolve<IUIEnvironment>().ParameterInfoDirectory(), $"Image_{lng.ToUpper()}");
                filename = Path.Combine(filename, xroot.Value);
                filename = Path.ChangeExtension(filename, ".png");
                if (FileHelper.FileExists(filename))
                {
                    parameterinfo.Image = filename;
                }
            }
        }

        /// <summary>
        /// Maps the device type byte to one family flag. Device types not listed here give None.
        /// </summary>
        private static ParameterInfoConditionProduct ConditionProduct(byte devicetype)
        {
            switch (devicetype)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_DUOVQ1:
                case DeviceConstants.DEV_BYTE_USH9:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    return ParameterInfoConditionProduct.Sensor;
                case DeviceConstants.DEV_BYTE_IDS10:
                case DeviceConstants.DEV_BYTE_SPA2:
                case DeviceConstants.DEV_BYTE_DUOVQ2:
                case DeviceConstants.DEV_BYTE_IDS20:
                case DeviceConstants.DEV_BYTE_SSG2:
                case DeviceConstants.DEV_BYTE_RL:
                case DeviceConstants.DEV_BYTE_RL2:
                case DeviceConstants.DEV_BYTE_SWA10:
                case DeviceConstants.DEV_BYTE_DP20:
                case DeviceConstants.DEV_BYTE_IDS30:
                case DeviceConstants.DEV_BYTE_LSH:
                    return ParameterInfoConditionProduct.SmartSensor;
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                    return ParameterInfoConditionProduct.Logger;
                default:
                    return ParameterInfoConditionProduct.None;
            }
        }

        /// <summary>
        /// Picks the member flag from the device type and, for most devices, the config id. Config
        /// ids not listed for a device end in break and fall through to None.
        /// </summary>
        private static ParameterInfoConditionProduct ConditionMember(byte devicetype, byte configid)
        {
            switch (devicetype)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    switch (configid)
                    {
                        case 1:
                            return ParameterInfoConditionProduct.RG30;
                        case 2:
                            return ParameterInfoConditionProduct.RQ30;
                        case 3:
                            return ParameterInfoConditionProduct.RQ30D;
                        case 4:
                            return ParameterInfoConditionProduct.RG30;
                        case 5:
                            return ParameterInfoConditionProduct.RQ30;
                        case 6:
                            return ParameterInfoConditionProduct.RP30;
                        case 7:
                            return ParameterInfoConditionProduct.RQ30L;
                        case 8:
                            return ParameterInfoConditionProduct.RQ30L;
                        case 9:
                            return ParameterInfoConditionProduct.SQ;
                        case 10:
                            return ParameterInfoConditionProduct.SQ;
                        case 11:
                            return ParameterInfoConditionProduct.SQ;
                        case 12:
                            return ParameterInfoConditionProduct.SV;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_RXEX:
                    switch (configid)
                    {
                        case 4:
                            return ParameterInfoConditionProduct.SV_ATEX;
                        case 9:
                            return ParameterInfoConditionProduct.SQ_ATEX;
                    }
                    break;
                // For DEV_BYTE_MRL6 and DEV_BYTE_MRL8 the result does not depend on configid.
                case DeviceConstants.DEV_BYTE_MRL6:
                    return ParameterInfoConditionProduct.RQ30;
                case DeviceConstants.DEV_BYTE_MRL7:
                    switch(configid)
                    {
                        case 1:
                            return ParameterInfoConditionProduct.RQ30D;
                        case 2:
                            return ParameterInfoConditionProduct.RQ30D;
                        case 3:
                            return ParameterInfoConditionProduct.RQ30D;
                        case 4:
                            return ParameterInfoConditionProduct.RQ30G;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MAE:
                    switch(configid)
                    {
                        case 1:
                            return ParameterInfoConditionProduct.SQ_ATEX;
                        case 2:
                            return ParameterInfoConditionProduct.MRL61;
                        case 3:
                            return ParameterInfoConditionProduct.SV_ATEX;
                        case 4:
                            return ParameterInfoConditionProduct.MRL61A;
                        case 5:
                            return ParameterInfoConditionProduct.MRL61A;
                        case 6:
                            return ParameterInfoConditionProduct.MRL61;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MRL8:
                    return ParameterInfoConditionProduct.RG30;
            }
            return ParameterInfoConditionProduct.None;
        }
        
        /// <summary>
        /// Decides whether an XML item applies to the device's flag set. An item matches when its
        /// condition is All, or when some named enum member other than zero and All is fully set in
        /// both values. For example, a device set of A|B and a Cond of B|C match through B, while a
        /// Cond of C alone does not.
        /// </summary>
        private static bool CheckCondition(ParameterInfoConditionProduct condition, ParameterInfoConditionProduct conditionproduct)
        {
            if (condition == ParameterInfoConditionProduct.All)
            {
                return true;
            }
            else
            {
                // Only named members are tested, so Cond bits with no enum member can never cause
                // a match.
                var conditions = Enum.GetValues(typeof(ParameterInfoConditionProduct)) as ParameterInfoConditionProduct[];
                foreach (var co in conditions)
                {
                    // HasFlag needs all bits of co, so a named member that combines several bits
                    // matches only when both values contain every one of them.
                    if (co != 0 && co != ParameterInfoConditionProduct.All && conditionproduct.HasFlag(co) && condition.HasFlag(co))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the %Product.Name% and %Software.Name% placeholders and returns any other text
        /// unchanged.
        /// </summary>
        private static string ReplaceVariables(string text, byte devicetypeid, byte configid, byte overlaynumber)
        {
            var text2 = text;
            // Text without any percent sign skips both searches.
            if (text2.Contains("%"))
            {
                while (text2.Contains("%Product.Name%"))
                {
                    // The product name depends on the overlay number as well as the device type
                    // and configuration, so the same XML text can read differently per overlay.
                    text2 = text2.Replace("%Product.Name%", DeviceHelper.DeviceAsTextOverlay(devicetypeid, configid, overlaynumber));
                }
                while (text2.Contains("%Software.Name%"))
                {
                    text2 = text2.Replace("%Software.Name%", ConfigObject.Instance.ProgramName);
                }
            }
            return text2;
        }

        /// <summary>
        /// A file qualifies only if its root is MelvatoParameterInfo and a Devices/Device element
        /// has a hex Type attribute equal to the device type. A file that is unreadable or has the
        /// wrong root is simply rejected.
        /// </summary>
        private static bool CheckDeviceType(string filename, byte devicetype)
        {
            var xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc != null)
            {
                var xroot = xdoc.Root;
                if (xroot != null && xroot.Name == "MelvatoParameterInfo")
                {
                    var xdevices = xroot.SelectXElement("Devices");
                    if (xdevices != null)
                    {
                        // The first Device element whose Type attribute parses to the given byte
                        // accepts the file. Device elements without a Type attribute are passed
                        // over.
                        foreach (var xdevice in xdevices.Elements("Device"))
                        {
                            var xdevicetype = xdevice.SelectXAttribute("Type");
                            if (xdevicetype != null)
                            {
                                if (ValueHelper.HexStrToByte(xdevicetype.Value) == devicetype)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
