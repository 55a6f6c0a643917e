/*
 * Holds the editable settings of one analog output: status, measurement channel, value and span.
 * The numeric inputs are clamped to limits taken from the schema's output-settings parameters. A
 * setter that really changes a value marks the object Modified and raises change notifications, so
 * bound views refresh. CopyParameterToEditor loads another object's settings and then clears
 * Modified, while CopyParameterFromEditor copies back only from a changed editor copy.
 * UpdateInformation sets the visibility flags from the schema's overlay mode and this output's
 * Index.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Visibility;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings
{
    public class OutputSettingsAnalogOutputObject : OutputSettingsBaseOutputObject
    {
        #region Properties

        private RadarOutputParameterAnalogOutputStatus _status;
        public RadarOutputParameterAnalogOutputStatus Status
        {
            get => _status;
            set
            {
                // Assigning the current status again is a no-op: Modified keeps its state and no
                // notification fires.
                if (_status != value)
                {
                    _status = value;
                    Modified = true;

                    RaisePropertyChanged(() => Status);
                    // SelectedStatus is computed from Status, so it is notified too; otherwise a
                    // bound combo box would keep showing the old selection.
                    RaisePropertyChanged(() => SelectedStatus);
                }
            }
        }

        /// <summary>
        /// Clamps into the schema's channel range before handing off to the base setter; with a
        /// maximum of 4, passing 9 stores 4.
        /// </summary>
        internal override void SetMeasurementChannelNumber(byte value)
        {
            if (value < _schema.Parameter.OutputSettings.AnalogOutputMeasurementChannelNumberMinimum)
            {
                value = _schema.Parameter.OutputSettings.AnalogOutputMeasurementChannelNumberMinimum;
            }
            else if (value > _schema.Parameter.OutputSettings.AnalogOutputMeasurementChannelNumberMaximum)
            {
                value = _schema.Parameter.OutputSettings.AnalogOutputMeasurementChannelNumberMaximum;
            }
            base.SetMeasurementChannelNumber(value);
        }

        private double _value;
        public double Value
        {
            get => _value;
            set
            {
                // Clamping runs before the change check, so with a maximum of 10 and a current
                // value of 10, assigning 25 clamps to 10 and leaves Modified and notifications
                // untouched.
                if (value < _schema.Parameter.OutputSettings.AnalogOutputValueMinimum)
                {
                    value = _schema.Parameter.OutputSettings.AnalogOutputValueMinimum;
                }
                else if (value > _schema.Parameter.OutputSettings.AnalogOutputValueMaximum)
                {
                    value = _schema.Parameter.OutputSettings.AnalogOutputValueMaximum;
                }
                // This is an exact double comparison, so any tiny difference counts as a change.
                if (_value != value)
                {
                    _value = value;
                    Modified = true;

                    RaisePropertyChanged(() => Value);
                }
            }
        }

        private double _span;
        public double Span
        {
            get => _span;
            set
            {
                // Span uses its own limits; nothing here checks Span against Value.
                if (value < _schema.Parameter.OutputSettings.AnalogOutputSpanMinimum)
                {
                    value = _schema.Parameter.OutputSettings.AnalogOutputSpanMinimum;
                }
                else if (value > _schema.Parameter.OutputSettings.AnalogOutputSpanMaximum)
                {
                    value = _schema.Parameter.OutputSettings.AnalogOutputSpanMaximum;
                }
                if (_span != value)
                {
                    _span = value;
                    Modified = true;

                    RaisePropertyChanged(() => Span);
                }
            }
        }

        /// <summary>
        /// Read from the schema on each access rather than cached, so it follows whatever
        /// dictionary the schema currently holds.
        /// </summary>
        public Dictionary<RadarOutputParameterAnalogOutputStatus, string> StatusComboItems => _schema.Parameter.OutputSettings.AnalogOutputStatusComboItems;

        public KeyValuePair<RadarOutputParameterAnalogOutputStatus, string> SelectedStatus
        {
            get
            {
                // Linear scan that returns the first pair whose key equals Status.
                foreach (var item in StatusComboItems)
                {
                    if (item.Key == Status) return item;
                }

                // Used when Status is not among the combo items, so the selection still carries a
                // display label; the converter is called with null target type, parameter and
                // culture.
                var converter = new RadarOutputParameterAnalogOutputStatusValueConverter();
                return new KeyValuePair<RadarOutputParameterAnalogOutputStatus, string>(_status, (string)converter.Convert(_status, null, null, null));
            }
            // Only the key is used, so the label of the assigned pair is ignored.
            set => Status = value.Key;
        }

        #endregion

        #region Constructor

        public OutputSettingsAnalogOutputObject(SchemaObject schema, int index) : base(schema, index)
        {

        }

        #endregion

        #region Copy

        public void CopyParameterToEditor(OutputSettingsAnalogOutputObject item)
        {
            // The copy goes through the property setters, so clamping and notifications apply and
            // Modified becomes true whenever a value differs; that is why Modified is reset at the
            // end.
            CopyParameter(item);

            UpdateComboItems();
            UpdateInformation();

            Modified = false;
        }

        public void CopyParameterFromEditor(OutputSettingsAnalogOutputObject item)
        {
            // An unmodified editor copy is skipped entirely, so this object's Modified flag
            // changes only when the editor actually changed something.
            if (item.Modified) CopyParameter(item);
        }

        private void CopyParameter(OutputSettingsAnalogOutputObject item)
        {
            // A null source leaves every setting as it was.
            if (item != null)
            {
                Label = item.Label;

                Status = item.Status;
                MeasurementChannelNumber = item.MeasurementChannelNumber;

                // Span and Value are each clamped on their own as they are copied.
                Span = item.Span;

                Value = item.Value;
            }
        }

        #endregion

        /// <summary>
        /// Overlay modes 1, 2 and 3 give the same result. Outputs with Index 0 to 2 are shown, with
        /// the measurement field visible and the status field invisible, and all other outputs are
        /// collapsed. The collapsed branch leaves the status and measurement flags as they were.
        /// Any other mode, or a null schema, changes no visibility at all.
        /// </summary>
        internal override void UpdateInformation()
        {
            if (_schema != null)
            {
                switch (SchemaHelper.OverlayMode(_schema))
                {
                    case 1:
                        {
                            switch (Index)
                            {
                                case 0:
                                case 1:
                                case 2:
                                    {
                                        VisibilityMode = VisibilityModes.Visible;
                                        VisibilityModeStatus = VisibilityModes.Invisible;
                                        VisibilityModeMeasurement = VisibilityModes.Visible;
                                        break;
                                    }
                                default:
                                    {
                                        VisibilityMode = VisibilityModes.Collapsed;
                                        break;
                                    }
                            }

                            break;
                        }
                    case 2:
                    case 3:
                        {
                            switch (Index)
                            {
                                case 0:
                                case 1:
                                case 2:
                                    {
                                        VisibilityMode = VisibilityModes.Visible;
                                        VisibilityModeStatus = VisibilityModes.Invisible;
                                        VisibilityModeMeasurement = VisibilityModes.Visible;
                                        break;
                                    }
                                default:
                                    {
                                        VisibilityMode = VisibilityModes.Collapsed;
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
        }
    }
}
