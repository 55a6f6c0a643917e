/*
 * Edits the function settings of a measurement table row: a function type, up to two source rows
 * chosen from the schema's set rows, and a constant. Prepare collects the selectable source rows
 * and, when a row is being edited, restores its type, constant and sources from it. Initialize
 * then builds the function type list that the selection properties read. Each setter writes its
 * value straight into the selected row of the edited list. Confirm calls Add so the helper builds
 * rows from the current values before the base confirms. Sources are stored in rows as 1-based
 * positions, with 0 for none.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupLoggerMeasurementAddFunctionViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel
    {
        /// <summary>
        /// Copy is the type for a new row; Prepare replaces it when the edited list holds a row.
        /// </summary>
        private MeasurementTableFunctionTypes _functiontype = MeasurementTableFunctionTypes.Copy;
        private Dictionary<MeasurementTableFunctionTypes, string> _functiontypelist;
        public ObservableCollection<MeasurementTableObject> _functionmeasurementtableitems;

        private MeasurementTableObject _selectedmeasurementtableitem;
        private MeasurementTableObject _selectedmeasurementtableitem2;
        /// <summary>
        /// NaN until a constant is set or restored; while the field is NaN, every assignment passes
        /// the change check in Constant, because NaN never equals any value, NaN included.
        /// </summary>
        private double _constant = double.NaN;

        public OverlaySetupLoggerMeasurementAddFunctionViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {

        }

        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);

            // Only rows marked Set or TechnicsSet in the schema's measurement table are offered as
            // sources.
            _functionmeasurementtableitems = new ObservableCollection<MeasurementTableObject>();
            foreach (MeasurementTableObject measurementtableitem in Schema.Parameter.MeasurementTableList.MeasurementTableItems)
            {
                if (measurementtableitem.RowInfo == MeasurementTableRowInfo.Set || measurementtableitem.RowInfo == MeasurementTableRowInfo.TechnicsSet)
                    _functionmeasurementtableitems.Add(measurementtableitem);
            }

            // When the edited list holds a row, that row's stored type, constant and sources are
            // loaded back into the fields.
            if (MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                _functiontype = MeasurementTableList.SelectedMeasurementTableItem.FunctionType;
                _constant = MeasurementTableList.SelectedMeasurementTableItem.FunctionConstant;
                foreach (MeasurementTableObject measurementtableitem in Schema.Parameter.MeasurementTableList.MeasurementTableItems)
                {
                    // Rows store sources 1-based (see Index), so subtracting 1 recovers the Index:
                    // a SensorNumber of 4 selects the item with Index 3. The search runs over all
                    // schema rows, not only the filtered ones, and stops once both sources are
                    // found.
                    if (measurementtableitem.Index == MeasurementTableList.SelectedMeasurementTableItem.SensorNumber - 1)
                        _selectedmeasurementtableitem = measurementtableitem;
                    if (measurementtableitem.Index == MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement - 1)
                        _selectedmeasurementtableitem2 = measurementtableitem;
                    if (_selectedmeasurementtableitem != null && _selectedmeasurementtableitem2 != null)
                        break;
                }
            }
        }

        public MeasurementTableFunctionTypes FunctionType
        {
            set
            {
                if (_functiontype != value)
                {
                    _functiontype = value;

                    // The change is written through to the edited row only when one exists;
                    // otherwise only the field changes.
                    if (MeasurementTableList.MeasurementTableItems.Count > 0)
                        MeasurementTableList.SelectedMeasurementTableItem.FunctionType = _functiontype;

                    // SelectedFunctionType and ShowColumnSensorMeasurement are derived from the
                    // type, so they are raised too.
                    RaisePropertyChanged(() => FunctionType);
                    RaisePropertyChanged(() => SelectedFunctionType);
                    RaisePropertyChanged(() => ShowColumnSensorMeasurement);
                }
            }

            get { return _functiontype; }
        }

        public Dictionary<MeasurementTableFunctionTypes, string> FunctionTypeList
        {
            get { return _functiontypelist; }
        }

        public KeyValuePair<MeasurementTableFunctionTypes, string> SelectedFunctionType
        {
            set
            {
                FunctionType = value.Key;
            }

            get
            {
                // Reads the list built in Initialize. A type missing from that list still gets an
                // entry, with its text taken from the value converter.
                foreach (KeyValuePair<MeasurementTableFunctionTypes, string> x in _functiontypelist)
                {
                    if (x.Key == _functiontype)
                        return x;
                }
                MeasurementTableFunctionTypesValueConverter converter = new MeasurementTableFunctionTypesValueConverter();
                return new KeyValuePair<MeasurementTableFunctionTypes, string>(_functiontype, (string)converter.Convert(_functiontype, null, null, null));
            }
        }

        public ObservableCollection<MeasurementTableObject> FunctionMeasurementTableItems
        {
            get { return _functionmeasurementtableitems; }
        }

        public MeasurementTableObject SelectedMeasurementTableItem
        {
            set
            {
                // Any value not in the schema's measurement table, null included, clears the
                // selection, which Index then stores as 0.
                if (Schema.Parameter.MeasurementTableList.MeasurementTableItems.Contains(value))
                    _selectedmeasurementtableitem = value;
                else
                    _selectedmeasurementtableitem = null;

                if (MeasurementTableList.MeasurementTableItems.Count > 0)
                    MeasurementTableList.SelectedMeasurementTableItem.SensorNumber = Index(_selectedmeasurementtableitem);

                RaisePropertyChanged(() => SelectedMeasurementTableItem);
            }

            get { return _selectedmeasurementtableitem; }
        }

        public MeasurementTableObject SelectedMeasurementTableItem2
        {
            set
            {
                if (Schema.Parameter.MeasurementTableList.MeasurementTableItems.Contains(value))
                    _selectedmeasurementtableitem2 = value;
                else
                    _selectedmeasurementtableitem2 = null;

                if (MeasurementTableList.MeasurementTableItems.Count > 0)
                    MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement = Index(_selectedmeasurementtableitem2);

                RaisePropertyChanged(() => SelectedMeasurementTableItem2);
            }

            get { return _selectedmeasurementtableitem2; }
        }

        public double Constant
        {
            set
            {
                if (_constant != value)
                {
                    _constant = value;

                    // The constant reaches the edited row only when the list holds one.
                    if (MeasurementTableList.MeasurementTableItems.Count > 0)
                        MeasurementTableList.SelectedMeasurementTableItem.FunctionConstant = _constant;

                    RaisePropertyChanged(() => Constant);
                }
            }

            get { return _constant; }
        }

        public bool ShowColumnSensorMeasurement
        {
            get
            {
                // The second-source column is hidden for these five types and shown for every
                // other type.
                switch (_functiontype)
                {
                    case MeasurementTableFunctionTypes.Copy:
                    case MeasurementTableFunctionTypes.Power:
                    case MeasurementTableFunctionTypes.Exponential:
                    case MeasurementTableFunctionTypes.LookupTableA:
                    case MeasurementTableFunctionTypes.LookupTableB:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public bool LookupTableActive
        {
            get
            {
                // True when either lookup table A or lookup table B is active in the schema.
                return (Schema.Parameter.LookupTableListA.Active || Schema.Parameter.LookupTableListB.Active);
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            _functiontypelist = new MeasurementTableFunctionTypesList(Schema);
        }

        internal override async Task Confirm(object args)
        {
            // Add runs first, so rows built from the current selections exist before the base
            // confirm.
            Add(null);
            await base.Confirm(args);
        }

        internal override void Add(object args)
        {
            // Both sources go in as 1-based positions from Index, with 0 meaning no source
            // selected.
            List<MeasurementTableObject> measurementtable_items = MeasurementTableHelpers.MeasurementTableItems(
                MeasurementTableItemTypes.Function,
                _functiontype,
                Schema,
                MeasurementTableRowInfos,
                Index(_selectedmeasurementtableitem),
                Index(_selectedmeasurementtableitem2),
                _constant
                );

            base.Add(measurementtable_items);
        }

        internal virtual async Task LookupTable(object args)
        {
            // Disables the view while the dialog is open; the finally block re-enables it even if
            // navigation throws.
            IsEnabled = false;
            try
            {
                // Only the two lookup table types open a dialog, each for its own table; any other
                // type does nothing.
                switch (_functiontype)
                {
                    case MeasurementTableFunctionTypes.LookupTableA:
                        await NavigationService.Navigate<OverlayDialogLookupTableViewModel, LookupTableNestedParameters, ValueReference<bool>>(new LookupTableNestedParameters { Schema = Schema, Type = LookupTableType.A }, null, default(System.Threading.CancellationToken));
                        break;
                    case MeasurementTableFunctionTypes.LookupTableB:
                        await NavigationService.Navigate<OverlayDialogLookupTableViewModel, LookupTableNestedParameters, ValueReference<bool>>(new LookupTableNestedParameters { Schema = Schema, Type = LookupTableType.B }, null, default(System.Threading.CancellationToken));
                        break;
                }
            }
            finally
            {
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Turns a row into the 1-based position stored in rows: Index 3 gives 4, and null gives 0.
        /// </summary>
        private byte Index(MeasurementTableObject measurementtableitem)
        {
            if (measurementtableitem != null)
            {
                try
                {
                    return (byte)(measurementtableitem.Index + 1);
                }
                catch { }
            }
            return 0;
        }

        /// <summary>
        /// A new command object is created on each read of this property.
        /// </summary>
        public IMvxCommand LookupTableCommand => new MvxAsyncCommand(() => LookupTable(null));
    }
}
