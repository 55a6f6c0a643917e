/*
 * Represents a group of check boxes whose value is a hex string, each bit standing for one child
 * check box keyed by a byte id, with room for 32 bits. Writing Value decodes the number into the
 * children's Checked states. A child reports its own check change back through OnValueChanging
 * into DoValueChanging, which updates the matching bit and re-encodes Value. Changes to
 * visibility, enabled state and the cleared modified flag are passed down to every child.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Schema.Helper.Schema.Events;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemCheckBoxGroup : SchemaItem
    {
        #region Private Properties
        private bool _expanded;
        private readonly Dictionary<byte, SchemaCheckBoxGroupItem> _checkboxitems;
        /// <summary>
        /// Bit i of the value belongs to the child with key i. The array holds 32 entries after
        /// construction and is replaced on each SetValue.
        /// </summary>
        private bool[] _boolarray;
        private readonly ObservableCollection<SchemaItem> _self;
        #endregion

        #region Public Properties
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                RaisePropertyChanged(() => Expanded);
            }
        }
        /// <summary>
        /// This reads the Modified property rather than the argument, so when the row may not be
        /// modified the children are cleared even if true was passed.
        /// </summary>
        internal override void SetModified(bool value)
        {
            base.SetModified(value);
            if (!Modified)
            {
                foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in _checkboxitems) item.Value.Modified = false;
            }
        }
        /// <summary>
        /// Children get the group's new EventVisible value. ValueString is refreshed only when the
        /// group becomes visible.
        /// </summary>
        internal override void SetEventVisible(bool value)
        {
            if (EventVisible != value)
            {
                base.SetEventVisible(value);
                foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in _checkboxitems) item.Value.EventVisible = EventVisible;
                if (value) RaisePropertyChanged(() => ValueString);
            }
        }
        internal override void SetEventEnabled(bool value)
        {
            if (EventEnabled != value)
            {
                base.SetEventEnabled(value);
                foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in _checkboxitems) item.Value.EventEnabled = EventEnabled;
            }
        }
        internal override void SetMenuEnabled(bool value)
        {
            if (MenuEnabled != value)
            {
                base.SetMenuEnabled(value);
                foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in _checkboxitems) item.Value.MenuEnabled = MenuEnabled;
            }
        }
        internal override void SetAttributeEnabled(bool value)
        {
            if (AttributeEnabled != value)
            {
                base.SetAttributeEnabled(value);
                foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in _checkboxitems) item.Value.AttributeEnabled = AttributeEnabled;
            }
        }
        public Dictionary<byte, SchemaCheckBoxGroupItem> BaseCheckBoxItems { get { return _checkboxitems; } }
        /// <summary>
        /// Each read builds a new collection in dictionary order, so adding or removing items in it
        /// does not change the group.
        /// </summary>
        public ObservableCollection<SchemaCheckBoxGroupItem> CheckBoxItems { get { return new ObservableCollection<SchemaCheckBoxGroupItem>(_checkboxitems.Values); } }
        public int Count { get { return _checkboxitems.Count(); } }
        public override void SetValue(string value)
        {
            if (Value != value)
            {
                // The hex string is turned into a number and then into the bit array that drives
                // the children.
                uint iout = ValueHelper.HexStrToUInt(value);
                _boolarray = ValueHelper.UIntToBoolArray(iout);
                // Every key that has a bit in the value is updated. Keys of 32 or more fall
                // outside the bit array and keep their state.
                for (byte i = 0; i < _boolarray.Length; i++)
                {
                    // If a child reports this change back through DoValueChanging, its bit already
                    // matches, so no second Value write follows.
                    if (_checkboxitems.ContainsKey(i)) _checkboxitems[i].Checked = _boolarray[i];
                }
                // The stored value is the number re-encoded by UIntToHexStr, not the string that
                // was passed in. The base call also marks the group modified.
                base.SetValue(ValueHelper.UIntToHexStr(iout));
                RaisePropertyChanged(() => ValueString);
            }
        }
        /// <summary>
        /// One letter is written per visible child in dictionary order, X for checked and O for
        /// unchecked. For example, visible children that are checked, unchecked and checked give
        /// "XOX".
        /// </summary>
        public string ValueString
        {
            get
            {
                string sout = "";
                foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in _checkboxitems)
                {
                    if (item.Value.Visible)
                    {
                        if (item.Value.Checked) sout += "X";
                        else sout += "O";
                    }
                }
                return sout;
            }
        }
        /// <summary>
        /// The base class first handles language and display changes. The check-change branch then
        /// runs only for a child that belongs to this group.
        /// </summary>
        public override void DoValueChanging(object sender, SchemaEventArgs e)
        {
            // PARENT
            base.DoValueChanging(sender, e);
            // CHILD
            if (e.Type == EventTypes.CheckedChanged && e.Item is SchemaCheckBoxGroupItem && _checkboxitems.ContainsValue((e.Item as SchemaCheckBoxGroupItem)))
            {
                // FOUND
                byte bi = _checkboxitems.FirstOrDefault(x => (x.Value == e.Item)).Key;
                // ContainsValue above ensures the key lookup finds the child. Keys of 32 or more
                // have no bit and are ignored.
                if (bi < _boolarray.Length)
                {
                    if (_boolarray[bi] != Convert.ToBoolean(e.Value))
                    {
                        _boolarray[bi] = Convert.ToBoolean(e.Value);
                        // Writing Value runs SetValue again, which re-applies the same states to
                        // the children and marks the group modified.
                        Value = ValueHelper.UIntToHexStr(ValueHelper.BoolArrayToUInt(_boolarray));
                    }
                }
            }
        }
        /// <summary>
        /// Self is filled only by the schema-only constructor, which puts the group itself into a
        /// one-item collection.
        /// </summary>
        public ObservableCollection<SchemaItem> Self { get => _self; }
        #endregion

        #region Constructors
        public SchemaItemCheckBoxGroup(SchemaObject schema) : base(schema)
        {
            _boolarray = new bool[32];
            _checkboxitems = new Dictionary<byte, SchemaCheckBoxGroupItem>();
            _self = new ObservableCollection<SchemaItem> { this };
        }
        public SchemaItemCheckBoxGroup(SchemaObject schema, SchemaColumnItemCheckBoxGroup columnitem, SchemaRowItem rowitem) : base(schema)
        {
            // AdoptColumnProperties runs before the dictionary exists. This works because the
            // Attribute setter writes the flag fields directly and never reaches the overrides
            // that loop over the children.
            AdoptColumnProperties(columnitem, rowitem);
            _boolarray = new bool[32];
            _checkboxitems = new Dictionary<byte, SchemaCheckBoxGroupItem>();
            foreach (KeyValuePair<byte, SchemaCheckBoxGroupItem> item in columnitem.BaseCheckBoxItems)
            {
                // Each column check box is copied into a new child that has the same key and
                // language list, so cells do not share child objects with the column.
                SchemaCheckBoxGroupItem sitem = new SchemaCheckBoxGroupItem(schema)
                {
                    ItemIndex = item.Key,
                    LanguageList = item.Value.LanguageList
                };
                AddCheckBox(item.Key, sitem);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// A duplicate id is ignored, so the item passed in is neither stored nor subscribed.
        /// Subscribing routes the child's value-changing events into this group's DoValueChanging.
        /// </summary>
        public void AddCheckBox(byte id, SchemaCheckBoxGroupItem item)
        {
            if (!_checkboxitems.ContainsKey(id))
            {
                item.OnValueChanging += new ValueChangingEvent(DoValueChanging);
                _checkboxitems.Add(id, item);
            }
        }
        internal void CheckBoxVisibility(int id, bool visible)
        {
            try
            {
                // Ids outside 0 to 255 throw here and are swallowed, and ids that are not in the
                // dictionary change nothing.
                byte iout = Convert.ToByte(id);
                if (_checkboxitems.ContainsKey(iout))
                {
                    _checkboxitems[iout].InternalEventVisible = visible;
                }
            }
            catch
            {
                // DO NOTHING
            }
        }
        #endregion
    }
}
