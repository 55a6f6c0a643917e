/*
 * Drop-down schema item whose value is the text of a combo option's ID. That value is kept in step
 * with a selected option and a zero-based index. SetValue raises schema events chosen by the
 * item's Attribute before storing the value, so listeners still read the previous value; it then
 * resolves the selection from the new ID. DoCheckDisplay answers visibility and enabled queries
 * from other items. ReferenceItems pairs each dependent item's address with a bit pattern, which
 * SchemaHelper.CheckVisibility tests against this combo's value. The column constructor takes both
 * lists from the column item, so a row item gets the column's options and references.
 */
using System;

using MvvmCross;

using Commander.Core.Lng;

using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Schema.Events;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemCombo : SchemaItem
    {
        /// <summary>
        /// Options of the drop-down; SetValue looks up the selection here by ID, and SetLanguageID
        /// passes the language on to it.
        /// </summary>
        private ComboItemList  _comboitems;
        /// <summary>
        /// Pairs a dependent item's address with a bit pattern; DoCheckDisplay uses the first entry
        /// whose Reference matches the asking item.
        /// </summary>
        private ReferenceList  _referenceitems;

        private ComboItem      _selectedcomboitem;
        private int            _selectedcomboindex;
       
        public ComboItemList  ComboItems
        {
            get { return _comboitems; }
            set { _comboitems = value; }
        }

        public ReferenceList  ReferenceItems
        {
            get { return _referenceitems; }
            set { _referenceitems = value; }
        }

        /// <summary>
        /// Setting null stores the null without raising a change or touching Value; a non-null
        /// option raises the change and writes its ID text into Value when that text differs.
        /// </summary>
        public  ComboItem   SelectedComboItem
        {
            get { return _selectedcomboitem; }
            set
            {
                _selectedcomboitem = value;

                if (_selectedcomboitem != null)
                {
                    RaisePropertyChanged(() => SelectedComboItem);

                    if (this.Value != _selectedcomboitem.ID.ToString())
                    {
                        this.Value = _selectedcomboitem.ID.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Zero-based position, while the stored value is one-based: index 2 writes "3" into Value.
        /// Any exception from the Value assignment is swallowed and the index stays set.
        /// </summary>
        public  int         SelectedComboIndex
        {
            get { return _selectedcomboindex; }
            set
            {
                _selectedcomboindex = value;

                RaisePropertyChanged(() => SelectedComboIndex);

                try
                {
                    if ((_selectedcomboindex + 1).ToString() != this.Value)
                    {
                        this.Value = (_selectedcomboindex + 1).ToString();
                    }
                }
                catch { }
            }
        }

        public override void SetValue(string value)
        {
            // Events fire only on a real change and before base.SetValue, so handlers such as the
            // unit scaling in number items still read this combo's previous Value.
            if (this.Value != value)
            {
                switch (this.Attribute)
                {
                    // Text changes raise no event here.
                    case AttributeConstants.CHANGE_TEXT:
                        break;

                    case  AttributeConstants.CHANGE_LANGUAGE:
                        {
                            this.CallValueChanging(EventTypes.LanguageChanged, value, this);   
                        }
                        break;

                    case AttributeConstants.CHECK_DISPLAY: case AttributeConstants.CHECK_DISPLAY_SOURCEREF: case AttributeConstants.CHECK_DISPLAY_SETUP: case AttributeConstants.CHANGE_SETUP_DISPLAY:
                        {
                            this.CallValueChanging(EventTypes.DisplayChanged, value, this);                            
                        }
                        break;

                    case AttributeConstants.UNIT_CHANGE_00: case AttributeConstants.UNIT_CHANGE_01: case AttributeConstants.UNIT_CHANGE_02: case AttributeConstants.UNIT_CHANGE_03: case AttributeConstants.UNIT_CHANGE_04: case AttributeConstants.UNIT_CHANGE_05:
                    case AttributeConstants.UNIT_CHANGE_06: case AttributeConstants.UNIT_CHANGE_07: case AttributeConstants.UNIT_CHANGE_08: case AttributeConstants.UNIT_CHANGE_09: case AttributeConstants.UNIT_CHANGE_10: case AttributeConstants.UNIT_CHANGE_11:
                    case AttributeConstants.UNIT_CHANGE_12: case AttributeConstants.UNIT_CHANGE_13: case AttributeConstants.UNIT_CHANGE_14: case AttributeConstants.UNIT_CHANGE_15:
                        {
                            // Only COMBO_8_MULT items raise UnitChanged; other items with these
                            // attributes raise nothing.
                            if (this.ItemType == ItemTypeConstants.COMBO_8_MULT)
                            {
                                this.CallValueChanging(EventTypes.UnitChanged, value, this);

                                // While the schema is loading no warning is shown. Otherwise the
                                // user is warned when the selected schema's main menu holds an
                                // item whose attribute is this one plus 16, cast to byte.
                                if (!this.Schema.Loading)
                                {
                                    if (SchemaHelper.ItemOfAttribute(SchemaListObject.Instance.SelectedSchema.MainMenu, (byte)(this.Attribute + 16)) != null)
                                    {
                                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgSchemaUnitChanged"), null,
                                                                                                                      LanguageMng.Instance.GetString("MsgTitleWarning"),
                                                                                                                      LanguageMng.Instance.GetString("ButtonOk"));
                                    }
                                }
                            }
                        }
                        break;

                    case 25:
                        {
                            this.CallValueChanging(EventTypes.DisplayedRowsChanged, value, this);                            
                        }
                        break;

                    // Any other attribute still raises UnitChanged, but only for COMBO_8_MULT
                    // items.
                    default:
                        {
                            if (this.ItemType == ItemTypeConstants.COMBO_8_MULT)
                            {
                                this.CallValueChanging(EventTypes.UnitChanged, value, this);
                            }
                        }
                        break;
                }
            }

            // Runs even when the value is unchanged, so the selection below is resolved again on
            // every call.
            base.SetValue(value);

            // An ID with no matching option leaves SelectedComboItem null and SelectedComboIndex
            // at its old value; a match with ID 3 sets the index to 2.
            this.SelectedComboItem = this.ComboItems.ItemOfID(value);

            if (this.SelectedComboItem != null)
            {
                this.SelectedComboIndex = this.SelectedComboItem.ID - 1;
            }           
        }

        public override void  SetLanguageID(byte languageID)
        {
            base.SetLanguageID(languageID);

            // The option list keeps its own LanguageID, which is assigned only when it differs
            // from the new one.
            if (this.ComboItems.LanguageID != languageID)
            {
                this.ComboItems.LanguageID = languageID;
            }
        }

        // Event processing
        public override void DoCheckDisplay(object sender, SchemaEventArgs e)
        {
            // In the first two cases this combo only lowers the sender's EventVisible or
            // EventEnabled flag, never raises it. So when several combos reference one sender, any
            // one of them can hide or disable it.
            switch (e.Type)
            {
                case (EventTypes.CheckDisplayVisible):
                    {
                        // Skipped when this combo raised the event itself or when the sender is
                        // already hidden.
                        if ((this != e.Item) && (sender is SchemaItem) && (sender as SchemaItem).EventVisible)
                        {
                            foreach (ReferenceItem item in this.ReferenceItems)
                            {
                                if (item.Reference == (sender as SchemaItem).Address)
                                {
                                    try
                                    {
                                        // The bit pattern is tested against this combo's current
                                        // value; a thrown exception is swallowed and leaves the
                                        // sender's flag as it was.
                                        bool   visible = SchemaHelper.CheckVisibility(item.BitPattern, this.Value);

                                        if (!visible)
                                        {
                                            (sender as SchemaItem).EventVisible = visible;
                                        }                        
                                    }
                                    catch { }

                                    // Only the first reference matching the sender's address is
                                    // checked.
                                    break;
                                }
                            }                          
                        }
                    }
                    break;

                case (EventTypes.CheckDisplayEnabled):
                    {
                        // Mirrors the visibility case for EventEnabled and reuses the same
                        // bit-pattern test.
                        if ((this != e.Item) && (sender is SchemaItem) && (sender as SchemaItem).EventEnabled)         
                        {
                            foreach (ReferenceItem item in this.ReferenceItems)
                            {
                                if (item.Reference == (sender as SchemaItem).Address)
                                {
                                    try
                                    {
                                        bool   enabled = SchemaHelper.CheckVisibility(item.BitPattern, this.Value);

                                        if (!enabled)
                                        {
                                            (sender as SchemaItem).EventEnabled = enabled;
                                        }
                                    }
                                    catch { }

                                    break;
                                }
                            }
                        }
                    }
                    break;

                case (EventTypes.CheckCheckBoxGroupVisible):
                    {
                        // Here this combo is the event's item, and the test uses e.Value, the
                        // value carried by the event, rather than this.Value.
                        if (this == e.Item)
                        {
                            if ((sender is SchemaItemCheckBoxGroup) || (sender is SchemaColumnItemCheckBoxGroup))
                            {                               
                                foreach (ReferenceItem item in this.ReferenceItems)
                                {
                                    if (item.Reference == (sender as SchemaItem).Address)
                                    {
                                        try
                                        {
                                            bool visible =  SchemaHelper.CheckVisibility(item.BitPattern, e.Value);

                                            // The result shows or hides the check box at this
                                            // combo's RowIndex in the sending group.
                                            if (sender is SchemaItemCheckBoxGroup)
                                            {
                                                (sender as SchemaItemCheckBoxGroup).CheckBoxVisibility(this.RowIndex, visible);
                                            }
                                            else if (sender is SchemaColumnItemCheckBoxGroup)
                                            {
                                                (sender as SchemaColumnItemCheckBoxGroup).CheckBoxVisibility(this.RowIndex, visible);
                                            }
                                        }
                                        catch { }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;

                default: break;
            }
        } 

        public SchemaItemCombo(SchemaObject schema) : base(schema)
        {
            // Both lists start empty, so SetValue and DoCheckDisplay can walk them without null
            // checks.
            this.ComboItems     = new ComboItemList();
            this.ReferenceItems = new ReferenceList();
        }

        public SchemaItemCombo(SchemaObject schema, SchemaColumnItemCombo columnitem, SchemaRowItem rowitem) : base(schema)
        {
            this.AdoptColumnProperties(columnitem, rowitem);

            // Options and references come from the column item instead of new empty lists.
            this.ComboItems     = columnitem.ComboItems;
            this.ReferenceItems = columnitem.ReferenceItems;
        }      
    }
}
