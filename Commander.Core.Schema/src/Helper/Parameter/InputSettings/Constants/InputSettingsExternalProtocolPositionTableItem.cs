/*
 * One entry of the external-protocol position table, holding a Start and a Length that are clamped
 * to limits read from the schema. Changing either value to a new number marks the item Modified,
 * raises PropertyChanged and then fires OnValueChanged, whereas Index only raises PropertyChanged.
 * CopyParameterToEditor copies Start and Length from another item and then clears Modified, so a
 * copy loaded into an editor begins unmodified. The Start and Length setters read their limits
 * through _schema, so they need a non-null schema.
 */
using System;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.Parameter.InputSettings.Constants
{
    public class InputSettingsExternalProtocolPositionTableItem : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Int32.MinValue marks an item whose Index has not been assigned yet.
        /// </summary>
        private int _index = Int32.MinValue;
        private int _start = 1;
        private int _length;
        private readonly SchemaObject _schema;
        private bool _modified;

        /// <summary>
        /// Fires only when Start or Length actually changes, never for Index or Modified.
        /// </summary>
        public event InputSettingsExternalProtocolObject.ChangedEvent OnValueChanged;

        public InputSettingsExternalProtocolPositionTableItem(SchemaObject schema)
        {
            _schema = schema;

            // Default goes through the setters, so if the schema defaults differ from the initial
            // 1 and 0, the new item already has Modified set to true.
            Default();
        }

        public void CallValueChanged()
        {
            // Skips raising when nothing is subscribed.
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }

        public void Default()
        {
            if (_schema != null)
            {
                Start = _schema.Parameter.InputSettings.ExternalProtocolPositionTableStartDefaultValue;
                Length = _schema.Parameter.InputSettings.ExternalProtocolPositionTableLengthDefaultValue;
            }
        }

        public int Index
        {
            get { return _index; }
            set 
            { 
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }

        public int Start
        {
            get
            {
                return _start;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected; for example, with limits
                // of 1 and 250, an input of 0 becomes 1 and an input of 300 becomes 250.
                if (value < _schema.Parameter.InputSettings.ExternalProtocolPositionTableStartMinimum)
                {
                    value = _schema.Parameter.InputSettings.ExternalProtocolPositionTableStartMinimum;
                }
                else if (value > _schema.Parameter.InputSettings.ExternalProtocolPositionTableStartMaximum)
                {
                    value = _schema.Parameter.InputSettings.ExternalProtocolPositionTableStartMaximum;
                }

                // The comparison runs after clamping, so setting 300 again while already at a
                // maximum of 250 changes nothing and fires no notification.
                if (_start != value)
                {
                    _start = value;

                    // Modified is set before either notification, so handlers already see the item
                    // as modified.
                    Modified = true;

                    RaisePropertyChanged(() => Start);

                    CallValueChanged();
                }
            }
        }

        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                // Uses the same clamping as Start, but with the schema's length limits.
                if (value < _schema.Parameter.InputSettings.ExternalProtocolPositionTableLengthMinimum)
                {
                    value = _schema.Parameter.InputSettings.ExternalProtocolPositionTableLengthMinimum;
                }
                else if (value > _schema.Parameter.InputSettings.ExternalProtocolPositionTableLengthMaximum)
                {
                    value = _schema.Parameter.InputSettings.ExternalProtocolPositionTableLengthMaximum;
                }

                if (_length != value)
                {
                    _length = value;

                    Modified = true;

                    RaisePropertyChanged(() => Length);

                    CallValueChanged();
                }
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
                // Notifies only on a real change of the flag.
                if (_modified != value)
                {
                    _modified = value;

                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        /// <summary>
        /// Public entry point for loading another item's values into this one; it delegates to
        /// CopyParameter.
        /// </summary>
        public void CopyParameterToEditor(InputSettingsExternalProtocolPositionTableItem item)
        {
            CopyParameter(item);
        }

        private void CopyParameter(InputSettingsExternalProtocolPositionTableItem item)
        {
            // A null item leaves this one unchanged.
            if (item != null)
            {
                Start = item.Start;
                Length = item.Length;

                // Cleared last because the two assignments above may just have set Modified to
                // true.
                Modified = false;
            }
        }
    }
}
