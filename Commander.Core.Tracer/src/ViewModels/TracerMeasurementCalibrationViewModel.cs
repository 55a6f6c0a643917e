/*
 * Shows the calibration of the current measurement and drives the work on it. The view binds to a
 * calibration plot, a deviation plot and the calibration items list built from
 * Measurement.MeasurementSetup.CalibrationSetup, and the sensor label, visibility and temperature
 * properties read straight through to that setup. While the view is visible, mediator messages
 * trigger redraws, list refreshes and a new check of validity, and UpdateSensorCalibration
 * rebuilds everything after the setup changes. Commands and dialog-column shortcuts start a new
 * calibration, load a stored setup, calculate coefficients or switch the display type. Next asks
 * for confirmation before moving on when a sensor has no coefficient.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Communication;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Models.Plots.TQ;
using Commander.Core.Tracer.Helpers;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using System.Text;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using OxyPlot;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// MeasurementCalibration ViewModel
    /// </summary>
    public class TracerMeasurementCalibrationViewModel : TracerMeasurementBaseViewModel
    {
        #region Variables

        /// <summary>
        /// UpdateSensorCalibration replaces both plot models with new instances, while UpdatePlot
        /// only refills them and uses them without a null check, so UpdateSensorCalibration has to
        /// run first; Initialize does that before ViewAppeared calls UpdatePlot.
        /// </summary>
        private TQCalibrationPlotModel _calibrationplotmodel;
        private TQDeviationPlotModel _deviationplotmodel;

        /// <summary>
        /// This backs TQCalibrationDisplayType and the combo selection; the display-type command
        /// and the column-4 shortcut set DataList.TQCalibrationDisplayType instead.
        /// </summary>
        private TQCalibrationDisplayTypes _tqcalibrationdisplaytype;

        #endregion

        #region Properties

        /// <summary>
        /// CalibrationPlotModel
        /// </summary>
        public TQCalibrationPlotModel CalibrationPlotModel => _calibrationplotmodel;

        /// <summary>
        /// DeviationPlotModel
        /// </summary>
        public TQDeviationPlotModel DeviationPlotModel => _deviationplotmodel;

        /// <summary>
        /// CalibrationItemsList
        /// </summary>
        public TQCalibrationItemsList CalibrationItemsList => Measurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList;

        /// <summary>
        /// SensorLabel0
        /// </summary>
        public string SensorLabel0 => Measurement.MeasurementSetup.CalibrationSetup.SensorLabel0;
        /// <summary>
        /// SensorLabel1
        /// </summary>
        public string SensorLabel1 => Measurement.MeasurementSetup.CalibrationSetup.SensorLabel1;
        /// <summary>
        /// SensorLabel2
        /// </summary>
        public string SensorLabel2 => Measurement.MeasurementSetup.CalibrationSetup.SensorLabel2;
        /// <summary>
        /// SensorLabel3
        /// </summary>
        public string SensorLabel3 => Measurement.MeasurementSetup.CalibrationSetup.SensorLabel3;
        /// <summary>
        /// SensorLabel4
        /// </summary>
        public string SensorLabel4 => Measurement.MeasurementSetup.CalibrationSetup.SensorLabel4;
        /// <summary>
        /// SensorLabel5
        /// </summary>
        public string SensorLabel5 => Measurement.MeasurementSetup.CalibrationSetup.SensorLabel5;
        /// <summary>
        /// SensorLabelBG
        /// </summary>
        public string SensorLabelBG => Measurement.MeasurementSetup.CalibrationSetup.SensorLabelBG;

        /// <summary>
        /// SensorIsVisible0
        /// </summary>
        public bool SensorIsVisible0 => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisible0;
        /// <summary>
        /// SensorIsVisible1
        /// </summary>
        public bool SensorIsVisible1 => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisible1;
        /// <summary>
        /// SensorIsVisible2
        /// </summary>
        public bool SensorIsVisible2 => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisible2;
        /// <summary>
        /// SensorIsVisible3
        /// </summary>
        public bool SensorIsVisible3 => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisible3;
        /// <summary>
        /// SensorIsVisible4
        /// </summary>
        public bool SensorIsVisible4 => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisible4;
        /// <summary>
        /// SensorIsVisible5
        /// </summary>
        public bool SensorIsVisible5 => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisible5;
        /// <summary>
        /// SensorIsVisibleBG
        /// </summary>
        public bool SensorIsVisibleBG => Measurement.MeasurementSetup.CalibrationSetup.SensorIsVisibleBG;

        /// <summary>
        /// SensorHasTemperature0
        /// </summary>
        public bool SensorHasTemperature0 => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperature0;
        /// <summary>
        /// SensorHasTemperature1
        /// </summary>
        public bool SensorHasTemperature1 => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperature1;
        /// <summary>
        /// SensorHasTemperature2
        /// </summary>
        public bool SensorHasTemperature2 => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperature2;
        /// <summary>
        /// SensorHasTemperature3
        /// </summary>
        public bool SensorHasTemperature3 => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperature3;
        /// <summary>
        /// SensorHasTemperature4
        /// </summary>
        public bool SensorHasTemperature4 => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperature4;
        /// <summary>
        /// SensorHasTemperature5
        /// </summary>
        public bool SensorHasTemperature5 => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperature5;
        /// <summary>
        /// SensorHasTemperatureBG
        /// </summary>
        public bool SensorHasTemperatureBG => Measurement.MeasurementSetup.CalibrationSetup.SensorHasTemperatureBG;

        /// <summary>
        /// TQCalibrationDisplayType
        /// </summary>
        public TQCalibrationDisplayTypes TQCalibrationDisplayType
        {
            get => _tqcalibrationdisplaytype;
            set
            {
                // Both properties are announced so the combo selection, which is derived from this
                // value, refreshes together with it; assigning the same value raises nothing.
                if (_tqcalibrationdisplaytype != value)
                {
                    _tqcalibrationdisplaytype = value;
                    RaisePropertyChanged(() => TQCalibrationDisplayType);
                    RaisePropertyChanged(() => SelectedTQCalibrationDisplayType);
                }
            }
        }
        /// <summary>
        /// TQCalibrationDisplayTypesComboList
        /// </summary>
        public Dictionary<TQCalibrationDisplayTypes, string> TQCalibrationDisplayTypesComboList => TQCalibrationDisplayTypesList.Instance;
        /// <summary>
        /// SelectedTQCalibrationDisplayType
        /// </summary>
        public KeyValuePair<TQCalibrationDisplayTypes, String> SelectedTQCalibrationDisplayType
        {
            get
            {
                // The current value is looked up in the shared combo dictionary, so the returned
                // pair is the same entry the combo holds.
                foreach (KeyValuePair<TQCalibrationDisplayTypes, String> _type in TQCalibrationDisplayTypesComboList)
                {
                    if (_type.Key == _tqcalibrationdisplaytype)
                    {
                        return _type;
                    }
                }
                // If the dictionary has no entry for the value, a new pair is built with the text
                // from the display-type converter instead.
                var _tqcalibrationdisplaytypeconverter = new TQCalibrationDisplayTypeValueConverter();
                return new KeyValuePair<TQCalibrationDisplayTypes, string>(_tqcalibrationdisplaytype, (string)_tqcalibrationdisplaytypeconverter.Convert(_tqcalibrationdisplaytype, null, null, null));
            }
            set
            {
                // Only the key is compared; a pair with the current key but another text changes
                // nothing.
                if (_tqcalibrationdisplaytype != value.Key)
                {
                    TQCalibrationDisplayType = value.Key;
                }
            }
        }
        /// <summary>
        /// CalibrationValid
        /// </summary>
        public bool CalibrationValid
        {
            get
            {
                // The calibration is invalid as soon as one sensor calibration has a NaN
                // coefficient, and an empty list counts as valid. For example, coefficients 1.2
                // and NaN give false.
                foreach (TQSensorCalibrationObject calibration in Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
                {
                    if (Double.IsNaN(calibration.Coefficient))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Measurement
        /// </summary>
        public TracerMeasurementCalibrationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion

        #region Methods

        public override async Task Initialize()
        {
            await base.Initialize();
            // This marks the session as editing a calibration; no code in this class resets the
            // flag.
            ConfigSession.TQCalibrationEdit = true;
            // This creates the plot models before the view appears, because ViewAppeared calls
            // UpdatePlot, which uses them directly.
            UpdateSensorCalibration(null);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Handlers are registered only while the view is visible and are removed in
            // ViewDisappeared with the same delegates, so messages sent while the view is hidden
            // are not handled here.
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectSensor);
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, UpdatePlot);
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS, UpdateLists);
            Mediator.Register(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, UpdateModified);
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_SENSORCALIBRATION, UpdateSensorCalibration);

            // Each handler then runs once with null to catch up on changes made while the view was
            // hidden; UpdateSensorCalibration runs last because it replaces the plot models and
            // raises all property changes.
            UpdatePlot(null);
            UpdateLists(null);
            UpdateModified(null);
            UpdateSensorCalibration(null);
        }

        public override void ViewDisappeared()
        {
            // The same five handlers are unregistered before the base runs, in the reverse of the
            // order used in ViewAppeared.
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectSensor);
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, UpdatePlot);
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS, UpdateLists);
            Mediator.Unregister(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, UpdateModified);
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_SENSORCALIBRATION, UpdateSensorCalibration);

            base.ViewDisappeared();
        }

        internal override async Task Next()
        {
            // With at least one NaN coefficient the user must confirm continuing; choosing cancel
            // returns without calling the base Next, so the page stays open.
            if (!CalibrationValid)
            {
                if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("QstCalibrationContinueWithoutCalibrations"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonContinue"), LngMng.GetString("ButtonCancel")))
                {
                    return;
                }
            }

            await base.Next();
        }

        /// <summary>
        /// NewCalibrationCommand
        /// </summary>
        public IMvxAsyncCommand NewCalibrationCommand => new MvxAsyncCommand(() => NewCalibration());

        /// <summary>
        /// NewCalibration
        /// </summary>
        private async Task NewCalibration()
        {
            // This opens the parameter page, whose Initialize builds a fresh calibration setup
            // from the configuration defaults.
            await NavigationService.Navigate<TracerMeasurementCalibrationParamViewModel>();
        }

        /// <summary>
        /// SelectCalibrationSetupCommand
        /// </summary>
        public IMvxAsyncCommand SelectCalibrationSetupCommand => new MvxAsyncCommand(() => SelectCalibrationSetup());

        /// <summary>
        /// SelectCalibrationSetup
        /// </summary>
        private async Task SelectCalibrationSetup()
        {
            try
            {
                // PopupMode stays set while the open dialog is shown and is cleared in finally, so
                // it is reset even when navigation or copying throws.
                ConfigSession.PopupMode = true;

                // The dialog receives the current setup and returns the chosen one, or null when
                // nothing was picked.
                TQCalibrationSetupObject _selectedobject = await NavigationService.Navigate<Database.ViewModels.DatabaseDialogOpenCalibrationSetupViewModel, TQCalibrationSetupObject, TQCalibrationSetupObject>(Measurement.MeasurementSetup.CalibrationSetup);

                if (_selectedobject != null)
                {
                    // copy to keep the calculated parameters
                    _selectedobject.CalibrationParam.CalculationUsedPoints = Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.CalculationUsedPoints;
                    _selectedobject.CalibrationParam.TemperatureCorrection = Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.TemperatureCorrection;

                    // correct the injectionmode if necessary
                    Measurement.MeasurementSetup.InjectionMode = _selectedobject.InjectionMode;

                    // calibation setup changed
                    Measurement.MeasurementSetup.CalibrationSetup = null;
                    // CopyFrom is called with the chosen setup, which already carries the two kept
                    // values written onto it above; UpdateSensorCalibration then rebuilds the
                    // plots and lists from the result.
                    Measurement.MeasurementSetup.CalibrationSetup.CopyFrom(_selectedobject);

                    UpdateSensorCalibration(null);
                }

                // The calibration-changed message is sent even when the dialog returned null.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_CALIBRATION, null);

            }
            finally
            {
                ConfigSession.PopupMode = false;
            }

        }

        /// <summary>
        /// CalculateCalibrationCommand
        /// </summary>
        public IMvxCommand CalculateCalibrationCommand => new MvxCommand(() => CalculateCalibration());

        /// <summary>
        /// CalculateCalibration
        /// </summary>
        private void CalculateCalibration()
        {
            // The calculation covers the whole setup and runs once, as soon as any sensor has more
            // than one volume. For example, volume counts 1 and 3 trigger one calculation, while
            // counts 0 and 1 trigger none.
            foreach (TQSensorCalibrationObject _sensorcalibration in Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
            {
                if (_sensorcalibration.Volumes.Count > 1)
                {
                    Measurement.MeasurementSetup.CalibrationSetup.CalculateCalibration();
                    break;
                }
            }
        }

        /// <summary>
        /// TQCalibrationDisplayTypeCommand
        /// </summary>
        public IMvxCommand<TQCalibrationDisplayTypes> TQCalibrationDisplayTypeCommand => new MvxCommand<TQCalibrationDisplayTypes>((param) => SetTQCalibrationDisplayType(param));

        /// <summary>
        /// SetTQCalibrationDisplayType
        /// </summary>
        /// <param name="type">type</param>
        private void SetTQCalibrationDisplayType(TQCalibrationDisplayTypes type)
        {
            // This writes to DataList rather than to this class's TQCalibrationDisplayType, so the
            // combo's backing field is not changed by the command.
            DataList.TQCalibrationDisplayType = type;
        }

        /// <summary>
        /// SelectSensor
        /// </summary>
        /// <param name="args"></param>
        private void SelectSensor(Object args)
        {
            // Only a string sensor label is acted on; any other argument, including null, is
            // ignored.
            String _sensorlabel = args as String;

            if (_sensorlabel != null)
            {
                CalibrationPlotModel.SelectSensor(_sensorlabel);
                DeviationPlotModel.SelectSensor(_sensorlabel);

                // After the selection changes, HasCoefficients is announced again on the
                // calibration setup.
                UpdateCoefficients();
            }

        }

        /// <summary>
        /// OnShortcut
        /// </summary>
        internal override void OnShortcut(Object args)
        {
            // Columns 1 to 4 map to a new calibration, loading a setup, calculating and cycling
            // the display type. Other strings go to the base handler, and a non-string argument
            // reaches neither.
            String _shortcut = args as String;

            if (_shortcut != null)
            {
                // button1
                if (_shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1)
                {
                    NewCalibration();
                    return;
                }
                // button2
                else if (_shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2)
                {
                    SelectCalibrationSetup();
                    return;
                }
                // button3
                else if (_shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3)
                {
                    CalculateCalibration();
                    return;
                }
                // button4 
                else if (_shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_4)
                {
                    // This cycles Plot to Deviation to Table and back to Plot; any other current
                    // value, Table included, becomes Plot.
                    switch (DataList.TQCalibrationDisplayType)
                    {
                        case TQCalibrationDisplayTypes.Plot:

                            DataList.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Deviation;
                            break;

                        case TQCalibrationDisplayTypes.Deviation:

                            DataList.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Table;
                            break;

                        default:

                            DataList.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
                            break;
                    }
                    return;
                }
                base.OnShortcut(args);
            }

        }

        #endregion

        #region MediatorColleague

        private void UpdateSensorCalibration(Object args)
        {
            // get first sensor if calibration only has one
            if (Measurement.MeasurementSetup.CalibrationSetup.Sensors.Count == 1)
            {
                // With several sensors, the selected sensor is left as it is.
                Measurement.MeasurementSetup.CalibrationSetup.SelectedSensor = Measurement.MeasurementSetup.CalibrationSetup.Sensors.First();
            }

            // New plot model instances are created, filled from the setup and then announced, so
            // bindings pick up the replaced objects.
            _calibrationplotmodel = new TQCalibrationPlotModel();
            CalibrationPlotModel.UpdatePlot(Measurement.MeasurementSetup.CalibrationSetup);
            RaisePropertyChanged(() => CalibrationPlotModel);

            _deviationplotmodel = new TQDeviationPlotModel();
            DeviationPlotModel.UpdatePlot(Measurement.MeasurementSetup.CalibrationSetup);
            RaisePropertyChanged(() => DeviationPlotModel);

            // The items list updates itself from the same setup. Then Measurement, the setup and
            // this view raise their change notifications, so every bound value, CalibrationValid
            // included, is read again.
            Measurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList.Update(Measurement.MeasurementSetup.CalibrationSetup);

            Measurement.RaisePropertyChanged(() => Measurement.SensorCalibrations);

            Measurement.MeasurementSetup.CalibrationSetup.RaiseAllPropertiesChanged();

            RaisePropertyChanged(() => CalibrationValid);
            RaiseAllPropertiesChanged();
        }

        private void UpdateModified(Object args)
        {
            // Data changes can set or clear coefficients, so validity and HasCoefficients are
            // announced again; the plots are not redrawn here.
            RaisePropertyChanged(() => CalibrationValid);
            UpdateCoefficients();
        }

        private void UpdatePlot(Object args)
        {
            // This refills the existing plot models without replacing them, unlike
            // UpdateSensorCalibration.
            _calibrationplotmodel.UpdatePlot(Measurement.MeasurementSetup.CalibrationSetup);
            _deviationplotmodel.UpdatePlot(Measurement.MeasurementSetup.CalibrationSetup);
        }

        private void UpdateLists(Object args)
        {
            // This refreshes the shared list instance that also backs
            // TQCalibrationDisplayTypesComboList.
            TQCalibrationDisplayTypesList.Instance.Update();
        }

        private void UpdateCoefficients()
        {
            // Only HasCoefficients is announced, and it is raised on the calibration setup rather
            // than on this view.
            Measurement.MeasurementSetup.CalibrationSetup.RaisePropertyChanged(() => Measurement.MeasurementSetup.CalibrationSetup.HasCoefficients);
        }

        #endregion
    }
}
