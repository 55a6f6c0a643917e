/*
 * Lets the user pick one logger system parameter and turns it into measurement table rows. Prepare
 * stores the parameter straight in the field, taken from the edited row's measurement number or
 * from a default, so the setter's rebuild does not run. It also fills in a missing unit list.
 * Initialize then loads the selectable parameters from the schema. Choosing another parameter when
 * rows already exist clears the table and rebuilds it through Add, and Confirm calls Add again
 * before the base confirms.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// Add-measurement page for a single logger system value.
    /// </summary>
    public class OverlaySetupLoggerMeasurementAddSystemViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel, IMvxViewModel<MeasurementAddNestedParameters>
    {
        #region System

        /// <summary>
        /// Written directly by Prepare, so seeding an edited row does not trigger the
        /// clear-and-rebuild in the setter.
        /// </summary>
        private MeasurementTableParameterSensorMeasurements _systemparameter;
        public MeasurementTableParameterSensorMeasurements SystemParameter
        {
            get { return _systemparameter; }
            set
            {
                if (_systemparameter != value)
                {
                    _systemparameter = value;

                    // With a null or empty table the new value is only stored and announced; rows
                    // are first built by Add on Confirm.
                    if (MeasurementTableList != null)
                    {
                        if (MeasurementTableList.MeasurementTableItems.Count > 0)
                        {
                            // The existing first row is flagged for update, then the rows are
                            // rebuilt for the newly chosen parameter.
                            MeasurementTableRowInfos[MeasurementTableList.MeasurementTableItems[0].Index] = MeasurementTableRowInfo.NotSet;

                            // Clear must come after the row info is flagged, because the flag is
                            // keyed by the first row's Index, which cannot be read once the rows
                            // are gone.
                            MeasurementTableList.Clear();
                            Add(null);
                        }
                    }

                    // These notifications fire whether or not rows were rebuilt, since the picker
                    // pair and the info text are both derived from _systemparameter.
                    RaisePropertyChanged(() => SystemParameter);
                    RaisePropertyChanged(() => SelectedSystemParameter);
                    RaisePropertyChanged(() => SystemParameterInfo);
                }
            }
        }

        /// <summary>
        /// Filled only in Initialize. SelectedSystemParameter enumerates it, so that getter must
        /// not be read before Initialize has run.
        /// </summary>
        private Dictionary<MeasurementTableParameterSensorMeasurements, string> _systemparameterslist;
        public Dictionary<MeasurementTableParameterSensorMeasurements, string> SystemParametersList => _systemparameterslist;

        /// <summary>
        /// When the current value is missing from the list, a pair is still returned, labelled by
        /// the converter, so the picker never gets nothing.
        /// </summary>
        public KeyValuePair<MeasurementTableParameterSensorMeasurements, string> SelectedSystemParameter
        {
            get
            {
                // On a match, the list's own pair is returned, so the picker gets an item equal to
                // one it already holds.
                foreach (KeyValuePair<MeasurementTableParameterSensorMeasurements, string> item in _systemparameterslist)
                {
                    if (item.Key == _systemparameter)
                    {
                        return item;
                    }
                }

                // DEFAULT
                MeasurementTableParameterSensorMeasurementValueConverter converter = new MeasurementTableParameterSensorMeasurementValueConverter();
                // The fallback label comes from the converter with a null parameter, unlike the
                // false parameter SystemParameterInfo uses for its text.
                return new KeyValuePair<MeasurementTableParameterSensorMeasurements, string>(_systemparameter, (string)converter.Convert(_systemparameter, null, null, null));
            }
            set
            {
                // Only the key is used; the label the picker passes in is ignored.
                SystemParameter = value.Key;
            }
        }

        public string SystemParameterInfo
        {
            get
            {
                MeasurementTableParameterSensorMeasurementValueConverter converter = new MeasurementTableParameterSensorMeasurementValueConverter();
                // Converter parameter false gives the descriptive text rather than the name.
                return (string)converter.Convert(_systemparameter, null, false, null);
            }
        }

        #endregion

        public OverlaySetupLoggerMeasurementAddSystemViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);

            // When editing, the parameter is recovered from the row's measurement number. A new
            // row starts at System.
            if (parameters.MeasurementTableItem != null)
            {
                // Maps the stored measurement number back to a parameter for the SYS sensor type
                // within this schema.
                _systemparameter = MeasurementTableParameterHelpers.SensorMeasurement(parameters.MeasurementTableItem.SensorMeasurement, MeasurementTableParameterSensorTypes.SYS, Schema);
            }
            else
            {
                _systemparameter = MeasurementTableParameterSensorMeasurements.SystemKeyA;
            }

            if (MeasurementTableList != null)
            {
                if (MeasurementTableList.MeasurementTableItems.Count > 0)
                {
                    // The unit list is built from the row's unit only when none exists yet, so an
                    // existing list is kept.
                    if (MeasurementTableList.SelectedMeasurementTableItem.UnitList == null)
                    {
                        MeasurementTableList.SelectedMeasurementTableItem.UnitList = MeasurementTableHelpers.UnitListFromUnit(MeasurementTableList.SelectedMeasurementTableItem.Unit);
                    }
                }
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Must follow base.Initialize, which provides Schema.
            _systemparameterslist = new MeasurementTableSystemParametersList(Schema);
        }

        internal override async Task Confirm(object args)
        {
            // Rows are built from the current parameter before the base confirms, so confirming
            // without ever changing the parameter still produces rows.
            Add(null);

            await base.Confirm(args);
        }

        /// <summary>
        /// args is ignored; the SystemParameter setter calls this with null as well.
        /// </summary>
        internal override void Add(object args)
        {
            // One call builds all rows for the chosen system parameter.
            List<MeasurementTableObject> newlist = MeasurementTableHelpers.MeasurementTableItems(MeasurementTableItemTypes.System, MeasurementTableParameterSensorTypes.SYS, _systemparameter, Schema, MeasurementTableRowInfos);

            // add column
            base.Add(newlist);
        }
    }
}
