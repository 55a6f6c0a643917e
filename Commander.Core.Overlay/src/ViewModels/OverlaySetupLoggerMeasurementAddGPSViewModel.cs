/*
 * Edits a GPS measurement table row, where the only choice is which GPS parameter the row records.
 * Prepare restores the parameter from the passed row, or starts with GPS latitude. It also fills
 * in the edited row's unit list when that list is missing. Initialize builds the list of GPS
 * parameters that the selection reads. Changing the parameter rebuilds the edited row through Add,
 * and Confirm calls Add before the base confirms.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupLoggerMeasurementAddGPSViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel
    {
        private MeasurementTableParameterSensorMeasurements _gpsparameter;
        private Dictionary<MeasurementTableParameterSensorMeasurements, string> _gpsparameterslist;

        public OverlaySetupLoggerMeasurementAddGPSViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {

        }

        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);

            // The helper maps the passed row's SensorMeasurement back to a GPS parameter; without
            // a passed row, the parameter defaults to latitude.
            if (parameters.MeasurementTableItem != null)
                _gpsparameter = MeasurementTableParameterHelpers.SensorMeasurement(
                    parameters.MeasurementTableItem.SensorMeasurement,
                    MeasurementTableParameterSensorTypes.GPS,
                    Schema
                    );
            else
                _gpsparameter = MeasurementTableParameterSensorMeasurements.GPSLatitude;

            if (MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                var unitlist = MeasurementTableList.SelectedMeasurementTableItem.UnitList;
                // A unit list is derived from the row's unit only when the row has none, so an
                // existing list is kept as it is.
                if (unitlist == null)
                    MeasurementTableList.SelectedMeasurementTableItem.UnitList = MeasurementTableHelpers.UnitListFromUnit(MeasurementTableList.SelectedMeasurementTableItem.Unit);
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Must run before SelectedGPSParameter is read, because its getter walks this list.
            _gpsparameterslist = new MeasurementTableGPSParametersList(Schema);
        }

        internal override async Task Confirm(object args)
        {
            // Builds the GPS row from the current parameter before the base confirm runs.
            Add(null);
            await base.Confirm(args);
        }

        internal override void Add(object args)
        {
            // The row is identified only by the item type, the GPS sensor type and the chosen
            // parameter, along with the schema and row infos.
            List<MeasurementTableObject> measurementtable_items =  MeasurementTableHelpers.MeasurementTableItems(
                MeasurementTableItemTypes.GPS,
                MeasurementTableParameterSensorTypes.GPS,
                _gpsparameter,
                Schema,
                MeasurementTableRowInfos
                );

            base.Add(measurementtable_items);
        }

        public MeasurementTableParameterSensorMeasurements GPSParameter
        {
            set
            {
                if (_gpsparameter != value)
                {
                    _gpsparameter = value;

                    if (MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
                    {
                        // Rebuilds the row for the new parameter. The slot of the row being
                        // replaced is marked NotSet before clearing so the rebuilt row takes its
                        // place instead of being treated as a new entry.
                        MeasurementTableRowInfos[MeasurementTableList.MeasurementTableItems[0].Index] = MeasurementTableRowInfo.NotSet;
                        MeasurementTableList.Clear();
                        Add(null);
                    }

                    // SelectedGPSParameter is derived from the parameter, so it is raised too.
                    RaisePropertyChanged(() => GPSParameter);
                    RaisePropertyChanged(() => SelectedGPSParameter);
                }
            }

            get { return _gpsparameter; }
        }

        public Dictionary<MeasurementTableParameterSensorMeasurements, string> GPSParametersList
        {
            get { return _gpsparameterslist; }
        }

        public KeyValuePair<MeasurementTableParameterSensorMeasurements, string> SelectedGPSParameter
        {
            set
            {
                GPSParameter = value.Key;
            }

            get
            {
                // Reads the list built in Initialize. A parameter missing from that list gets an
                // entry, with its text taken from the value converter.
                foreach (KeyValuePair<MeasurementTableParameterSensorMeasurements, string> x in _gpsparameterslist)
                {
                    if (x.Key == _gpsparameter)
                        return x;
                }
                MeasurementTableParameterSensorMeasurementValueConverter converter = new MeasurementTableParameterSensorMeasurementValueConverter();
                return new KeyValuePair<MeasurementTableParameterSensorMeasurements, string>(_gpsparameter, (string)converter.Convert(_gpsparameter, null, null, null));
            }
        }
    }
}
