/*
 * Models one node of a schema tree as a bindable MvvmCross object that holds a string value, a
 * label looked up in its own language list, and several separate visibility and enabled flags.
 * Each flag group is combined with AND into Visible and Enabled. Writing Value marks the item
 * modified. Outside loading, that mark climbs to the parents found in the main menu and sets the
 * schema flag. Other items and subclasses reach it through three events raised by the Call methods
 * and handled by the virtual Do methods. A table cell takes its identity and settings from a
 * column and a row through AdoptColumnProperties.
 */
using System;
using System.Linq;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Schema.Events;
using Commander.Core.Base.Helpers.Mediators;
using MvvmCross.ViewModels;
using MvvmCross.Commands;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItem : MvxNotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// The three delegates share one signature, so any handler with the (object,
        /// SchemaEventArgs) shape can be attached to any of the three events.
        /// </summary>
        public delegate void CheckDisplayEvent(object sender, SchemaEventArgs e);
        public delegate void ShowMessageEvent(object sender, SchemaEventArgs e);
        public delegate void ValueChangingEvent(object sender, SchemaEventArgs e);
        #endregion

        #region Private Properties
        private string _id = "";
        private string _path = "";
        private int _itemindex = -1;
        /// <summary>
        /// Both byte fields start at 255, the largest byte value, and the two ushort fields below
        /// start at 65535, the largest ushort value.
        /// </summary>
        private byte _itemtype = 255;
        private byte _attribute = 255;
        private int _rowindex;
        private bool _rowtechnics;
        private ushort _address = 65535;
        private ushort _reference = 65535;
        private string _index = "NOT_SET";
        /// <summary>
        /// ItemIndex and ColumnIndex both start at -1 and only get real values when set from
        /// outside or through AdoptColumnProperties.
        /// </summary>
        private int _columnindex = -1;
        private bool _rowcanmodify = true;
        private bool _eventvisible = true;
        private bool _internaleventvisible = true;
        private bool _commandvisible = true;
        private bool _attributevisible = true;
        private bool _eventenabled = true;
        private bool _menuenabled = true;
        private bool _attributeenabled = true;
        private bool _sourceenabled = true;
        private bool _devicelevelenabled = true;
        private bool _modifiedenabled = true;
        private bool _overlayenabled = true;
        private bool _modified;
        private string _value = "";
        private string _valuedefault = "";
        private byte _languageid = 1;
        private bool _istableitem;
        private SchemaRowItem _rowitem;
        private int _tabindex;
        private AssistantCommands _assistantcommand;
        private readonly SchemaObject _schema;
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private LanguageList _languageList;
        #endregion

        #region Public Properties
        public string ID { get { return _id; } set { _id = value; } }
        public string Path { get { return _path; } set { _path = value; } }
        public int ItemIndex { get { return _itemindex; } set { _itemindex = value; } }
        public byte ItemType { get { return _itemtype; } set { _itemtype = value; } }
        public byte Attribute
        {
            get { return _attribute; }
            set
            {
                _attribute = value;
                // The setter writes the two backing fields directly rather than calling
                // SetAttributeEnabled or SetAttributeVisible, so no Enabled, Visible or
                // AttributeVisible notification is raised here.
                _attributeenabled = SchemaHelper.CheckAttributeEnabled(_attribute);
                _attributevisible = SchemaHelper.CheckAttributeVisible(_attribute);
            }
        }
        public ushort Address { get { return _address; } set { _address = value; } }
        public ushort Reference { get { return _reference; } set { _reference = value; } }
        public string Index { get { return _index; } set { _index = value; } }
        public int ColumnIndex { get { return _columnindex; } set { _columnindex = value; } }
        public int RowIndex { get { return _rowindex; } set { _rowindex = value; } }
        public bool RowTechnics
        {
            get
            {
                return _rowtechnics;
            }
            set
            {
                _rowtechnics = value;
                RaisePropertyChanged(() => RowTechnics);
            }
        }
        internal bool RowCanModify { get { return _rowcanmodify; } set { SetRowCanModify(value); } }
        /// <summary>
        /// When the row may not be modified, the Modified getter reads false whatever flag is
        /// stored, so a change here notifies Modified rather than RowCanModify.
        /// </summary>
        internal virtual void SetRowCanModify(bool value)
        {
            if (_rowcanmodify != value)
            {
                _rowcanmodify = value;
                RaisePropertyChanged(() => Modified);
            }
        }
        public bool Modified
        {
            get
            {
                if (!_rowcanmodify) return false;
                return _modified;
            }
            set { SetModified(value); }
        }
        /// <summary>
        /// Everything happens only on a real change. While the schema is loading, the item flag and
        /// the notification still change, but nothing spreads to parents or to the schema flag.
        /// </summary>
        internal virtual void SetModified(bool value)
        {
            if (_modified != value)
            {
                _modified = value;
                if (!Schema.Loading)
                {
                    switch (_attribute)
                    {
                        // Items with attribute 39 or 40 keep their own flag and never touch their
                        // parent or the schema.
                        case 39: // Information
                        case 40: // Overview
                            break;
                        default:
                            // Only items found in the main menu tree affect the schema, so a
                            // detached item changes only itself.
                            if (SchemaHelper.ContainsItem(Schema.MainMenu, this))
                            {
                                if (_modified)
                                {
                                    // Setting parent.Modified runs SetModified on the parent,
                                    // which repeats this step, so marking an item marks every
                                    // ancestor up to the root. Clearing an item never clears its
                                    // parents.
                                    SchemaItem parent = SchemaHelper.ParentOfItem(Schema.MainMenu, this);
                                    if (parent != null) parent.Modified = true;
                                }
                                // Any changed item raises the schema flag. Clearing one item
                                // clears the schema flag only when no other value item of the
                                // schema is still modified.
                                Schema.Modified = _modified || HasModifiedValue(Schema.MainMenu);
                            }
                            break;
                    }
                }
                // The notification is raised even while loading, so bindings reflect items that
                // were marked during load.
                RaisePropertyChanged(() => Modified);
            }
        }
        /// <summary>
        /// The four visibility setters below each notify Visible and then call RaiseItemProperties,
        /// so the owning row of a table cell can rebuild its list of visible items.
        /// </summary>
        internal bool EventVisible { get { return _eventvisible; } set { SetEventVisible(value); } }
        internal virtual void SetEventVisible(bool value)
        {
            if (_eventvisible != value)
            {
                _eventvisible = value;
                RaisePropertyChanged(() => Visible);
                RaiseItemProperties();
            }
        }
        internal bool InternalEventVisible { get { return _internaleventvisible; } set { SetInternalEventVisible(value); } }
        internal virtual void SetInternalEventVisible(bool value)
        {
            if (_internaleventvisible != value)
            {
                _internaleventvisible = value;
                RaisePropertyChanged(() => Visible);
                RaiseItemProperties();
            }
        }
        internal bool CommandVisible { get { return _commandvisible; } set { SetCommandVisible(value); } }
        internal virtual void SetCommandVisible(bool value)
        {
            if (_commandvisible != value)
            {
                _commandvisible = value;
                RaisePropertyChanged(() => Visible);
                RaiseItemProperties();
            }
        }
        public bool AttributeVisible { get { return _attributevisible; } set { SetAttributeVisible(value); } }
        internal virtual void SetAttributeVisible(bool value)
        {
            if (_attributevisible != value)
            {
                _attributevisible = value;
                RaisePropertyChanged(() => Visible);
                RaisePropertyChanged(() => AttributeVisible);
                RaiseItemProperties();
            }
        }
        public bool Visible { get { return GetVisible(); } }
        internal virtual bool GetVisible()
        {
            // One false flag hides the item; for example, an item hidden by a command stays hidden
            // even after a display event makes it visible again.
            return (_eventvisible && _internaleventvisible && _commandvisible && _attributevisible);
        }
        internal bool EventEnabled { get { return _eventenabled; } set { SetEventEnabled(value); } }
        /// <summary>
        /// Unlike the other enabled setters, this one has no equality check and notifies Enabled on
        /// every write.
        /// </summary>
        internal virtual void SetEventEnabled(bool value)
        {
            _eventenabled = value;
            RaisePropertyChanged(() => Enabled);
        }
        internal bool MenuEnabled { get { return _menuenabled; } set { SetMenuEnabled(value); } }
        internal virtual void SetMenuEnabled(bool value)
        {
            if (_menuenabled != value)
            {
                _menuenabled = value;
                RaisePropertyChanged(() => Enabled);
            }
        }
        internal bool AttributeEnabled { get { return _attributeenabled; } set { SetAttributeEnabled(value); } }
        internal virtual void SetAttributeEnabled(bool value)
        {
            if (_attributeenabled != value)
            {
                _attributeenabled = value;
                RaisePropertyChanged(() => Enabled);
            }
        }
        /// <summary>
        /// The four setters from here on are write-only and only feed the combined Enabled value.
        /// </summary>
        internal bool SourceEnabled
        {
            set
            {
                if (_sourceenabled != value)
                {
                    _sourceenabled = value;
                    RaisePropertyChanged(() => Enabled);
                }
            }
        }
        internal bool DeviceLevelEnabled
        {
            set
            {
                if (_devicelevelenabled != value)
                {
                    _devicelevelenabled = value;
                    RaisePropertyChanged(() => Enabled);
                }
            }
        }
        internal bool ModifiedEnabled
        {
            set
            {
                if (_modifiedenabled != value)
                {
                    _modifiedenabled = value;
                    RaisePropertyChanged(() => Enabled);
                }
            }
        }
        internal bool OverlayEnabled
        {
            set
            {
                if (_overlayenabled != value)
                {
                    _overlayenabled = value;
                    RaisePropertyChanged(() => Enabled);
                }
            }
        }
        public bool Enabled
        {
            get
            {
                // All seven flags must be true; a single false flag disables the item.
                return (_eventenabled && _menuenabled && _attributeenabled && _sourceenabled && _devicelevelenabled && _modifiedenabled && _overlayenabled);
            }
        }
        public bool IsTableItem
        {
            get
            {
                return _istableitem;
            }
        }
        public int TabIndex
        {
            get
            {
                return _tabindex;
            }
            set
            {
                _tabindex = value;
            }
        }
        public AssistantCommands AssistantCommand
        {
            get
            {
                return _assistantcommand;
            }
            set
            {
                if (_assistantcommand != value)
                {
                    _assistantcommand = value;
                    RaisePropertyChanged(() => AssistantCommand);
                }
            }
        }
        public SchemaObject Schema { get { return _schema; } }
        /// <summary>
        /// Reads and writes go through virtual methods so that subclasses can convert the value, as
        /// the check-box group does with its hex string.
        /// </summary>
        public string Value { get { return GetValue(); } set { SetValue(value); } }
        public virtual string GetValue()
        {
            return _value;
        }
        public virtual void SetValue(string value)
        {
            // The comparison is on the raw strings, so writing the same text again raises nothing
            // and does not mark the item modified.
            if (_value != value)
            {
                _value = value;
                RaisePropertyChanged(() => Value);
                // This reads the field, not the property, so the flag is set even when the row may
                // not be modified. Writing the old value back does not clear it.
                if (!_modified) Modified = true;
            }
        }
        public string ValueDefault { get { return _valuedefault; } set { _valuedefault = value; } }
        public byte LanguageID { get { return _languageid; } set { SetLanguageID(value); } }
        public virtual void SetLanguageID(byte languageID)
        {
            _languageid = languageID;
        }
        public LanguageList LanguageList { get { return _languageList; } set { _languageList = value; } }
        public string Label { get { return GetLabel(); } }
        public virtual string GetLabel()
        {
            // The lookup uses the current language id, which language-changed events update. For
            // table cells, the list is the one taken from the column.
            return _languageList.Label(_languageid);
        }
        /// <summary>
        /// An empty path gives the plain label. Otherwise the first path character is kept and then
        /// every second character from index 1 on, joined with dashes. For example, path "A1B2"
        /// gives "A-1-2 Label".
        /// </summary>
        public string LabelWithPath
        {
            get
            {
                if (string.IsNullOrEmpty(_path)) return Label;
                else
                {
                    // A row item builds the prefix from its parent's path, appends its own label,
                    // and ends with the parent's label, giving for example "A-1-2-Row Parent". The
                    // parent must be found in the main menu and have a non-empty path, since it is
                    // dereferenced and indexed at 0.
                    if (this is SchemaRowItem)
                    {
                        SchemaItem item = SchemaHelper.ParentOfItem(Schema.MainMenu, this);
                        string sdev = "" + item.Path[0];
                        for (int i = 1; i < item.Path.Length; i++, i++)
                        {
                            sdev += "-" + item.Path[i];
                        }
                        sdev += "-" + Label;
                        return string.Format("{0} {1}", sdev, item.Label);
                    } else
                    {
                        string sdev = "" + _path[0];
                        for (int i = 1; i < _path.Length; i++, i++)
                        {
                            sdev += "-" + _path[i];
                        }
                        return string.Format("{0} {1}", sdev, Label);
                    }
                }
            }
        }
        public string LabelInfo { get { return GetLabelInfo(); } }
        public virtual string GetLabelInfo()
        {
            return "";
        }
        public void AddLanguage(byte id, string value)
        {
            _languageList.AddLanguage(id, value);
        }

        #region Default Properties
        /// <summary>
        /// The indexer returns the language manager's string for the key, so a binding can read a
        /// translated text through the item.
        /// </summary>
        public string this[string index] { get { return LngMng.GetString(index); } }
        #endregion
        #endregion

        #region Events
        public event ValueChangingEvent OnValueChanging;
        public void CallValueChanging(EventTypes type, string value, SchemaItem item)
        {
            // The handler is copied to a local before invoking, the usual pattern so that a
            // handler removed between the null check and the call cannot cause a null reference.
            var Handler = OnValueChanging;
            Handler?.Invoke(this, new SchemaEventArgs(type, value, item));
        }
        /// <summary>
        /// LanguageChanged sets the language id and refreshes the three label properties.
        /// DisplayChanged applies when the sending item is a combo: each of its reference entries
        /// whose Reference equals this item's Address is tested against the combo value.
        /// </summary>
        public virtual void DoValueChanging(object sender, SchemaEventArgs e)
        {
            switch (e.Type)
            {
                case EventTypes.LanguageChanged:
                    try
                    {
                        // A value that is not a number from 0 to 255 throws here, before any
                        // assignment, and the catch below leaves the language and labels
                        // unchanged.
                        LanguageID = Convert.ToByte(e.Value);
                        RaisePropertyChanged(() => Label);
                        RaisePropertyChanged(() => LabelWithPath);
                        RaisePropertyChanged(() => LabelInfo);
                    }
                    catch
                    {
                        // DO NOTHING
                    }
                    break;
                case EventTypes.DisplayChanged:
                    if (e.Item is SchemaItemCombo ii)
                    {
                        foreach (Helper.Lists.ReferenceItem reference in ii.ReferenceItems)
                        {
                            if (reference.Reference == Address)
                            {
                                try
                                {
                                    // The result of the bit-pattern test decides visibility for
                                    // table cells and the enabled state for other items. Any
                                    // exception from the test skips that reference entry.
                                    bool bout = SchemaHelper.CheckVisibility(reference.BitPattern, e.Value);
                                    if (_istableitem)
                                    {
                                        EventVisible = bout;
                                        // OnCheckDisplay is raised only when the cell becomes
                                        // visible, passing along the combo that caused the change.
                                        // Visible is then notified whether or not the flag
                                        // changed.
                                        if (EventVisible) CallCheckDisplay(EventTypes.CheckDisplayVisible, "", e.Item);
                                        RaisePropertyChanged(() => Visible);
                                    }
                                    else
                                    {
                                        // For item type 25 the test result is not used. Neither
                                        // flag changes, and the raw combo value is handed on
                                        // through OnCheckDisplay.
                                        if (_itemtype == 25)
                                        {
                                            // CHECKBOXGROUP
                                            CallCheckDisplay(EventTypes.CheckCheckBoxGroupVisible, e.Value, e.Item);
                                        }
                                        else
                                        {
                                            EventEnabled = bout;
                                            // As with visibility, the follow-up event is raised
                                            // only when the item ends up enabled.
                                            if (EventEnabled) CallCheckDisplay(EventTypes.CheckDisplayEnabled, "", e.Item);
                                            RaisePropertyChanged(() => Enabled);
                                        }
                                    }
                                }
                                catch
                                {
                                    // DO NOTHING
                                }
                            }
                        }
                    }
                    break;
            }
        }
        public event CheckDisplayEvent OnCheckDisplay;
        public void CallCheckDisplay(EventTypes type, string value, SchemaItem item)
        {
            var Handler = OnCheckDisplay;
            Handler?.Invoke(this, new SchemaEventArgs(type, value, item));
        }
        /// <summary>
        /// DoCheckDisplay and DoShowMessage are empty hooks that subclasses can override, and their
        /// matching Call methods only raise the event.
        /// </summary>
        public virtual void DoCheckDisplay(object sender, SchemaEventArgs e)
        { }
        public event ShowMessageEvent OnShowMessage;
        public void CallShowMessage(EventTypes type, string value, SchemaItem item)
        {
            var Handler = OnShowMessage;
            Handler?.Invoke(this, new SchemaEventArgs(type, value, item));
        }
        public virtual void DoShowMessage(object sender, SchemaEventArgs e)
        { }
        #endregion

        #region Constructors
        /// <summary>
        /// Each item starts with its own empty language list, so Label depends on languages being
        /// added through AddLanguage or on a list being assigned.
        /// </summary>
        public SchemaItem(SchemaObject schema)
        {
            _schema = schema;
            _languageList = new LanguageList();
        }
        #endregion

        #region Functions
        /// <summary>
        /// Turns this item into a table cell and records the row whose visible items
        /// RaiseItemProperties refreshes. ItemIndex and ColumnIndex both take the row's Count at
        /// the moment of the call; with Count 2, both become 2.
        /// </summary>
        public void AdoptColumnProperties(SchemaColumnItem columnitem, SchemaRowItem rowitem)
        {
            _rowitem = rowitem;
            _istableitem = true;
            ItemType = columnitem.ItemType;
            ItemIndex = rowitem.Count;
            ColumnIndex = rowitem.Count;
            RowIndex = rowitem.RowIndex;
            // ID and Path are the row's value followed by the column's ID, so cells of one column
            // differ only by their row part.
            ID = rowitem.ID + columnitem.ID;
            Path = rowitem.Path + columnitem.ID;
            // Going through the setter recomputes the attribute enabled and visible flags from the
            // column's attribute.
            Attribute = columnitem.Attribute;
            Address = columnitem.Address;
            Reference = columnitem.Reference;
            _languageList = columnitem.LanguageList;
        }

        /// <summary>
        /// First item below this one (depth first) with the key, or null.
        /// </summary>
        public SchemaItem ItemOfIndex(string index)
        {
            return SchemaHelper.ItemOfIndex(this, index);
        }

        /// <summary>
        /// First item below this one (depth first) with the attribute, or null.
        /// </summary>
        public SchemaItem ItemOfAttribute(byte attribute)
        {
            return SchemaHelper.ItemOfAttribute(this, attribute);
        }

        /// <summary>
        /// Sets the attribute rights of this item and the items below it anew.
        /// </summary>
        public void UpdateAttributeEnabled(bool isdisabled)
        {
            SchemaHelper.UpdateAttributeEnabled(this, isdisabled);
        }

        /// <summary>
        /// Passes this item as the starting point to SchemaHelper.UpdateAttributeVisibile.
        /// </summary>
        public void UpdateAttributeVisibile()
        {
            SchemaHelper.UpdateAttributeVisibile(this);
        }

        /// <summary>
        /// Whether a value item at or below the given item is modified. Menus, tables and columns only
        /// follow their children, and Information and Overview items never mark the schema, so
        /// their own flags are not counted.
        /// </summary>
        private static bool HasModifiedValue(SchemaItem item)
        {
            if (item is SchemaItemMenu menu) return menu.SchemaItems.Any(HasModifiedValue);
            if (item is SchemaItemTable table) return table.ColumnItems.Any(HasModifiedValue);
            if (item is SchemaColumnItem column) return column.BaseSchemaItems.Any(HasModifiedValue);
            // This reads the Modified property, so an item whose row may not be modified counts as
            // unmodified.
            return item.Modified && item.Attribute != 39 && item.Attribute != 40;
        }
        #endregion

        #region Commands
        /// <summary>
        /// A new command object is created on every read of the property.
        /// </summary>
        public IMvxCommand AssistantButtonClickCommand => new MvxCommand(AssistantButtonClick);

        void AssistantButtonClick()
        {
            // The current AssistantCommand value is broadcast under the assistant schema-command
            // mediator key when the button is clicked.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_SCHEMACOMMAND, AssistantCommand);
        }
        #endregion

        #region Virtual Functions
        public virtual void RaiseItemProperties()
        {
            // Only table cells have a row item. During loading the row is not notified, so the
            // visible list is not rebuilt for each cell as it is set up.
            if (_rowitem!=null && !Schema.Loading)
            {
                _rowitem.RaisePropertyChanged(() => _rowitem.VisibleSchemaItems);
            }
        }
        #endregion
    }
}
