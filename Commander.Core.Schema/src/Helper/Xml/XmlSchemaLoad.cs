/*
 * Builds a device's schema tree from an XML file. It finds the file, checks the root element, then
 * reads the Device, Info, Menu and ErrorList sections into a SchemaObject. The public entry points
 * resolve a filename, open the document and pass its root to LoadSchemaXml or LoadErrorListXml.
 * LoadSchemaXml calls LoadSchemaXmlItemMenu, which recurses through nested Items and sends each
 * child, by its Type attribute, to a per-type loader; tables send their Columns to column loaders
 * the same way. Each loader fills an object created with the shared schema and appends its ID to a
 * Path preset from the parent. Results are 0 for success, -30 when no file exists, -31 for an
 * unreadable document or wrong root, and -35 when the maintenance attribute check skipped items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Commander.Core.Base.Helpers.DeviceClass;

using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Indexing;
using Commander.Core.Schema.Helper.Schema.Events;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Xml
{
    /// <summary>
    /// Has only static methods and no fields, so all state lives in the SchemaObject and the XML
    /// elements passed in. Callers use the loaders without creating an instance.
    /// </summary>
    public class XmlSchemaLoad
    {

        #region "Load-Functions"

        /// <summary>
        /// Tries up to three candidate names built from the schema's current identity and loads the
        /// first file that exists. The search stops at the first hit. A later candidate is never
        /// tried when an earlier file exists, even if that file then fails to parse and gives -31.
        /// Returns -30 when none of the three exists.
        /// </summary>
        public static int LoadSchemaXmlFile(SchemaObject schema)
        {
            
            // Bereich: SNf<Ser-Nummer>-HwV<Hardware-Version>-FwV<Firmware-Version>.uif bzw .xmlc

            string filename = SchemaHelper.CreateSchemaFileName(schema, true);
            // First candidate is CreateSchemaFileName with true. The boolean argument is the only
            // thing that differs between the first two steps.
            if (FileHelper.FileExists(filename))
            {
                // The filename overload does the root check, clearing and filling, so its code is
                // returned unchanged.
                return LoadSchemaXmlFile(filename, schema);
            }

            // Second candidate, reached only when the first file is absent.
            filename = SchemaHelper.CreateSchemaFileName(schema, false);
            if (FileHelper.FileExists(filename))
            {
                return LoadSchemaXmlFile(filename, schema);
            }         

            // alternative:
            filename = SchemaHelper.CreateSchemaFileName(schema, true);
            // Third candidate reuses the first name with every ".xmlc" replaced by ".xml". If the
            // generated name holds no ".xmlc", the string stays the same and this step tests the
            // first candidate again, which was just found absent.
            filename = filename.Replace(".xmlc", ".xml");

            if (FileHelper.FileExists(filename))
            {
                return LoadSchemaXmlFile(filename, schema);
            }
            // -30 is the same code the filename overload returns for a missing file, so a caller
            // sees one code for "nothing found" from either overload.
            return -30;
        }

        /// <summary>
        /// Loads a full schema from an explicit path. All checks come before any state changes: a
        /// missing file, a null document or root, or a root that has neither accepted name returns
        /// early and leaves the schema as it was. The schema is cleared and filled only after the
        /// root passes.
        /// </summary>
        public static int LoadSchemaXmlFile(string filename, SchemaObject schema)
        {
            if (!FileHelper.FileExists(filename))
            {
                // The existence check is repeated here because callers can also reach this
                // overload directly with their own path.
                return -30;
            }

            // Any exception from opening, checking or filling becomes -31. An exception thrown
            // after Clear leaves the schema partly filled.
            try
            {
                // A document that XmlHelper.OpenXmlFile cannot open comes back as null here and is
                // reported as -31, the same code as a wrong root.
                XDocument xdoc = XmlHelper.OpenXmlFile(filename);
                if (xdoc == null)
                {
                    return -31;
                }
                XElement xroot = xdoc.Root;
                if (xroot == null)
                {
                    return -31;
                }
                // XName compares with a string through its implicit conversion, which gives a name
                // with no namespace. A root element in a namespace therefore matches neither
                // accepted name and is rejected.
                if ((xroot.Name != "MelvatoSchema") && (xroot.Name != "LANLEDORSchema"))
                {
                    return -31;
                }
                // Clearing at this point means a failure further on cannot leave the old schema
                // contents in place.
                schema.Clear();

                // versioncheck is false, so the identity comparison in LoadSchemaXml is skipped
                // and the file is always applied.
                int returnvalue = LoadSchemaXml(xroot, schema, false);
                // -35 only says that some menu items were dropped by the maintenance attribute
                // check; the file itself loaded, so this entry point reports success.
                // LoadSchemaXml gives -31 only for a null root, which the checks above already
                // exclude. The result is therefore 0 here unless an exception occurs.
                if (returnvalue == -35)
                {
                    returnvalue = 0;
                }
                return returnvalue;
            }
            catch
            {
            }
            // Reached only through the empty catch block above.
            return -31;
        }


        /// <summary>
        /// This uses the same three-step file search as LoadSchemaXmlFile. In every step the
        /// error-list loader is called.
        /// </summary>
        public static int LoadErrorListXmlFile(SchemaObject schema)
        {

            // Bereich: SNf<Ser-Nummer>-HwV<Hardware-Version>-FwV<Firmware-Version>.uif bzw .xmlc

            string filename = SchemaHelper.CreateSchemaFileName(schema, true);
            // As in the schema loader, the only test is whether the file exists. A file that
            // exists but is not a valid schema document still ends the search here, with the
            // filename overload's result.
            if (FileHelper.FileExists(filename))
            {
                return LoadErrorListXmlFile(filename, schema);
            }

            // Second name from CreateSchemaFileName with false, tried only when the first file is
            // absent.
            filename = SchemaHelper.CreateSchemaFileName(schema, false);
            if (FileHelper.FileExists(filename))
            {
                // Only the error list is replaced on this path.
                return LoadErrorListXmlFile(filename, schema);
            }

            // alternative:
            filename = SchemaHelper.CreateSchemaFileName(schema, true);
            // Built the same way as the .xml fallback in LoadSchemaXmlFile. When the name has no
            // ".xmlc", this step tests the first name again.
            filename = filename.Replace(".xmlc", ".xml");

            if (FileHelper.FileExists(filename))
            {
                return LoadErrorListXmlFile(filename, schema);
            }
            // None of these steps calls schema.Clear, so the rest of the schema keeps whatever it
            // held before the call.
            return -30;
        }

        /// <summary>
        /// Replaces only the schema's error list from an explicit file, after the same existence
        /// and root-name checks as the schema loader. There is no try/catch here, so any exception
        /// that escapes XmlHelper.OpenXmlFile or the later calls reaches the caller instead of
        /// becoming -31.
        /// </summary>
        public static int LoadErrorListXmlFile(string filename, SchemaObject schema)
        {
            if (!FileHelper.FileExists(filename))
            {
                return -30;
            }

            // A null document means the file could not be opened as XML; that is reported as -31,
            // with nothing changed.
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return -31;
            }
            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return -31;
            }
            // The same two root names are accepted as for a full schema load, so one file can
            // provide both the schema and its error list.
            if ((xroot.Name != "MelvatoSchema") && (xroot.Name != "LANLEDORSchema"))
            {
                return -31;
            }
            // Clearing before the load means a document with no ErrorList section leaves the list
            // empty instead of keeping the old entries. LoadErrorListXml clears it once more
            // before filling.
            schema.ErrorList.Clear();

            // The root was already checked for null, so LoadErrorListXml returns 0 here.
            return LoadErrorListXml(xroot, schema);             
        }
        #endregion

        #region "Load-XML-Data"

        /// <summary>
        /// Fills the schema from an already opened root element. Returns 0, the menu walk's -35, or
        /// -31 for a null root. With versioncheck true it first compares the document's device
        /// type, setup and config ids with the schema's. On a match it returns 0 without changes,
        /// so repeated calls reload only when the identity differs. After Clear the steps run in a
        /// fixed order: header fields, menu tree, tab and event setup, measurement table reset,
        /// error list, then the indices and flags that read the finished tree.
        /// </summary>
        public static int LoadSchemaXml(XElement xroot, SchemaObject schema, bool versioncheck)
        {
            int returnvalue = 0;
            if (xroot != null)
            {
                // Überprüfen, ob Version der Schema bereits geladen ist
                if (versioncheck)
                {
                    // The three values start from the schema's current ids, so any field missing
                    // from the document counts as a match. For example, a Device element with only
                    // an ID still matches when that ID converts to the current DeviceTypeID,
                    // because setup and config keep the schema's own values.
                    byte devicetypeid = schema.DeviceTypeID;
                    ushort setupid = schema.SetupID;
                    byte configid = schema.ConfigID;

                    XElement xinfo = XmlHelper.SelectXElement(xroot, "Device");
                    // With no Device element at all, the three locals keep the schema's values and
                    // the comparison below returns 0. Such a document is treated as already
                    // loaded.
                    if ((xinfo != null))
                    {                      
                        XElement xitem = XmlHelper.SelectXElement(xinfo, "ID");
                        if (xitem != null)
                        {
                            // Device/ID goes through HexStrToByte with 255 as its second argument.
                            // The header pass below stores the same element's text unconverted in
                            // DeviceType.
                            devicetypeid = ValueHelper.HexStrToByte(xitem.Value, 255);
                        }
                        xitem = XmlHelper.SelectXElement(xinfo, "Setup");
                        if (xitem != null)
                        {
                            // VersionStringToWord turns the Setup text into a 16-bit value so it
                            // can be compared with the ushort SetupID.
                            setupid = ValueHelper.VersionStringToWord(xitem.Value);
                        }
                        xitem = XmlHelper.SelectXElement(xinfo, "Config");
                        if (xitem != null)
                        {
                            // The config id comes from the ID attribute of Config, not from its
                            // text. The header pass below reads the same attribute into ConfigID.
                            XAttribute xattribut = XmlHelper.SelectXAttribute(xitem, "ID");
                            if (xattribut != null)
                            {
                                configid = XmlHelper.XmlToByte(xattribut.Value);
                            }
                        }
                    }
                    // All three values must match. A single difference falls through to a full
                    // reload.
                    if ((devicetypeid == schema.DeviceTypeID) &&
                        (setupid == schema.SetupID) &&
                        (configid == schema.ConfigID))
                    {
                        // Early return: the schema, its menu tree and its error list stay exactly
                        // as they were.
                        return 0;
                    }
                }

                // From here on the load replaces the schema's contents, including when
                // versioncheck was requested and did not match.
                schema.Clear();

                // Info/System is read first and Device/System second, so when both exist the
                // Device value wins. For example, Info/System "A" and Device/System "B" leave
                // SystemVersion "B"; with only Info/System present it stays "A".
                XElement xinfo2 = XmlHelper.SelectXElement(xroot, "Info");
                if (xinfo2 != null)
                {
                    XElement xelem = XmlHelper.SelectXElement(xinfo2, "System");
                    if (xelem != null)
                    {
                        schema.SystemVersion = xelem.Value;
                    }
                }
                
                // The Device element is looked up again here; the version check above used its own
                // lookup and changed no schema fields.
                xinfo2 = XmlHelper.SelectXElement(xroot, "Device");
                if (xinfo2 != null)
                {
                    XElement xelement = XmlHelper.SelectXElement(xinfo2, "System");
                    if (xelement != null)
                    {
                        schema.SystemVersion = xelement.Value;
                    }
                    xelement = XmlHelper.SelectXElement(xinfo2, "ID");
                    if (xelement != null)
                    {
                        // DeviceType and Setup keep the raw element text. The version check above
                        // converted the same elements only for comparing.
                        schema.DeviceType = xelement.Value;
                    }
                    xelement = XmlHelper.SelectXElement(xinfo2, "Setup");
                    if (xelement != null)
                    {
                        schema.Setup = xelement.Value;
                    }
                    xelement = XmlHelper.SelectXElement(xinfo2, "Config");
                    if (xelement != null)
                    {
                        // Config has two attributes: Number goes to ConfigCount and ID to
                        // ConfigID, each converted by XmlToByte. A missing attribute leaves that
                        // property as Clear left it.
                        XAttribute xattribut = XmlHelper.SelectXAttribute(xelement, "Number");
                        if (xattribut != null)
                        {
                            schema.ConfigCount = XmlHelper.XmlToByte(xattribut.Value);
                        }
                        xattribut = XmlHelper.SelectXAttribute(xelement, "ID");
                        if (xattribut != null)
                        {
                            // ConfigID is set from the document here. It is one of the three ids a
                            // later call with versioncheck compares against.
                            schema.ConfigID = XmlHelper.XmlToByte(xattribut.Value); ;
                        }
                    }
                    xelement = XmlHelper.SelectXElement(xinfo2, "Language");
                    if (xelement != null)
                    {
                        // Language is read like Config: Number into LanguageCount and ID into
                        // LanguageID.
                        XAttribute xattribut = XmlHelper.SelectXAttribute(xelement, "Number");
                        if (xattribut != null)
                        {
                            schema.LanguageCount = XmlHelper.XmlToByte(xattribut.Value);
                        }
                        xattribut = XmlHelper.SelectXAttribute(xelement, "ID");
                        if (xattribut != null)
                        {
                            schema.LanguageID = XmlHelper.XmlToByte(xattribut.Value);
                        }
                    }
                    // A Device element nested inside Device gives the device name text, separate
                    // from the ID element read above.
                    xelement = XmlHelper.SelectXElement(xinfo2, "Device");
                    if (xelement != null)
                    {
                        schema.Device = xelement.Value;
                    }
                    xelement = XmlHelper.SelectXElement(xinfo2, "Class");
                    if (xelement != null)
                    {
                        // XmlToEnum maps the Class text to the DeviceClass enum.
                        schema.DeviceClass = XmlHelper.XmlToEnum<DeviceClass>(xelement.Value);                        
                    }
                }
                // An existing root menu is reused and only emptied; otherwise a new main item is
                // added to SchemaItems. The following lines read schema.MainMenu as the menu to
                // fill, so they rely on the added item being what MainMenu returns.
                if (schema.MainMenu == null)
                {
                    SchemaItemMain mainmenu = new SchemaItemMain(schema);
                    schema.SchemaItems.Add(mainmenu);
                }
                else
                {
                    schema.MainMenu.Clear();
                }
                // SelectedMenu points at the root before any child exists, so it is set even when
                // the Menu section is missing.
                schema.SelectedMenu = schema.MainMenu;
                
                // Without a Menu element the tree stays empty and returnvalue stays 0.
                XElement xmenu = XmlHelper.SelectXElement(xroot, "Menu");
                if (xmenu != null)
                {
                    // -35 comes back if any item anywhere in the tree failed the maintenance
                    // attribute check. That code becomes this method's result.
                    returnvalue = LoadSchemaXmlItemMenu(schema.MainMenu, xmenu, schema);                    
                }
                // Tab order and event registration run only after the whole tree exists, so they
                // see every item, including those in nested menus.
                SchemaHelper.UpdateTabIndex(schema);

                // Events are registered before the measurement table reset below, so the value
                // writes in that loop happen with events already in place and with Loading set to
                // true.
                EventHelper.RegisterEventsSchema(schema);

                // Rücklesewerte an Parameter angleichen                
                SchemaItem item = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.MEASUREMENT_TABLE);
                // When an item with the measurement table attribute exists, its column cells are
                // set back to each column's ValueDefault. The column loaders read that default
                // from Value/Default.
                if (item != null)
                {
                    // Loading and Modified are saved and Loading is set to true so the writes
                    // below run as part of loading. The finally block restores both even if a
                    // write throws, so the schema's modified state ends as it started.
                    bool loading = schema.Loading;
                    bool modified = schema.Modified;
                    schema.Loading = true;
                    try
                    {
                        // Each column is handled separately; a column with no entries in
                        // SchemaItems is skipped.
                        foreach (SchemaColumnItem columnitem in ((SchemaItemTable)item).ColumnItems)                        
                        {
                            if (columnitem.SchemaItems.Count > 0)
                            {
                                // Only the first cell is compared with the default. If it already
                                // matches, the column is left alone even when later cells differ.
                                // For example, with default "0" and cells "0","5" nothing changes;
                                // with cells "5","0" both become "0" and are marked unmodified.
                                if (columnitem.SchemaItems[0].Value != columnitem.ValueDefault)
                                {
                                    foreach (SchemaItem elem in columnitem.SchemaItems)
                                    {
                                        elem.Value = columnitem.ValueDefault;
                                        // Modified is cleared per cell after the write, so the
                                        // reset counts as loaded data and not as a user edit.
                                        elem.Modified = false;
                                    }
                                }                                
                            }                            
                        }
                    }
                    finally
                    {
                        // Restored in reverse of the save above, even when a write in the loop
                        // threw.
                        schema.Loading = loading;
                        schema.Modified = modified;
                    }                    
                }

                // The error list is rebuilt on every full load. A document without ErrorList
                // leaves it empty.
                schema.ErrorList.Clear();
                XElement xerrorlist = XmlHelper.SelectXElement(xroot, "ErrorList");
                if (xerrorlist != null)
                {
                    // LoadSchemaXmlErrorList only adds entries, so the Clear just before it is
                    // what keeps old error texts from mixing with new ones.
                    LoadSchemaXmlErrorList(xerrorlist, schema);
                }
                // These passes read the finished tree and error list, which is why they come last.
                // Moving them above the menu or error list loading would let them see only part of
                // the data.
                IndexHelpers.UpdateIndices(schema);
                SchemaHelper.UpdateAssistantCommands(schema);
                
                // The parameter and measurement lists are refreshed from the fully built schema.
                schema.Parameter.UpdateItems(schema);
                schema.MeasurementList.UpdateItems(schema);
                // HasAPNItems is recomputed from the new tree on each full load and is not kept
                // from the previous schema.
                schema.HasAPNItems = SchemaHelper.CheckAPNItems(schema);
                // True only when ItemOfCommand finds an item for the continuous measurement
                // command under the main menu; otherwise false.
                schema.HasContinuousMeasurementMode = SchemaHelper.ItemOfCommand(schema.MainMenu, CommandConstants.CONTINUOUS_MEASUREMENT_MODE) != null ? true : false;
                return returnvalue;
            }
            // -31 for a null root. No state has been changed in that case.
            return -31;
        }


        /// <summary>
        /// Rebuilds only the error list from a root element and returns 0 whether or not an
        /// ErrorList section exists. The menu tree and header fields are left unchanged.
        /// </summary>
        public static int LoadErrorListXml(XElement xroot, SchemaObject schema)
        {
            if (xroot != null)
            {             
                // Cleared first so that a document without ErrorList leaves the list empty.
                schema.ErrorList.Clear();
                XElement xerrorlist = XmlHelper.SelectXElement(xroot, "ErrorList");
                if (xerrorlist != null)
                {
                    LoadSchemaXmlErrorList(xerrorlist, schema);
                }
                return 0;
            }
            // Only a null root reaches this point, with the error list unchanged.
            return -31;            
        }

        /// <summary>
        /// Fills an integer item from its Item element in three passes: attributes, Label, then
        /// Prop with Unit, Min, Max and Reference. Min and Max are stored as text, not parsed. The
        /// caller must preset item.Path to the parent's path, because the ID is appended to it
        /// here. Always returns true, and the caller ignores the result.
        /// </summary>
        private static bool LoadSchemaXmlItemInteger(SchemaItemInteger item, XElement xroot)
        {
            // Attributes are matched by name in any order, and other names are ignored. XML allows
            // each attribute name only once per element, so the ID is appended to Path at most
            // once per call.
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // Path is built by plain concatenation with no separator. For example,
                        // parent path "M1" and ID "07" give "M107".
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        // Type, Attribute and Address go through the hex helpers with 255 or 65535
                        // as the second argument. Elsewhere in this file those same values mark
                        // "not set".
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                // Language ids come from position, not from an attribute: the first Language child
                // is stored as 1, the second as 2, and so on. The byte counter wraps to 0 after
                // 255.
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                // A Prop child that is missing leaves its property at whatever the constructor
                // gave it.
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Unit");
                if (xpropitem != null)
                {
                    item.Unit = xpropitem.Value;        
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    // Min keeps the element's text as is; this loader does no range checking.
                    item.Minimum = xpropitem.Value;                    
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    // Reference is a 16-bit value converted with 65535 as the second argument.
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            // true is returned even when Label or Prop is missing, so the result carries no
            // success information.
            return true;
        }

        /// <summary>
        /// Mirrors the integer loader field for field: the same attributes, positional labels, and
        /// Prop Unit, Min, Max and Reference. The only difference is the item type it fills.
        /// </summary>
        private static bool LoadSchemaXmlItemFloat(SchemaItemFloat item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // Path is built by the same concatenation as in the integer loader.
                        // LoadSchemaXmlItemMenu presets it to the parent's path.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                // Same positional language numbering: the first Language child under Label becomes
                // language 1.
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Unit");
                if (xpropitem != null)
                {
                    item.Unit = xpropitem.Value;
                }

                // Min and Max stay text here as well.
                xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            return true;
        }

        /// <summary>
        /// Fills a text item. Its Prop section differs from the numeric loaders: it has Length and
        /// Reference, and no Unit, Min or Max.
        /// </summary>
        private static bool LoadSchemaXmlItemText(SchemaItemText item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // The text item's Path is formed the same way: parent path plus ID.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Length");
                if (xpropitem != null)
                {
                    // MaxLength receives the raw text of Length, not a number.
                    item.MaxLength = xpropitem.Value;
                }
                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills a combo item: the common attributes, Label and Reference, then a References list
        /// for the two reference combo types, and finally the List of selectable entries with their
        /// labels and, for the multiplier type, a factor per entry. The switch below reads
        /// item.ItemType, which the attribute loop sets from Type, so that loop must stay first.
        /// </summary>
        private static bool LoadSchemaXmlItemCombo(SchemaItemCombo item, XElement xroot)
        { 
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // As in every loader here, the ID is appended to the Path preset by the
                        // menu loader.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }            
            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            // optionale Elemente einlesen
            switch (item.ItemType)
            {
                // Only COMBO_REF_8 and COMBO_REF_X read References. Other combo types ignore that
                // element even when it is present.
                case ItemTypeConstants.COMBO_REF_8:
                case ItemTypeConstants.COMBO_REF_X:
                    XElement xrefitems = XmlHelper.SelectXElement(xroot, "References");
                    if (xrefitems != null)
                    {
                        foreach (XElement xref in xrefitems.Elements("Item"))
                        {
                            // Both fields of each reference entry start at 65535, so an Item
                            // missing Reference or BitPattern is still added with 65535 in that
                            // field. For example, an Item with only Reference gives the pair (that
                            // reference, 65535).
                            ushort reference = (ushort)65535;
                            ushort bitpattern = (ushort)65535;

                            XElement xitem = XmlHelper.SelectXElement(xref, "Reference");
                            if (xitem != null)
                            {
                                reference = ValueHelper.HexStrToWord(xitem.Value, (ushort)65535);
                            }

                            xitem = XmlHelper.SelectXElement(xref, "BitPattern");
                            if (xitem != null)
                            {
                                bitpattern = ValueHelper.HexStrToWord(xitem.Value, (ushort)65535);
                            }
                            // Pairs are added in document order, and no duplicate check happens
                            // here.
                            item.ReferenceItems.AddReference(reference, bitpattern);                            
                        }
                    }
                    break;
            }
            // Combobox-Listen-Elemente einlesen
            XElement xitemlist = XmlHelper.SelectXElement(xroot, "List");
            if (xitemlist != null)
            {
                foreach (XElement xitem in xitemlist.Elements("Item"))
                {
                    // itemid starts at 255, so an entry without an ID attribute fails the check
                    // below and is skipped. An ID that converts to 255 is skipped the same way.
                    byte itemid = (byte)255;
                    XElement xsitem = XmlHelper.SelectXElement(xitem, "Label");
                    XAttribute xattr = XmlHelper.SelectXAttribute(xitem, "ID");
                    if (xattr != null)
                    {
                        itemid = XmlHelper.XmlToByte(xattr.Value);
                    }
                    // Entries are kept only with an id from 0 to 254, so 255 never appears as an
                    // entry key.
                    if (itemid<(byte)255)
                    {
                        if (xsitem != null)
                        {
                            byte lang = 1;
                            IEnumerable<XElement> xslabel = xsitem.Elements("Language");
                            foreach (XElement xslang in xslabel)
                            {
                                // Entry labels use the same positional numbering as item labels
                                // (languages 1, 2, and so on), stored under the entry's id.
                                item.ComboItems.AddLanguage(itemid, lang, xslang.Value);
                                lang = (byte)(lang + 1);
                            }
                        }
                        // Mult is read only for COMBO_8_MULT. XmlToFloat converts its text, and
                        // the factor is stored under the entry id.
                        if (item.ItemType == ItemTypeConstants.COMBO_8_MULT)
                        {                            
                            XElement xmult = XmlHelper.SelectXElement(xitem, "Mult");
                            if (xmult != null)
                            {
                                // An entry without a Mult element gets no factor added; its labels
                                // are still stored.
                                item.ComboItems.AddMult(itemid, XmlHelper.XmlToFloat(xmult.Value));
                            }
                        }
                    }
                }
            }                 
            return true;            
        }

        /// <summary>
        /// Fills an integer combo. Besides the common fields it reads a Configurations list, where
        /// each Item gives five byte settings, and a List of labelled base entries stored in
        /// BaseComboItems. Configurations are added in document order through AddConfiguration.
        /// </summary>
        private static bool LoadSchemaXmlItemIntegerCombo(SchemaItemIntegerCombo item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            // Konfigurationen einlesen
            XElement xconfigitems = XmlHelper.SelectXElement(xroot, "Configurations");
            // Unlike the plain combo loader, there is no References or Mult handling;
            // configurations take their place.
            if (xconfigitems != null)
            {
                foreach (XElement xconfig in xconfigitems.Elements("Item"))
                {
                    // All five settings start at 255, so a missing child element reaches
                    // AddConfiguration as 255. For example, an Item with only EditorMode and Count
                    // passes 255 for the other three.
                    byte editormode = 255;
                    byte referenceassignment = 255;
                    byte defaultvalue = 255;
                    byte startvalue = 255;
                    byte valuecount = 255;

                    XElement xitem = XmlHelper.SelectXElement(xconfig, "EditorMode");
                    if (xitem != null)
                    {
                        editormode = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "ReferenceAssignment");
                    if (xitem != null)
                    {
                        referenceassignment = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "Default");
                    if (xitem != null)
                    {
                        defaultvalue = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "Start");
                    if (xitem != null)
                    {
                        startvalue = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "Count");
                    if (xitem != null)
                    {
                        valuecount = XmlHelper.XmlToByte(xitem.Value);
                    }

                    // One configuration is added per Item, even for an Item with no matching
                    // children, which then passes 255 five times.
                    item.AddConfiguration(editormode, referenceassignment, defaultvalue, startvalue, valuecount);
                }
            }

            // Combobox-Listen-Elemente einlesen
            XElement xitemlist = XmlHelper.SelectXElement(xroot, "List");
            if (xitemlist != null)
            {
                foreach (XElement xitem in xitemlist.Elements("Item"))
                {
                    byte itemid = 255;
                    XElement xsitem = XmlHelper.SelectXElement(xitem, "Label");
                    XAttribute xattr = XmlHelper.SelectXAttribute(xitem, "ID");
                    if (xattr != null)
                    {
                        itemid = XmlHelper.XmlToByte(xattr.Value);
                    }
                    // Entries without a usable id are skipped, as in the plain combo loader.
                    if (itemid < (byte)255)
                    {
                        if (xsitem != null)
                        {
                            byte lang = 1;
                            IEnumerable<XElement> xslabel = xsitem.Elements("Language");
                            foreach (XElement xslang in xslabel)
                            {
                                // Labels go to BaseComboItems here. The table column version of
                                // this loader writes to ComboItems instead.
                                item.BaseComboItems.AddLanguage(itemid, lang, xslang.Value);
                                lang = (byte)(lang + 1);
                            }
                        }                        
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Fills a time item with the common fields and Prop Min, Max and Reference. Min and Max
        /// stay text, and there is no Unit.
        /// </summary>
        private static bool LoadSchemaXmlItemTime(SchemaItemTime item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // The ID attribute extends the preset parent Path by plain concatenation.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    // Minimum holds the raw text; any conversion to a time is left to the item
                    // class.
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }
            return true;
        }

        /// <summary>
        /// Same layout as the time loader, filling a date item: common fields, positional labels,
        /// and Prop Min, Max and Reference.
        /// </summary>
        private static bool LoadSchemaXmlItemDate(SchemaItemDate item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    // Min and Max are stored exactly as written in the document.
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills a check box group. After the common fields, each List Item with an id below 255
        /// becomes its own SchemaCheckBoxGroupItem, created with the shared schema, labelled by
        /// position and registered under that id with AddCheckBox. The sub-item's ID property is
        /// not set here, whereas the column version sets it to the decimal id.
        /// </summary>
        private static bool LoadSchemaXmlItemCheckBoxGroup(SchemaObject schema, SchemaItemCheckBoxGroup item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    // The group's own Reference is read before its entries; the entries carry no
                    // reference of their own.
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xitemlist = XmlHelper.SelectXElement(xroot, "List");
            if (xitemlist != null)
            {
                foreach (XElement xitem in xitemlist.Elements("Item"))
                {
                    // Starts at 255 so that an Item without an ID attribute is skipped.
                    byte itemid = (byte)255;                    
                    XAttribute xattr = XmlHelper.SelectXAttribute(xitem, "ID");                    
                    if (xattr != null)
                    {
                        itemid = XmlHelper.XmlToByte(xattr.Value);
                    }
                    if (itemid < (byte)255)
                    {
                        // A new sub-item is made for each kept entry; entries without a usable id
                        // never create one.
                        SchemaCheckBoxGroupItem citem = new SchemaCheckBoxGroupItem(schema);
                        XElement xsitem = XmlHelper.SelectXElement(xitem, "Label");
                        if (xsitem != null)
                        {
                            byte lang = 1;
                            IEnumerable<XElement> xslabel = xsitem.Elements("Language");
                            foreach (XElement xslang in xslabel)
                            {
                                citem.AddLanguage(lang, xslang.Value);
                                lang = (byte)(lang + 1);
                            }
                        }
                        // Added even when it has no Label; it then carries no language texts.
                        item.AddCheckBox(itemid, citem);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills an info item with only the common attributes, labels and Reference.
        /// LoadSchemaXmlItemMenu also uses this loader for every child whose Type matches none of
        /// its cases, so unknown types end up as info items.
        /// </summary>
        private static bool LoadSchemaXmlItemInfo(SchemaItemInfo item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // Same Path rule as the other loaders: the preset parent path plus this
                        // ID.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills a command item. Prop Command is converted to a byte with 255 as the second
        /// argument, WaitTime is kept as text, and Reference is converted to a 16-bit value.
        /// </summary>
        private static bool LoadSchemaXmlItemCommand(SchemaItemCommand item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;    
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Command");
                if (xpropitem != null)
                {
                    // The command code is a single byte; 255 is passed as the converter's second
                    // argument.
                    item.Command = ValueHelper.HexStrToByte(xpropitem.Value, 255);
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "WaitTime");
                if (xpropitem != null)
                {
                    // WaitTime stays the raw text of the element.
                    item.WaitTime = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills a menu and recursively builds its children from Items/Item. Each child's Type
        /// attribute picks the item class. The child's Path is preset to this menu's Path, the
        /// matching loader fills it, and AddItem appends it, so children keep document order. The
        /// result is 0, or -35 if this menu or any nested menu skipped an item that failed the
        /// maintenance attribute check.
        /// </summary>
        private static int LoadSchemaXmlItemMenu(SchemaItemMenu item, XElement xroot, SchemaObject schema)
        {
            // Once set to -35 the value stays, because later children never reset it to 0.
            int returnvalue = 0;
            if (xroot.HasAttributes)
            {                
                foreach (XAttribute xattribut in xroot.Attributes())
                {                    
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // For the root menu this appends the root's ID to the Path the main item
                        // starts with. Nested menus get the finished value through subitem.Path
                        // below.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }

                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            // The menu's own Reference is read before its children, so it is set when the children
            // are added.
            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xitems = XmlHelper.SelectXElement(xroot, "Items");
            if (xitems != null)
            {
                foreach (XElement xsitem in xitems.Elements("Item"))
                {                    
                    // Attribute and Type are read before the child object exists, because they
                    // decide whether a child is created and which class it gets. A missing
                    // attribute leaves 255, which then goes to the check and the switch.
                    byte attribut = 255;
                    XAttribute xattribut = XmlHelper.SelectXAttribute(xsitem, "Attribute");
                    if (xattribut != null)
                    {
                        // HexStrToByte is called here without a second argument, unlike the
                        // per-item loaders, which pass 255.
                        attribut = ValueHelper.HexStrToByte(xattribut.Value);
                    }

                    byte itemtype = 255;
                    xattribut = XmlHelper.SelectXAttribute(xsitem, "Type");
                    if (xattribut != null)
                    {
                        itemtype = ValueHelper.HexStrToByte(xattribut.Value);
                    }

                    // A child that fails this check is never created, and its whole subtree is
                    // skipped. The method records -35 and goes on to the next sibling.
                    if (SchemaHelper.CheckAttributeMaintenance(attribut))
                    {
                        // An exception while building one child is swallowed. A child whose loader
                        // throws is never added, because AddItem comes after the loader, and the
                        // loop continues with the next sibling.
                        try
                        {
                            SchemaItem subitem;
                            switch (itemtype)
                            {
                                case ItemTypeConstants.MENU:
                                    subitem = new SchemaItemMenu(schema);
                                    subitem.Path = item.Path;
                                    // Recursion: the nested menu's own children are loaded before
                                    // it is attached to this menu. Only a non-zero child result
                                    // replaces returnvalue, so a 0 from a later submenu cannot
                                    // hide an earlier -35.
                                    int returnitemvalue = LoadSchemaXmlItemMenu(subitem as SchemaItemMenu, xsitem, schema);
                                    if (returnitemvalue != 0)
                                    {
                                        returnvalue = returnitemvalue;
                                    }
                                    item.AddItem(subitem);
                                    break;
                                // The three integer-like types share one class. The loader reads
                                // Type again, which records which of the three it is.
                                case ItemTypeConstants.INTEGER:
                                case ItemTypeConstants.BYTE:
                                case ItemTypeConstants.BYTE_SIGNED:
                                    subitem = new SchemaItemInteger(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemInteger(subitem as SchemaItemInteger, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.FLOAT:
                                case ItemTypeConstants.FLOAT_SELECT:
                                case ItemTypeConstants.FLOAT_EMPTY:
                                    subitem = new SchemaItemFloat(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemFloat(subitem as SchemaItemFloat, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                // All seven combo kinds use SchemaItemCombo. That loader's own
                                // switch decides whether References and Mult are read.
                                case ItemTypeConstants.COMBO_2:
                                case ItemTypeConstants.COMBO_4:
                                case ItemTypeConstants.COMBO_8:
                                case ItemTypeConstants.COMBO_8_MULT:                                                                               
                                case ItemTypeConstants.COMBO_REF_8:
                                case ItemTypeConstants.COMBO_X:
                                case ItemTypeConstants.COMBO_REF_X:
                                    subitem = new SchemaItemCombo(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemCombo(subitem as SchemaItemCombo, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.INTEGER_COMBO:
                                    subitem = new SchemaItemIntegerCombo(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemIntegerCombo(subitem as SchemaItemIntegerCombo, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                // All four table types are built as SchemaItemTable. Only the
                                // static advanced measurement table also reads dynamic rows.
                                case ItemTypeConstants.TABLE:
                                case ItemTypeConstants.ADVANCED_TABLE:
                                case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
                                case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:
                                    subitem = new SchemaItemTable(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemTable(subitem as SchemaItemTable, xsitem, schema);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.COMMAND:
                                    subitem = new SchemaItemCommand(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemCommand(subitem as SchemaItemCommand, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.TEXT:
                                case ItemTypeConstants.TEXT_HEX:
                                    // Text items are the only children whose constructor also
                                    // receives schema.SystemID.
                                    subitem = new SchemaItemText(schema, schema.SystemID);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemText(subitem as SchemaItemText, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.TIME:
                                case ItemTypeConstants.TIME_EMPTY:
                                    subitem = new SchemaItemTime(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemTime(subitem as SchemaItemTime, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.DATE:
                                    subitem = new SchemaItemDate(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemDate(subitem as SchemaItemDate, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                case ItemTypeConstants.CHECKBOXGROUP:
                                    subitem = new SchemaItemCheckBoxGroup(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemCheckBoxGroup(schema, subitem as SchemaItemCheckBoxGroup, xsitem);
                                    item.AddItem(subitem);
                                    break;
                                // Any other Type, including a missing one (255), falls back to an
                                // info item, so unknown entries still appear in the tree.
                                default:
                                    subitem = new SchemaItemInfo(schema);
                                    subitem.Path = item.Path;
                                    LoadSchemaXmlItemInfo(subitem as SchemaItemInfo, xsitem);
                                    item.AddItem(subitem);
                                    break;
                            }
                            // Every switch branch assigns subitem, so this check always passes
                            // when reached. ItemPatch runs with the schema's SetupID after the
                            // loader and AddItem, so it sees the child's final attributes.
                            if (subitem != null)
                            {
                                SchemaHelper.ItemPatch(subitem, schema.SetupID);
                            }
                        }                        
                        catch
                        {
                        }
                    }
                    else
                    {
                        returnvalue = -35;
                    }              
                }
            }
            // Enabled and visible state are updated for this menu once all its children are in
            // place. A nested menu does this before its parent, because its call returns first.
            SchemaHelper.UpdateAttributeEnabled(item, false);
            SchemaHelper.UpdateAttributeVisibile(item);
            // Returns 0 or -35. Exceptions swallowed above do not change this value.
            return returnvalue;
        }

        /// <summary>
        /// Fills a table: common fields, labels, Prop row and technics settings, dynamic rows for
        /// the static advanced measurement table, then one column object per Columns/Column.
        /// Columns are added with AddColumn in document order, and unknown column types are
        /// skipped.
        /// </summary>
        private static bool LoadSchemaXmlItemTable(SchemaItemTable item, XElement xroot, SchemaObject schema)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // The table's Path, including its ID, becomes the prefix for every column
                        // below.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }
            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Rows");
                if (xpropitem != null)
                {
                   // RowCount is set from Rows before dynamic rows are read, because their counts
                   // are capped at it below. Without Rows, RowCount keeps its earlier value.
                   item.RowCount = XmlHelper.XmlToInt(xpropitem.Value);                                          
                }
                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }

                // AMC Technikrows. Immer bekannt (Referenz von Technikzeile der Sollzeiten)
                xpropitem = XmlHelper.SelectXElement(xprop, "TechnicsReference");
                // Technics rows come in two shapes. With TechnicsReference, Technics sets only the
                // maximum, and the row count is filled in too only when the reference is 65535.
                // Without TechnicsReference, the row count is always set to the maximum. For
                // example, Technics converting to 3 with no reference gives TechnicsRowsMax and
                // TechnicsRows 3; with a reference other than 65535, TechnicsRows keeps its
                // previous value.
                if (xpropitem!=null)
                {
                    item.TechnicsReference = (ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535));

                    // Technics is read only inside this branch, so without a Technics element the
                    // maximum stays unchanged even though the reference was set.
                    xpropitem = XmlHelper.SelectXElement(xprop, "Technics");
                    if (xpropitem!=null)
                    {
                        item.TechnicsRowsMax = XmlHelper.XmlToInt(xpropitem.Value);
                        if (item.TechnicsReference == 65535)
                        {
                            // wenn keine Referenz vorhanden ist gleich die maximalen Werte setzen                            
                            item.TechnicsRows = item.TechnicsRowsMax;
                        }
                    }
                    
                }
                else                 
                {
                    // Technikzeilen ohne Referenz im Gerät OSS/IW2                    
                    xpropitem = XmlHelper.SelectXElement(xprop, "Technics");
                    if (xpropitem != null)
                    {
                        // Both the maximum and the current count take the same value in this
                        // branch.
                        item.TechnicsRowsMax = XmlHelper.XmlToInt(xpropitem.Value);
                        item.TechnicsRows = item.TechnicsRowsMax;
                    }                    
                }
            }

            // dynamische Zeilen                    
            if (item.ItemType == ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC)
            {
                // Prop is looked up again for DynamicRowsReference, which is read only for this
                // table type.
                xprop = XmlHelper.SelectXElement(xroot, "Prop");
                if (xprop != null)
                {                    
                    XElement xpropitem = XmlHelper.SelectXElement(xprop, "DynamicRowsReference");
                    if (xpropitem != null)
                    {                        
                        item.DynamicRowsReference = (ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535));                        
                    }
                }
                xprop = XmlHelper.SelectXElement(xroot, "DynamicRows");
                if (xprop != null)
                {
                    // Each DynamicRows/Item pairs an ID with a Number of rows.
                    foreach (XElement xitem in xprop.Elements("Item"))
                    {
                        // id and count start at 255. count is read only when ID exists and
                        // converts below 255, so an entry without a usable id keeps count 255 and
                        // is dropped below.
                        byte id = (byte)255;
                        int count = 255;
                        XElement xpropitem = XmlHelper.SelectXElement(xitem, "ID");
                        if (xpropitem != null)
                        {
                            id = XmlHelper.XmlToByte(xpropitem.Value);
                            if (id < (byte)255)
                            {
                                xpropitem = XmlHelper.SelectXElement(xitem, "Number");
                                if (xpropitem!=null)
                                {
                                    count = XmlHelper.XmlToInt(xpropitem.Value);
                                }
                            }
                        }
                        // Counts of 255 or more are dropped, and smaller counts are capped at
                        // RowCount. For example, with RowCount 10, Number 12 stores 10 and Number
                        // 4 stores 4.
                        if (count < 255)
                        {
                            // bis zur max Zeile durchgehen
                            if (count > item.RowCount)
                            {
                                count = item.RowCount;
                            }
                            item.DynamicRowsItems.Add(id, count);
                        }
                    }
                }
            }

            XElement xcolumnitems = XmlHelper.SelectXElement(xroot, "Columns");
            if (xcolumnitems != null)
            {
                // Each column's Type picks the column class. Unlike menu children there is no
                // default branch, so an unknown or missing Type creates nothing, and columns get
                // no maintenance attribute check.
                foreach (XElement xsitem in xcolumnitems.Elements("Column"))
                {
                    XAttribute xattribut = XmlHelper.SelectXAttribute(xsitem, "Type");
                    byte itemtype = 255;
                    if (xattribut != null)
                    {
                        itemtype = ValueHelper.HexStrToByte(xattribut.Value);
                    }
                    
                    // An exception in one column is swallowed and the next column is processed; a
                    // column whose loader throws is not added.
                    try
                    {
                        SchemaColumnItem schemacolumn = null;
                        switch (itemtype)
                        {
                            case ItemTypeConstants.INTEGER:
                            case ItemTypeConstants.BYTE:
                            case ItemTypeConstants.BYTE_SIGNED:
                                schemacolumn = new SchemaColumnItemInteger(schema);
                                // Columns take the table's Path, which already includes the
                                // table's ID, and append their own ID.
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemInteger(schemacolumn as SchemaColumnItemInteger, xsitem);
                                // AddColumn receives the schema along with the column.
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.FLOAT:
                            case ItemTypeConstants.FLOAT_SELECT:
                            case ItemTypeConstants.FLOAT_EMPTY:
                                schemacolumn = new SchemaColumnItemFloat(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemFloat(schemacolumn as SchemaColumnItemFloat, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.COMBO_2:
                            case ItemTypeConstants.COMBO_4:
                            case ItemTypeConstants.COMBO_8:
                            case ItemTypeConstants.COMBO_8_MULT:
                            case ItemTypeConstants.COMBO_REF_8:
                            case ItemTypeConstants.COMBO_X:
                            case ItemTypeConstants.COMBO_REF_X:
                                schemacolumn = new SchemaColumnItemCombo(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemCombo(schemacolumn as SchemaColumnItemCombo, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.INTEGER_COMBO:
                                schemacolumn = new SchemaColumnItemIntegerCombo(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemIntegerCombo(schemacolumn as SchemaColumnItemIntegerCombo, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.TEXT:
                            case ItemTypeConstants.TEXT_HEX:
                                schemacolumn = new SchemaColumnItemText(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemText(schemacolumn as SchemaColumnItemText, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            // Command columns are built like the other kinds; their loader reads
                            // no Value/Default.
                            case ItemTypeConstants.COMMAND:
                                schemacolumn = new SchemaColumnItemCommand(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemCommand(schemacolumn as SchemaColumnItemCommand, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.TIME:
                            case ItemTypeConstants.TIME_EMPTY:
                                schemacolumn = new SchemaColumnItemTime(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemTime(schemacolumn as SchemaColumnItemTime, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.DATE:
                                schemacolumn = new SchemaColumnItemDate(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemDate(schemacolumn as SchemaColumnItemDate, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                            case ItemTypeConstants.CHECKBOXGROUP:
                                schemacolumn = new SchemaColumnItemCheckBoxGroup(schema);
                                schemacolumn.Path = item.Path;
                                LoadSchemaXmlColumnItemCheckBoxGroup(schema, schemacolumn as SchemaColumnItemCheckBoxGroup, xsitem);
                                item.AddColumn(schemacolumn, schema);
                                break;
                        }
                        // Patched with SetupID only when a column was created and added.
                        if (schemacolumn != null)
                        {
                            SchemaHelper.ItemPatch(schemacolumn, schema.SetupID);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills an integer column like the integer item loader, plus Value/Default as text in
        /// ValueDefault. LoadSchemaXml later writes this default into measurement table cells.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemInteger(SchemaColumnItemInteger item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        // The column's Path is the table path plus the column ID, built by
                        // concatenation.
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = (ValueHelper.HexStrToWord(xattribut.Value, 65535));                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Unit");
                if (xpropitem != null)
                {
                    item.Unit = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            // Value/Default is the only extra section compared with the integer item loader;
            // without it ValueDefault keeps its earlier value.
            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    item.ValueDefault = xvalueitem.Value;        
                }
            }
            return true;
        }

        /// <summary>
        /// Float column version: the same Prop fields as the float item, plus Value/Default as
        /// text.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemFloat(SchemaColumnItemFloat item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Unit");
                if (xpropitem != null)
                {
                    item.Unit = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    // The default stays text, which is what LoadSchemaXml compares with the first
                    // cell's Value.
                    item.ValueDefault = xvalueitem.Value;        
                }
            }
            return true;
        }

        /// <summary>
        /// Combo column: the same References and List handling as the combo item loader, followed
        /// by Value/Default. The References switch reads the ItemType set by the attribute loop, so
        /// that loop must run first.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemCombo(SchemaColumnItemCombo item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            // optionale Elemente einlesen
            switch (item.ItemType)
            {
                case ItemTypeConstants.COMBO_REF_8:
                case ItemTypeConstants.COMBO_REF_X:
                    XElement xrefitems = XmlHelper.SelectXElement(xroot, "References");
                    if (xrefitems != null)
                    {
                        foreach (XElement xref in xrefitems.Elements("Item"))
                        {
                            // A missing Reference or BitPattern falls back to 65535, and the pair
                            // is still added.
                            ushort reference = (ushort)65535;
                            ushort bitpattern = (ushort)65535;

                            XElement xitem = XmlHelper.SelectXElement(xref, "Reference");
                            if (xitem != null)
                            {
                                reference = ValueHelper.HexStrToWord(xitem.Value, (ushort)65535);
                            }

                            xitem = XmlHelper.SelectXElement(xref, "BitPattern");
                            if (xitem != null)
                            {
                                bitpattern = ValueHelper.HexStrToWord(xitem.Value, (ushort)65535);
                            }
                            item.ReferenceItems.AddReference(reference, bitpattern);
                        }
                    }
                    break;
            }

            // Combobox-Listen-Elemente einlesen
            XElement xitemlist = XmlHelper.SelectXElement(xroot, "List");
            if (xitemlist != null)
            {
                foreach (XElement xitem in xitemlist.Elements("Item"))
                {
                    byte itemid = (byte)255;
                    XElement xsitem = XmlHelper.SelectXElement(xitem, "Label");
                    XAttribute xattr = XmlHelper.SelectXAttribute(xitem, "ID");
                    if (xattr != null)
                    {
                        itemid = XmlHelper.XmlToByte(xattr.Value);
                    }
                    // Only ids 0 to 254 are kept; an entry without an ID attribute is skipped.
                    if (itemid < (byte)255)
                    {
                        if (xsitem != null)
                        {
                            byte lang = 1;
                            IEnumerable<XElement> xslabel = xsitem.Elements("Language");
                            foreach (XElement xslang in xslabel)
                            {
                                item.ComboItems.AddLanguage(itemid, lang, xslang.Value);
                                lang = (byte)(lang + 1);
                            }
                        }
                        // Only the multiplier combo type reads Mult for each entry.
                        if (item.ItemType == ItemTypeConstants.COMBO_8_MULT)
                        {
                            XElement xmult = XmlHelper.SelectXElement(xitem, "Mult");
                            if (xmult != null)
                            {
                                item.ComboItems.AddMult(itemid, XmlHelper.XmlToFloat(xmult.Value));
                            }                            
                        }
                    }
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    // The default is read after the entry list and is not checked against the
                    // entry ids.
                    item.ValueDefault = xvalueitem.Value;        
                }
            }

            return true;
        }

        /// <summary>
        /// Integer combo column: configurations and labelled entries as in the item loader, but the
        /// entries go to ComboItems, and Value/Default is read at the end.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemIntegerCombo(SchemaColumnItemIntegerCombo item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            // Konfigurationen einlesen
            XElement xconfigitems = XmlHelper.SelectXElement(xroot, "Configurations");
            if (xconfigitems != null)
            {
                foreach (XElement xconfig in xconfigitems.Elements("Item"))
                {
                    // Each of the five settings is 255 when its element is missing.
                    byte editormode = 255;
                    byte referenceassignment = 255;
                    byte defaultvalue = 255;
                    byte startvalue = 255;
                    byte valuecount = 255;

                    XElement xitem = XmlHelper.SelectXElement(xconfig, "EditorMode");
                    if (xitem != null)
                    {
                        editormode = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "ReferenceAssignment");
                    if (xitem != null)
                    {
                        referenceassignment = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "Default");
                    if (xitem != null)
                    {
                        defaultvalue = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "Start");
                    if (xitem != null)
                    {
                        startvalue = XmlHelper.XmlToByte(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xconfig, "Count");
                    if (xitem != null)
                    {
                        valuecount = XmlHelper.XmlToByte(xitem.Value);
                    }

                    // One configuration is added per Item, in document order.
                    item.AddConfiguration(editormode, referenceassignment, defaultvalue, startvalue, valuecount);
                }
            }

            // Combobox-Listen-Elemente einlesen
            XElement xitemlist = XmlHelper.SelectXElement(xroot, "List");
            if (xitemlist != null)
            {
                foreach (XElement xitem in xitemlist.Elements("Item"))
                {
                    byte itemid = 255;
                    XElement xsitem = XmlHelper.SelectXElement(xitem, "Label");
                    XAttribute xattr = XmlHelper.SelectXAttribute(xitem, "ID");
                    if (xattr != null)
                    {
                        itemid = XmlHelper.XmlToByte(xattr.Value);
                    }
                    if (itemid < (byte)255)
                    {
                        if (xsitem != null)
                        {
                            byte lang = 1;
                            IEnumerable<XElement> xslabel = xsitem.Elements("Language");
                            foreach (XElement xslang in xslabel)
                            {
                                // Column entries are stored in ComboItems, keyed by entry id and
                                // positional language number.
                                item.ComboItems.AddLanguage(itemid, lang, xslang.Value);
                                lang = (byte)(lang + 1);
                            }
                        }
                    }
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    item.ValueDefault = xvalueitem.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Text column: Length as text in MaxLength, Reference, and Value/Default.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemText(SchemaColumnItemText item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Length");
                if (xpropitem != null)
                {
                    // MaxLength keeps the raw Length text, as in the item loader.
                    item.MaxLength = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    item.ValueDefault = xvalueitem.Value;        
                }
            }
            return true;
        }

        /// <summary>
        /// Command column; it has no Value section. Command is converted by HexStrToByte without
        /// the second argument 255 that the item loader passes.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemCommand(SchemaColumnItemCommand item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Command");
                if (xpropitem != null)
                {
                    item.Command = ValueHelper.HexStrToByte(xpropitem.Value);
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "WaitTime");
                if (xpropitem != null)
                {
                    // WaitTime stays the raw text of the element.
                    item.WaitTime = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }
            return true;
        }

        /// <summary>
        /// Time column: Min, Max, Reference and Value/Default; all except Reference are kept as
        /// text.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemTime(SchemaColumnItemTime item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    // This default is what the measurement table reset in LoadSchemaXml writes
                    // into the column's cells.
                    item.ValueDefault = xvalueitem.Value;
                }
            }

            return true;
        }

        /// <summary>
        /// Date column: the same fields as the time column, filling a date column object.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemDate(SchemaColumnItemDate item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Min");
                if (xpropitem != null)
                {
                    item.Minimum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Max");
                if (xpropitem != null)
                {
                    item.Maximum = xpropitem.Value;
                }

                xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    // Stored as text, with no check against Min or Max.
                    item.ValueDefault = xvalueitem.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Check box group column. As in the item loader, each listed id below 255 becomes a
        /// SchemaCheckBoxGroupItem. Here its ID is also set to the id's decimal text, so id 12
        /// gives "12". Value/Default is read last.
        /// </summary>
        private static bool LoadSchemaXmlColumnItemCheckBoxGroup(SchemaObject schema, SchemaColumnItemCheckBoxGroup item, XElement xroot)
        {
            if (xroot.HasAttributes)
            {
                foreach (XAttribute xattribut in xroot.Attributes())
                {
                    if (xattribut.Name == "ID")
                    {
                        item.ID = xattribut.Value;
                        item.Path = item.Path + item.ID;                        
                    }
                    else if (xattribut.Name == "Type")
                    {
                        item.ItemType = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Attribute")
                    {
                        item.Attribute = ValueHelper.HexStrToByte(xattribut.Value, 255);
                    }
                    else if (xattribut.Name == "Address")
                    {
                        item.Address = ValueHelper.HexStrToWord(xattribut.Value, 65535);                        
                    }
                }
            }

            XElement xlabel = XmlHelper.SelectXElement(xroot, "Label");
            if (xlabel != null)
            {
                byte lang = 1;
                IEnumerable<XElement> xslabel = xlabel.Elements("Language");
                foreach (XElement xslang in xslabel)
                {
                    item.AddLanguage(lang, xslang.Value);
                    lang = (byte)(lang + 1);
                }
            }

            XElement xprop = XmlHelper.SelectXElement(xroot, "Prop");
            if (xprop != null)
            {
                XElement xpropitem = XmlHelper.SelectXElement(xprop, "Reference");
                if (xpropitem != null)
                {
                    item.Reference = ValueHelper.HexStrToWord(xpropitem.Value, (ushort)65535);
                }
            }

            XElement xitemlist = XmlHelper.SelectXElement(xroot, "List");
            if (xitemlist != null)
            {
                foreach (XElement xitem in xitemlist.Elements("Item"))
                {
                    byte itemid = (byte)255;                    
                    XAttribute xattr = XmlHelper.SelectXAttribute(xitem, "ID");                    
                    if (xattr != null)
                    {
                        itemid = XmlHelper.XmlToByte(xattr.Value);
                    }
                    if (itemid < (byte)255)
                    {
                        // The object initializer sets ID right after construction, before labels
                        // are added.
                        SchemaCheckBoxGroupItem citem = new SchemaCheckBoxGroupItem(schema) { ID = itemid.ToString() };
                        XElement xsitem = XmlHelper.SelectXElement(xitem, "Label");
                        if (xsitem != null)
                        {
                            byte lang = 1;
                            IEnumerable<XElement> xslabel = xsitem.Elements("Language");
                            foreach (XElement xslang in xslabel)
                            {
                                citem.AddLanguage(lang, xslang.Value);
                                lang = (byte)(lang + 1);
                            }
                        }
                        // Registered under the numeric id, even when no Label was present.
                        item.AddCheckBox(itemid, citem);
                    }
                }
            }

            XElement xvalue = XmlHelper.SelectXElement(xroot, "Value");
            if (xvalue != null)
            {
                XElement xvalueitem = XmlHelper.SelectXElement(xvalue, "Default");
                if (xvalueitem != null)
                {
                    item.ValueDefault = xvalueitem.Value;
                }
            }
            return true;
        }
        /// <summary>
        /// Adds error texts to schema.ErrorList without clearing it, so both callers clear the list
        /// first. Each Item needs an ID attribute, converted by HexStrToWord with no second
        /// argument; Items without one are skipped. Always returns true, and the callers ignore the
        /// result.
        /// </summary>
        private static bool LoadSchemaXmlErrorList(XElement xroot, SchemaObject schema)
        {            
            foreach (XElement xsitem in xroot.Elements("Item"))
            {
                XAttribute xattribut = XmlHelper.SelectXAttribute(xsitem, "ID");
                if (xattribut != null)
                {
                    // The error id is a 16-bit value, so error ids can go beyond the byte range
                    // used for combo and check box entries.
                    ushort id = ValueHelper.HexStrToWord(xattribut.Value);
                    XElement xitem = XmlHelper.SelectXElement(xsitem, "Label");
                    if (xitem != null)
                    {
                        // Texts are numbered by position from 1, as for item labels. An Item with
                        // an ID but no Label adds nothing.
                        byte lang = 1;
                        IEnumerable<XElement> xslabel = xitem.Elements("Language");
                        foreach (XElement xslang in xslabel)
                        {
                            schema.ErrorList.AddLanguage(id, lang, xslang.Value);
                            lang = (byte)(lang + 1);
                        }
                    }
                }
            }            
            // true is returned even when no Item was found.
            return true;
        }
        #endregion
    }
}
