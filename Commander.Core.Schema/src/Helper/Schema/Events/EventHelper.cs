/*
 * Wires value-change, display-check and message events between the items of a schema tree, so that
 * a change in one item reaches the items that depend on it. RegisterEventsSchema walks menus,
 * tables and plain items from MainMenu and treats each as a possible event source. For each
 * source, AddEventsSchema walks the whole tree again, and AddEventsItem picks targets by the
 * source's Attribute and by address matches. Combo-reference and integer-combo table columns get a
 * separate per-row pass in AddTableEvents. All links are added with += and none are removed here.
 */
using System;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

namespace Commander.Core.Schema.Helper.Schema.Events
{
    public class EventHelper
    {
        /// <summary>
        /// Call once per schema: a second call subscribes every handler again, and each change
        /// would then fire twice.
        /// </summary>
        public static void RegisterEventsSchema(SchemaObject schema)
        {
            RegisterEventsItemMenu(schema, schema.MainMenu);
        }

        /// <summary>
        /// Registers the menu itself, then recurses into sub menus, passes tables to
        /// RegisterEventsItemTable and registers every other child as a source.
        /// </summary>
        private static void RegisterEventsItemMenu(SchemaObject schema, SchemaItemMenu item)
        {
            RegisterEventsItem(schema, item);
            foreach (SchemaItem sitem in item.SchemaItems)
            {
                if (sitem is SchemaItemMenu)
                {
                    RegisterEventsItemMenu(schema, sitem as SchemaItemMenu);
                }
                else if (sitem is SchemaItemTable)
                {
                    RegisterEventsItemTable(schema, sitem as SchemaItemTable);
                }
                else
                {
                    RegisterEventsItem(schema, sitem);
                }
            }
        }

        /// <summary>
        /// Only the table itself goes through RegisterEventsItem; its columns are handled by the
        /// column rules alone.
        /// </summary>
        private static void RegisterEventsItemTable(SchemaObject schema, SchemaItemTable item)
        {
            RegisterEventsItem(schema, item);
            foreach (SchemaColumnItem citem in item.ColumnItems)
            {
                RegisterEventsColumnItem(schema, item, citem);
            }
        }

        /// <summary>
        /// Only COMBO_REF_8, COMBO_REF_X and INTEGER_COMBO columns get per-row links. COMBO_X and
        /// every other column type get none.
        /// </summary>
        private static void RegisterEventsColumnItem(SchemaObject schema, SchemaItemTable item, SchemaColumnItem column)
        {
            switch (column.ItemType)
            {
                case ItemTypeConstants.COMBO_REF_8:
                case ItemTypeConstants.COMBO_REF_X:
                    AddTableEvents(schema, item, column);
                    break;
                case ItemTypeConstants.COMBO_X:
                    break;
                case ItemTypeConstants.INTEGER_COMBO:
                    AddTableEvents(schema, item, column);
                    break;
            }
        }

        /// <summary>
        /// Every attribute except CHANGE_TEXT, CHECK_DISPLAY_SOURCEREF and CHANGE_SETUP_DISPLAY
        /// makes the item a source. The named cases do the same work as default.
        /// </summary>
        private static void RegisterEventsItem(SchemaObject schema, SchemaItem item)
        {
            switch (item.Attribute)
            {
                case AttributeConstants.CHANGE_LANGUAGE:
                    AddEventsSchema(schema, item);
                    break;
                case AttributeConstants.SERIAL_NUMBER:
                    AddEventsSchema(schema, item);
                    break;
                case AttributeConstants.CHECK_DISPLAY:
                case AttributeConstants.CHECK_DISPLAY_SETUP:
                    AddEventsSchema(schema, item);
                    break;
                case AttributeConstants.CHANGE_TEXT:
                case AttributeConstants.CHECK_DISPLAY_SOURCEREF:
                case AttributeConstants.CHANGE_SETUP_DISPLAY:
                    break;
                default:
                    AddEventsSchema(schema, item);
                    break;
            }
        }

        /// <summary>
        /// Starts a full walk from MainMenu so that a source can link to targets anywhere in the
        /// schema, itself included.
        /// </summary>
        private static void AddEventsSchema(SchemaObject schema, SchemaItem eventitem)
        {
            AddEventsItemMenu(schema.MainMenu, eventitem);
        }

        /// <summary>
        /// Checkbox groups go to AddEventsItemCheckBoxGroup so that their individual boxes become
        /// targets too.
        /// </summary>
        private static void AddEventsItemMenu(SchemaItemMenu item, SchemaItem eventitem)
        {
            AddEventsItem(item, eventitem);
            foreach (SchemaItem sitem in item.SchemaItems)
            {
                if (sitem is SchemaItemMenu)
                {
                    AddEventsItemMenu(sitem as SchemaItemMenu, eventitem);
                }
                else if (sitem is SchemaItemTable)
                {
                    AddEventsItemTable(sitem as SchemaItemTable, eventitem);
                }
                else if (sitem is SchemaItemCheckBoxGroup)
                {
                    AddEventsItemCheckBoxGroup(sitem, eventitem);
                }
                else
                {
                    AddEventsItem(sitem, eventitem);
                }
            }
        }

        /// <summary>
        /// Targets are the table, each column (checkbox-group columns together with their boxes)
        /// and each column's BaseSchemaItems. The cells in BaseRowItems are reached only through
        /// AddTableEvents, not from here.
        /// </summary>
        private static void AddEventsItemTable(SchemaItemTable item, SchemaItem eventitem)
        {
            AddEventsItem(item, eventitem);
            foreach (SchemaColumnItem citem in item.ColumnItems)
            {
                if (citem.ItemType == (ItemTypeConstants.CHECKBOXGROUP))
                {
                    AddEventsItemCheckBoxGroup(citem, eventitem);
                }
                else
                {
                    AddEventsItem(citem, eventitem);
                }
                foreach (SchemaItem sitem in citem.BaseSchemaItems)
                {
                    AddEventsItem(sitem, eventitem);
                }
            }
        }

        /// <summary>
        /// The item itself is always a target. Its boxes are added only for the two checkbox-group
        /// classes, so a column whose ItemType says CHECKBOXGROUP but which has another class gets
        /// just the single call.
        /// </summary>
        private static void AddEventsItemCheckBoxGroup(SchemaItem item, SchemaItem eventitem)
        {
            AddEventsItem(item, eventitem);
            if (item is SchemaItemCheckBoxGroup)
            {
                foreach (SchemaCheckBoxGroupItem cbitem in (item as SchemaItemCheckBoxGroup).CheckBoxItems)
                {
                    AddEventsItem(cbitem, eventitem);
                }
            }
            else if (item is SchemaColumnItemCheckBoxGroup)
            {
                foreach (SchemaCheckBoxGroupItem cbitem in (item as SchemaColumnItemCheckBoxGroup).CheckBoxItems)
                {
                    AddEventsItem(cbitem, eventitem);
                }
            }
        }

        /// <summary>
        /// Links one source with one target. Value changes always run from source.OnValueChanging
        /// to the target's DoValueChanging, while OnCheckDisplay and OnShowMessage run back from
        /// target to source.
        /// </summary>
        private static void AddEventsItem(SchemaItem item, SchemaItem eventitem)
        {
            switch (eventitem.Attribute)
            {
                // A language change reaches every target the walk visits, with no address test.
                case AttributeConstants.CHANGE_LANGUAGE:
                    eventitem.OnValueChanging += new SchemaItem.ValueChangingEvent(item.DoValueChanging);
                    break;
                case AttributeConstants.CHECK_DISPLAY:
                    // Only reference combos take part. If any ReferenceItem points at the target's
                    // Address, the pair is linked both ways. The break keeps a second matching
                    // entry from subscribing the same target again.
                    if ((eventitem.ItemType == ItemTypeConstants.COMBO_REF_8) || eventitem.ItemType == ItemTypeConstants.COMBO_REF_X)
                    {
                        if (eventitem is SchemaItemCombo)
                        {
                            foreach (Lists.ReferenceItem refitem in (eventitem as SchemaItemCombo).ReferenceItems)
                            {
                                if (refitem.Reference == item.Address)
                                {
                                    eventitem.OnValueChanging += new SchemaItem.ValueChangingEvent(item.DoValueChanging);
                                    item.OnCheckDisplay += new SchemaItem.CheckDisplayEvent(eventitem.DoCheckDisplay);
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case AttributeConstants.REINIT_SERIALOUT:
                case AttributeConstants.CHECK_DISPLAY_SETUP:
                case AttributeConstants.REINIT_SERIALOUT_INDEX:
                    // Sources with an Address of 0xFFFF or above get no links in this branch or in
                    // default. For example, a source with Address 0x0040 links a target whose
                    // Reference is 0x0040.
                    if (eventitem.Address < 0xFFFF)
                    {
                        if (eventitem.Address == item.Reference)
                        {
                            eventitem.OnValueChanging += new SchemaItem.ValueChangingEvent(item.DoValueChanging);
                            // A BYTE source that feeds an ADVANCED_MEASUREMENT_TABLE also receives
                            // that table's messages.
                            if (item.ItemType == ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE && eventitem.ItemType == ItemTypeConstants.BYTE)
                            {
                                item.OnShowMessage += new SchemaItem.ShowMessageEvent(eventitem.DoShowMessage);
                            }
                        }
                        else if (item is SchemaItemTable)
                        {
                            // Without a Reference match, a measurement table can still depend on
                            // the source. It does so through TechnicsReference, which carries both
                            // value changes and messages. A static table does so through
                            // DynamicRowsReference, which carries value changes only.
                            switch (item.ItemType)
                            {
                                case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE:
                                    if (eventitem.Address == (item as SchemaItemTable).TechnicsReference)
                                    {
                                        eventitem.OnValueChanging += new SchemaItem.ValueChangingEvent(item.DoValueChanging);
                                        item.OnShowMessage += new SchemaItem.ShowMessageEvent(eventitem.DoShowMessage);
                                    }
                                    break;
                                case ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC:
                                    if (eventitem.Address == (item as SchemaItemTable).DynamicRowsReference)
                                    {
                                        eventitem.OnValueChanging += new SchemaItem.ValueChangingEvent(item.DoValueChanging);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                default:
                    // Every other attribute links on a Reference match alone, with no message or
                    // display link.
                    if (eventitem.Address < 0xFFFF)
                    {
                        if (eventitem.Address == item.Reference)
                        {
                            eventitem.OnValueChanging += new SchemaItem.ValueChangingEvent(item.DoValueChanging);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Links cells row by row inside one table, because each row holds its own cells and a
        /// combo cell must talk to the matching cell of the same row.
        /// </summary>
        private static void AddTableEvents(SchemaObject schema, SchemaItemTable item, SchemaColumnItem eventcolumn)
        {
            switch (eventcolumn.ItemType)
            {
                case ItemTypeConstants.COMBO_REF_8:
                case ItemTypeConstants.COMBO_REF_X:
                    if (eventcolumn is SchemaColumnItemCombo)
                    {
                        foreach (Lists.ReferenceItem refitem in ((eventcolumn as SchemaColumnItemCombo).ReferenceItems))
                        {
                            // Each reference is first looked up within this table. If it names a
                            // column there, each row links its combo cell, at ColumnIndex, to that
                            // row's cell with the referenced Address, both ways, and stops at the
                            // first match in the row.
                            SchemaItem eventitem = SchemaHelper.ItemOfAddress(item, refitem.Reference);
                            if (eventitem != null && eventitem is SchemaColumnItem)
                            {
                                foreach (SchemaRowItem row in item.BaseRowItems)
                                {
                                    foreach (SchemaItem citem in row.SchemaItems)
                                    {
                                        if (refitem.Reference == citem.Address)
                                        {
                                            // If reading the cell at ColumnIndex throws, the error
                                            // is dropped and the search in that row goes on with
                                            // the next cell.
                                            try
                                            {
                                                row.SchemaItems[eventcolumn.ColumnIndex].OnValueChanging += new SchemaItem.ValueChangingEvent(citem.DoValueChanging);
                                                citem.OnCheckDisplay += new SchemaItem.CheckDisplayEvent(row.SchemaItems[eventcolumn.ColumnIndex].DoCheckDisplay);
                                                break;
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the reference is looked up from MainMenu. If it is a
                                // checkbox-group column, each of the combo column's SchemaItems
                                // sends its changes to that group, and the group's display check
                                // reaches all of them.
                                eventitem = SchemaHelper.ItemOfAddress(schema.MainMenu, refitem.Reference);
                                if (eventitem != null && eventitem is SchemaColumnItemCheckBoxGroup)
                                {
                                    foreach (SchemaItem sitem in eventcolumn.SchemaItems)
                                    {
                                        sitem.OnValueChanging += new SchemaItem.ValueChangingEvent((eventitem as SchemaColumnItemCheckBoxGroup).DoValueChanging);
                                        (eventitem as SchemaColumnItemCheckBoxGroup).OnCheckDisplay += new SchemaItem.CheckDisplayEvent(sitem.DoCheckDisplay);
                                    }
                                }
                            }

                        }
                    }
                    break;
                case ItemTypeConstants.INTEGER_COMBO:
                    if (eventcolumn is SchemaColumnItemIntegerCombo)
                    {
                        // The direction is reversed here. In each row, the cell whose Address
                        // equals the column's Reference drives that row's integer-combo cell.
                        foreach (SchemaRowItem row in item.BaseRowItems)
                        {
                            foreach (SchemaItem citem in row.SchemaItems)
                            {
                                if (eventcolumn.Reference == citem.Address)
                                {
                                    try
                                    {
                                        citem.OnValueChanging += new SchemaItem.ValueChangingEvent(row.SchemaItems[eventcolumn.ColumnIndex].DoValueChanging);
                                        break;
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}
