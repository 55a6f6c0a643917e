/*
 * Holds one editable discharge-table row: a status plus level, k-factor and area values, each
 * clamped to the owning list's limits. Every setter that changes a value sets Modified. Modified
 * raises a change on the row and on the owning list, and sends a setup-step-modified message
 * through the mediator. A row starts with the list's defaults and is then filled either by the
 * list's UpdateTableItems or by the copy methods, which pair an editor row with a stored row.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable.Constants;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Base = Commander.Core.Base;

namespace Commander.Core.Schema.Helper.Parameter.RadarDischargeTable
{
    public class RadarDischargeTableObject : MvxNotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Stays int.MinValue until the owning list or CopyInformation assigns the table row
        /// position.
        /// </summary>
        private int _index = int.MinValue;

        private bool _modified = false;

        private RadarDischargeTableParameterStatus _status;
        private double _level;
        private double _kfactor;
        private double _area;

        private SchemaObject _schema;
        private RadarDischargeTableListObject _dischargetablelist;
        
        #endregion


        #region Properties (Public)

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }


        public bool Modified
        {
            get { return _modified; }
            set
            {
                // Only a real flip notifies anyone. The mediator message goes out both when the
                // flag is set and when it is cleared.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    if (_dischargetablelist != null)
                        _dischargetablelist.RaisePropertyChanged(() => _dischargetablelist.Modified);

                    Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        public RadarDischargeTableParameterStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;

                    // Modified is set before Status is raised, so listeners of Status already see
                    // Modified as true.
                    Modified = true;

                    RaisePropertyChanged(() => Status);
                }
            }
        }

        public double Level
        {
            get { return _level; }
            set
            {
                // Clamps to the list's limits before comparing with the stored value. For example,
                // with MaximumLevel 10, setting 12 stores 10, and setting 12 again changes
                // nothing. This reads the owning list, so a row needs a list before any numeric
                // value is set.
                if (value < _dischargetablelist.MinimumLevel) value = _dischargetablelist.MinimumLevel;
                else if (value > _dischargetablelist.MaximumLevel) value = _dischargetablelist.MaximumLevel;

                if (_level != value)
                {
                    _level = value;

                    Modified = true;

                    RaisePropertyChanged(() => Level);
                }
            }
        }

        public double KFactor
        {
            get { return _kfactor; }
            set
            {
                if (value < _dischargetablelist.MinimumKFactor) value = _dischargetablelist.MinimumKFactor;
                else if (value > _dischargetablelist.MaximumKFactor) value = _dischargetablelist.MaximumKFactor;

                if (_kfactor != value)
                {
                    _kfactor = value;

                    Modified = true;

                    RaisePropertyChanged(() => KFactor);
                }
            }
        }

        public double Area
        {
            get { return _area; }
            set
            {
                if (value < _dischargetablelist.MinimumArea) value = _dischargetablelist.MinimumArea;
                else if (value > _dischargetablelist.MaximumArea) value = _dischargetablelist.MaximumArea;

                if (_area != value)
                {
                    _area = value;

                    Modified = true;

                    RaisePropertyChanged(() => Area);
                }
            }
        }


        public SchemaObject Schema
        {
            set { _schema = value; }
        }

        public RadarDischargeTableListObject DischargeTableList
        {
            set { _dischargetablelist = value; }
        }
        
        /// <summary>
        /// Reads the combo items from the list reached through the schema's parameter, not from the
        /// owning list field.
        /// </summary>
        public Dictionary<RadarDischargeTableParameterStatus, string> StatusComboItems => _schema.Parameter.RadarDischargeTableList.StatusComboItems;

        public KeyValuePair<RadarDischargeTableParameterStatus, string> SelectedStatus
        {
            get
            {
                // Returns the combo entry for the current status. If the combo has no such entry,
                // for example while it is still empty, a pair with the converter's text is built
                // so a binding still gets a value.
                foreach (var item in StatusComboItems)
                {
                    if (item.Key == _status)
                        return item;
                }

                var converter = new Converters.Parameter.Radar.RadarDischargeTableParameterStatusValueConverter();
                return new KeyValuePair<RadarDischargeTableParameterStatus, string>(_status, (string)converter.Convert(_status, null, null, null));
            }
            set { Status = value.Key; }
        }

        #endregion
        
        #region Constructor, Destructor

        public RadarDischargeTableObject(SchemaObject schema, RadarDischargeTableListObject dischargetablelist)
        {
            _schema = schema;
            _dischargetablelist = dischargetablelist;

            // Defaults go through the setters, so a new row starts Modified whenever a default
            // differs from the field's initial value. UpdateTableItems and CopyParameterToEditor
            // clear that flag again.
            Default();
        }

        #endregion


        #region Methods (Public)

        public void Default()
        {
            // Without a schema nothing is applied, and the fields keep their initial values.
            if (_schema != null)
            {
                Status = _dischargetablelist.DefaultStatus;
                Level = _dischargetablelist.DefaultLevel;
                KFactor = _dischargetablelist.DefaultKFactor;
                Area = _dischargetablelist.DefaultArea;
            }
        }
        

        /// <summary>
        /// Index is copied before the values. Modified is cleared last because the value setters
        /// inside CopyParameter set it.
        /// </summary>
        public void CopyParameterToEditor(RadarDischargeTableObject item)
        {
            CopyInformation(item);

            CopyParameter(item);

            Modified = false;
        }

        /// <summary>
        /// Only rows the editor changed are copied, and this row becomes Modified if any copied
        /// value differs.
        /// </summary>
        public void CopyParameterFromEditor(RadarDischargeTableObject item)
        {
            if (item.Modified) CopyParameter(item);
        }

        /// <summary>
        /// Values pass through this row's setters, so they are clamped to this row's list limits,
        /// not to the source's.
        /// </summary>
        private void CopyParameter(RadarDischargeTableObject item)
        {
            if (item != null)
            {
                Status = item.Status;
                Level = item.Level;
                KFactor = item.KFactor;
                Area = item.Area;
            }
        }

        private void CopyInformation(RadarDischargeTableObject item)
        {
            if (item != null)
            {
                Index = item.Index;
            }
        }
        #endregion
    }
}
