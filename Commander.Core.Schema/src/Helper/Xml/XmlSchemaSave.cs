/*
 * Turns a SchemaObject into an XML document and, through the public file overloads, writes that
 * document to disk. The file entry creates a root element, adds an Info header and passes the root
 * to SaveSchemaXml. SaveSchemaXml writes the Device block, walks the main menu recursively and
 * appends the error list. The menu walker sends each child, by its ItemType code, to one writer
 * per item kind, and table items send their columns to the column writers in the same way. Each
 * writer gets the parent element and adds its own node, so output order follows the enumeration
 * order of the schema's collections.
 */
using System;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Services;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;

namespace Commander.Core.Schema.Helper.Xml
{
    /// <summary>
    /// Klasse XmlSchemaSave
    /// </summary>
    public class XmlSchemaSave
    {
        /// <summary>
        /// Funktion SaveSchemaXmlFile
        /// </summary>
        /// <param name="schema">SchemaObject</param>
        /// <returns>int</returns>
        public static int SaveSchemaXmlFile(SchemaObject schema)
        {
            // Gets the target path from the schema itself through
            // SchemaHelper.CreateSchemaFileName, then hands both to the two-argument overload. Its
            // return code is therefore that overload's: 0 after a successful store, or -10 when
            // storing the document throws.
            return SaveSchemaXmlFile(SchemaHelper.CreateSchemaFileName(schema), schema);
        }

        /// <summary>
        /// Funktion SaveSchemaXmlFile
        /// </summary>
        /// <param name="filename">string</param>
        /// <param name="schema">SchemaObject</param>
        /// <returns>int</returns>
        public static int SaveSchemaXmlFile(string filename, SchemaObject schema)
        {
            // Both branches of the try further down assign this variable, so a call that reaches
            // the try returns 0 or -10. Exceptions raised while the tree is being built happen
            // before the try, are not caught here and reach the caller directly.
            var TS_RESULT = 99;

            // The document and its root element; every element that the helpers below create
            // hangs, directly or indirectly, beneath this single root.
            var xdoc = new System.Xml.Linq.XDocument();
            var xroot = new System.Xml.Linq.XElement("MelvatoSchema");

            // The root is attached before any content is added, so the tree later passed to
            // StoreXmlFile has this one element at its top and all sections are reached through
            // it.
            xdoc.Add(xroot);

            // Resolved from the MvvmCross IoC container on every call, so an IUIEnvironment
            // service must be registered before a schema is saved. Only its assembly name and
            // version are used, and only for the Info header.
            var IUIEnvironment = MvvmCross.Mvx.IoCProvider.Resolve<IUIEnvironment>();

            // The Info header is added before SaveSchemaXml runs, which makes it the first child
            // of the root, ahead of Device, Menu and ErrorList.
            var xinfo = XmlHelper.AddXElement(xroot, "Info");
            // A fixed literal that is identical in every saved file, independent of the schema's
            // content; the schema's own system version goes into the System element on the next
            // line.
            XmlHelper.AddXElement(xinfo, "Version", "1.2.3");
            XmlHelper.AddXElement(xinfo, "System", schema.SystemVersion);
            // Timestamp of the save, taken from the local clock (DateTime.Now, not UTC) and
            // formatted by ValueHelper.DateTimeToISO8601.
            XmlHelper.AddXElement(xinfo, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            // Joins the assembly name and version with a single space; for example, a name "App"
            // and a version "2.0" would give the text "App 2.0".
            XmlHelper.AddXElement(xinfo, "Info", IUIEnvironment.AssemblyName() + " " + IUIEnvironment.AssemblyVersion());

            // Adds the Device, Menu and optional ErrorList sections beneath the root, after Info.
            // The return value, which is always 0, is not checked.
            SaveSchemaXml(xroot, schema);

            try
            {
                // Only the file write sits inside the try; building the tree above runs unguarded,
                // so only store failures are turned into a result code.
                XmlHelper.StoreXmlFile(xdoc, filename);
                // 0 means the tree was built and StoreXmlFile returned without throwing.
                TS_RESULT = 0;
            }
            catch
            {
                // Any exception from StoreXmlFile ends here and becomes -10. The exception itself
                // is not kept, so callers learn only that the store failed, not why.
                TS_RESULT = -10;
            }

            return TS_RESULT;
        }

        /// <summary>
        /// Funktion SaveSchemaXml
        /// </summary>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <param name="schema">SchemaObject</param>
        /// <returns>int</returns>
        public static int SaveSchemaXml(System.Xml.Linq.XElement xroot, SchemaObject schema)
        {
            // Writes the identifying header values as children of a Device element under the given
            // root. The method is public and takes the root as a parameter, so it can fill any XML
            // tree; called directly, it adds no Info header and writes no file.
            var xnode = XmlHelper.AddXElement(xroot, "Device");
            XmlHelper.AddXElement(xnode, "System", schema.SystemVersion);
            XmlHelper.AddXElement(xnode, "ID", schema.DeviceType);
            XmlHelper.AddXElement(xnode, "Setup", schema.Setup);

            // Config and Language store their count and ID as attributes rather than as child
            // text; ByteToXml formats each of the four byte values.
            var xnode1 = XmlHelper.AddXElement(xnode, "Config");
            XmlHelper.AddXAttribute(xnode1, "Number", XmlHelper.ByteToXml(schema.ConfigCount));
            XmlHelper.AddXAttribute(xnode1, "ID", XmlHelper.ByteToXml(schema.ConfigID));
            var xnode2 = XmlHelper.AddXElement(xnode, "Language");
            XmlHelper.AddXAttribute(xnode2, "Number", XmlHelper.ByteToXml(schema.LanguageCount));
            XmlHelper.AddXAttribute(xnode2, "ID", XmlHelper.ByteToXml(schema.LanguageID));

            // A second element named Device, nested inside the outer Device block, holds
            // schema.Device; it differs from the outer element only by its nesting depth.
            XmlHelper.AddXElement(xnode, "Device", schema.Device);
            // The DeviceClass value goes through EnumToXml, so how it appears in the file depends
            // on that helper's enum formatting, not on a cast done here.
            XmlHelper.AddXElement(xnode, "Class", XmlHelper.EnumToXml<DeviceClass>(schema.DeviceClass));

            // The menu tree follows the Device block under the same root. Passing the schema lets
            // the menu writer recognise the main menu and name its element Menu instead of Item.
            SaveSchemaXmlItemMenu(schema.MainMenu, xroot, schema);
            // A null ErrorList writes no element at all, whereas a non-null empty list still
            // produces an empty ErrorList element after the menu.
            if (schema.ErrorList != null)
            {
                SaveSchemaXmlErrorList(xroot, schema);
            }

            // Always 0. Any failure inside the writers shows up as an exception rather than as a
            // code, because every private writer returns true unconditionally.
            return 0;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemInteger
        /// </summary>
        /// <param name="item">SchemaItemInteger</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemInteger(SchemaItemInteger item, System.Xml.Linq.XElement xroot)
        {
            // Every writer starts with this header: an Item element with ID, Type, Attribute and
            // Address attributes. Type and Attribute are byte hex strings, Address is a word hex
            // string, and ID is passed as it is.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            // One Language element per label entry, holding only the entry's Value. The key is not
            // written, so the enumeration order of LanguageList is all that ties each text to its
            // language in the file.
            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            // Prop holds the numeric settings. Unit, Min and Max are handed to AddXElement as they
            // are, while Reference is converted to a word hex string in the same way as Address.
            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Unit", item.Unit);
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // Always true; the menu dispatcher does not look at the result.
            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemFloat
        /// </summary>
        /// <param name="item">SchemaItemFloat</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemFloat(SchemaItemFloat item, System.Xml.Linq.XElement xroot)
        {
            // Float items write the same structure as integer items: header, Label, then Prop with
            // Unit, Min, Max and Reference. In the output only the Type attribute and the values
            // tell the two kinds apart.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            // The Prop children appear in the same order and under the same names as in the
            // integer writer, so both kinds share one element layout.
            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Unit", item.Unit);
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemText
        /// </summary>
        /// <param name="item">SchemaItemText</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemText(SchemaItemText item, System.Xml.Linq.XElement xroot)
        {
            // Text items share the header and Label layout, but their Prop holds only a length
            // limit and Reference, with no Unit, Min or Max.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            // The MaxLength property is stored under the element name Length.
            XmlHelper.AddXElement(xnode3, "Length", item.MaxLength);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemCombo
        /// </summary>
        /// <param name="item">SchemaItemCombo</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemCombo(SchemaItemCombo item, System.Xml.Linq.XElement xroot)
        {
            // Combo items can add up to two sections after Prop: References, for the
            // reference-driven combo types only, and List, for the selectable entries.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // Only ID_COMBO_LANGREF and ID_COMBO_BITREF get a References section. Every other
            // combo type leaves the switch without writing one, even if ReferenceItems has
            // entries.
            switch (item.ItemType)
            {
                case SchemaItemConstants.ID_COMBO_LANGREF:
                case SchemaItemConstants.ID_COMBO_BITREF:
                    {
                        xnode3 = XmlHelper.AddXElement(xnode2, "References");

                        // Each reference item becomes an Item with Reference and BitPattern
                        // children, both formatted as word hex strings.
                        foreach (ReferenceItem refitem in item.ReferenceItems)
                        {
                            var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                            XmlHelper.AddXElement(xnode4, "Reference", ValueHelper.WordToHexStr(refitem.Reference));
                            XmlHelper.AddXElement(xnode4, "BitPattern", ValueHelper.WordToHexStr(refitem.BitPattern));
                        }
                    }

                    break;
            } //switch

            // List is written for every combo type and is an empty element when ComboItems is
            // empty. Entry IDs come from each entry's own ID property, not from its position in
            // the collection.
            var xnode4c = XmlHelper.AddXElement(xnode2, "List");
            foreach (var listitem in item.ComboItems)
            {
                var xnode5 = XmlHelper.AddXElement(xnode4c, "Item");
                XmlHelper.AddXAttribute(xnode5, "ID", XmlHelper.ByteToXml(listitem.ID));

                xnode3 = XmlHelper.AddXElement(xnode5, "Label");
                foreach (var labelitem in listitem.LanguageList)
                {
                    XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
                }

                // Mult is written only for ID_COMBO_MULT, formatted with FloatToXml; for every
                // other combo type the entries carry only ID and Label.
                if (item.ItemType == SchemaItemConstants.ID_COMBO_MULT)
                {
                    XmlHelper.AddXElement(xnode5, "Mult", XmlHelper.FloatToXml(listitem.Mult));
                }
            } //foreach combobox

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemIntegerCombo
        /// </summary>
        /// <param name="item">SchemaItemIntegerCombo</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemIntegerCombo(SchemaItemIntegerCombo item, System.Xml.Linq.XElement xroot)
        {
            // Integer combos write header, Label and Prop, then a Configurations section and a
            // List built from BaseComboItems; there is no References section and no Mult.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // Each configuration entry becomes an Item with five children: EditorMode,
            // ReferenceAssignment, Default, Start and Count. Every field is cast to int before
            // IntToXml, so all five are stored as plain integers.
            xnode3 = XmlHelper.AddXElement(xnode2, "Configurations");
            foreach (var intconfigitem in item.ConfigurationItems)
            {
                var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                XmlHelper.AddXElement(xnode4, "EditorMode", XmlHelper.IntToXml((int) intconfigitem.EditorMode));
                XmlHelper.AddXElement(xnode4, "ReferenceAssignment", XmlHelper.IntToXml((int) intconfigitem.ReferenceAssignement));
                XmlHelper.AddXElement(xnode4, "Default", XmlHelper.IntToXml((int) intconfigitem.DefaultValue));
                XmlHelper.AddXElement(xnode4, "Start", XmlHelper.IntToXml((int) intconfigitem.Start));
                XmlHelper.AddXElement(xnode4, "Count", XmlHelper.IntToXml((int) intconfigitem.Count));
            }

            // The entries come from BaseComboItems, and each gets an ID attribute from its own ID
            // plus a Label; no other per-entry data is written.
            xnode3 = XmlHelper.AddXElement(xnode2, "List");
            foreach (var listitem in item.BaseComboItems)
            {
                var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                XmlHelper.AddXAttribute(xnode4, "ID", XmlHelper.ByteToXml(listitem.ID));

                var xnode5c = XmlHelper.AddXElement(xnode4, "Label");
                foreach (var labelitem in listitem.LanguageList)
                {
                    XmlHelper.AddXElement(xnode5c, "Language", labelitem.Value);
                }
            } //foreach combobox

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemTime
        /// </summary>
        /// <param name="item">SchemaItemTime</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemTime(SchemaItemTime item, System.Xml.Linq.XElement xroot)
        {
            // Time items write header, Label and a Prop with Min, Max and Reference; there is no
            // Unit element, unlike the integer and float writers.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemDate
        /// </summary>
        /// <param name="item">SchemaItemDate</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemDate(SchemaItemDate item, System.Xml.Linq.XElement xroot)
        {
            // Date items use exactly the element structure of the time writer (Min, Max, Reference
            // in Prop), so only the Type attribute and the values differ between them.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemCheckBoxGroup
        /// </summary>
        /// <param name="item">SchemaItemCheckBoxGroup</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemCheckBoxGroup(SchemaItemCheckBoxGroup item, System.Xml.Linq.XElement xroot)
        {
            // Check-box groups write header, Label and Prop with Reference, then a List with one
            // entry per check box.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // Unlike combo entries, the check-box entries have no stored ID; they are numbered by
            // their position in CheckBoxItems.
            xnode3 = XmlHelper.AddXElement(xnode2, "List");
            // Position counter starting at 0: a group with three check boxes gets entry IDs 0, 1
            // and 2 through ByteToXml. As a byte it holds positions 0 to 255.
            byte bit = 0x00;
            foreach (var listitem in item.CheckBoxItems)
            {
                var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                XmlHelper.AddXAttribute(xnode4, "ID", XmlHelper.ByteToXml(bit));

                var xnode5 = XmlHelper.AddXElement(xnode4, "Label");
                foreach (var labelitem in listitem.LanguageList)
                {
                    XmlHelper.AddXElement(xnode5, "Language", labelitem.Value);
                }

                // Advanced after every entry, including one with an empty LanguageList, so the IDs
                // stay consecutive and match the entry order.
                bit += 0x01;
            } //foreach checkboxbox

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemInfo
        /// </summary>
        /// <param name="item">SchemaItemInfo</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemInfo(SchemaItemInfo item, System.Xml.Linq.XElement xroot)
        {
            // Used by the menu dispatcher for any item type code it does not list explicitly. It
            // writes only the header, Label and a Prop with Reference, so such items keep their
            // identity and labels but no type-specific settings.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemCommand
        /// </summary>
        /// <param name="item">SchemaItemCommand</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemCommand(SchemaItemCommand item, System.Xml.Linq.XElement xroot)
        {
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            // Command is written as a byte hex string and WaitTime as it is, followed by Reference
            // as a word hex string, all inside Prop.
            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Command", ValueHelper.ByteToHexStr(item.Command));
            XmlHelper.AddXElement(xnode3, "WaitTime", item.WaitTime);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemMenu
        /// </summary>
        /// <param name="item">SchemaItemMenu</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <param name="schema">SchemaObject</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemMenu(SchemaItemMenu item, System.Xml.Linq.XElement xroot, SchemaObject schema)
        {
            // The element name depends on the menu's level. The main menu is written as Menu and
            // every nested submenu as Item, so one writer serves the top level and all submenus.
            System.Xml.Linq.XElement xnode2 = null;
            // The passed menu is compared with schema.MainMenu; this comparison is why the schema
            // is passed down through every recursive call.
            if (item == schema.MainMenu)
            {
                xnode2 = XmlHelper.AddXElement(xroot, "Menu");
            }
            else
            {
                xnode2 = XmlHelper.AddXElement(xroot, "Item");
            }

            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // Children are written in SchemaItems order under an Items element. Submenus recurse
            // with that Items element as their parent, so the nesting depth in the XML follows the
            // depth of the menu tree.
            xnode3 = XmlHelper.AddXElement(xnode2, "Items");
            foreach (var menuitem in item.SchemaItems)
            {
                // Dispatch goes by the ItemType code, and the chosen writer receives the child
                // cast with as to the matching item class. The code and the object's runtime class
                // must therefore agree.
                switch (menuitem.ItemType)
                {
                    case SchemaItemConstants.ID_MENU:
                        SaveSchemaXmlItemMenu(menuitem as SchemaItemMenu, xnode3, schema);
                        break;

                    // The three integer variants share one writer; in the output the variant
                    // survives only through the Type attribute.
                    case SchemaItemConstants.ID_INTEGER:
                    case SchemaItemConstants.ID_INTEGER_PERCENT:
                    case SchemaItemConstants.ID_INTEGER_MULT:
                        SaveSchemaXmlItemInteger(menuitem as SchemaItemInteger, xnode3);
                        break;

                    case SchemaItemConstants.ID_FLOAT:
                    case SchemaItemConstants.ID_FLOAT_ONE:
                    case SchemaItemConstants.ID_FLOAT_MULT:
                        SaveSchemaXmlItemFloat(menuitem as SchemaItemFloat, xnode3);
                        break;

                    // All seven combo variants listed here go to the combo writer, which itself
                    // branches on LANGREF/BITREF for References and on MULT for the Mult values.
                    case SchemaItemConstants.ID_COMBO:
                    case SchemaItemConstants.ID_COMBO_STOP:
                    case SchemaItemConstants.ID_COMBO_VERT:
                    case SchemaItemConstants.ID_COMBO_MULT:
                    case SchemaItemConstants.ID_COMBO_BITMASK:
                    case SchemaItemConstants.ID_COMBO_LANGREF:
                    case SchemaItemConstants.ID_COMBO_BITREF:
                        SaveSchemaXmlItemCombo(menuitem as SchemaItemCombo, xnode3);
                        break;

                    // ID_COMBO_INTEGER has its own writer because it stores Configurations and
                    // BaseComboItems instead of reference and Mult data.
                    case SchemaItemConstants.ID_COMBO_INTEGER:
                        SaveSchemaXmlItemIntegerCombo(menuitem as SchemaItemIntegerCombo, xnode3);
                        break;

                    // All four table variants go to the table writer, which writes their columns
                    // through the separate column writers.
                    case SchemaItemConstants.ID_TABLE:
                    case SchemaItemConstants.ID_TABLE_HORIZONTAL:
                    case SchemaItemConstants.ID_TABLE_DYNAMIC:
                    case SchemaItemConstants.ID_TABLE_ACTIVE:
                        SaveSchemaXmlItemTable(menuitem as SchemaItemTable, xnode3);
                        break;

                    case SchemaItemConstants.ID_COMMAND:
                        SaveSchemaXmlItemCommand(menuitem as SchemaItemCommand, xnode3);
                        break;

                    case SchemaItemConstants.ID_TEXT:
                    case SchemaItemConstants.ID_TEXT_ASCII:
                        SaveSchemaXmlItemText(menuitem as SchemaItemText, xnode3);
                        break;

                    case SchemaItemConstants.ID_TIME:
                    case SchemaItemConstants.ID_TIME_SHORT:
                        SaveSchemaXmlItemTime(menuitem as SchemaItemTime, xnode3);
                        break;

                    case SchemaItemConstants.ID_DATE:
                        SaveSchemaXmlItemDate(menuitem as SchemaItemDate, xnode3);
                        break;

                    case SchemaItemConstants.ID_CHECKBOX:
                        SaveSchemaXmlItemCheckBoxGroup(menuitem as SchemaItemCheckBoxGroup, xnode3);
                        break;

                    // Any code not matched above is written as an info item, with only its header,
                    // Label and Reference.
                    default:
                        SaveSchemaXmlItemInfo(menuitem as SchemaItemInfo, xnode3);
                        break;
                } //switch
            } //foreach

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlItemTable
        /// </summary>
        /// <param name="item">SchemaItemTable</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlItemTable(SchemaItemTable item, System.Xml.Linq.XElement xroot)
        {
            // Tables write header and Label, then Prop, an optional DynamicRows section and
            // finally a Columns section.
            var xnode2 = XmlHelper.AddXElement(xroot, "Item");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            // Prop starts with the column and row counts as integers, followed by Reference,
            // Technics (from TechnicsRowsMax) and TechnicsReference.
            XmlHelper.AddXElement(xnode3, "Columns", XmlHelper.IntToXml(item.ColumnCount));
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.RowCount));
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            XmlHelper.AddXElement(xnode3, "Technics", XmlHelper.IntToXml(item.TechnicsRowsMax));
            XmlHelper.AddXElement(xnode3, "TechnicsReference", ValueHelper.WordToHexStr(item.TechnicsReference));
            // Only ID_TABLE_DYNAMIC tables get dynamic-row data; the other three table types write
            // none of it.
            if (item.ItemType == SchemaItemConstants.ID_TABLE_DYNAMIC)
            {
                // DynamicRowsReference goes into the element that SelectAddXElement returns for
                // the name Prop under this table's Item.
                xnode3 = XmlHelper.SelectAddXElement(xnode2, "Prop");
                XmlHelper.AddXElement(xnode3, "DynamicRowsReference", ValueHelper.WordToHexStr(item.DynamicRowsReference));

                // Each dynamic-row entry is a key/value pair: the key becomes ID through ByteToXml
                // and the value becomes Number through IntToXml. An entry with key 2 and value 5
                // yields an Item whose ID comes from 2 and whose Number comes from 5.
                xnode3 = XmlHelper.AddXElement(xnode2, "DynamicRows");
                foreach (var dynamicrowitem in item.DynamicRowsItems)
                {
                    var xnodei = XmlHelper.AddXElement(xnode3, "Item");
                    XmlHelper.AddXElement(xnodei, "ID", XmlHelper.ByteToXml(dynamicrowitem.Key));
                    XmlHelper.AddXElement(xnodei, "Number", XmlHelper.IntToXml(dynamicrowitem.Value));
                }
            }

            // Columns follow as the last section, one Column element per entry, in ColumnItems
            // order.
            xnode3 = XmlHelper.AddXElement(xnode2, "Columns");
            foreach (var columnitem in item.ColumnItems)
            {
                // This switch has no default branch. A column whose ItemType is not listed here,
                // for example a menu, table or info code, writes nothing and does not appear under
                // Columns.
                switch (columnitem.ItemType)
                {
                    case SchemaItemConstants.ID_INTEGER:
                    case SchemaItemConstants.ID_INTEGER_PERCENT:
                    case SchemaItemConstants.ID_INTEGER_MULT:
                        SaveSchemaXmlColumnItemInteger(columnitem as SchemaColumnItemInteger, xnode3);
                        break;

                    case SchemaItemConstants.ID_FLOAT:
                    case SchemaItemConstants.ID_FLOAT_ONE:
                    case SchemaItemConstants.ID_FLOAT_MULT:
                        SaveSchemaXmlColumnItemFloat(columnitem as SchemaColumnItemFloat, xnode3);
                        break;

                    case SchemaItemConstants.ID_COMBO:
                    case SchemaItemConstants.ID_COMBO_STOP:
                    case SchemaItemConstants.ID_COMBO_VERT:
                    case SchemaItemConstants.ID_COMBO_MULT:
                    case SchemaItemConstants.ID_COMBO_BITMASK:
                    case SchemaItemConstants.ID_COMBO_LANGREF:
                    case SchemaItemConstants.ID_COMBO_BITREF:
                        SaveSchemaXmlColumnItemCombo(columnitem as SchemaColumnItemCombo, xnode3);
                        break;

                    case SchemaItemConstants.ID_COMBO_INTEGER:
                        SaveSchemaXmlColumnItemIntegerCombo(columnitem as SchemaColumnItemIntegerCombo, xnode3);
                        break;

                    case SchemaItemConstants.ID_TEXT:
                    case SchemaItemConstants.ID_TEXT_ASCII:
                        SaveSchemaXmlColumnItemText(columnitem as SchemaColumnItemText, xnode3);
                        break;

                    case SchemaItemConstants.ID_COMMAND:
                        SaveSchemaXmlColumnItemCommand(columnitem as SchemaColumnItemCommand, xnode3);
                        break;

                    case SchemaItemConstants.ID_TIME:
                    case SchemaItemConstants.ID_TIME_SHORT:
                        SaveSchemaXmlColumnItemTime(columnitem as SchemaColumnItemTime, xnode3);
                        break;

                    case SchemaItemConstants.ID_DATE:
                        SaveSchemaXmlColumnItemDate(columnitem as SchemaColumnItemDate, xnode3);
                        break;

                    case SchemaItemConstants.ID_CHECKBOX:
                        SaveSchemaXmlColumnItemCheckBoxGroup(columnitem as SchemaColumnItemCheckBoxGroup, xnode3);
                        break;
                } //switch
            } //foreach

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemInteger
        /// </summary>
        /// <param name="item">SchemaColumnItemInteger</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemInteger(SchemaColumnItemInteger item, System.Xml.Linq.XElement xroot)
        {
            // Column writers follow the item writers but create a Column element and add Rows
            // (from ItemsCount) to Prop; all of them except the command column end with a Value
            // element holding Default.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            // Rows is the first Prop child in every column writer and is formatted with IntToXml.
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Unit", item.Unit);
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // Value/Default holds the column's default value, passed to AddXElement as it is.
            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemFloat
        /// </summary>
        /// <param name="item">SchemaColumnItemFloat</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemFloat(SchemaColumnItemFloat item, System.Xml.Linq.XElement xroot)
        {
            // Float columns use the integer column's layout: Rows, Unit, Min, Max and Reference in
            // Prop, then Value/Default.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Unit", item.Unit);
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemCombo
        /// </summary>
        /// <param name="item">SchemaColumnItemCombo</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemCombo(SchemaColumnItemCombo item, System.Xml.Linq.XElement xroot)
        {
            // Combo columns repeat the combo item's layout, with References for LANGREF/BITREF and
            // a List with optional Mult, between Prop and a trailing Value element.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            // The same type rule as in the combo item writer applies: References only for
            // ID_COMBO_LANGREF and ID_COMBO_BITREF.
            switch (item.ItemType)
            {
                case SchemaItemConstants.ID_COMBO_LANGREF:
                case SchemaItemConstants.ID_COMBO_BITREF:
                    {
                        xnode3 = XmlHelper.AddXElement(xnode2, "References");

                        foreach (ReferenceItem refitem in item.ReferenceItems)
                        {
                            var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                            XmlHelper.AddXElement(xnode4, "Reference", ValueHelper.WordToHexStr(refitem.Reference));
                            XmlHelper.AddXElement(xnode4, "BitPattern", ValueHelper.WordToHexStr(refitem.BitPattern));
                        }
                    }

                    break;
            } //switch

            var xnode4c = XmlHelper.AddXElement(xnode2, "List");
            foreach (var listitem in item.ComboItems)
            {
                var xnode5 = XmlHelper.AddXElement(xnode4c, "Item");
                XmlHelper.AddXAttribute(xnode5, "ID", XmlHelper.ByteToXml(listitem.ID));

                xnode3 = XmlHelper.AddXElement(xnode5, "Label");
                foreach (var labelitem in listitem.LanguageList)
                {
                    XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
                }

                // As with combo items, Mult is written only for ID_COMBO_MULT, via FloatToXml.
                if (item.ItemType == SchemaItemConstants.ID_COMBO_MULT)
                {
                    XmlHelper.AddXElement(xnode5, "Mult", XmlHelper.FloatToXml(listitem.Mult));
                }
            } //foreach combobox

            // Value is appended last, after List, so its Default comes after every entry element.
            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemIntegerCombo
        /// </summary>
        /// <param name="item">SchemaColumnItemIntegerCombo</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemIntegerCombo(SchemaColumnItemIntegerCombo item, System.Xml.Linq.XElement xroot)
        {
            // Integer-combo columns follow the item version, but their List is built from
            // ComboItems instead of BaseComboItems, and they end with Value/Default.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            xnode3 = XmlHelper.AddXElement(xnode2, "Configurations");
            foreach (var intconfigitem in item.ConfigurationItems)
            {
                var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                // Each configuration field is cast to int before IntToXml, exactly as in the
                // integer-combo item writer.
                XmlHelper.AddXElement(xnode4, "EditorMode", XmlHelper.IntToXml((int) intconfigitem.EditorMode));
                XmlHelper.AddXElement(xnode4, "ReferenceAssignment", XmlHelper.IntToXml((int) intconfigitem.ReferenceAssignement));
                XmlHelper.AddXElement(xnode4, "Default", XmlHelper.IntToXml((int) intconfigitem.DefaultValue));
                XmlHelper.AddXElement(xnode4, "Start", XmlHelper.IntToXml((int) intconfigitem.Start));
                XmlHelper.AddXElement(xnode4, "Count", XmlHelper.IntToXml((int) intconfigitem.Count));
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "List");
            foreach (var listitem in item.ComboItems)
            {
                var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                XmlHelper.AddXAttribute(xnode4, "ID", XmlHelper.ByteToXml(listitem.ID));

                var xnode5c = XmlHelper.AddXElement(xnode4, "Label");
                foreach (var labelitem in listitem.LanguageList)
                {
                    XmlHelper.AddXElement(xnode5c, "Language", labelitem.Value);
                }
            } //foreach combobox

            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemText
        /// </summary>
        /// <param name="item">SchemaColumnItemText</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemText(SchemaColumnItemText item, System.Xml.Linq.XElement xroot)
        {
            // Text columns put Rows, Length (from MaxLength) and Reference in Prop, then
            // Value/Default.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Length", item.MaxLength);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemCommand
        /// </summary>
        /// <param name="item">SchemaColumnItemCommand</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemCommand(SchemaColumnItemCommand item, System.Xml.Linq.XElement xroot)
        {
            // Command columns write no Value element; their Prop holds Rows, Command as a byte hex
            // string, WaitTime and Reference.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Command", ValueHelper.ByteToHexStr(item.Command));
            XmlHelper.AddXElement(xnode3, "WaitTime", item.WaitTime);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemTime
        /// </summary>
        /// <param name="item">SchemaColumnItemTime</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemTime(SchemaColumnItemTime item, System.Xml.Linq.XElement xroot)
        {
            // Time columns put Rows, Min, Max and Reference in Prop, then Value/Default.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemDate
        /// </summary>
        /// <param name="item">SchemaColumnItemDate</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemDate(SchemaColumnItemDate item, System.Xml.Linq.XElement xroot)
        {
            // Date columns match the time column layout exactly; only the Type attribute and the
            // values differ.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Min", item.Minimum);
            XmlHelper.AddXElement(xnode3, "Max", item.Maximum);
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlColumnItemCheckBoxGroup
        /// </summary>
        /// <param name="item">SchemaColumnItemCheckBoxGroup</param>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlColumnItemCheckBoxGroup(SchemaColumnItemCheckBoxGroup item, System.Xml.Linq.XElement xroot)
        {
            // Check-box columns write Prop with Rows and Reference, then a position-numbered List,
            // then Value/Default.
            var xnode2 = XmlHelper.AddXElement(xroot, "Column");
            XmlHelper.AddXAttribute(xnode2, "ID", item.ID);
            XmlHelper.AddXAttribute(xnode2, "Type", ValueHelper.ByteToHexStr(item.ItemType));
            XmlHelper.AddXAttribute(xnode2, "Attribute", ValueHelper.ByteToHexStr(item.Attribute));
            XmlHelper.AddXAttribute(xnode2, "Address", ValueHelper.WordToHexStr(item.Address));

            var xnode3 = XmlHelper.AddXElement(xnode2, "Label");
            foreach (var labelitem in item.LanguageList)
            {
                XmlHelper.AddXElement(xnode3, "Language", labelitem.Value);
            }

            xnode3 = XmlHelper.AddXElement(xnode2, "Prop");
            XmlHelper.AddXElement(xnode3, "Rows", XmlHelper.IntToXml(item.ItemsCount));
            XmlHelper.AddXElement(xnode3, "Reference", ValueHelper.WordToHexStr(item.Reference));

            xnode3 = XmlHelper.AddXElement(xnode2, "List");
            // Same position counter as in the check-box item writer: entries get IDs 0, 1, 2 and
            // so on in CheckBoxItems order.
            byte bit = 0x00;
            foreach (var listitem in item.CheckBoxItems)
            {
                var xnode4 = XmlHelper.AddXElement(xnode3, "Item");
                XmlHelper.AddXAttribute(xnode4, "ID", XmlHelper.ByteToXml(bit));

                var xnode5 = XmlHelper.AddXElement(xnode4, "Label");
                foreach (var labelitem in listitem.LanguageList)
                {
                    XmlHelper.AddXElement(xnode5, "Language", labelitem.Value);
                }

                bit += 0x01;
            } //foreach checkboxbox

            // Value/Default follows the List as the last child of the Column.
            xnode3 = XmlHelper.AddXElement(xnode2, "Value");
            XmlHelper.AddXElement(xnode3, "Default", item.ValueDefault);

            return true;
        }

        /// <summary>
        /// Funktion SaveSchemaXmlErrorList
        /// </summary>
        /// <param name="xroot">System.xml.Linq.XElement</param>
        /// <param name="schema">SchemaObject</param>
        /// <returns>bool</returns>
        private static bool SaveSchemaXmlErrorList(System.Xml.Linq.XElement xroot, SchemaObject schema)
        {
            // A single ErrorList element under the root, added after Menu. It is written only when
            // schema.ErrorList is not null.
            var xnode2 = XmlHelper.AddXElement(xroot, "ErrorList");

            foreach (var error in schema.ErrorList)
            {
                var xnode4 = XmlHelper.AddXElement(xnode2, "Item");
                // The entry's key is written as a word hex string in the ID attribute, and entries
                // appear in the collection's enumeration order.
                XmlHelper.AddXAttribute(xnode4, "ID", ValueHelper.WordToHexStr(error.Key));

                var xnode5 = XmlHelper.AddXElement(xnode4, "Label");
                // Each error text becomes a Language element holding only its Value; as with item
                // labels, the language keys are not written.
                foreach (var errlang in error.Value)
                {
                    XmlHelper.AddXElement(xnode5, "Language", errlang.Value);
                }
            } //foreach error

            // Always true; SaveSchemaXml does not use the result.
            return true;
        }
    } // class
}
