/*
 * Holds the editable state of one output entry for data binding: a label and a 1-based measurement
 * channel number. Changing either value sets Modified and raises property notifications. The
 * channel number selects the measurement table entry at channel minus one, and that entry's label
 * and unit are copied into read-only properties. UpdateComboItems fills the combo dictionary from
 * the schema's measurement table; until it runs, SelectedMeasurement falls back to a generated
 * pair.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Text;
using System.Linq.Expressions;
using MvvmCross.ViewModels;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema;
using Melvato.Core.Common.Helpers.Visibility;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;

#endregion

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings
{
    public class OutputSettingsBaseOutputObject : MvxNotifyPropertyChanged
    {
        #region Attributes

        /// <summary>
        /// Overwritten by the constructor, so the default of 1 only exists before construction
        /// completes.
        /// </summary>
        private readonly int _index = 1;
        private string _label = "";
        private string _measurementlabel;
        private string _measurementunit;
        /// <summary>
        /// Defaults to channel 1, which maps to measurement table index 0.
        /// </summary>
        private byte _measurementchannelnumber = 1;
        /// <summary>
        /// Created in the constructor and keyed by channel number, which is the table index plus
        /// one.
        /// </summary>
        private readonly Dictionary<int, string> _measurementcomboitems = null;
        private VisibilityModes _visibilitymode;
        private VisibilityModes _visibilitymodestatus;
        private VisibilityModes _visibilitymodemeasurement;

        private bool _modified;

        /// <summary>
        /// Supplies the overlay mode, the measurement table and the shared output settings, so most
        /// members dereference it.
        /// </summary>
        internal readonly SchemaObject _schema = null;

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        #endregion

        #region Properties

        public int Index
        {
            get
            {
                return _index;
            }
        }

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (_label != value)
                {
                    _label = value;
                    // Setters only ever raise Modified to true; resetting it to false is left to
                    // the caller.
                    Modified = true;
                    RaisePropertyChanged(() => Label);
                }
            }
        }

        public Byte MeasurementChannelNumber
        {
            get
            {
                return _measurementchannelnumber;
            }
            set
            {
                SetMeasurementChannelNumber(value);
            }
        }

        /// <summary>
        /// Also notifies SelectedMeasurement because that getter is derived from the channel
        /// number.
        /// </summary>
        internal virtual void SetMeasurementChannelNumber(Byte value)
        {
            if (_measurementchannelnumber != value)
            {
                _measurementchannelnumber = value;
                Modified = true;
                RaisePropertyChanged(() => MeasurementChannelNumber);
                RaisePropertyChanged(() => SelectedMeasurement);
            }
            // Runs even when the value is unchanged, so assigning the current channel still
            // refreshes the label and unit from the table.
            UpdateMeasurement();
        }

        public string MeasurementLabel
        {
            get
            {
                return _measurementlabel;
            }
        }

        public string MeasurementUnit
        {
            get
            {
                return _measurementunit;
            }
        }

        public Dictionary<int, string> MeasurementComboItems
        {
            get
            {
                return _measurementcomboitems;
            }
        }

        /// <summary>
        /// Linear search of the combo items for the current channel number.
        /// </summary>
        public KeyValuePair<int, string> SelectedMeasurement
        {
            get
            {
                foreach(var item in _measurementcomboitems)
                {
                    if(item.Key == _measurementchannelnumber)
                    {
                        return item;
                    }
                }
                // No matching key gives a fallback, e.g. channel 5 yields the pair (5, "05 "),
                // with the number zero-padded to two digits.
                return new KeyValuePair<int, string>(_measurementchannelnumber, string.Format("{0:00} {1}", _measurementchannelnumber, ""));
            }
            set
            {
                // Routed through MeasurementChannelNumber, so the same modified and notification
                // logic applies.
                MeasurementChannelNumber = (byte)value.Key;
            }
        }

        public VisibilityModes VisibilityMode
        {
            get
            {
                return _visibilitymode;
            }
            set
            {
                // The visibility setters notify on every assignment and do not touch Modified.
                _visibilitymode = value;
                RaisePropertyChanged(() => VisibilityMode);
            }
        }
        public VisibilityModes VisibilityModeStatus
        {
            get
            {
                return _visibilitymodestatus;
            }
            set
            {
                _visibilitymodestatus = value;
                RaisePropertyChanged(() => VisibilityModeStatus);
            }
        }
        public VisibilityModes VisibilityModeMeasurement
        {
            get
            {
                return _visibilitymodemeasurement;
            }
            set
            {
                _visibilitymodemeasurement = value;
                RaisePropertyChanged(() => VisibilityModeMeasurement);
            }
        }

        public bool VisibilityMeasurementNumber
        {
            get
            {
                // Read straight from the schema's output settings, so this object raises no
                // notification when it changes.
                return _schema.Parameter.OutputSettings.VisibilityMeasurementNumber;
            }
        }

        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // Raised after the PropertyChanged notification for Modified.
                    CallModifiedChanged();
                }
            }
        }

        #endregion

        #region Constructor
        
        public OutputSettingsBaseOutputObject(SchemaObject schema, int index)
        {
            _index = index;
            _schema = schema;
            _measurementcomboitems = new Dictionary<int, string>();
        }

        #endregion

        #region Events

        public delegate void DataTransmissionModifiedChangedEvent(object sender, EventArgs e);
        public event DataTransmissionModifiedChangedEvent OnModifiedChanged;

        #endregion

        #region Methods Member

        public void CallModifiedChanged()
        {
            // Only a transition to true notifies listeners, so clearing Modified is silent.
            if ((OnModifiedChanged != null) && Modified)
            {
                OnModifiedChanged(this, new EventArgs());
            }
        }

        internal void UpdateComboItems()
        {
            // Rebuilt from scratch each time so removed table entries disappear from the combo.
            // Dictionary.Add throws if two table items share an Index.
            _measurementcomboitems.Clear();
            switch(SchemaHelper.OverlayMode(_schema))
            {
                // Overlay modes 1 to 3 show the plain table label as the combo text.
                case (1):
                case (2):
                case (3):
                    foreach (var item in _schema.Parameter.MeasurementTableList.MeasurementTableItems)
                    {
                        _measurementcomboitems.Add(item.Index + 1, item.Label);
                    }
                    break;
                default:
                    foreach (var item in _schema.Parameter.MeasurementTableList.MeasurementTableItems)
                    {
                        // Other modes prefix the channel number, e.g. an item with Index 2 and
                        // label "Temp" becomes key 3, "03 Temp".
                        _measurementcomboitems.Add(item.Index + 1, string.Format("{0:00} {1}", item.Index + 1, item.Label));
                    }
                    break;
            }
        }

        /// <summary>
        /// Empty hook for derived types to override.
        /// </summary>
        internal virtual void UpdateInformation()
        {
        }
        
        #endregion

        #region Methods

        private void UpdateMeasurement()
        {
            // Channel 1 looks up table index 0; if no item is found, the label and unit keep their
            // previous values.
            MeasurementTable.MeasurementTableObject item = _schema.Parameter.MeasurementTableList.TableItemOfIndex(_measurementchannelnumber - 1);
            if (item != null)
            {
                _measurementlabel = item.Label;
                RaisePropertyChanged(() => MeasurementLabel);
                _measurementunit = item.Unit;
                RaisePropertyChanged(() => MeasurementUnit);
            }
        }

        #endregion

        #region ConfigMethods
        /// <summary>
        /// Localisation
        /// </summary>
        public string this[string index]
        {
            get
            {
                // Indexer lets bindings fetch localised text by key through the language manager.
                return LngMng.GetString(index);
            }
        }

        /// <summary>
        /// internal Config
        /// </summary>
        public ConfigObject Config
        {
            get
            {
                // Returns the shared config instance rather than a per-object copy.
                return Base.Model.Config.ConfigObject.Instance;
            }
        }

        #endregion
    }
}
