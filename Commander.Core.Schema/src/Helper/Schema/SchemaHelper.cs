/*
 * Static helpers over a schema tree whose root is a SchemaObject's MainMenu, built from menus,
 * tables with columns, rows and cells, and leaf items. Recursive searches find items by path,
 * attribute, address, index, command or value. Later helpers such as DecimalItemOfItem,
 * UnitOfTestMode and TestModeReplacementParameters chain these searches to follow references
 * between items. A family of Update methods walks the tree and sets enabled, visible, modified and
 * tab-order flags from the role, program session and overlay held in ConfigObject.Instance. Other
 * methods build file names, copy parameter values between matching schemas and write a
 * semicolon-separated index listing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Data.Helper;
using Commander.Core.Lng;
using Commander.Core.Protocol.Models.MelvatoProtocol;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Strings;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Schema
{
    /// <summary>
    /// Holds no instance state: every member is static or constant. The role, session, platform and
    /// folder settings are read from ConfigObject.Instance on each call, so the same tree can get
    /// different results after those settings change.
    /// </summary>
    public class SchemaHelper
    {
        /// <summary>
        /// Lowest software version at which the two radar device types report self-check.
        /// RadarMeasurementSelfCheck compares SchemaObject.SoftwareVersionID against it, so 28000
        /// passes and 27999 does not.
        /// </summary>
        public const ushort SOFTWAREVERSION_SELFCHECK = 28000;

        #region Schema

        /// <summary>
        /// Uses the new format, which writes the config ID in decimal.
        /// </summary>
        public static string CreateSchemaFileName(SchemaObject schema)
        {
            // Passing true selects the decimal config ID, so config 26 gives "K26" instead of the
            // hex "K1A" of the old format.
            return CreateSchemaFileName(schema, true);
        }

        /// <summary>
        /// Builds the schema file path, for example "T1A_S00305_K12.xmlc" for device type 0x1A,
        /// setup 305, config 12. In the old format the config ID is hex, so 12 gives "K0C". The
        /// Melvato role puts files in a "Melvato" subfolder and appends "_S" before the
        /// extension. The directory is created if it does not exist.
        /// </summary>
        public static string CreateSchemaFileName(SchemaObject schema, bool newformat)
        {
            // check directory
            string directory = ConfigObject.Instance.SchemaDirectory;
            // The same role is checked again below for the "_S" suffix, so a file placed under the
            // subfolder carries the suffix as well. Changing one check without the other would
            // split the two.
            if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Administrator)
                directory = System.IO.Path.Combine(directory, "Melvato");
            // Creating the folder is a side effect even when the caller only needs the name, as
            // SchemaIndexFile does when it derives its own file name from this path.
            FileHelper.EnsureFolderExists(directory);

            // create filename
            string filename = "T" + schema.DeviceTypeID.ToString("X2") + "_";
            // ushort.MaxValue is written as S99999 instead of its five digits, 65535.
            if (schema.SetupID == ushort.MaxValue)
                filename = filename + "S99999_";
            else
                filename = filename + "S" + schema.SetupID.ToString("D5") + "_";
            // D2 and X2 set minimum widths only. In the new format config 5 gives "K05" and config
            // 123 gives "K123"; in the old format config 255 gives "KFF".
            if (newformat)
                filename = filename + "K" + schema.ConfigID.ToString("D2");
            else
                filename = filename + "K" + schema.ConfigID.ToString("X2");
            // The suffix is added before the extension, so an administrator file name ends in
            // "_S.xmlc".
            if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Administrator)
                filename = filename + @"_S";
            // The name has no extension yet, so ChangeExtension appends ".xmlc".
            filename = System.IO.Path.ChangeExtension(filename, ".xmlc");

            // The result is a full path, not a bare name. SchemaIndexFile splits it back into
            // folder and name.
            return System.IO.Path.Combine(directory, filename);
        }

        /// <summary>
        /// Returns an empty string when no station device is selected or the connection mode is
        /// neither Device nor Station. Otherwise the name is built from device (and, in Station
        /// mode, station) data, with an optional timestamp. The extension is ".xmla" when
        /// subdevices are requested and the overlay has them, and ".xmld" otherwise.
        /// </summary>
        public static string CreateParamFileName(bool datetime, bool subdevices)
        {
            // Stays empty for any connection mode the switch below does not handle, and that empty
            // string is what the caller receives.
            string filename = "";

            // Null when nothing is selected, which skips all naming and returns the empty string.
            StationDevice stationdevice = Commander.Core.Stations.Helper.Station.StationDeviceHelper.SelectedStationDevice();
            if (stationdevice != null)
            {
                // Only the Connection and Station modes produce a name. Every other mode leaves
                // the string empty, and the guard below then skips the extension.
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    case ConnectionMode.Connection:
                        // Device name, then a two-digit device number. For example, device "Gauge"
                        // with number 3 gives "Gauge_03".
                        filename = stationdevice.Device;
                        filename = filename + "_" + stationdevice.DeviceNumber.ToString("D2");
                        break;
                    case ConnectionMode.Station:
                        // Station mode puts the selected station's number and label in front,
                        // giving for example "12_North_Gauge_03". SelectedStation is dereferenced
                        // without a null check, so a station must be selected in this mode.
                        filename = Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.StationNumber;
                        filename = filename + "_" + Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.Label;
                        filename = filename + "_" + stationdevice.Device;
                        filename = filename + "_" + stationdevice.DeviceNumber.ToString("D2");
                        break;
                }
                // Without this guard an empty name would become a bare extension such as ".xmld".
                if (!string.IsNullOrEmpty(filename))
                {
                    if (datetime)
                        filename = filename + "_" + ValueHelper.DateTimeToFileISO8601(DateTime.Now);

                    // Both conditions are needed for ".xmla". Asking for subdevices on an overlay
                    // without them still gives ".xmld".
                    if (subdevices && StationDeviceHelper.OverlayHasSubdevices(stationdevice))
                        filename = System.IO.Path.ChangeExtension(filename, ".xmla");
                    else
                        filename = System.IO.Path.ChangeExtension(filename, ".xmld");
                }
            }
            return filename;
        }

        /// <summary>
        /// True when checkitem is the item itself or anywhere below it. For tables, the search
        /// covers the column and row lists and the cells of each column, but does not recurse
        /// further into cells.
        /// </summary>
        public static bool ContainsItem(SchemaItem item, SchemaItem checkitem)
        {
            // Checked first, so passing the same item as both arguments returns true without
            // visiting any children.
            if (item == checkitem)
                return true;

            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                // Direct children are tested before recursing, so a hit one level down returns
                // without descending into any child subtree.
                if (schemaitemmenu.SchemaItems.Contains(checkitem))
                    return true;
                else
                {
                    foreach (SchemaItem subitem in schemaitemmenu.SchemaItems)
                    {
                        // Depth first. The first child subtree that contains the item ends the
                        // search.
                        if (ContainsItem(subitem, checkitem))
                            return true;
                    }
                }
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    // The column and row items themselves are candidates, not only the cells under
                    // them.
                    if (schemaitemtable.ColumnItems.Contains(checkitem))
                        return true;

                    if (schemaitemtable.RowItems.Contains(checkitem))
                        return true;

                    // The cell lists come from the columns only. Rows are checked as items but
                    // their own cell lists are not searched, and cells are not searched further
                    // down.
                    foreach (SchemaColumnItem colitem in schemaitemtable.ColumnItems)
                    {
                        if (colitem.SchemaItems.Contains(checkitem))
                            return true;
                    }
                }
            }
            // Reached for a leaf that is not the item, and for a menu or table where nothing
            // matched.
            return false;
        }

        /// <summary>
        /// Resolves a path of single-character IDs from the given item downward. A menu consumes
        /// one leading character per level. A table instead reads from the end of the remaining
        /// path. An empty path returns the item itself. A null path, an ID that is not found, or
        /// any exception returns null.
        /// </summary>
        public static SchemaItem ItemOfPath(SchemaItem item, string path)
        {
            // The catch below turns any exception raised during the walk into a null result, the
            // same result as "not found".
            try
            {
                if (path != null)
                {
                    // An empty path stops the descent and returns the current item. The menu
                    // branch below never recurses with an empty rest; it returns the child
                    // directly instead.
                    if (path.Length > 0)
                    {
                        // Menu
                        SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                        if (schemaitemmenu != null)
                        {
                            // Menu IDs are single characters. For example, path "A3" at a menu
                            // looks for child "A" and, when it is found, resolves "3" starting
                            // from that child.
                            string id = path.Substring(0, 1);
                            path = path.Remove(0, 1);
                            foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                            {
                                // IDs are compared as strings, and the first child with a matching
                                // ID wins, so a later child with a duplicate ID is never reached.
                                if (id == si.ID)
                                {
                                    if (path.Length > 0)
                                        return SchemaHelper.ItemOfPath(si, path);
                                    else
                                        return si;
                                }
                            }
                        }
                        else
                        {
                            // Table
                            SchemaItemTable schemaitemtable = item as SchemaItemTable;
                            // Items that are neither menus nor tables, but still have path left
                            // over, fall through to the null return.
                            if (schemaitemtable != null)
                            {
                                // Row
                                bool rowpath = false;
                                // When the last two characters parse as an integer, they are a row
                                // ID and the lookup goes to the rows. Otherwise the last character
                                // is a column ID.
                                if (path.Length > 1)
                                {
                                    int dummy;
                                    // int.TryParse accepts any two characters that form an
                                    // integer, so a rest ending in "07" is read as row "07" while
                                    // one ending in "7c" is not.
                                    rowpath = int.TryParse(path.Substring(path.Length - 2, 2), out dummy);
                                }
                                // Row lookup returns the row item itself, not a cell in it. The
                                // characters before the last two are not checked here, so only the
                                // two-digit tail picks the row.
                                if (rowpath)
                                {
                                    string id = path.Substring(path.Length - 2, 2);
                                    foreach (SchemaRowItem row in schemaitemtable.RowItems)
                                    {
                                        if (id == row.ID)
                                            return row;
                                    }
                                }
                                else
                                {
                                    // The last character picks the column. For example, a rest of
                                    // "B" selects the column with ID "B".
                                    string id = path.Substring(path.Length - 1, 1);
                                    foreach (SchemaColumnItem column in schemaitemtable.ColumnItems)
                                    {
                                        if (id == column.ID)
                                        {
                                            // Column Command
                                            foreach (SchemaItem si in column.BaseSchemaItems)
                                            {
                                                // The whole remaining path, not just its last
                                                // character, is compared with each cell ID. When no
                                                // cell matches, the column itself is returned.
                                                if (path == si.ID)
                                                    return si;
                                            }
                                            return column;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        return item;
                }
                // Reached for a null path, a leaf with path left over, or a menu, row or column
                // search that found nothing.
                return null;
            }
            catch
            {
                // Exceptions give the same null as a failed lookup, so callers cannot tell the two
                // apart.
                return null;
            }
        }

        /// <summary>
        /// Derives a parent path from the path text alone, without looking at the tree. A trailing
        /// two-digit row ID is dropped whole: "A3B12" gives "A3B". When the two characters before
        /// the last one are digits, only the last character goes: "A3B12c" gives "A3B12". Otherwise
        /// one character is dropped. An empty path gives null.
        /// </summary>
        public static string ParentPathOfPath(string path)
        {
            // The path must not be null, because Length is read here without a guard.
            if (path.Length > 0)
            {
                if (path.Length > 1)
                {
                    int dummy;
                    // A two-digit tail is taken as a row ID and dropped whole. For example, "X07"
                    // gives "X".
                    if (int.TryParse(path.Substring(path.Length - 2, 2), out dummy))
                        return path.Substring(0, path.Length - 2);
                    // This is checked only after the two-digit tail test fails. A digit pair just
                    // before a single last character, such as "X07b", gives "X07".
                    if (path.Length > 2 && int.TryParse(path.Substring(path.Length - 3, 2), out dummy))
                        return path.Substring(0, path.Length - 1);
                }

                // The default case drops one character, so "AB" gives "A" and a one-character path
                // gives "", which ItemOfPath resolves to the item it starts from.
                string parentpath = path.Substring(0, path.Length - 1);
                string id = path.Substring(path.Length - 1, 1);
                // A lowercase last character marks a column command. If the character before it is
                // a digit, two more characters are removed, so "AB3c" becomes "AB3" and then "A".
                if ("abcdefghijklmnopqrstuvwxyz".Contains(id)) // Column Command
                {
                    // This is the character just before the lowercase one, the one that decides
                    // whether two more characters are removed.
                    string checknumber = parentpath.Substring(parentpath.Length - 1, 1);
                    if ("0123456789".Contains(checknumber))
                        parentpath = parentpath.Remove(parentpath.Length - 2, 2);
                }
                // Returned as text; nothing checks that the result names an existing item.
                return parentpath;
            }
            else
                return null;
        }

        /// <summary>
        /// Works through the path text: ParentPathOfPath trims item.Path, and ItemOfPath walks down
        /// from mainmenu. An item with path "A" gets parent path "", which resolves to mainmenu
        /// itself. An empty item path gives a null parent path, so the result is null. The item and
        /// its Path must not be null.
        /// </summary>
        public static SchemaItem ParentOfItem(SchemaItem mainmenu, SchemaItem item)
        {
            string parentpath = SchemaHelper.ParentPathOfPath(item.Path);
            return SchemaHelper.ItemOfPath(mainmenu, parentpath);
        }

        /// <summary>
        /// Depth-first search for the first item with the attribute. A menu is never returned for
        /// the DEVICE_NUMBER attribute, so the search goes on to a non-menu item with that
        /// attribute. Null input or any exception returns null.
        /// </summary>
        public static SchemaItem ItemOfAttribute(SchemaItem item, byte attribute)
        {
            // The catch below turns any exception in the recursion into null, the same result as
            // no match.
            try
            {
                SchemaItem subitem = null;
                if (item != null)
                {
                    // For example, a search for DEVICE_NUMBER passes over a menu that carries that
                    // attribute and keeps looking among its children.
                    if (item.Attribute == attribute && !(item is SchemaItemMenu && attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.DEVICE_NUMBER))
                        return item;
                    else
                    {
                        SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                        if (schemaitemmenu != null)
                        {
                            // Children are searched in order, and the first non-null result from a
                            // subtree is returned.
                            foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                            {
                                subitem = ItemOfAttribute(si, attribute);
                                if (subitem != null)
                                    return subitem;
                            }

                        }
                        else
                        {
                            SchemaItemTable schemaitemtable = item as SchemaItemTable;
                            if (schemaitemtable != null)
                            {
                                // Each column gets the recursive call, but this method has no loop
                                // over a column's cells, so a table's cells are not searched from
                                // here.
                                foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                                {
                                    subitem = ItemOfAttribute(schemacolumnitem, attribute);
                                    if (subitem != null)
                                        return subitem;
                                }
                            }
                            else
                            {
                                SchemaRowItem schemarowitem = item as SchemaRowItem;
                                if (schemarowitem != null)
                                {
                                    // The table branch above visits columns, not rows, so this
                                    // branch matters when the search starts at a row, as
                                    // TestModeReplacementParameters does.
                                    foreach (SchemaItem si in schemarowitem.SchemaItems)
                                    {
                                        subitem = ItemOfAttribute(si, attribute);
                                        if (subitem != null)
                                            return subitem;
                                    }
                                }
                            }
                        }
                    }
                }
                // Null item, or no match anywhere in this subtree.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Depth-first search for the first item at the address, descending into menus and table
        /// columns. Exceptions, including a null item, return null.
        /// </summary>
        public static SchemaItem ItemOfAddress(SchemaItem item, ushort address)
        {
            try
            {
                SchemaItem subitem = null;
                // The item itself is tested before its children, so a menu or table whose own
                // address matches is returned before anything inside it.
                if (item.Address == address)
                    return item;
                else
                {
                    SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                    if (schemaitemmenu != null)
                    {
                        // Menu children are searched in order, and the first hit is returned.
                        foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                        {
                            subitem = ItemOfAddress(si, address);
                            if (subitem != null)
                                return subitem;
                        }

                    }
                    else
                    {
                        SchemaItemTable schemaitemtable = item as SchemaItemTable;
                        if (schemaitemtable != null)
                        {
                            // Only the columns are tested. Cells and rows are not looped over
                            // here, so their addresses are not found.
                            foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                            {
                                subitem = ItemOfAddress(schemacolumnitem, address);
                                if (subitem != null)
                                    return subitem;
                            }
                        }
                    }
                }
                // No match in this subtree.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first item whose index equals the argument exactly. Inside a row, however, a
        /// cell matches when its index only starts with the argument.
        /// </summary>
        public static SchemaItem ItemOfIndex(SchemaItem item, string index)
        {
            // StartsWith below throws when a cell's Index or the argument is null. The catch turns
            // that into a null result.
            try
            {
                if (item != null)
                {
                    SchemaItem subitem = null;
                    // An exact, case-sensitive string comparison.
                    if (item.Index == index)
                        return item;
                    else
                    {
                        SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                        if (schemaitemmenu != null)
                        {
                            // Depth first through the menu children.
                            foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                            {
                                subitem = ItemOfIndex(si, index);
                                if (subitem != null)
                                    return subitem;
                            }
                        }
                        else
                        {
                            SchemaItemTable schemaitemtable = item as SchemaItemTable;
                            if (schemaitemtable != null)
                            {
                                // Columns are matched on their own index, exactly. Their cells are
                                // not looped over here.
                                foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                                {
                                    subitem = ItemOfIndex(schemacolumnitem, index);
                                    if (subitem != null)
                                        return subitem;
                                }
                            }
                            // The table branch above does not visit rows, so this prefix match
                            // applies when a row is reached directly, as in the row searches of
                            // TestModeReplacementParameters.
                            SchemaRowItem schemarowitem = item as SchemaRowItem;
                            if (schemarowitem != null)
                            {
                                foreach (SchemaItem si in schemarowitem.SchemaItems)
                                {
                                    // For example, index "generic-measurement-table-unit" matches
                                    // any cell whose index begins with that text, and the first
                                    // such cell in the row's order wins.
                                    if (si.Index.StartsWith(index))
                                        return si;
                                }
                            }
                        }
                    }
                }
                // Null item, or nothing found.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A depth-first search for a command item whose Command byte equals the argument. Menus
        /// are searched through their children. In a table, a command column with that byte is
        /// returned as the column itself, not one of its cells. The catch turns any exception into
        /// null.
        /// </summary>
        public static SchemaItem ItemOfCommand(Models.Items.SchemaItem item, byte command)
        {
            try
            {
                SchemaItem subitem = null;
                SchemaItemCommand schemaitemcommand = item as SchemaItemCommand;
                // A command that does not match ends its branch, since commands have no children
                // to search.
                if (schemaitemcommand != null)
                {
                    if (schemaitemcommand.Command == command)
                        return item;
                }
                else
                {
                    SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                    if (schemaitemmenu != null)
                    {
                        foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                        {
                            subitem = ItemOfCommand(si, command);
                            if (subitem != null)
                                return subitem;
                        }
                    }
                    else
                    {
                        SchemaItemTable schemaitemtable = item as SchemaItemTable;
                        if (schemaitemtable != null)
                        {
                            foreach (SchemaColumnItem colitem in schemaitemtable.ColumnItems)
                            {
                                SchemaColumnItemCommand schemacolumnitemcommand = colitem as SchemaColumnItemCommand;
                                // Only columns of the command column type are tested. Other
                                // columns are passed over.
                                if (schemacolumnitemcommand != null && schemacolumnitemcommand.Command == command)
                                {
                                    return colitem;
                                }
                                else if (subitem != null)
                                    return subitem;
                            }
                        }
                    }
                }

                // This is also the result for leaves that are not commands.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Follows two hops. First, the item's Reference is looked up as an address in mainmenu.
        /// Then, when the item found there has a unit-change attribute, a second search by
        /// attribute finds the decimals item. A null item, a reference of ushort.MaxValue, a
        /// missing step or any other attribute gives null. CorrectFloatValue uses the result to set
        /// the float precision.
        /// </summary>
        public static SchemaItem DecimalItemOfItem(SchemaItem mainmenu, SchemaItem item)
        {
            // A reference of ushort.MaxValue means there is no referenced item.
            if (item != null && item.Reference != ushort.MaxValue)
            {
                // The parameter is reused, so from here on item is the referenced item, not the
                // one the caller passed.
                item = ItemOfAddress(mainmenu, item.Reference);
                if (item != null)
                {
                    // Attributes 0x40..0x4F pair with a decimals attribute 16 higher, 0x50..0x5F.
                    // For example, 0x42 looks up 0x52. Only integer and byte items count as a
                    // decimals source.
                    if (item.Attribute >= AttributeConstants.UNIT_CHANGE_00 && item.Attribute <= AttributeConstants.UNIT_CHANGE_15)
                    {
                        // look for attribute unit in mainmenu
                        item = SchemaHelper.ItemOfAttribute(mainmenu, (byte)(item.Attribute + 16));
                        if (item != null)
                        {
                            // A decimals item of any other type, such as a float, also gives null.
                            switch (item.ItemType)
                            {
                                case SchemaItemType.ITEMINTEGER:
                                case SchemaItemType.ITEMBYTE:
                                case SchemaItemType.ITEMBYTESIGNED:
                                    return item;
                            }
                        }
                    }
                }
            }
            // This is also the result when item is null.
            return null;
        }

        /// <summary>
        /// Only integer, byte, text and hex text items are compared by value. Every other type is
        /// still searched below, so the first match in depth-first order wins.
        /// </summary>
        public static SchemaItem ItemOfValue(SchemaItem item, string value)
        {
            // The catch turns any failure during the walk into null.
            try
            {
                SchemaItem subitem = null;
                if (item != null)
                {
                    switch (item.ItemType)
                    {
                        case SchemaItemType.ITEMINTEGER:
                        case SchemaItemType.ITEMBYTE:
                        case SchemaItemType.ITEMTEXT:
                        case SchemaItemType.ITEMHEXTEXT:
                        case SchemaItemType.ITEMBYTESIGNED:
                            // An exact string comparison, so "05" does not match "5".
                            if (item.Value == value)
                                return item;
                            break;
                    }

                    // Non-value types, and value types that did not match, continue into their
                    // children below.
                    SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                    if (schemaitemmenu != null)
                    {
                        foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                        {
                            subitem = ItemOfValue(si, value);
                            if (subitem != null)
                                return subitem;
                        }
                    }
                    else
                    {
                        SchemaItemTable schemaitemtable = item as SchemaItemTable;
                        if (schemaitemtable != null)
                        {
                            foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                            {
                                subitem = ItemOfValue(schemacolumnitem, value);
                                if (subitem != null)
                                    return subitem;
                            }
                        }
                        else
                        {
                            // Columns search their own SchemaItems here, so table cell values can
                            // match, unlike in ItemOfAttribute and ItemOfAddress.
                            SchemaColumnItem schemacolumnitem = item as SchemaColumnItem;
                            if (schemacolumnitem != null)
                            {
                                foreach (SchemaItem si in schemacolumnitem.SchemaItems)
                                {
                                    subitem = ItemOfValue(si, value);
                                    if (subitem != null)
                                        return subitem;
                                }
                            }
                            else
                            {
                                // Rows search their own cells in order.
                                SchemaRowItem schemarowitem = item as SchemaRowItem;
                                if (schemarowitem != null)
                                {
                                    foreach (SchemaItem si in schemarowitem.SchemaItems)
                                    {
                                        subitem = ItemOfValue(si, value);
                                        if (subitem != null)
                                            return subitem;
                                    }
                                }
                            }
                        }
                    }
                }
                // Null item, or no match in this subtree.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Combo-type items give the label of the selected entry, or null when nothing is selected.
        /// Other items give their raw value.
        /// </summary>
        public static string UnitOfItem(SchemaItem item)
        {
            // A null item returns null.
            if (item != null)
            {
                if (item != null)
                {
                    switch (item.ItemType)
                    {
                        case SchemaItemType.ITEMCOMBO:
                        case SchemaItemType.ITEMADVANCEDCOMBO:
                        case SchemaItemType.ITEMSINGLECHOICECHECKBOXGROUP:
                        case SchemaItemType.ITEMECOMBO:
                            // The four combo-like types are expected to be SchemaItemCombo
                            // instances, because SelectedComboItem is read without checking the
                            // cast result.
                            SchemaItemCombo schemaitemcombo = item as SchemaItemCombo;
                            if (schemaitemcombo.SelectedComboItem != null)
                                return schemaitemcombo.SelectedComboItem.Label;
                            else
                                return null;
                        default:
                            // For example, an integer item holding "3" gives "3" as its unit text.
                            return item.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the whole tree. A menu takes the assistant command of a direct child whose index
        /// names an external protocol function. When several children match, the last one wins.
        /// </summary>
        public static void UpdateAssistantCommands(SchemaObject schema)
        {
            // The out value is not used here. Only the assignments made to menus inside the walk
            // matter.
            Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands command;
            SchemaHelper.UpdateAssistantCommands(schema.MainMenu, out command);
        }

        /// <summary>
        /// The return value tells the caller whether this item's own index named one of the four
        /// functions, and command carries the matching value back to the parent menu.
        /// </summary>
        private static bool UpdateAssistantCommands(SchemaItem item, out Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands command)
        {
            bool result = false;
            // Reset first, so an item with any other index reports None.
            command = Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands.None;

            switch (item.Index)
            {
                case "MRL_EXTERNAL_PROTOCOL_FUNCTION_1":
                    command = Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands.ExternalProtocol1;
                    result = true;
                    break;
                case "MRL_EXTERNAL_PROTOCOL_FUNCTION_2":
                    command = Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands.ExternalProtocol2;
                    result = true;
                    break;
                case "MRL_EXTERNAL_PROTOCOL_FUNCTION_3":
                    command = Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands.ExternalProtocol3;
                    result = true;
                    break;
                case "MRL_EXTERNAL_PROTOCOL_FUNCTION_4":
                    command = Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands.ExternalProtocol4;
                    result = true;
                    break;
            }

            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                {
                    // The same out variable is passed to each child in turn, so only the value a
                    // child leaves behind is seen. A child whose own index is none of the four
                    // returns false and is ignored.
                    if (SchemaHelper.UpdateAssistantCommands(si, out command))
                    {
                        if (command != Commander.Core.Schema.Helper.Schema.Constants.AssistantCommands.None)
                            schemaitemmenu.AssistantCommand = command;
                    }
                }
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                    {
                        // Columns are walked for their indices, but their results are not stored
                        // on the table.
                        SchemaHelper.UpdateAssistantCommands(schemacolumnitem, out command);
                    }
                }
            }

            // Reports only whether this item's own index matched, not what its children found.
            return result;
        }

        /// <summary>
        /// True when any item carrying the attribute is both modified and of a value type. The
        /// search descends into menus and into the cells of value-type table columns.
        /// </summary>
        public static bool CheckAttributeModified(SchemaItem item, byte attribute)
        {
            // A null item gives false.
            if (item != null)
            {
                // Only the value types listed first are tested directly. Commands and any unlisted
                // type give false without any search below them.
                switch (item.ItemType)
                {
                    case SchemaItemType.ITEMINTEGER:
                    case SchemaItemType.ITEMFLOAT:
                    case SchemaItemType.ITEMFLOATINTERPOLATED:
                    case SchemaItemType.ITEMBYTE:
                    case SchemaItemType.ITEMCOMBO:
                    case SchemaItemType.ITEMSINGLECHOICECHECKBOXGROUP:
                    case SchemaItemType.ITEMMULTIPLECHOICECHECKBOXGROUP:
                    case SchemaItemType.ITEMADVANCEDCOMBO:
                    case SchemaItemType.ITEMECOMBO:
                    case SchemaItemType.ITEMTEXT:
                    case ItemTypeConstants.COMBO_REF_8:
                    case ItemTypeConstants.COMBO_X:
                    case ItemTypeConstants.COMBO_REF_X:
                    case SchemaItemType.ITEMTIME:
                    case SchemaItemType.ITEMTIMEGROUP:
                    case SchemaItemType.ITEMDATE:
                    case SchemaItemType.ITEMBYTESIGNED:
                    case SchemaItemType.ITEMFLOATEMPTY:
                    case SchemaItemType.ITEMHEXTEXT:
                    case SchemaItemType.ITEMINTEGERCOMBO:
                        // Both conditions must hold, so a modified item with a different attribute
                        // does not count.
                        if ((item.Attribute == attribute) && (item.Modified == true))
                            return true;
                        break;
                    case SchemaItemType.ITEMMENU:
                        // Menus are recognized by ItemType and then cast. A menu-typed item that
                        // is not a SchemaItemMenu is skipped.
                        SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                        if (schemaitemmenu != null)
                        {
                            foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                            {
                                if (CheckAttributeModified(si, attribute))
                                    return true;
                            }
                        }
                        break;
                    case SchemaItemType.ITEMTABLE:
                    case SchemaItemType.ITEMADVANCEDTABLE:
                    case SchemaItemType.ITEMMEASTABLESTATIC:
                    case SchemaItemType.ITEMMEASTABLE:
                        // Tables are recognized by ItemType and then cast, in the same way as
                        // menus above.
                        SchemaItemTable schemaitemtable = item as SchemaItemTable;
                        if (schemaitemtable != null)
                        {
                            foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                            {
                                // Each column is judged by its own type. This list leaves out
                                // ITEMMULTIPLECHOICECHECKBOXGROUP, which the outer list includes,
                                // so the cells of such columns are not searched.
                                switch (schemacolumnitem.ItemType)
                                {
                                    case SchemaItemType.ITEMINTEGER:
                                    case SchemaItemType.ITEMFLOAT:
                                    case SchemaItemType.ITEMFLOATINTERPOLATED:
                                    case SchemaItemType.ITEMBYTE:
                                    case SchemaItemType.ITEMCOMBO:
                                    case SchemaItemType.ITEMSINGLECHOICECHECKBOXGROUP:
                                    case SchemaItemType.ITEMADVANCEDCOMBO:
                                    case SchemaItemType.ITEMECOMBO:
                                    case SchemaItemType.ITEMTEXT:
                                    case ItemTypeConstants.COMBO_REF_8:
                                    case ItemTypeConstants.COMBO_X:
                                    case ItemTypeConstants.COMBO_REF_X:
                                    case SchemaItemType.ITEMTIME:
                                    case SchemaItemType.ITEMTIMEGROUP:
                                    case SchemaItemType.ITEMDATE:
                                    case SchemaItemType.ITEMBYTESIGNED:
                                    case SchemaItemType.ITEMFLOATEMPTY:
                                    case SchemaItemType.ITEMHEXTEXT:
                                    case SchemaItemType.ITEMINTEGERCOMBO:
                                        // The column's own attribute and Modified flag are not
                                        // checked. Each cell goes back through the switch above
                                        // and is judged by its own type, attribute and flag.
                                        foreach (SchemaItem si in schemacolumnitem.BaseSchemaItems)
                                        {
                                            if (CheckAttributeModified(si, attribute))
                                                return true;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
            // No modified item with the attribute was found, or item was null.
            return false;
        }

        /// <summary>
        /// The maintenance attribute counts only for the Melvato role. 255 never counts, and every
        /// other attribute always does.
        /// </summary>
        public static bool CheckAttributeMaintenance(byte attribute)
        {
            // There are three outcomes: MAINTENANCE depends on the role, NOT_SET is rejected, and
            // any other attribute passes for every role.
            switch (attribute)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MAINTENANCE:
                    // Only Administrator gets true. Expert, Remote and Normal get false for this
                    // attribute.
                    if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Administrator)
                        return true;
                    else
                        return false;
                case AttributeConstants.NOT_SET:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Read-only attributes are disabled for every role. Beyond those, Melvato enables
        /// everything, Advanced and Remote lose maintenance and software version, Customer loses a
        /// longer list, and unknown roles get nothing.
        /// </summary>
        public static bool CheckAttributeEnabled(byte attribute)
        {
            // The six attributes below are checked before the role, so they are disabled even for
            // Administrator.
            switch (attribute)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.PROVIDER_INFORMATION_VALUE:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.PROVIDER_SERIAL_NUMBER:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.CALIBRATION_VALUE:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.TOTAL_STAT_VALUE:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.LAST_STORE_VALUE:
                    return false;
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_TABLE:
                    return false;
                default:
                    switch (ConfigObject.Instance.AuthorizationType)
                    {
                        // Administrator enables every attribute not rejected above.
                        case AuthorizationType.Administrator:
                            return true;
                        case AuthorizationType.Expert:
                        case AuthorizationType.Remote:
                            // Expert and Remote share this rule and lose only these two
                            // attributes.
                            if ((attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MAINTENANCE) ||
                                (attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.SOFTWARE_VERSION))
                                return false;
                            else
                                return true;
                        case AuthorizationType.Normal:
                            // Normal loses MAINTENANCE, PROPERTY_CODE_1, PROPERTY_CODE_2,
                            // ENH_MODE_WAV, FORM_MODE and SOFTWARE_VERSION, and keeps everything
                            // else.
                            switch (attribute)
                            {
                                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MAINTENANCE:
                                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.PROPERTY_CODE_1:
                                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.PROPERTY_CODE_2:
                                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.ENH_MODE_WAV:
                                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.FORM_MODE:
                                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.SOFTWARE_VERSION:
                                    return false;
                                default:
                                    return true;
                            }
                        // Any other AuthorizationType value disables the item.
                        default:
                            return false;
                    }
            }
        }

        /// <summary>
        /// A disabled parent forces all descendants disabled. Otherwise each child is judged by its
        /// own attribute. The recursive call receives the child's result, so an already disabled
        /// child stays disabled.
        /// </summary>
        public static void UpdateAttributeEnabled(SchemaItem item, bool isdisabled)
        {
            // isdisabled wins over the item's own attribute.
            if (isdisabled)
                item.AttributeEnabled = false;
            else
                item.AttributeEnabled = CheckAttributeEnabled(item.Attribute);

            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                {
                    // This reads the parent's flag that was just set. The child's value set here
                    // is worked out again by the call below, which reaches the same result because
                    // it checks the same attribute.
                    if (item.AttributeEnabled == false)
                        si.AttributeEnabled = false;
                    else
                        si.AttributeEnabled = CheckAttributeEnabled(si.Attribute);
                    // Passing the child's result down means a disabled child disables its whole
                    // subtree.
                    UpdateAttributeEnabled(si, !(si.AttributeEnabled));
                }
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    // Columns and their cells are set directly here. Table columns are not passed
                    // back into this method.
                    foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                    {
                        if (item.AttributeEnabled == false)
                            schemacolumnitem.AttributeEnabled = false;
                        else
                            schemacolumnitem.AttributeEnabled = CheckAttributeEnabled(schemacolumnitem.Attribute);
                        // For Customer, the last TechnicsRows cells of each column are disabled.
                        // For example, with 10 cells and 2 technics rows, cells 8 and 9 are
                        // disabled.
                        for (int i = 0; i < schemacolumnitem.ItemsCount; i++)
                        {
                            // Cells take the column's flag first, so a disabled column disables
                            // all its cells for every role.
                            schemacolumnitem.BaseSchemaItems[i].AttributeEnabled = schemacolumnitem.AttributeEnabled;
                            // Only for Normal are the trailing technics rows removed. With
                            // TechnicsRows 0 the condition below is never true, so no extra cell
                            // is disabled.
                            if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Normal)
                            {
                                // For example, ItemsCount 5 with TechnicsRows 5 disables every
                                // cell, and a TechnicsRows value larger than ItemsCount does the
                                // same.
                                if (i >= schemacolumnitem.ItemsCount - schemacolumnitem.TechnicsRows)
                                    schemacolumnitem.BaseSchemaItems[i].AttributeEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Melvato sees everything. Advanced, Remote and Customer hide maintenance and attribute
        /// 45, and unknown roles see nothing.
        /// </summary>
        public static bool CheckAttributeVisible(byte attribute)
        {
            // Depends only on the role and the attribute. Unlike CheckAttributeEnabled, no
            // attribute is hidden for every role.
            switch (ConfigObject.Instance.AuthorizationType)
            {
                case AuthorizationType.Administrator:
                    return true;
                case AuthorizationType.Expert:
                case AuthorizationType.Remote:
                    // Expert and Remote use the same rule as Normal below, written as a separate
                    // branch.
                    if ((attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MAINTENANCE) ||
                        (attribute == AttributeConstants.ADMIN_VISIBLE))
                        return false;
                    else
                        return true;
                case AuthorizationType.Normal:
                    if ((attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MAINTENANCE) ||
                        (attribute == AttributeConstants.ADMIN_VISIBLE))
                        return false;
                    else
                        return true;
                default:
                    // Any other AuthorizationType value hides every item.
                    return false;
            }
        }

        /// <summary>
        /// Children are only updated when the parent is visible. Below a hidden item they keep
        /// their previous state.
        /// </summary>
        public static void UpdateAttributeVisibile(SchemaItem item)
        {
            // The item's own flag is always worked out again, even when the method is called
            // directly on an item below a hidden parent.
            item.AttributeVisible = CheckAttributeVisible(item.Attribute);
            if (item.AttributeVisible)
            {
                SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                // Recursion happens only below visible items.
                if (schemaitemmenu != null)
                {
                    foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                    {
                        UpdateAttributeVisibile(si);
                    }
                }
                else
                {
                    SchemaItemTable schemaitemtable = item as SchemaItemTable;
                    if (schemaitemtable != null)
                    {
                        // Columns get their own flag. Their cells and the table's rows are not
                        // updated here.
                        foreach (SchemaColumnItem schemacolumnitem in schemaitemtable.ColumnItems)
                        {
                            UpdateAttributeVisibile(schemacolumnitem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Command items, and the cells of command columns, are enabled only when the schema comes
        /// from the device.
        /// </summary>
        public static void UpdateSourceEnabled(SchemaItem item, Commander.Core.Schema.Helper.Schema.Constants.SchemaSource source)
        {
            // A command is set and the walk stops. Other leaves keep their SourceEnabled value.
            if (item is SchemaItemCommand)
                item.SourceEnabled = (source == Commander.Core.Schema.Helper.Schema.Constants.SchemaSource.Device);
            else
            {
                SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                if (schemaitemmenu != null)
                {
                    foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                    {
                        UpdateSourceEnabled(si, source);
                    }
                }
                else
                {
                    SchemaItemTable schemaitemtable = item as SchemaItemTable;
                    if (schemaitemtable != null)
                    {
                        foreach (SchemaColumnItem colitem in schemaitemtable.ColumnItems)
                        {
                            // Only command columns are touched, and only their cells. The column
                            // item's own flag and the cells of other columns keep their values.
                            if (colitem is SchemaColumnItemCommand)
                            {
                                for (int i = 0; i < colitem.ItemsCount; i++)
                                {
                                    // Cells from index 0 to ItemsCount - 1 are set, so ItemsCount
                                    // must not exceed BaseSchemaItems.Count.
                                    colitem.BaseSchemaItems[i].SourceEnabled = (source == Commander.Core.Schema.Helper.Schema.Constants.SchemaSource.Device);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the two calibration start commands are affected; they need the Advanced device
        /// level. Other commands keep their state, and tables are not visited.
        /// </summary>
        public static void UpdateDeviceLevelEnabled(SchemaItem item, byte devicelevel)
        {
            // Menus are the only containers walked. Tables and their command columns are not
            // visited.
            SchemaItemCommand schemaitemcommand = item as SchemaItemCommand;
            if (schemaitemcommand != null)
            {
                switch (schemaitemcommand.Command)
                {
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_PROV_CALIBRATE_P_START:
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_PROV_CALIBRATE_W_START:
                        // The byte is cast to DeviceLevel. Only Advanced enables the two start
                        // commands, and any other level disables them.
                        item.DeviceLevelEnabled = ((DeviceLevel)devicelevel == DeviceLevel.Advanced);
                        break;
                }
            }
            else
            {
                SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                if (schemaitemmenu != null)
                {
                    foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                    {
                        UpdateDeviceLevelEnabled(si, devicelevel);
                    }
                }
            }
        }

        /// <summary>
        /// Commands are disabled while there are unsaved modifications.
        /// </summary>
        public static void UpdateModifiedEnabled(SchemaItem item, bool modified)
        {
            // The same walk as UpdateSourceEnabled: commands and the cells of command columns get
            // the flag, and other items keep theirs.
            if (item is SchemaItemCommand)
                item.ModifiedEnabled = !(modified);
            else
            {
                SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
                if (schemaitemmenu != null)
                {
                    foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                    {
                        UpdateModifiedEnabled(si, modified);
                    }
                }
                else
                {
                    SchemaItemTable schemaitemtable = item as SchemaItemTable;
                    if (schemaitemtable != null)
                    {
                        foreach (SchemaColumnItem colitem in schemaitemtable.ColumnItems)
                        {
                            if (colitem is SchemaColumnItemCommand)
                            {
                                for (int i = 0; i < colitem.ItemsCount; i++)
                                {
                                    // For example, modified true disables these cells, and a later
                                    // call with false enables them again.
                                    colitem.BaseSchemaItems[i].ModifiedEnabled = !(modified);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Melvato and Remote always allow the overlay. Overlays 1..3 need the complete
        /// parametrisation session, and overlay 30 also allows the assistant measurement selection.
        /// Overlays 0, 255 and any other number, or a schema without a main menu, allow it.
        /// </summary>
        public static bool CheckOverlayEnabled(SchemaObject schema)
        {
            // A schema without a main menu skips both switches and gets true.
            if (schema.MainMenu != null)
            {
                // The role is checked first, so the session does not matter for Administrator and
                // Remote.
                switch (ConfigObject.Instance.AuthorizationType)
                {
                    case AuthorizationType.Administrator:
                    case AuthorizationType.Remote:
                        return true;
                }

                // For the other roles, the schema's overlay number decides whether the program
                // session is consulted.
                switch (schema.OverlayNumber)
                {
                    case 0:
                    case 255:
                        // Overlays 0 and 255 leave the switch and reach the final true, as does
                        // any number not listed.
                        break;
                    case 1:
                    case 2:
                    case 3:
                        // Any other session, including the assistant measurement selection,
                        // disables overlays 1, 2 and 3.
                        if (ConfigObject.Instance.ProgramSession == (ProgramSession.ShowParametrisationComplete))
                            return true;
                        else
                            return false;
                    case 30:
                        // Overlay 30 allows two sessions, and every other session disables it.
                        switch (ConfigObject.Instance.ProgramSession)
                        {
                            case ProgramSession.ShowParametrisationComplete:
                            case ProgramSession.ShowAssistantSelectMeasurement:
                                return true;
                            default:
                                return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// The overlay check runs once for the schema, and its result is spread over the whole
        /// tree. Without a main menu nothing changes.
        /// </summary>
        public static void UpdateOverlayEnabled(SchemaObject schema)
        {
            if (schema.MainMenu != null)
            {
                SchemaHelper.UpdateOverlayEnabled(schema.MainMenu, SchemaHelper.CheckOverlayEnabled(schema));
            }
        }

        public static void UpdateOverlayEnabled(SchemaItem item, bool overlayenabled)
        {
            // The same flag goes to every node; there is no rule for individual items.
            item.OverlayEnabled = overlayenabled;

            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                {
                    // The child is set here and set again at the start of the recursive call.
                    si.OverlayEnabled = overlayenabled;
                    UpdateOverlayEnabled(si, overlayenabled);
                }
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    foreach (SchemaColumnItem colitem in schemaitemtable.ColumnItems)
                    {
                        // Columns are handled here rather than by recursion, so each column and
                        // its first ItemsCount cells get the flag. Rows are not touched.
                        colitem.OverlayEnabled = overlayenabled;
                        for (int i = 0; i < colitem.ItemsCount; i++)
                        {
                            colitem.BaseSchemaItems[i].OverlayEnabled = overlayenabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag on menus, tables, their columns and rows. Leaf items and column cells keep
        /// their own flag.
        /// </summary>
        public static void UpdateModifies(SchemaItem item, bool modified)
        {
            // Leaf children of a menu pass through this method without any change.
            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                {
                    SchemaHelper.UpdateModifies(si, modified);
                }
                // The menu's flag is set after all its children.
                item.Modified = modified;
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    foreach (SchemaColumnItem colitem in schemaitemtable.ColumnItems)
                    {
                        colitem.Modified = modified;
                    }
                    // Uses BaseRowItems, while the columns come from ColumnItems. Cells keep their
                    // own flags.
                    foreach (SchemaRowItem rowitem in schemaitemtable.BaseRowItems)
                    {
                        rowitem.Modified = modified;
                    }
                    // The table's own flag comes last, after its columns and rows.
                    item.Modified = modified;
                }
            }
        }

        /// <summary>
        /// Returns true (visible) for an empty value. Otherwise the value is a 1-based bit number
        /// into the 16-bit pattern, read low bit first: "3" tests bit 2, and a set bit means
        /// hidden. Values outside 1..32 or non-numeric values throw, because the bit array holds
        /// the 32 bits of an int.
        /// </summary>
        public static bool CheckVisibility(ushort bitpattern, string value)
        {
            // The default is visible; only a set bit can hide.
            bool result = true;

            if (value != "")
            {
                // BitArray built from an int holds 32 bits, so bits 16..31 of a ushort pattern are
                // always zero.
                System.Collections.BitArray patternbits = new System.Collections.BitArray(new int[] { bitpattern });
                // Gives 32 booleans in index order; Select(bit => bit) leaves them unchanged.
                bool[] bits = patternbits.Cast<bool>().Select(bit => bit).ToArray();

                // Convert.ToInt32 throws FormatException on text that is not a number. For
                // example, bitpattern 0x0005 with value "1" tests bit 0, which is set, so the
                // result is false; value "2" tests bit 1, which is clear, so the result is true.
                int bitposition = Convert.ToInt32(value) - 1;
                // Negated, so a set bit hides and a clear bit shows.
                result = !(bits[bitposition]);
            }

            return result;
        }

        /// <summary>
        /// Decides whether a command is shown. Protocol commands 0xD0..0xEA and 0xF0..0xFA are
        /// always shown. Calibration is hidden from Customer, and SIM PIN change is shown only to
        /// Melvato. Tariff and unlisted commands are hidden.
        /// </summary>
        public static bool CommandVisibility(byte value)
        {
            // Command values that no case names are hidden.
            switch (value)
            {
                // Control - System Commands
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_SET_DEFAULT:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_NEW_DEFAULT:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_OVERLAY_DEFAULT:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_CONFIG_ALL_DEFAULT:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_EXTERNAL_PROTOCOL_FUNCTION:
                    // These five system commands are shown for every role and session.
                    return true;
                // Control - Tariff
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_RESET:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_100:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_80:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_50:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_DYNNODE:
                    // Tariff commands are hidden for every role, although CommandIsTestMode counts
                    // them as test commands.
                    return false;
                // Control - Protocol
                case (byte)0xD0:
                case (byte)0xD1:
                case (byte)0xD2:
                case (byte)0xD3:
                case (byte)0xD4:
                case (byte)0xD5:
                case (byte)0xD6:
                case (byte)0xD7:
                case (byte)0xD8:
                case (byte)0xD9:
                case (byte)0xDA:
                case (byte)0xDB:
                case (byte)0xDC:
                case (byte)0xDD:
                case (byte)0xDE:
                case (byte)0xDF:
                case (byte)0xE0:
                case (byte)0xE1:
                case (byte)0xE2:
                case (byte)0xE3:
                case (byte)0xE4:
                case (byte)0xE5:
                case (byte)0xE6:
                case (byte)0xE7:
                case (byte)0xE8:
                case (byte)0xE9:
                case (byte)0xEA:
                case (byte)0xF0:
                case (byte)0xF1:
                case (byte)0xF2:
                case (byte)0xF3:
                case (byte)0xF4:
                case (byte)0xF5:
                case (byte)0xF6:
                case (byte)0xF7:
                case (byte)0xF8:
                case (byte)0xF9:
                case (byte)0xFA:
                    // The protocol range is shown regardless of role.
                    return true;
                // Control - Calibrate
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_PROV_CALIBRATE_P_START:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_PROV_CALIBRATE_W_START:
                    // Expert, Remote and Administrator see the calibration start commands; Normal
                    // does not.
                    if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Normal)
                        return false;
                    else
                        return true;
                // Control - SIM
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_SIM_PIN_CHG:
                    // Expert and Remote do not see the SIM PIN change either.
                    if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Administrator)
                        return true;
                    else
                        return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Test water and ARM mode count only in the complete parametrisation and assistant
        /// measurement sessions. SIM PIN change counts only for Melvato.
        /// </summary>
        public static bool CommandIsTestMode(byte value)
        {
            // Decides whether a command counts as a test command. The session and the role affect
            // only the first two groups below; the others are fixed.
            switch (value)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TEST_WATER_MODE:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_WINDOWS_ARM_MODE:
                    // This depends on ProgramSession alone, not on the role.
                    switch (ConfigObject.Instance.ProgramSession)
                    {
                        case ProgramSession.ShowParametrisationComplete:
                        case ProgramSession.ShowAssistantSelectMeasurement:
                            return true;
                        default:
                            return false;
                    }

                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_SIM_PIN_CHG:
                    if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Administrator)
                        return true;
                    else
                        return false;

                // These four raw command values and the two calibration starts count as test
                // commands in every role and session.
                case (byte)0x01:
                case (byte)0x02:
                case (byte)0x29:
                case (byte)0x2F:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_PROV_CALIBRATE_P_START:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_PROV_CALIBRATE_W_START:
                    return true;

                // Tariff commands count for every role, although CommandVisibility hides them.
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_RESET:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_100:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_80:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_50:
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemCommands.MRL_TARIF_DYNNODE:
                    return true;

                case (byte)0xD0:
                case (byte)0xD1:
                case (byte)0xD2:
                case (byte)0xD3:
                case (byte)0xD4:
                case (byte)0xD5:
                case (byte)0xD6:
                case (byte)0xD7:
                case (byte)0xD8:
                case (byte)0xD9:
                case (byte)0xDA:
                case (byte)0xDB:
                case (byte)0xDC:
                case (byte)0xDD:
                case (byte)0xDE:
                case (byte)0xDF:
                case (byte)0xE0:
                case (byte)0xE1:
                case (byte)0xE2:
                case (byte)0xE3:
                case (byte)0xE4:
                case (byte)0xE5:
                case (byte)0xE6:
                case (byte)0xE7:
                case (byte)0xE8:
                case (byte)0xE9:
                case (byte)0xEA:
                case (byte)0xF0:
                case (byte)0xF1:
                case (byte)0xF2:
                case (byte)0xF3:
                case (byte)0xF4:
                case (byte)0xF5:
                case (byte)0xF6:
                case (byte)0xF7:
                case (byte)0xF8:
                case (byte)0xF9:
                case (byte)0xFA:
                    // The same protocol range as in CommandVisibility, counted for every role.
                    return true;

                default:
                    // Any value not listed is not a test command.
                    return false;
            }
        }

        /// <summary>
        /// Turns an adjust or test command byte into the unit text shown with it, using
        /// ItemOfAttribute and then ItemOfAddress on mainmenu. Each miss returns an empty string
        /// rather than null.
        /// </summary>
        public static string UnitOfTestMode(SchemaItem mainmenu, byte testmode)
        {
            // Adjust commands 0xE0..0xEA map to the test range by adding 0x10, so 0xE3 becomes
            // 0xF3. Values already in 0xF0..0xFE are used as they are, and anything else returns
            // an empty unit. The addition cannot overflow because the input is at most 0xEA.
            if (testmode >= 0xE0 && testmode <= 0xEA)
                testmode += 0x10;
            else if (testmode < 0xF0 || testmode > 0xFE)
                return "";

            // The test-mode byte is used as an attribute. The unit is the value of the item that
            // the attribute item references, or the label of its selected entry when that item is
            // a combo.
            SchemaItem schemaitem = SchemaHelper.ItemOfAttribute(mainmenu, testmode);
            // A missing attribute item gives "".
            if (schemaitem != null)
            {
                // The attribute item's Reference is looked up as an address. A missing referenced
                // item gives "".
                schemaitem = SchemaHelper.ItemOfAddress(mainmenu, schemaitem.Reference);
                if (schemaitem != null)
                {
                    switch (schemaitem.ItemType)
                    {
                        case SchemaItemType.ITEMCOMBO:
                        case SchemaItemType.ITEMADVANCEDCOMBO:
                        case SchemaItemType.ITEMSINGLECHOICECHECKBOXGROUP:
                        case SchemaItemType.ITEMECOMBO:
                            // As in UnitOfItem, these types must be SchemaItemCombo instances.
                            SchemaItemCombo schemaitemcombo = schemaitem as SchemaItemCombo;
                            if (schemaitemcombo.SelectedComboItem != null)
                                return schemaitemcombo.SelectedComboItem.Label;
                            else
                                return "";
                        default:
                            return schemaitem.Value;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Rewrites one item's Reference in place, only for setup ID 20403. Each of the five K1
        /// manual addresses maps to its S3 counterpart. Other setup IDs, and items that reference
        /// any other address, stay unchanged.
        /// </summary>
        public static void ItemPatch(SchemaItem item, ushort setupid)
        {
            // for PE Version
            if (setupid == 20403)
            {
                switch (item.Reference)
                {
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.K1_MANUAL_ADD_VALUE:
                        item.Reference = Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.S3_MANUAL_ADD_VALUE;
                        break;
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.K1_MANUAL_OFFSET_VALUE:
                        item.Reference = Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.S3_MANUAL_OFFSET_VALUE;
                        break;
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.K1_MANUAL_VALUE:
                        item.Reference = Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.S3_MANUAL_VALUE;
                        break;
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.K1_MANUAL_SLOPE:
                        item.Reference = Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.S3_MANUAL_SLOPE;
                        break;
                    case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.K1_MANUAL_DECIMALS:
                        item.Reference = Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAddresses.S3_MANUAL_DECIMALS;
                        break;
                }
            }
        }

        public static bool CheckAPNItems(SchemaObject schema)
        {
            // Each search walks the whole tree from the main menu. The first missing attribute
            // returns false without checking the rest.
            if (SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.GSM_APN_1) == null)
                return false;

            if (SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.GSM_APN_2) == null)
                return false;

            if (SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.GSM_APN_3) == null)
                return false;

            return true;
        }

        /// <summary>
        /// True only when both the internal address key and the device number are readable and
        /// below MaximumKey, and at least one of them differs from the device's values. A missing
        /// item or a null device gives false.
        /// </summary>
        public static bool CheckSendProtocolAddress(SchemaObject schema, StationDevice device)
        {
            // A null device gives false.
            if (device != null)
            {
                SchemaItem protocolitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.DEVICE_INTERN_ADDRESS);
                if (protocolitem == null)
                    return false;
                // StrToByte returns 0xFF when parsing fails. 0xFF is the largest byte, so the
                // check below rejects it whatever MaximumKey is.
                byte protocoladdresskey = ValueHelper.StrToByte(protocolitem.Value, 0xFF);
                if (protocoladdresskey >= (byte)DeviceKeyAddress.MaximumKey)
                    return false;

                SchemaItem devicenumberitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.DEVICE_NUMBER);
                if (devicenumberitem == null)
                    return false;
                // The device number must also pass before any comparison is made. For example, key
                // "3" and number "7" on a device with key 3 and number 7 give false, while number
                // "8" gives true.
                byte devicenumber = ValueHelper.StrToByte(devicenumberitem.Value, 0xFF);
                if (devicenumber >= (byte)DeviceKeyAddress.MaximumKey)
                    return false;

                // The key is compared with the device's ComplexeKey.
                if (protocoladdresskey != device.ComplexeKey)
                    return true;
                if (devicenumber != device.DeviceNumber)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gives four digits, key then device number, for example key 3 and number 7 give "0307".
        /// Any missing or out-of-range part gives an empty string.
        /// </summary>
        public static string ProtocolAddress(SchemaObject schema)
        {
            // The same checks and defaults as CheckSendProtocolAddress, but there is no device to
            // compare with.
            SchemaItem protocolitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.DEVICE_INTERN_ADDRESS);
            if (protocolitem == null)
                return "";
            byte protocoladdresskey = ValueHelper.StrToByte(protocolitem.Value, 0xFF);
            if (protocoladdresskey >= (byte)DeviceKeyAddress.MaximumKey)
                return "";

            SchemaItem devicenumberitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.DEVICE_NUMBER);
            if (devicenumberitem == null)
                return "";
            byte devicenumber = ValueHelper.StrToByte(devicenumberitem.Value, 0xFF);
            if (devicenumber >= (byte)DeviceKeyAddress.MaximumKey)
                return "";

            // Each part is padded to at least two digits with D2, so key 12 and number 5 give
            // "1205".
            return protocoladdresskey.ToString("D2") + devicenumber.ToString("D2");
        }

        #endregion Schema

        #region Schema Parameter

        /// <summary>
        /// The schemas must match in device type, setup and config, otherwise DataNotValid is
        /// returned. Loading stays set during the copy and is restored in the finally block even
        /// when copying throws.
        /// </summary>
        public static int CopySchemaParameter(SchemaObject schemato, SchemaObject schemafrom, bool keepmodified)
        {
            // All three IDs must be equal. Software version and overlay number are not compared.
            if ((schemato.DeviceTypeID != schemafrom.DeviceTypeID) || (schemato.SetupID != schemafrom.SetupID) ||
                (schemato.ConfigID != schemafrom.ConfigID))
                return (int)Commander.Core.Data.Helper.DataHelper.DataResult.DataNotValid;

            // The previous Loading value is restored rather than set to false, so a copy made
            // during an outer load leaves Loading on.
            bool loading = schemato.Loading;
            schemato.Loading = true;
            try
            {
                // The main menus are paired directly. A root whose path or type differs copies
                // nothing, yet the result is still OK.
                CopyItemParameter(schemato.MainMenu, schemafrom.MainMenu, keepmodified);
                // Runs while Loading is still true, after every value has been copied.
                schemato.MeasurementList.UpdateItems(schemato);
            }
            finally
            {
                // Also runs when copying throws, for example when the source tree has fewer
                // children than the target. The exception still reaches the caller.
                schemato.Loading = loading;
            }

            // OK is returned even when parts of the tree were skipped.
            return (int)Commander.Core.Data.Helper.DataHelper.DataResult.OK;
        }

        /// <summary>
        /// Children are paired by position, so both trees must have the same shape. A subtree is
        /// skipped when its path or type differs. Without keepmodified, the copied items are marked
        /// unmodified.
        /// </summary>
        private static void CopyItemParameter(SchemaItem itemto, SchemaItem itemfrom, bool keepmodified)
        {
            // A null on either side skips the pair without any message.
            if (itemto != null && itemfrom != null)
            {
                // first check path
                if ((itemto.Path == itemfrom.Path) && (itemto.ItemType == itemfrom.ItemType))
                {
                    switch (itemto.ItemType)
                    {
                        case SchemaItemType.ITEMMENU:
                            // A menu's own Value is copied, but its Modified flag is left as it
                            // is.
                            itemto.Value = itemfrom.Value;
                            // The loop runs over the target's child count. A source with fewer
                            // children throws an index exception, which this method does not
                            // catch.
                            for (int i = 0; i < ((SchemaItemMenu)itemto).SchemaItems.Count; i++)
                            {
                                CopyItemParameter(((SchemaItemMenu)itemto).SchemaItems[i],
                                    ((SchemaItemMenu)itemfrom).SchemaItems[i], keepmodified);
                            }
                            break;
                        case SchemaItemType.ITEMTABLE:
                        case SchemaItemType.ITEMADVANCEDTABLE:
                        case SchemaItemType.ITEMMEASTABLESTATIC:
                        case SchemaItemType.ITEMMEASTABLE:
                            itemto.Value = itemfrom.Value;
                            // Table columns and their cells are copied by position with no path or
                            // type check. Rows, and the table's own Modified flag, are not
                            // touched.
                            for (int i = 0; i < ((SchemaItemTable)itemto).ColumnItems.Count; i++)
                            {
                                ((SchemaItemTable)itemto).ColumnItems[i].Value = ((SchemaItemTable)itemfrom).ColumnItems[i].Value;
                                if (!keepmodified)
                                    ((SchemaItemTable)itemto).ColumnItems[i].Modified = false;

                                // The cell count is taken from the target column, so the source
                                // column must have at least as many cells.
                                for (int j = 0; j < ((SchemaItemTable)itemto).ColumnItems[i].BaseSchemaItems.Count; j++)
                                {
                                    ((SchemaItemTable)itemto).ColumnItems[i].BaseSchemaItems[j].Value =
                                        ((SchemaItemTable)itemfrom).ColumnItems[i].BaseSchemaItems[j].Value;
                                    if (!keepmodified)
                                        ((SchemaItemTable)itemto).ColumnItems[i].BaseSchemaItems[j].Modified = false;
                                }
                            }
                            break;
                        default:
                            // Leaves copy their Value. With keepmodified false they are also
                            // marked unmodified, so CheckAttributeModified does not report them
                            // afterwards.
                            itemto.Value = itemfrom.Value;
                            if (!keepmodified)
                                itemto.Modified = false;
                            break;
                    }
                }
            }
        }

        #endregion Schema Parameter

        #region Item

        /// <summary>
        /// The start value only matters when the main menu is not a SchemaItemMain; otherwise it is
        /// reset to 0 anyway.
        /// </summary>
        internal static void UpdateTabIndex(SchemaObject schema)
        {
            SchemaHelper.UpdateTabIndex(schema.MainMenu, 0);
        }

        /// <summary>
        /// Numbers items depth first in the order they are drawn. The main item restarts at 0, and
        /// each later item gets one more than the last one numbered. Table cells are numbered row
        /// by row, and column headers get no number.
        /// </summary>
        private static int UpdateTabIndex(SchemaItem item, int tabindex)
        {
            // For example: main item 0, a menu under it 1, that menu's two leaves 2 and 3, and the
            // next sibling menu 4.
            if (item is SchemaItemMain)
                tabindex = 0;
            else
                tabindex++;

            item.TabIndex = tabindex;

            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                {
                    // Each call returns the last number it used, so the next sibling continues
                    // from there.
                    tabindex = SchemaHelper.UpdateTabIndex(si, tabindex);
                }
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    // Rows come from BaseRowItems, and each row's items are taken in order, which
                    // gives row-by-row numbering.
                    foreach (SchemaRowItem schemarowitem in schemaitemtable.BaseRowItems)
                    {
                        foreach (SchemaItem si in schemarowitem.SchemaItems)
                        {
                            tabindex = SchemaHelper.UpdateTabIndex(si, tabindex);
                        }
                    }
                }
                else
                {
                    // The group gets its number first, then each checkbox gets one more than the
                    // last.
                    SchemaItemCheckBoxGroup schemaitemcheckboxgroup = item as SchemaItemCheckBoxGroup;
                    if (schemaitemcheckboxgroup != null)
                    {
                        foreach (SchemaCheckBoxGroupItem si in schemaitemcheckboxgroup.CheckBoxItems)
                        {
                            tabindex = SchemaHelper.UpdateTabIndex(si, tabindex);
                        }
                    }
                }
            }

            return tabindex;
        }

        /// <summary>
        /// Rewrites item.Value in place for the three float types only; other types return
        /// unchanged. refitem, not item, supplies the reference used to find the decimals item, and
        /// mainmenu is the tree that is searched.
        /// </summary>
        public static void CorrectFloatValue(Models.Items.SchemaItem mainmenu, Models.Items.SchemaItem refitem, Models.Items.SchemaItem item)
        {
            SchemaItem schemaitemsource;
            switch (item.ItemType)
            {
                case SchemaItemType.ITEMFLOAT:
                case SchemaItemType.ITEMFLOATINTERPOLATED:
                case SchemaItemType.ITEMFLOATEMPTY:
                    // The decimals count comes from the referenced decimals item, with 8 when its
                    // value does not parse, and the conversion is given that count plus one.
                    // Without such an item the conversion uses its default.
                    schemaitemsource = SchemaHelper.DecimalItemOfItem(mainmenu, refitem);
                    if (schemaitemsource != null)
                    {
                        // For example, a decimals item holding "2" passes 3 to the conversion, and
                        // one holding text that does not parse passes 9.
                        item.Value = MelvatoProtocol.FloatStringToMelvatoProtocol(item.Value,
                            ValueHelper.StringToInt(schemaitemsource.Value, 8) + 1);
                    }
                    else
                        item.Value = MelvatoProtocol.FloatStringToMelvatoProtocol(item.Value);
                    break;
            }
        }

        /// <summary>
        /// Only hex text items change; all other types keep their Value.
        /// </summary>
        public static void CorrectHexTextValue(Models.Items.SchemaItem item)
        {
            switch (item.ItemType)
            {
                case SchemaItemType.ITEMHEXTEXT:
                    // CorrectHexString is the string extension from the Strings helper namespace,
                    // and its result replaces the value.
                    item.Value = item.Value.CorrectHexString();
                    break;
            }
        }

        /// <summary>
        /// Gives the shift applied to measurement numbers for these radar device types. System IDs
        /// below 35000 give -1, and 35000..36399 give 0. From 36400 on, the result is -1 only when
        /// the property-code combo value equals its item count, and 0 otherwise. It is also 0 when
        /// the item is missing or not a combo. Other device types give 0.
        /// </summary>
        public static int RadarMeasurementIndexCorrection(SchemaObject schema)
        {
            // Starts at 0, which is also the result when the branch for 36400 and up finds no
            // suitable item.
            int measurementindexcorrection = 0;

            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    // For example, SystemID 34999 gives -1, while 35000 and 36399 give 0.
                    if ((schema.SystemID < 35000))
                        measurementindexcorrection = -1;
                    else if ((schema.SystemID < 36400))
                        measurementindexcorrection = 0;
                    else
                    {
                        // For example, SystemID 36500 with a combo of 4 entries gives -1 when its
                        // Value is "4" and 0 when it is "3".
                        SchemaItem si = SchemaHelper.ItemOfAttribute(schema.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.PROPERTY_CODE_5);
                        if (si != null && si is SchemaItemCombo)
                        {
                            // The count is compared as text with the Value, so "04" would not
                            // match 4.
                            if (si.Value == ((SchemaItemCombo)si).ComboItems.Count.ToString())
                                measurementindexcorrection = -1;
                            else
                                measurementindexcorrection = 0;
                        }
                    }
                    break;
            }

            return measurementindexcorrection;
        }

        /// <summary>
        /// For the radar types, self-check needs a known software version (not ushort.MaxValue) of
        /// at least 28000. In that case it is disabled again only when the analog-in status item
        /// exists and its value is not "1". Device type 42 always reports self-check.
        /// </summary>
        public static bool RadarMeasurementSelfCheck(SchemaObject schema)
        {
            // Stays false for every device type not listed.
            bool hasselfcheck = false;
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    // For example, 28000 passes, 27999 fails, and 65535 (ushort.MaxValue) fails as
                    // an unknown version.
                    if (schema.SoftwareVersionID < ushort.MaxValue && schema.SoftwareVersionID >= SOFTWAREVERSION_SELFCHECK)
                    {
                        hasselfcheck = true;
                        // The index must match exactly in menus, while inside rows a prefix is
                        // enough. A missing item leaves self-check on.
                        SchemaItem si = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-analog-in-status");
                        if (si != null && si != null && si.Value != "1")
                            hasselfcheck = false;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_RXEX:
                    // There is no version or status check for this device type.
                    hasselfcheck = true;
                    break;
            }

            return hasselfcheck;
        }

        /// <summary>
        /// Fills replacement data for a command or measurement item: test-mode type, offset item,
        /// label, unit and measurement number. True comes from three paths: a cell in a
        /// measurement-table row, a command in a generic measurement table, and a plain command
        /// whose offset is found by attribute. A false return can come after some out values were
        /// already filled.
        /// </summary>
        public static bool TestModeReplacementParameters(SchemaObject schema, SchemaItem item, out Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes testmodetype,
            out SchemaItem offsetitem, out string label, out string unit, out byte measurementnumber)
        {
            // All out values get defaults first, so every false return leaves a null offset item,
            // empty label and unit, and measurement number 255.
            offsetitem = null;
            testmodetype = Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.None;
            label = "";
            unit = "";
            measurementnumber = 255;

            // Device type and software version are checked before any tree search.
            switch (schema.DeviceTypeID)
            {
                // Only this device type is handled. Software versions below 11399 return false,
                // and all other device types return false as well.
                case DeviceConstants.DEV_BYTE_MAE:
                    // prior 11399 command values are wrong
                    if (schema.SoftwareVersionID < 11399)
                        return false;
                    break;
                default:
                    return false;
            }

            byte command;
            // A non-command item is accepted only when it sits in a row of the measurement table.
            // Its row ID becomes the measurement number, and the row's value label and unit are
            // read.
            if (item.ItemType == SchemaItemType.ITEMCOMMAND)
            {
                // Command items go on to the range checks below with their command byte.
                command = (item as SchemaItemCommand).Command;
            }
            else
            {
                // A non-command item must be a cell two levels under the measurement table: its
                // parent a row, and the row's parent a table with MEASUREMENT_TABLE.
                SchemaItem si = SchemaHelper.ParentOfItem(schema.MainMenu, item);
                if (si != null && si is SchemaRowItem)
                {
                    SchemaItem psi = SchemaHelper.ParentOfItem(schema.MainMenu, si);
                    if (psi != null && psi is SchemaItemTable && psi.Attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_TABLE)
                    {
                        // The row ID becomes the measurement number; an ID that does not parse
                        // gives 255.
                        measurementnumber = ValueHelper.StrToByte(si.ID, 0xFF);
                        // The offset item is the row's item with the label attribute, so on this
                        // path offsetitem and the label below come from the same item.
                        offsetitem = SchemaHelper.ItemOfAttribute(si, Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_WERTBEZEICHNUNG);
                        if (offsetitem == null)
                            return false;

                        SchemaItem osi;
                        osi = SchemaHelper.ItemOfAttribute(si, Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_WERTBEZEICHNUNG);
                        if (osi != null)
                            label = osi.Value;
                        osi = SchemaHelper.ItemOfAttribute(si, Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_EINHEIT);
                        if (osi != null)
                            unit = osi.Value;

                        // The test-mode type stays None on this path, even though true is
                        // returned.
                        return true;
                    }
                }
                // Any other non-command item gives false.
                return false;
            }

            // Commands 0xE0..0xEA are adjust commands and 0xF0..0xFA are test commands. Any other
            // command leaves the type at None, and the method then returns false.
            if (command >= 0xE0 && command <= 0xEA)
                testmodetype = Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.Adjust;
            else if (command >= 0xF0 && command <= 0xFA)
                testmodetype = Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.Test;

            // None skips both cases and reaches the final false.
            switch (testmodetype)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.Adjust:
                case Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.Test:
                    if (item is SchemaItemCommand)
                    {
                        // Table cells take the generic measurement table path; other commands go
                        // to the attribute search below.
                        if (item.IsTableItem)
                        {
                            SchemaItem si = SchemaHelper.ParentOfItem(schema.MainMenu, item);
                            if (si != null && si is SchemaRowItem)
                            {
                                SchemaItem psi = SchemaHelper.ParentOfItem(schema.MainMenu, si);
                                // The grandparent must be a table with GENERIC_MEASUREMENT_TABLE.
                                // A command in any other table gives false.
                                if (psi != null && psi is SchemaItemTable && psi.Attribute == Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.GENERIC_MEASUREMENT_TABLE)
                                {
                                    // These index searches start at the row, so the prefix match
                                    // of ItemOfIndex applies and any cell whose index begins with
                                    // the given text qualifies. The offset item may be null and
                                    // the method still returns true.
                                    offsetitem = SchemaHelper.ItemOfIndex(si, "generic-measurement-table-offset");
                                    measurementnumber = ValueHelper.StrToByte(si.ID, 0xFF);

                                    SchemaItem osi;
                                    osi = SchemaHelper.ItemOfIndex(si, "generic-measurement-table-identifier");
                                    if (osi != null)
                                        label = osi.Value;
                                    osi = SchemaHelper.ItemOfIndex(si, "generic-measurement-table-unit");
                                    if (osi != null)
                                        unit = osi.Value;

                                    if (testmodetype == Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.Adjust)
                                    {
                                        osi = SchemaHelper.ItemOfIndex(si, "generic-measurement-table-function");
                                        // A function cell that is missing or is not a combo leaves
                                        // the type at Adjust.
                                        if (osi != null && osi is SchemaItemCombo)
                                        {
                                            // The helper maps the combo value to a function using
                                            // the schema. Functions other than Off and Sum keep
                                            // the type at Adjust.
                                            MeasurementTableParameterFunctions function = MeasurementTableParameterHelpers.Function(osi.Value, schema);
                                            switch (function)
                                            {
                                                // A measurement table row whose function is None has
                                                // no adjust replacement.
                                                case MeasurementTableParameterFunctions.Off:
                                                    // Off gives false, although the measurement number,
                                                    // label, unit and offset item have already been
                                                    // filled.
                                                    return false;
                                                case MeasurementTableParameterFunctions.Sum:
                                                    // For a sum function, overlay modes 1..3 turn the
                                                    // replacement into a sum reset and any other mode
                                                    // into a sum adjust. In both cases the function item
                                                    // becomes the offset item.
                                                    switch (SchemaHelper.OverlayMode(schema))
                                                    {
                                                        case 1:
                                                        case 2:
                                                        case 3:
                                                            offsetitem = osi;
                                                            testmodetype = Constants.TestModeReplacementTypes.ResetSum;
                                                            break;
                                                        default:
                                                            offsetitem = osi;
                                                            testmodetype = Constants.TestModeReplacementTypes.AdjustSum;
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    // Test commands, and adjust commands not stopped above, end
                                    // here with true.
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // For adjust commands the offset item carries the attribute 0x10 above
                            // the command. For example, command 0xE2 uses attribute 0xF2. Test
                            // commands use the command value itself as the attribute.
                            byte attribute = command;
                            if (testmodetype == Commander.Core.Schema.Helper.Schema.Constants.TestModeReplacementTypes.Adjust)
                                attribute += 0x10;

                            // Searched across the whole main menu. A missing item leaves
                            // offsetitem null and the unit empty, and the method goes on.
                            offsetitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, attribute);
                            if (offsetitem != null)
                            {
                                // Only float and integer items give a unit here; other types leave
                                // it empty.
                                if (offsetitem is SchemaItemFloat)
                                    unit = (offsetitem as SchemaItemFloat).Unit;
                                else if (offsetitem is SchemaItemInteger)
                                    unit = (offsetitem as SchemaItemInteger).Unit;
                            }

                            switch (schema.DeviceTypeID)
                            {
                                case DeviceConstants.DEV_BYTE_RX30:
                                case DeviceConstants.DEV_BYTE_RXFW4:
                                case DeviceConstants.DEV_BYTE_RXEX:
                                    // Worked out once for both cases below.
                                    int measurementindexcorrection = RadarMeasurementIndexCorrection(schema);
                                    switch (command)
                                    {
                                        // Test Mode
                                        case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MESSWERT_AUX_TEST:
                                        case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.ADJUST_TEST_AUX:
                                            label = LanguageMng.Instance.GetString("BaseAux");
                                            // The correction can be -1, so auxiliary becomes
                                            // measurement number 0 and water level becomes 1 on
                                            // those systems.
                                            measurementnumber = (byte)(0x01 + measurementindexcorrection);
                                            return true;
                                        case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MESSWERT_MW1_TEST:
                                        case Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.ADJUST_TEST_MW1:
                                            label = LanguageMng.Instance.GetString("MeasurementValueWaterLevel");
                                            // For example, a correction of -1 gives 1 for the
                                            // water level, and a correction of 0 gives 2.
                                            measurementnumber = (byte)(0x02 + measurementindexcorrection);
                                            return true;
                                    }
                                    // No match among the four constants gives false, with the
                                    // offset item and unit possibly already set.
                                    break;
                                default:
                                    {
                                        // The measurement table is looked up by attribute from the
                                        // main menu.
                                        SchemaItem tsi = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemAttributes.MEASUREMENT_TABLE);
                                        if (offsetitem != null && tsi != null && tsi is SchemaItemTable)
                                        {
                                            // from offset address get item with attribute measurement table
                                            SchemaItem parttsi = SchemaHelper.ItemOfValue(tsi, offsetitem.Address.ToString());
                                            if (parttsi != null)
                                            {
                                                // The matched cell's parent, found through its path,
                                                // must be a row; its ID becomes the measurement
                                                // number.
                                                SchemaItem rowitem = SchemaHelper.ParentOfItem(schema.MainMenu, parttsi);
                                                if (rowitem != null && rowitem is SchemaRowItem)
                                                {
                                                    measurementnumber = ValueHelper.StrToByte(rowitem.ID, 0xFF);

                                                    // Label and unit come from that row. Missing items
                                                    // leave them empty, but the result is still true.
                                                    parttsi = SchemaHelper.ItemOfAttribute(rowitem, Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_WERTBEZEICHNUNG);
                                                    if (parttsi != null)
                                                        label = parttsi.Value;

                                                    parttsi = SchemaHelper.ItemOfAttribute(rowitem, Commander.Core.Schema.Helper.Schema.Constants.SchemaItemAttributes.MEASUREMENT_EINHEIT);
                                                    if (parttsi != null)
                                                        unit = parttsi.Value;

                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }

            // Every path that did not return true ends here.
            return false;
        }

        #endregion Item

        #region Data and File

        /// <summary>
        /// Writes a semicolon-separated listing next to the schema file, named after it with a date
        /// suffix and a ".txt" extension.
        /// </summary>
        public static void SchemaIndexFile(SchemaObject schema)
        {
            // Reuses the schema file name, so the folder is created if needed and the
            // administrator subfolder and suffix apply in the same way.
            string filename = CreateSchemaFileName(schema);
            // For example, "T1A_S00305_K12.xmlc" becomes "T1A_S00305_K12_" followed by
            // ValueHelper's date string, in the same folder.
            filename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename),
                string.Format("{0}_{1}", System.IO.Path.GetFileNameWithoutExtension(filename),
                ValueHelper.DateTimeToMelvatoDate(DateTime.Now)));
            // ChangeExtension then adds ".txt" after the date.
            filename = System.IO.Path.ChangeExtension(filename, ".txt");
            List<string> lines = new List<string>();

            // Lines are collected in memory first and written in one call.
            AddSchemaIndexLines(lines, schema.MainMenu);
            FileHelper.CreateLines(filename, lines);
        }

        private static void AddSchemaIndexLines(List<string> lines, SchemaItem item)
        {
            // The separator is used for the duplicate check as well as between the fields of each
            // line.
            string separator = ";";

            // Earlier lines are scanned for the same address, written as "0x" plus 4 hex digits,
            // and for the same index followed by the separator. The first address hit ends the
            // scan, so an index repeated only in a later line is not reported then.
            bool addressfound = false;
            bool indexfound = false;
            // For example, address 26 gives "0x001A", the same text SchemaIndexLine writes.
            string addresschecker = string.Format("0x{0:X4}", item.Address);
            string indexchecker = item.Index + separator;
            // A linear scan over every line already written, so the total work grows with the
            // square of the item count.
            foreach (string line in lines)
            {
                if (line.Contains(addresschecker))
                {
                    addressfound = true;
                    if (line.Contains(indexchecker))
                        indexfound = true;
                    break;
                }
                else
                {
                    if (line.Contains(indexchecker))
                    {
                        indexfound = true;
                        break;
                    }
                }
            }

            // The line is added after the scan, so an item is never compared with its own line.
            lines.Add(SchemaIndexLine(item, separator, addressfound, indexfound));

            // Liste
            ComboItemList listeitems = null;
            // Four item kinds carry an entry list, and at most one applies to each item.
            SchemaItemCombo schemaitemcombo = item as SchemaItemCombo;
            if (schemaitemcombo != null)
                listeitems = schemaitemcombo.ComboItems;
            else
            {
                SchemaItemIntegerCombo schemaiteminteger = item as SchemaItemIntegerCombo;
                if (schemaiteminteger != null)
                    listeitems = schemaiteminteger.ComboItems;
                else
                {
                    SchemaColumnItemCombo schemacolumnitemicombo = item as SchemaColumnItemCombo;
                    if (schemacolumnitemicombo != null)
                        listeitems = schemacolumnitemicombo.ComboItems;
                    else
                    {
                        SchemaColumnItemIntegerCombo schemacolumnitemintegercombo = item as SchemaColumnItemIntegerCombo;
                        if (schemacolumnitemintegercombo != null)
                            listeitems = schemacolumnitemintegercombo.ComboItems;
                    }
                }
            }
            if (listeitems != null)
            {
                foreach (ComboItem ci in listeitems)
                {
                    // Entry lines join the item path and the entry ID, then each language text,
                    // then "ListItem". For example, path "A3" with entry "2" gives
                    // "A32;text;...;ListItem".
                    string line = item.Path + ci.ID;
                    foreach (KeyValuePair<byte, string> kvp in ci.LanguageList)
                    {
                        line = line + separator + kvp.Value;
                    }
                    line = line + separator + "ListItem";
                    lines.Add(line);
                }
            }

            // Checkboxes
            ObservableCollection<SchemaCheckBoxGroupItem> checkboxitems = null;
            SchemaItemCheckBoxGroup schemaitemcheckgroup = item as SchemaItemCheckBoxGroup;
            if (schemaitemcheckgroup != null)
                checkboxitems = schemaitemcheckgroup.CheckBoxItems;
            else
            {
                SchemaColumnItemCheckBoxGroup schemacolumnitemcheckgroup = item as SchemaColumnItemCheckBoxGroup;
                if (schemacolumnitemcheckgroup != null)
                    checkboxitems = schemacolumnitemcheckgroup.CheckBoxItems;
            }
            if (checkboxitems != null)
            {
                foreach (SchemaCheckBoxGroupItem ci in checkboxitems)
                {
                    // The same layout, with "CheckBoxItem" as the last field.
                    string line = item.Path + ci.ID;
                    foreach (KeyValuePair<byte, string> kvp in ci.LanguageList)
                    {
                        line = line + separator + kvp.Value;
                    }
                    line = line + separator + "CheckBoxItem";
                    lines.Add(line);
                }
            }

            // Recursion visits menu children and table columns; rows and column cells get no
            // lines.
            SchemaItemMenu schemaitemmenu = item as SchemaItemMenu;
            if (schemaitemmenu != null)
            {
                foreach (SchemaItem si in schemaitemmenu.SchemaItems)
                {
                    AddSchemaIndexLines(lines, si);
                }
            }
            else
            {
                SchemaItemTable schemaitemtable = item as SchemaItemTable;
                if (schemaitemtable != null)
                {
                    foreach (SchemaColumnItem column in schemaitemtable.ColumnItems)
                    {
                        AddSchemaIndexLines(lines, column);
                    }
                }
            }
        }

        private static string SchemaIndexLine(SchemaItem item, string separator, bool addressfound, bool indexfound)
        {
            // Fields in order: path, one field per language text, type name, "Column" or empty,
            // address, index, then a duplicate flag and a trailing separator.
            string result = item.Path;
            foreach (KeyValuePair<byte, string> kvp in item.LanguageList)
            {
                result = result + separator + kvp.Value;
            }

            string itemtype;
            switch (item.ItemType)
            {
                case SchemaItemType.ITEMINTEGER:
                    itemtype = "Integer";
                    break;
                case SchemaItemType.ITEMBYTE:
                    itemtype = "Byte";
                    break;
                case SchemaItemType.ITEMBYTESIGNED:
                    itemtype = "ByteSigned";
                    break;
                // All three float types are written as "FloatEmpty".
                case SchemaItemType.ITEMFLOAT:
                case SchemaItemType.ITEMFLOATINTERPOLATED:
                case SchemaItemType.ITEMFLOATEMPTY:
                    itemtype = "FloatEmpty";
                    break;
                case SchemaItemType.ITEMCOMBO:
                case SchemaItemType.ITEMSINGLECHOICECHECKBOXGROUP:
                case SchemaItemType.ITEMADVANCEDCOMBO:
                case SchemaItemType.ITEMECOMBO:
                case ItemTypeConstants.COMBO_REF_8:
                case ItemTypeConstants.COMBO_X:
                case ItemTypeConstants.COMBO_REF_X:
                    itemtype = "Combo";
                    break;
                case SchemaItemType.ITEMMENU:
                    itemtype = "Menu";
                    break;
                case SchemaItemType.ITEMTABLE:
                    itemtype = "Table";
                    break;
                case SchemaItemType.ITEMADVANCEDTABLE:
                    itemtype = "AdvancedTable";
                    break;
                case SchemaItemType.ITEMMEASTABLE:
                    itemtype = "MeasTable";
                    break;
                case SchemaItemType.ITEMMEASTABLESTATIC:
                    itemtype = "MeasTableStatic";
                    break;
                case SchemaItemType.ITEMCOMMAND:
                    itemtype = "Command";
                    break;
                case SchemaItemType.ITEMTEXT:
                    itemtype = "Text";
                    break;
                case SchemaItemType.ITEMHEXTEXT:
                    itemtype = "HexText";
                    break;
                case SchemaItemType.ITEMINTEGERCOMBO:
                    itemtype = "IntegerCombo";
                    break;
                case SchemaItemType.ITEMTIME:
                case SchemaItemType.ITEMTIMEGROUP:
                    itemtype = "Time";
                    break;
                case SchemaItemType.ITEMDATE:
                    itemtype = "Date";
                    break;
                case SchemaItemType.ITEMMULTIPLECHOICECHECKBOXGROUP:
                    itemtype = "CheckBoxGroup";
                    break;
                // Any type not listed writes "unknown".
                default:
                    itemtype = "unknown";
                    break;
            }
            result = result + separator + itemtype;

            // columnitem
            if (item is SchemaColumnItem)
                result = result + separator + "Column";
            else
                result = result + separator + "";

            // Four hex digits, the same format the duplicate check in AddSchemaIndexLines searches
            // for.
            result = result + separator + string.Format("0x{0:X4}", item.Address);

            // Items with the NOT_SET index get a placeholder for their kind and no duplicate flag,
            // and the line has no trailing separator.
            if (item.Index.Equals("NOT_SET"))
            {
                if (item is SchemaItemMenu)
                    result = result + separator + "MENU";
                else if (item is SchemaItemCommand)
                    result = result + separator + "COMMAND";
                else if (item is SchemaItemTable)
                    result = result + separator + "TABLE";
                else
                    result = result + separator + item.Index;

                return result;
            }

            result = result + separator + item.Index;

            // The non-short-circuit & gives the same result as && for two bools.
            if (addressfound & indexfound)
                result = result + separator + "MultipleAddressAndIndex";
            else if (addressfound)
                result = result + separator + "MultipleAddress";
            else if (indexfound)
                result = result + separator + "MultipleIndex";

            // Ordinary lines end with a separator after the index or flag field.
            return result + separator;
        }

        #endregion Data and File

        #region Overlay

        /// <summary>
        /// An initialized parameter set keeps the given value. Otherwise only the TAM2 platform
        /// reports initialized.
        /// </summary>
        public static bool CheckOverlayInitialized(bool value, SchemaObject schema)
        {
            // An initialized parameter set passes value through unchanged, so false stays false.
            if (schema.Parameter.Initialized)
                return value;

            // Without initialized parameters, only the TAM2 platform gives true.
            if (ConfigObject.Instance.ProgramPlatform == ProgramPlatform.TAM2)
                return true;

            return false;
        }

        /// <summary>
        /// Delegates to DeviceHelper with the schema's device type, config ID and overlay number.
        /// </summary>
        public static byte OverlayMode(SchemaObject schema)
        {
            return DeviceHelper.DeviceOverlayMode(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber);
        }

        public static bool OverlayHasSubdevices(SchemaObject schema)
        {
            // Both overloads pass the same three schema values to
            // DeviceHelper.DeviceOverlayHideSubdevices, and the second also passes checkadmin
            // through.
            return DeviceHelper.DeviceOverlayHideSubdevices(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber);
        }

        public static bool OverlayHasSubdevices(SchemaObject schema, bool checkadmin)
        {
            return DeviceHelper.DeviceOverlayHideSubdevices(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber, checkadmin);
        }

        #endregion Overlay

        /// <summary>
        /// Defaults to "." when the item is missing or not a combo. Any separator setting other
        /// than Point gives ",".
        /// </summary>
        public static string DecimalSeparator(Models.SchemaObject schema)
        {
            // From the main menu the index must match exactly, except inside rows, where a prefix
            // is enough.
            SchemaItem si = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-decimals-character");
            if (si != null && si is SchemaItemCombo)
            {
                // The helper maps the combo value using the schema; only Dot gives ".".
                CommonSettingsParameterDecimalSeparator commonSettingsParameterDecimalSeparator = CommonSettingsParameterHelpers.DecimalSeparator(si.Value, schema);
                if (commonSettingsParameterDecimalSeparator == CommonSettingsParameterDecimalSeparator.Dot)
                    return ".";
                else
                    return ",";
            }

            return ".";
        }
    }
}
