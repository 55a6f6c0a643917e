/*
 * Models an integer parameter that changes how it is edited depending on the value of a combo item
 * it references. Each ConfigurationItem maps one reference value to an editor mode, a start/count
 * pair and a default value. When the referenced combo raises DisplayChanged, DoValueChanging picks
 * the matching configuration, switches EditorMode, and either rebuilds ComboItems from a slice of
 * BaseComboItems or resets the Minimum/Maximum range. SetValue, SelectedComboItem and
 * SelectedComboIndex keep Value and the combo selection in step, but only while EditorMode is the
 * combo mode. _referenceassignement remembers the configuration in force, so the value entered
 * under it can be saved as that configuration's default before switching.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemIntegerCombo : SchemaItem
    {
        public SchemaItemIntegerCombo(SchemaObject schema)
            : base(schema)
        {
            _basecomboitems = new ComboItemList();
            _comboitems = new ComboItemList();
            _configurationitems = new ObservableCollection<ConfigurationItem>();
        }

        /// <summary>
        /// Builds a table cell from its column definition. The configurations are copied into new
        /// objects, so DoValueChanging can rewrite DefaultValue per cell without touching the
        /// column's list. BaseComboItems is taken from the column as is, not rebuilt.
        /// </summary>
        public SchemaItemIntegerCombo(SchemaObject schema, SchemaColumnItemIntegerCombo columnitem, SchemaRowItem rowitem)
            : base(schema)
        {
            AdoptColumnProperties(columnitem, rowitem);
            _basecomboitems = columnitem.ComboItems;
            _comboitems = new ComboItemList();
            _configurationitems = new ObservableCollection<ConfigurationItem>(
                columnitem.ConfigurationItems.Select(item => new ConfigurationItem()
                {
                    EditorMode = item.EditorMode,
                    ReferenceAssignement = item.ReferenceAssignement,
                    DefaultValue = item.DefaultValue,
                    Start = item.Start,
                    Count = item.Count
                }));
        }

        /// <summary>
        /// Starts in mode 4, the branch of DoValueChanging that bounds the value by Start and Count
        /// rather than offering a list.
        /// </summary>
        private byte _editormode = 4;

        /// <summary>
        /// Visible is raised as well because GetVisible reads the editor mode.
        /// </summary>
        public byte EditorMode
        {
            get { return _editormode; }
            set
            {
                _editormode = value;
                RaisePropertyChanged(() => EditorMode);
                RaisePropertyChanged(() => Visible);
            }
        }

        private int _minimum;

        /// <summary>
        /// The value is stored as an int and exposed as text; ValueHelper converts both ways, with
        /// -99999999 passed as the fallback.
        /// </summary>
        public string Minimum
        {
            get { return ValueHelper.IntToString(_minimum, (-99999999).ToString()); }
            set { _minimum = ValueHelper.StringToInt(value, -99999999); }
        }

        private int _maximum;

        /// <summary>
        /// Mirrors Minimum, with 99999999 as the fallback.
        /// </summary>
        public string Maximum
        {
            get { return ValueHelper.IntToString(_maximum, 99999999.ToString()); }
            set { _maximum = ValueHelper.StringToInt(value, 99999999); }
        }

        /// <summary>
        /// Width of the longer bound text, for sizing an input. For example, Minimum "-50" and
        /// Maximum "1000" give 4.
        /// </summary>
        public int MaxLength
        {
            get
            {
                int length = Minimum.Length;
                if (length < Maximum.Length)
                    length = Maximum.Length;
                return length;
            }
        }

        /// <summary>
        /// Hides the item when it is a table cell in editor mode 2; items outside tables stay
        /// visible in that mode.
        /// </summary>
        internal override bool GetVisible()
        {
            var visible = base.GetVisible();
            if (visible && IsTableItem && _editormode == 2)
                return false;
            return visible;
        }

        /// <summary>
        /// Full list of choices from the column; DoValueChanging copies slices of it into
        /// ComboItems.
        /// </summary>
        private ComboItemList _basecomboitems;

        public ComboItemList BaseComboItems
        {
            get { return _basecomboitems; }
            set { _basecomboitems = value; }
        }

        /// <summary>
        /// The choices currently offered, rebuilt by DoValueChanging; it is never replaced, so
        /// bindings to it stay valid.
        /// </summary>
        private readonly ComboItemList _comboitems;

        public ComboItemList ComboItems => _comboitems;

        private ObservableCollection<ConfigurationItem> _configurationitems;

        public ObservableCollection<ConfigurationItem> ConfigurationItems
        {
            get { return _configurationitems; }
            set { _configurationitems = value; }
        }

        /// <summary>
        /// Adds one mapping from a reference value to an editor mode, its start/count pair and a
        /// default value.
        /// </summary>
        public void AddConfiguration(byte editormode, byte referenceassignement, byte defaultvalue, byte start,
            byte count)
        {
            var configurationitem = new ConfigurationItem()
            {
                EditorMode = editormode,
                ReferenceAssignement = referenceassignement,
                DefaultValue = defaultvalue,
                Start = start,
                Count = count
            };
            _configurationitems.Add(configurationitem);
        }

        /// <summary>
        /// Reference value of the configuration in force; 255 means none has been applied yet.
        /// </summary>
        private byte _referenceassignement = 255;

        private ComboItem _selectedcomboitem;

        /// <summary>
        /// In combo mode, selecting an item writes its ID into Value, and clearing the selection
        /// empties Value; in other modes only the selection changes. The notification is raised
        /// again after Value changes.
        /// </summary>
        public ComboItem SelectedComboItem
        {
            get { return _selectedcomboitem; }
            set
            {
                _selectedcomboitem = value;
                RaisePropertyChanged(() => SelectedComboItem);
                if (EditorMode == SchemaConstants.TYPE_INTEGERCOMBO_EDITORMODE_COMBO)
                {
                    if (_selectedcomboitem != null)
                    {
                        if (Value != _selectedcomboitem.ID.ToString())
                        {
                            Value = _selectedcomboitem.ID.ToString();
                            RaisePropertyChanged(() => SelectedComboItem);
                        }
                    }
                    else
                    {
                        if (Value != "")
                        {
                            Value = "";
                            RaisePropertyChanged(() => SelectedComboItem);
                        }
                    }
                }
            }
        }

        private int _selectedcomboindex;

        /// <summary>
        /// In combo mode, the index is turned into a one-based Value, so index 2 writes "3", and -1
        /// empties Value. SetValue does the reverse with ID - 1.
        /// </summary>
        public int SelectedComboIndex
        {
            get { return _selectedcomboindex; }
            set
            {
                _selectedcomboindex = value;
                RaisePropertyChanged(() => SelectedComboIndex);
                if (EditorMode == SchemaConstants.TYPE_INTEGERCOMBO_EDITORMODE_COMBO)
                {
                    if (_selectedcomboindex != -1)
                    {
                        if (Value != (_selectedcomboindex + 1).ToString())
                        {
                            Value = (_selectedcomboindex + 1).ToString();
                            RaisePropertyChanged(() => SelectedComboIndex);
                        }
                    }
                    else
                    {
                        if (Value != "")
                        {
                            Value = "";
                            RaisePropertyChanged(() => SelectedComboIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The UnitChanged event fires only when the value actually differs, and only for
        /// attributes outside the listed set. base.SetValue runs either way.
        /// </summary>
        public override void SetValue(string value)
        {
            if (Value != value)
            {
                switch (Attribute)
                {
                    case ParameterAttributes.UnitsAndLanguage:
                    case ParameterAttributes.AlarmsAnalogOut:
                    case ParameterAttributes.AnalogInput:
                    case ParameterAttributes.ValveIrrigation:
                    case ParameterAttributes.UnitsIO:
                    case ParameterAttributes.Controller_Value:
                        break;
                    default:
                        CallValueChanging(EventTypes.UnitChanged, value,
                            this);
                        break;
                }
            }

            base.SetValue(value);
            // The text is looked up as a combo ID; an unknown ID or empty text leaves no index
            // selected. For example, value "3" selects the item with ID 3 and index 2.
            if (EditorMode == SchemaConstants.TYPE_INTEGERCOMBO_EDITORMODE_COMBO)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SelectedComboItem = ComboItems.ItemOfID(value);
                    if (SelectedComboItem != null)
                        SelectedComboIndex = SelectedComboItem.ID - 1;
                    else
                        SelectedComboIndex = -1;
                }
                else
                    SelectedComboIndex = -1;
            }
            else
            {
                // Outside combo mode no selection is kept.
                SelectedComboItem = null;
                SelectedComboIndex = -1;
            }
        }

        /// <summary>
        /// Both lists get the new language, and each is written only when its ID differs.
        /// </summary>
        public override void SetLanguageID(byte languageID)
        {
            base.SetLanguageID(languageID);
            if (BaseComboItems.LanguageID != languageID)
                BaseComboItems.LanguageID = languageID;
            if (ComboItems.LanguageID != languageID)
                ComboItems.LanguageID = languageID;
        }

        /// <summary>
        /// Only DisplayChanged events from a SchemaItemCombo whose Address equals this item's
        /// Reference are handled. An event repeating the reference value already in force is
        /// ignored.
        /// </summary>
        public override void DoValueChanging(object sender, SchemaEventArgs e)
        {
            base.DoValueChanging(sender, e);
            if (e.Type == EventTypes.DisplayChanged)
            {
                if (e.Item is SchemaItemCombo)
                {
                    if (Reference == e.Item.Address)
                    {
                        if (_referenceassignement.ToString() != e.Value)
                        {
                            byte val;
                            // A value that is not a byte clears Value and the selection and stops.
                            if (!byte.TryParse(e.Value, out val))
                            {
                                Value = "";
                                SelectedComboItem = null;
                                return;
                            }
                            // Only the first configuration whose ReferenceAssignement matches is
                            // applied, because of the break at the end.
                            foreach (var configurationItem in ConfigurationItems)
                            {
                                if (Convert.ToByte(e.Value) == configurationItem.ReferenceAssignement)
                                {
                                    // Value is read before the mode switch so it can be saved
                                    // under the previous configuration below.
                                    var lastvalue = Value;
                                    var editormode = configurationItem.EditorMode;
                                    EditorMode = configurationItem.EditorMode;
                                    switch (editormode)
                                    {
                                        case 3: //ConfigurationItemHelper.EditorModes.ComboBox
                                            // Rebuilds the list from BaseComboItems[Start] to
                                            // BaseComboItems[Start + Count - 1], skipping indexes
                                            // past the end and null entries. IDs restart at 1. For
                                            // example, Start 5 and Count 3 turn base items 5, 6
                                            // and 7 into IDs 1, 2 and 3.
                                            ComboItems.Clear();
                                            for (var index = configurationItem.Start;
                                                index < (configurationItem.Start + configurationItem.Count);
                                                index++)
                                            {
                                                if (index < BaseComboItems.Count)
                                                    if (BaseComboItems[index] != null)
                                                    {
                                                        var comboitem = new ComboItem()
                                                        {
                                                            ID = (byte)(index - configurationItem.Start + 1),
                                                            LanguageList = BaseComboItems[index].LanguageList,
                                                            LanguageID = LanguageID
                                                        };
                                                        ComboItems.Add(comboitem);
                                                    }
                                            }
                                            _minimum = 0;
                                            _maximum = 255;
                                            break;
                                        // Here Start and Count are used as the lower and upper
                                        // bound, not as a list slice.
                                        case 4: //ConfigurationItemHelper.EditorModes.IncrementalCount
                                            ComboItems.Clear();
                                            _minimum = configurationItem.Start;
                                            _maximum = configurationItem.Count;
                                            break;
                                        default: //ConfigurationItemHelper.EditorModes.GeneralCount
                                            ComboItems.Clear();
                                            _minimum = 0;
                                            _maximum = 255;
                                            break;
                                    }
                                    // Skipped on the first switch (255), so the first
                                    // configuration keeps the current Value. Later switches store
                                    // the old Value as the previous configuration's DefaultValue,
                                    // so switching back restores it, and then load the new
                                    // configuration's default.
                                    if (_referenceassignement != 255)
                                    {
                                        foreach (var config in ConfigurationItems)
                                        {
                                            if (_referenceassignement == config.ReferenceAssignement)
                                            {
                                                // StrToByte gets the existing default as its
                                                // fallback argument.
                                                config.DefaultValue = ValueHelper.StrToByte(lastvalue,
                                                    config.DefaultValue);
                                                break;
                                            }
                                        }
                                        Value = configurationItem.DefaultValue.ToString();
                                        RaisePropertyChanged(() => SelectedComboItem);
                                    }
                                    _referenceassignement = configurationItem.ReferenceAssignement;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the configuration for a reference value, or null if none matches.
        /// </summary>
        public ConfigurationItem ConfigurationItem(byte index)
        {
            return _configurationitems.FirstOrDefault(item => index == item.ReferenceAssignement);
        }
    }
}
