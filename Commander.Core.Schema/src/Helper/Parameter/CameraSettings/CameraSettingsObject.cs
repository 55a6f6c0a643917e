/*
 * Holds the camera settings (switch, quantity, warm-up time, night shutdown) read from and written
 * back to a SchemaObject's main menu, and raises change notifications for data binding.
 * CreateParameter runs first: it clears the values, finds out which schema items exist and reads
 * the warm-up range. UpdateParameter then fills the three combo dictionaries and the current
 * values from the schema items, and UpdateSchema writes the values back as strings. Two instances
 * work as source and editor: CopyParameterToEditor fills the editor, and CopyParameterFromEditor
 * copies the values back only if the editor is marked modified. Every property setter sets
 * Modified, which forwards each change of that flag to the mediator.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.CameraSettings;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.CameraSettings.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.Parameter.CameraSettings
{
    public class CameraSettingsObject : MvxNotifyPropertyChanged
    {
        private bool _cameraactive = false;
        private CameraSettingsParameterSwitch _switch = CameraSettingsParameterSwitch.Off;
        private bool _quantityactive = false;
        private CameraSettingsParameterQuantity _quantity = CameraSettingsParameterQuantity.None;
        /// <summary>
        /// The warm-up range starts as 0..300. CreateParameter replaces it with the schema integer
        /// item's Minimum and Maximum, and CopyInformation copies it to an editor. The WarmUpTime
        /// setter clamps every value to this range.
        /// </summary>
        private int _warmuptime_minimum = 0;
        private int _warmuptime = 30;
        private int _warmuptime_maximum = 300;
        private CameraSettingsParameterNightShutDown _nightshutdown = CameraSettingsParameterNightShutDown.Off;

        /// <summary>
        /// These start empty and are refilled by UpdateParameter from the schema combo entries.
        /// CopyComboItems assigns these references to an editor, so both instances then share the
        /// same dictionary objects.
        /// </summary>
        private Dictionary<CameraSettingsParameterSwitch, string> _switchcomboitems;
        private Dictionary<CameraSettingsParameterQuantity, string> _quantitycomboitems;
        private Dictionary<CameraSettingsParameterNightShutDown, string> _nightshutdowncomboitems;

        private bool _modified = false;
        private SchemaObject _schema = null;

        /// <summary>
        /// Has no setter. It becomes true only in CreateParameter, when the warm-up time item
        /// exists in the main menu.
        /// </summary>
        public bool CameraActive
        {
            get { return _cameraactive; }
        }

        public CameraSettingsParameterSwitch Switch
        {
            get { return _switch; }
            // Writing the value it already holds does nothing, so it neither marks the object
            // modified nor raises events. SelectedSwitch is raised as well because its getter is
            // built from _switch.
            set { if (_switch != value) { _switch = value; Modified = true; RaisePropertyChanged(() => Switch); RaisePropertyChanged(() => SelectedSwitch); } }
        }

        public bool QuantityActive
        {
            get { return _quantityactive; }
        }

        public CameraSettingsParameterQuantity Quantity
        {
            get { return _quantity; }
            set { if (_quantity != value) { _quantity = value; Modified = true; RaisePropertyChanged(() => Quantity); RaisePropertyChanged(() => SelectedQuantity); } }
        }

        public int WarmUpTime
        {
            get { return _warmuptime; }
            // The value is clamped before it is compared. With the range 0..300, 450 is stored as
            // 300 and -5 as 0. If the clamped value equals the current one, no event is raised.
            set {
                if (value < _warmuptime_minimum)
                {
                    value = _warmuptime_minimum;
                }
                else if (value > _warmuptime_maximum)
                {
                    value = _warmuptime_maximum;
                }
                if (_warmuptime != value) { _warmuptime = value; Modified = true; RaisePropertyChanged(() => WarmUpTime); }
            }
        }

        public CameraSettingsParameterNightShutDown NightShutDown
        {
            get { return _nightshutdown; }
            set { if (_nightshutdown != value) { _nightshutdown = value; Modified = true; RaisePropertyChanged(() => NightShutDown); RaisePropertyChanged(() => SelectedNightShutDown); } }
        }

        public Dictionary<CameraSettingsParameterSwitch, string> SwitchComboItems
        {
            get { return _switchcomboitems; }
        }

        public KeyValuePair<CameraSettingsParameterSwitch, string> SelectedSwitch
        {
            get
            {
                // Returns the dictionary's own pair so a combo box bound to SwitchComboItems can
                // match it as its selected item.
                foreach (KeyValuePair<CameraSettingsParameterSwitch, string> pair in _switchcomboitems)
                {
                    if (pair.Key == _switch)
                    {
                        return pair;
                    }
                }
                // Used when the current value is not in the list, for example before
                // UpdateParameter has filled it. The pair is then built from the converter's text
                // and is not one of the dictionary's entries.
                var ci = new CameraSettingsParameterSwitchValueConverter();
                return new KeyValuePair<CameraSettingsParameterSwitch, string>(_switch, (string)ci.Convert(_switch, null, null, null));
            }
            set
            {
                // Only the key is used. The display text of the incoming pair is ignored.
                Switch = value.Key;
            }
        }

        public Dictionary<CameraSettingsParameterQuantity, string> QuantityComboItems
        {
            get { return _quantitycomboitems; }
        }

        public KeyValuePair<CameraSettingsParameterQuantity, string> SelectedQuantity
        {
            get
            {
                foreach (KeyValuePair<CameraSettingsParameterQuantity, string> pair in _quantitycomboitems)
                {
                    if (pair.Key == _quantity)
                    {
                        return pair;
                    }
                }
                var ci = new CameraSettingsParameterQuantityValueConverter();
                return new KeyValuePair<CameraSettingsParameterQuantity, string>(_quantity, (string)ci.Convert(_quantity, null, null, null));
            }
            set
            {
                Quantity = value.Key;
            }
        }

        public Dictionary<CameraSettingsParameterNightShutDown, string> NightShutDownComboItems
        {
            get { return _nightshutdowncomboitems; }
        }

        public KeyValuePair<CameraSettingsParameterNightShutDown, string> SelectedNightShutDown
        {
            get
            {
                foreach (KeyValuePair<CameraSettingsParameterNightShutDown, string> pair in _nightshutdowncomboitems)
                {
                    if (pair.Key == _nightshutdown)
                    {
                        return pair;
                    }
                }
                var ci = new CameraSettingsParameterNightShutDownValueConverter();
                return new KeyValuePair<CameraSettingsParameterNightShutDown, string>(_nightshutdown, (string)ci.Convert(_nightshutdown, null, null, null));
            }
            set
            {
                NightShutDown = value.Key;
            }
        }

        public bool Modified
        {
            get { return _modified; }
            set {
                // Only a real change of the flag raises events. Setting true twice notifies the
                // mediator just once.
                if (_modified != value)
                {
                    _modified = value;
                    this.RaisePropertyChanged(() => Modified);
                    // Each transition is broadcast to the mediator's colleagues, including the
                    // transition back to false after a copy or a schema write.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        public CameraSettingsObject(SchemaObject schema)
        {
            _schema = schema;
            // Starting with empty dictionaries lets the Selected* getters loop safely and fall
            // back to the converter text before UpdateParameter runs.
            _switchcomboitems = new Dictionary<CameraSettingsParameterSwitch, string>();
            _quantitycomboitems = new Dictionary<CameraSettingsParameterQuantity, string>();
            _nightshutdowncomboitems = new Dictionary<CameraSettingsParameterNightShutDown, string>();
        }

        public void Clear()
        {
            // Goes through the setters, so bindings are notified of the reset values and Modified
            // may become true along the way.
            Switch = CameraSettingsParameterSwitch.Off;
            _quantityactive = false;
            Quantity = CameraSettingsParameterQuantity.None;
            WarmUpTime = CameraSettingsConstants.WARMUPTIME_DEFAULT;
            NightShutDown = CameraSettingsParameterNightShutDown.Off;
            // Written to the field directly, so the flag is cleared without a property-changed
            // event or a mediator notification.
            _modified = false;
        }

        public void CopyParameterToEditor(CameraSettingsObject item)
        {
            // The combo lists and the warm-up range are copied first. That way the Selected*
            // getters find entries when the setters raise events, and WarmUpTime is clamped to the
            // source's range and not to this object's.
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);
            Modified = false;
        }

        public void CopyParameterFromEditor(CameraSettingsObject item)
        {
            // An editor that was never changed is skipped, so the values here are left untouched.
            if (item.Modified)
            {
                CopyParameter(item);
            }
        }

        private void CopyParameter(CameraSettingsObject item)
        {
            if (item != null)
            {
                Switch = item.Switch;
                Quantity = item.Quantity;
                WarmUpTime = item.WarmUpTime;
                NightShutDown = item.NightShutDown;

                // The setters above mark this object modified. Resetting the flag here leaves the
                // receiving object unmodified after the copy.
                Modified = false;
            }
        }

        private void CopyComboItems(CameraSettingsObject item)
        {
            if(item!=null)
            {
                _switchcomboitems = item.SwitchComboItems;
                _quantitycomboitems = item.QuantityComboItems;
                _nightshutdowncomboitems = item.NightShutDownComboItems;
            }
        }

        private void CopyInformation(CameraSettingsObject item)
        {
            if (item != null)
            {
                _quantityactive = item._quantityactive;
                // Copies only the range. The warm-up value itself is copied by CopyParameter, and
                // the clamp there depends on this range already being in place.
                _warmuptime_minimum = item._warmuptime_minimum;
                _warmuptime_maximum = item._warmuptime_maximum;
            }
        }

        public void CreateParameter(SchemaObject schema)
        {
            _schema = schema;
            // Clear resets the values and _quantityactive, but not the warm-up range or
            // _cameraactive. The blocks below set those again only when the matching schema items
            // exist.
            Clear();
            // main menu
            SchemaItem mainmenu = _schema.MainMenu;
            if ((mainmenu != null) && (mainmenu is SchemaItemMenu))
            {
                // quantity
                SchemaItem item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-quantity-camera");
                if ((item != null) && (item is SchemaItemCombo))
                {
                    // The quantity counts as available only when its item is a combo.
                    // UpdateParameter and UpdateSchema skip quantity entirely when this flag is
                    // false.
                    _quantityactive = true;
                }
                // warm up time
                item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-warm-up-time-camera");
                // verify camera availability
                if (item!=null)
                {
                    _cameraactive = true;
                    var integeritem = item as SchemaItemInteger;
                    if (integeritem != null)
                    {
                        // When the text cannot be parsed, the fallbacks 0 and 300 are used, which
                        // are the same as the field defaults.
                        _warmuptime_minimum = ValueHelper.StringToInt(integeritem.Minimum, 0);
                        _warmuptime_maximum = ValueHelper.StringToInt(integeritem.Maximum, 300);
                    }
                }
            }
        }

        public void UpdateParameter(SchemaObject schema)
        {
            _schema = schema;
            // main menu
            SchemaItem mainmenu = _schema.MainMenu;
            if ((mainmenu != null) && (mainmenu is SchemaItemMenu))
            {
                // switch
                SchemaItem item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-switch");
                if (item != null)
                {
                    var combiitem = item as SchemaItemCombo;
                    if (combiitem != null)
                    {
                        // The list is rebuilt from the schema's combo entries, and each ID is
                        // translated to an enum value with its converter text.
                        _switchcomboitems.Clear();
                        var ci = new CameraSettingsParameterSwitchValueConverter();
                        foreach (ComboItem comboitem in combiitem.ComboItems)
                        {
                            var type = CameraSettingsParameterHelpers.Switch(comboitem.ID, _schema);
                            // Several IDs can map to the same enum value, since every unrecognised
                            // ID becomes Off. Only the first one is kept, so Add never throws on a
                            // duplicate key.
                            if (!_switchcomboitems.ContainsKey(type))
                            {
                                _switchcomboitems.Add(type, (string)ci.Convert(type, null, null, null));
                            }
                        }
                        // The current value is set after the list is filled, so the SelectedSwitch
                        // event raised by the setter can find its entry.
                        Switch = CameraSettingsParameterHelpers.Switch(item.Value, schema);
                    }
                }
                // quantity
                if (_quantityactive)
                {
                    item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-quantity-camera");
                    if (item != null)
                    {
                        var combiitem = item as SchemaItemCombo;
                        if (combiitem != null)
                        {
                            _quantitycomboitems.Clear();
                            var ci = new CameraSettingsParameterQuantityValueConverter();
                            foreach (ComboItem comboitem in combiitem.ComboItems)
                            {
                                var type = CameraSettingsParameterHelpers.Quantity(comboitem.ID, _schema);
                                if (!_quantitycomboitems.ContainsKey(type))
                                {
                                    _quantitycomboitems.Add(type, (string)ci.Convert(type, null, null, null));
                                }
                            }
                            Quantity = CameraSettingsParameterHelpers.Quantity(item.Value, schema);
                        }
                    }
                }
                // warm up time
                item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-warm-up-time-camera");
                if (item != null)
                {
                    // The item's value is parsed first, then its default value, then 30. For
                    // example, if Value is empty and ValueDefault is "45", the result is 45, which
                    // the setter then clamps to the range from CreateParameter.
                    WarmUpTime = ValueHelper.StringToInt(item.Value, ValueHelper.StringToInt(item.ValueDefault, 30));
                }
                // night shutdown
                item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-solar-nightshutdown");
                if (item != null)
                {
                    var combiitem = item as SchemaItemCombo;
                    if (combiitem != null)
                    {
                        _nightshutdowncomboitems.Clear();
                        var ci = new CameraSettingsParameterNightShutDownValueConverter();
                        foreach (ComboItem comboitem in combiitem.ComboItems)
                        {
                            var type = CameraSettingsParameterHelpers.NightShutDown(comboitem.ID, _schema);
                            if (!_nightshutdowncomboitems.ContainsKey(type))
                            {
                                _nightshutdowncomboitems.Add(type, (string)ci.Convert(type, null, null, null));
                            }
                        }
                        NightShutDown = CameraSettingsParameterHelpers.NightShutDown(item.Value, schema);
                    }
                }

                // The setters above mark the object modified. Reset after loading so freshly read
                // values do not count as user edits. This happens only when the main menu is a
                // menu item.
                Modified = false;
            }
        }

        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                // main menu
                SchemaItem mainmenu = schema.MainMenu;
                if ((mainmenu != null) && (mainmenu is SchemaItemMenu))
                {
                    // switch
                    SchemaItem item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-switch");
                    if (item != null)
                    {
                        // Each enum value is turned into its byte code and then into text. The Off
                        // code's text is passed as the fallback.
                        item.Value = ValueHelper.ByteToString(
                            CameraSettingsParameterHelpers.Switch(Switch, schema),
                            CameraSettingsParameterHelpers.Switch(CameraSettingsParameterSwitch.Off, schema).ToString()
                            );
                    }
                    // The quantity is written back only if CreateParameter found the quantity
                    // combo.
                    if (_quantityactive)
                    {
                        item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-quantity-camera");
                        if (item != null)
                        {
                            item.Value = ValueHelper.ByteToString(
                                CameraSettingsParameterHelpers.Quantity(Quantity, schema),
                                CameraSettingsParameterHelpers.Quantity(CameraSettingsParameterQuantity.None, schema).ToString()
                                );
                        }
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-warm-up-time-camera");
                    if (item != null)
                    {
                        // If the conversion fails, the fallback text is WARMUPTIME_DEFAULT, which
                        // is 30.
                        item.Value = ValueHelper.IntToString(
                            WarmUpTime,
                            CameraSettingsConstants.WARMUPTIME_DEFAULT.ToString()
                            );
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "mrl-solar-nightshutdown");
                    if (item != null)
                    {
                        item.Value = ValueHelper.ByteToString(
                            CameraSettingsParameterHelpers.NightShutDown(NightShutDown, schema),
                            CameraSettingsParameterHelpers.NightShutDown(CameraSettingsParameterNightShutDown.Off, schema).ToString()
                            );
                    }
                    // Once written back, the object counts as saved, and the mediator is told if
                    // the flag changes.
                    Modified = false;
                }
            }
        }

    }
}
