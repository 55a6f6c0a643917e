/*
 * Copies the edited options, held in the view model's backing fields and properties, into the
 * shared Config object one setting at a time, and returns whether any of them differed. Each block
 * compares the Config value with the edited value; a difference sets the changed flag and, for
 * nearly every setting, writes the new value. Some settings also raise one of four deferred
 * refresh flags. After all writes, Config is announced through RaisePropertyChanged, and each
 * flagged refresh routine runs once, in the fixed order calculation, values, plots, lists. Two
 * settings act immediately instead: the show-information toggle and the minimum additions count.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.ViewModels;
using Commander.Core.Tracer.Models;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.App.ViewModels
{
    /// <summary>
    ///     Zeigt die TQ-Optionen an
    /// </summary>
    public partial class TracerOptionsViewModel : ViewModelBase, 
        MvvmCross.ViewModels.IMvxViewModel<ValueReference<OptionsPages>>
    {
        #region Privat
        /// <summary>
        ///     Speichert die Konfiguration
        /// </summary>
        private bool SubmitConfig()
        {
            // Variable
            var changed = false;
            // Tracks whether any unit-type setting differed, so UpdateValues runs at most once
            // after the pass, however many units changed. Twelve blocks set it: distance
            // resolution, distance level, discharge, volume and temperature units, both tracer
            // mass units, both tracer concentration units, both addition concentration units, and
            // the injection rate unit. No non-unit setting sets it, so changing only measurement,
            // calibration, evaluation or report options never calls UpdateValues. The flag only
            // ever moves from false to true, so a later block that sets it again has no extra
            // effect.
            var updateValues = false;
            // Tracks whether any setting that shapes the plots differed, so UpdatePlots(null) runs
            // once at the end. It is set by the language, five unit types (distance resolution,
            // distance level, discharge, volume, temperature), both tracer concentration units,
            // gap mode and gap limit, calibration regression lines and measurement range, line
            // thickness, plot area and the database rating curve. Several visually related
            // settings do not set it, such as the plot time range and the fixed-range toggle, so
            // changing only those leaves UpdatePlots uncalled.
            var updatePlots = false;
            // Raised by exactly one setting, the language, making it the only path to UpdateLists
            // in this method. Because it is checked last among the refresh flags, the lists are
            // rebuilt after any calculation, value and plot refresh caused by the same submit. If
            // a future setting also needs the lists rebuilt, it must set this flag inside its own
            // difference block. Otherwise the lists keep their old content until the language
            // itself changes.
            var updateLists = false;
            // Raised only when the fluorescence temperature correction differs. It is the first
            // flag evaluated after the pass, so UpdateCalculation runs before UpdateValues,
            // UpdatePlots and UpdateLists whenever more than one flag is set. If temperature
            // correction and temperature unit change together, the calculation refresh therefore
            // completes before values and plots are refreshed with the new unit.
            var updateCalculation = false;

            // Sprache
            if (Config.Language != _language)
            {
                // Benachrichtigen
                changed = true;
                // A language change sets updatePlots before the new value is written. That order
                // does not matter, because the plot refresh only happens after the whole pass, by
                // which time Config.Language already holds the new value. Language is the only
                // setting in the first group that requests any refresh at all. Font size,
                // authorization, startup type, update info, storage, connection, scan, interval,
                // pins, baud rates and scan type only affect the changed result.
                updatePlots = true;

                // Setzen
                Config.Language = _language;
                // Language is the sole trigger for updateLists. Example: a submit that changes
                // only the language ends with RaisePropertyChanged, then UpdatePlots(null), then
                // UpdateLists, and UpdateValues and UpdateCalculation are skipped. The
                // authorization and startup type blocks that follow differ from all others: they
                // only decide the changed flag, and their values are written to Config
                // unconditionally after the comparison.
                updateLists = true;
            }

            // Schriftart
            if (Config.FontSize != _fontsize)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.FontSize = _fontsize;
            }

            // Autorisierung
            if (Config.AuthorizationType != _authorizationtype)
            {
                // Benachrichtigen
                changed = true;
            }

            // Setzen
            Config.AuthorizationType = _authorizationtype;

            // Startup
            if (Config.StartUpType != _startuptype)
            {
                // Benachrichtigen
                changed = true;
            }

            // Setzen
            Config.StartUpType = _startuptype;

            // Update-Info anzeigen
            if (Config.UpdateInfoShow != _updateinfoshow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UpdateInfoShow = _updateinfoshow;
            }

            // Externer Speicher
            if (Config.ExternalStorage != ExternalStorage)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ExternalStorage = ExternalStorage;
            }

            // Auto-Verbinden
            if (Config.AutoConnect != AutoConnect)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.AutoConnect = AutoConnect;
            }

            // Startup-Scan
            if (Config.StartupScanTime != StartupScanTime)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.StartupScanTime = StartupScanTime;
            }

            // Wertabfrage-Interval
            if (Config.ValueRequestInterval != ValueRequestInterval)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ValueRequestInterval = ValueRequestInterval;
            }

            // Bluetooth-Passwort
            if (Config.BluetoothPin != BluetoothPin)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.BluetoothPin = BluetoothPin;
            }

            // Bluetooth LE-Passwort
            if (Config.BluetoothLEPin != BluetoothLEPin)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.BluetoothLEPin = BluetoothLEPin;
            }

            // Radio-Baudrate
            if (Config.TQRadioBaudRate != RadioBaudRate)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.TQRadioBaudRate = RadioBaudRate;
            }

            // USB-Baudrate
            if (Config.TQUsbBaudRate != UsbBaudRate)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.TQUsbBaudRate = UsbBaudRate;
            }

            // Bluetooth-Scan-Typ
            if (Config.BluetoothScanType != BluetoothScanType)
            {
                // Benachichtigen
                changed = true;

                // Setzen
                Config.BluetoothScanType = BluetoothScanType;
            }

            // Distanz Auflösung
            if (Config.UnitTypeTQDistanceDissolution != _unittypedistancedissolution)
            {
                // Benachrichtigen
                changed = true;
                // The distance resolution unit affects both the displayed values and the plots, so
                // both flags are raised together. Example: if only this unit differs, the method
                // returns true after calling UpdateValues and then UpdatePlots(null), with
                // RaisePropertyChanged for Config issued first. The assignment follows the flags,
                // but since both refreshes are deferred to the end, they always see the new unit.
                updateValues = true;
                // Setting the plot flag here, instead of refreshing directly, lets several unit
                // changes in one submit share a single plot refresh. Changing all five of the
                // distance, discharge, volume and temperature units still produces exactly one
                // UpdatePlots(null) call.
                updatePlots = true;

                // Setzen
                Config.UnitTypeTQDistanceDissolution = _unittypedistancedissolution;
            }

            // Distanz Level
            if (Config.UnitTypeTQDistanceLevel != _unittypedistancelevel)
            {
                // Benachrichtigen
                changed = true;
                // The distance level unit follows the same rule as the distance resolution unit
                // just above it. Changing both in one submit leaves updateValues true once, and
                // UpdateValues is called a single time after the pass.
                updateValues = true;
                // As with the other physical units, a level unit change also needs the plots
                // redrawn. A level-only change therefore ends with two deferred calls:
                // UpdateValues first, then UpdatePlots(null).
                updatePlots = true;

                // Setzen
                Config.UnitTypeTQDistanceLevel = _unittypedistancelevel;
            }

            // Volumenstrom
            if (Config.UnitTypeTQDischarge != _unittypedischarge)
            {
                // Benachrichtigen
                changed = true;
                // The discharge unit raises the values flag so that displayed discharge figures
                // are refreshed after Config.UnitTypeTQDischarge holds the new unit. The refresh
                // cannot run inside this block, because later unit blocks may still change Config.
                updateValues = true;
                // The plot flag is raised here as well. Discharge is one of the five units that,
                // unlike the mass and addition units below, always pair updateValues with
                // updatePlots.
                updatePlots = true;

                // Setzen
                Config.UnitTypeTQDischarge = _unittypedischarge;
            }

            // Volumen
            if (Config.UnitTypeTQVolume != _unittypevolume)
            {
                // Benachrichtigen
                changed = true;
                // The volume unit sets the values flag. Like every other unit block, it compares
                // the backing field with Config, so submitting without touching the volume leaves
                // both flags as earlier blocks set them.
                updateValues = true;
                // The volume unit also requests a plot refresh. Any of the five paired units
                // changing is enough to trigger UpdatePlots(null) at the end, regardless of which
                // others changed.
                updatePlots = true;

                // Setzen
                Config.UnitTypeTQVolume = _unittypevolume;
            }

            // Temperatur
            if (Config.UnitTypeTQTemperature != _unittypetemperature)
            {
                // Benachrichtigen
                changed = true;
                // The temperature unit sets the values flag. This is separate from the
                // fluorescence temperature correction further down, which raises updateCalculation
                // and not updateValues.
                updateValues = true;
                // The temperature unit closes the group of five units that request both refreshes.
                // From the next block on, the unit settings differ in whether they also touch the
                // plot flag.
                updatePlots = true;

                // Setzen
                Config.UnitTypeTQTemperature = _unittypetemperature;
            }

            // Tracermasse
            if (Config.UnitTypeTQMassConductivity != _unittypetqmassconductivity)
            {
                // Benachrichtigen
                changed = true;
                // The conductivity tracer mass unit raises only updateValues, not updatePlots.
                // Example: a submit that changes only this unit calls UpdateValues and skips
                // UpdatePlots, because the plots are not refreshed for a mass unit change here.
                updateValues = true;

                // Setzen
                Config.UnitTypeTQMassConductivity = _unittypetqmassconductivity;
            }

            // FL Tracermasse
            if (Config.UnitTypeTQMassFluorescence != _unittypetqmassfluorescence)
            {
                // Benachrichtigen
                changed = true;
                // The fluorescence tracer mass unit also raises only the values flag. Changing
                // both mass units together still yields one UpdateValues call and no plot refresh,
                // unless some other block has set updatePlots.
                updateValues = true;

                // Setzen
                Config.UnitTypeTQMassFluorescence = _unittypetqmassfluorescence;
            }

            // LF Tracerkonzentration
            if (Config.UnitTypeTQConcentrationConductivity != _unittypetqconcentrationconductivity)
            {
                // Benachrichtigen
                changed = true;
                // The conductivity tracer concentration unit raises both flags, unlike the mass
                // units above. Its new value is written from the
                // UnitTypeTQConcentrationConductivity property, while the comparison reads the
                // _unittypetqconcentrationconductivity field.
                updateValues = true;
                // Concentration units request a plot refresh. Example: changing only this unit
                // leads to UpdateValues and then UpdatePlots(null) after Config is announced.
                updatePlots = true;
                // Setzen
                Config.UnitTypeTQConcentrationConductivity = UnitTypeTQConcentrationConductivity;
            }

            // FL Tracerkonzentration
            if (Config.UnitTypeTQConcentrationFluorescence != _unittypetqconcentrationfluorescence)
            {
                // Benachrichtigen
                changed = true;
                // The fluorescence tracer concentration unit mirrors the conductivity one. It
                // compares against the backing field and writes from the
                // UnitTypeTQConcentrationFluorescence property.
                updateValues = true;
                // As for the conductivity concentration, the plot flag is raised. These two are
                // the only tracer-specific units that reach UpdatePlots.
                updatePlots = true;

                // Setzen
                Config.UnitTypeTQConcentrationFluorescence = UnitTypeTQConcentrationFluorescence;
            }

            // LF Zugabe Konzentration
            if (Config.UnitTypeTQConcentrationAdditionConductivity != _unittypetqconcentrationadditionconductivity)
            {
                // Benachrichtigen
                changed = true;
                // The conductivity addition concentration unit raises only the values flag. Its
                // value is written from the matching property, after a comparison against the
                // backing field.
                updateValues = true;

                // Setzen
                Config.UnitTypeTQConcentrationAdditionConductivity = UnitTypeTQConcentrationAdditionConductivity;
            }

            // FL Zugabe Konzentration
            if (Config.UnitTypeTQConcentrationAdditionFluorescence != _unittypetqconcentrationadditionfluorescence)
            {
                // Benachrichtigen
                changed = true;
                // The fluorescence addition concentration unit follows the same pattern: values
                // flag only, written from the property. Changing both addition units together
                // still gives one UpdateValues call.
                updateValues = true;

                // Setzen
                Config.UnitTypeTQConcentrationAdditionFluorescence = UnitTypeTQConcentrationAdditionFluorescence;
            }

            // Injektionsrate
            if (Config.UnitTypeTQInjectionRate != _unittypetqinjectionrate)
            {
                // Benachrichtigen
                changed = true;
                // The injection rate unit is the last unit block and raises only updateValues. The
                // measurement blocks that follow set no refresh flags: injection mode, both tracer
                // amounts, both injection rates, operator, plot time range fixed, plot time range
                // and calibration range. Each of them only affects the returned changed value.
                updateValues = true;

                // Setzen
                Config.UnitTypeTQInjectionRate = UnitTypeTQInjectionRate;
            }

            // Injektionsmodus
            if (Config.MeasurementInjectionMode != _measurementinjectionmode)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementInjectionMode = _measurementinjectionmode;
            }

            // LF Tracer Inhalt
            if (Config.MeasurementConductivityTracerAmount != _measurementconductivitytraceramount)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementConductivityTracerAmount = _measurementconductivitytraceramount;
            }

            // FL Tracer Inhalt
            if (Config.MeasurementFluorescenceTracerAmount != _measurementfluorescencetraceramount)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementFluorescenceTracerAmount =  _measurementfluorescencetraceramount;
            }

            // Injektionsrate LF
            if (Config.MeasurementConductivityInjectionRate != _measurementconductivityinjectionrate)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementConductivityInjectionRate = _measurementconductivityinjectionrate;
            }

            // Injektionsrate FL
            if (Config.MeasurementFluorescenceInjectionRate != _measurementfluorescenceinjectionrate)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementFluorescenceInjectionRate = _measurementfluorescenceinjectionrate;
            }

            // Betreiber
            if (Config.MeasurementOperator != _measurementoperator)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementOperator = _measurementoperator;
            }

            // Plot-Zeit Feststellung
            if (Config.MeasurementPlotTimeRangeFixed != _measurementplottimerangefixed)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementPlotTimeRangeFixed = _measurementplottimerangefixed;
            }

            // Plot-Zeit Einstellung
            if (Config.MeasurementPlotTimeRange != _measurementplottimerange)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementPlotTimeRange = _measurementplottimerange;
            }

            // Kalibriereich Einstellung
            if (Config.MeasurementCalibrationRange != _measurementcalibrationrange)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementCalibrationRange = _measurementcalibrationrange;
            }

            // Information anzeigen
            if (Config.MeasurementShowInformation !=_measurementshowinformation)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.MeasurementShowInformation = _measurementshowinformation;

                //Aktualisiere die Informations-Anzeige für den Tracer-Messungs-Modus
                if (Config.ProgramMode == ProgramMode.Tracer)
                {
                    // Unlike the deferred flags, this pushes the setting straight into the
                    // TracerMeasurementDialogObject singleton during the pass. It reads from
                    // Config after the assignment above, so it receives the new value. The push
                    // happens only when Config.ProgramMode is ProgramMode.Tracer. In other modes
                    // the dialog's FlagShowInfo keeps its previous value, although Config is still
                    // updated and changed is set.
                    TracerMeasurementDialogObject.Instance.FlagShowInfo = Config.MeasurementShowInformation;
                }
            }

            // Lücken Modus
            if (Config.MeasurementGapMode != _measurementgapmode)
            {
                // Benachrichtigen
                changed = true;
                // The gap mode affects how measurements are drawn, so it requests a plot refresh
                // only, without a values refresh. Example: changing only the gap mode ends with
                // UpdatePlots(null) and no UpdateValues call.
                updatePlots = true;

                // Setzen
                Config.MeasurementGapMode = _measurementgapmode;
            }

            // Lückengrenze
            if (Config.MeasurementGapLimit != _measurementgaplimit)
            {
                // Benachrichtigen
                changed = true;
                // The gap limit pairs with the gap mode and also sets only updatePlots. Changing
                // both gap settings in one submit still results in a single plot refresh.
                updatePlots = true;

                // Setzen
                Config.MeasurementGapLimit = _measurementgaplimit;
            }

            // TemperatureCorrectionFluorescence
            if (Config.MeasurementFluorescenceTemperatureCorrection != _measurementfluorescencetemperaturecorrection)
            {
                // Benachrichtigen
                changed = true;
                // This is the only block that raises updateCalculation. The routine runs before
                // every other refresh, so values and plots refreshed in the same submit follow the
                // recalculation. The calibration blocks that follow, from assistant durations
                // through volumes, concentrations, minimum increases and calculation type, set no
                // refresh flags. The minimum additions count also writes Config before it notifies
                // mediator colleagues, so listeners read the new value.
                updateCalculation = true;

                // Setzen
                Config.MeasurementFluorescenceTemperatureCorrection = _measurementfluorescencetemperaturecorrection;
            }

            // Kalibrierung Warten
            if (Config.CalibrationAssistantWaitingDuration != _calibrationassistantwaitingduration)
            {
                // Benachrichtigen
                changed = true;

                // Setze
                Config.CalibrationAssistantWaitingDuration = _calibrationassistantwaitingduration;
            }

            // Kalibrierung Mischen
            if (Config.CalibrationAssistantMixingDuration != _calibrationassistantmixingduration)
            {
                // Benachrichtigen
                changed = true;

                // Setze
                Config.CalibrationAssistantMixingDuration = _calibrationassistantmixingduration;
            }

            // LF Initial Volumen
            if (Config.CalibrationConductivityInitialVolume != _calibrationconductivityinitialvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivityInitialVolume = _calibrationconductivityinitialvolume;
            }

            // LF Zugabe Volumen
            if (Config.CalibrationConductivityAdditionVolume != _calibrationconductivityadditionvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivityAdditionVolume = _calibrationconductivityadditionvolume;
            }

            // LF Zugabe Konzentration
            if (Config.CalibrationConductivityAdditionConcentration != _calibrationconductivityadditionconcentration)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivityAdditionConcentration = _calibrationconductivityadditionconcentration;
            }

            // FL Initial Volumen
            if (Config.CalibrationFluorescenceInitialVolume != _calibrationfluorescenceinitialvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceInitialVolume = _calibrationfluorescenceinitialvolume;
            }

            // FL Zugabe Volumen
            if (Config.CalibrationFluorescenceAdditionVolume != _calibrationfluorescenceadditionvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceAdditionVolume = _calibrationfluorescenceadditionvolume;
            }

            // FL Zugabe Konzentration
            if (Config.CalibrationFluorescenceAdditionConcentration != _calibrationfluorescenceadditionconcentration)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceAdditionConcentration = _calibrationfluorescenceadditionconcentration;
            }

            // LF Initial Volumen Sekundär
            if (Config.CalibrationConductivitySecondaryInitialVolume != _calibrationconductivitysecondaryinitialvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivitySecondaryInitialVolume = _calibrationconductivitysecondaryinitialvolume;
            }

            // LF Injektionslösung Volumen
            if (Config.CalibrationConductivityInjectionSolutionVolume != _calibrationconductivityinjectionsolutionvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivityInjectionSolutionVolume = _calibrationconductivityinjectionsolutionvolume;
            }

            // FL Initial Volumen Sekundär
            if (Config.CalibrationFluorescenceSecondaryInitialVolume != _calibrationfluorescencesecondaryinitialvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceSecondaryInitialVolume = _calibrationfluorescencesecondaryinitialvolume;
            }

            // FL Injektionslösung Volumen
            if (Config.CalibrationFluorescenceInjectionSolutionVolume != _calibrationfluorescenceinjectionsolutionvolume)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceInjectionSolutionVolume = _calibrationfluorescenceinjectionsolutionvolume;
            }

            // LF Minimale Erhöhung
            if (Config.CalibrationConductivityMinimumIncrease != CalibrationConductivityMinimumIncrease)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivityMinimumIncrease = CalibrationConductivityMinimumIncrease;
            }

            // FL Minimale Erhöhung
            if (Config.CalibrationFluorescenceMinimumIncrease != CalibrationFluorescenceMinimumIncrease)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceMinimumIncrease = CalibrationFluorescenceMinimumIncrease;
            }

            // LF Minimale Steigerung relativ
            if (Config.CalibrationConductivityMinimumIncreaseConstantRate != CalibrationConductivityMinimumIncreaseConstantRate)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationConductivityMinimumIncreaseConstantRate = CalibrationConductivityMinimumIncreaseConstantRate;
            }

            // FL Minimale Steigerung relativ
            if (Config.CalibrationFluorescenceMinimumIncreaseConstantRate != CalibrationFluorescenceMinimumIncreaseConstantRate)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationFluorescenceMinimumIncreaseConstantRate = CalibrationFluorescenceMinimumIncreaseConstantRate;
            }

            // Kalibrierungberechnung
            if (Config.CalibrationCalculationType != _calibrationcalculationtype)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationCalculationType = _calibrationcalculationtype;
            }

            // Mindestanzahl an Stößen
            if (Config.CalibrationMinimumAdditionsNumber != _calibrationminimumadditionsnumber)
            {
                // Setze
                Config.CalibrationMinimumAdditionsNumber = _calibrationminimumadditionsnumber;

                // Benachrichtigen
                changed = true;

                // Benachrichtigen - Button im ViewModel muss aktualisiert werden, da es von einem Trigger abhängt
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_SAVE_ENABLED, null);
            }

            // Berücksichtigte Stöße
            if (Config.CalibrationCalculationUsedPoints != _calibrationcalculationusedpoints)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationCalculationUsedPoints = _calibrationcalculationusedpoints;
            }

            // Kennlinien
            if (Config.CalibrationLinesRegression != _calibrationlinesregression)
            {
                // Benachrichtigen
                changed = true;
                // The calibration regression lines setting requests a plot refresh only. It is one
                // of only two settings in the calibration group, with the measurement range below,
                // that reach UpdatePlots. The used-points count above it does not.
                updatePlots = true;

                // Setzen
                Config.CalibrationLinesRegression = _calibrationlinesregression;
            }

            // Messungsbereich
            if (Config.CalibrationMeasurementRange != _calibrationmeasurementrange)
            {
                // Benachrichtigen
                changed = true;
                // The calibration measurement range also sets only updatePlots. After it, the
                // columns delta and all evaluation, tracer requirement and uncertainty blocks set
                // no refresh flags and only contribute to the returned changed value. The three
                // custom uncertainty limits are compared and written only while the
                // UncertaintyAssessmentMode property is Custom; otherwise Config keeps their
                // previous values.
                updatePlots = true;

                // Setzen
                Config.CalibrationMeasurementRange = _calibrationmeasurementrange;
            }

            // Spalten Delta
            if (Config.CalibrationColumnsDelta != _calibrationcolumnsdelta)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CalibrationColumnsDelta = _calibrationcolumnsdelta;
            }

            // Auswertung anzeigen
            if (Config.EvaluationShow != _evaluationshow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationShow = _evaluationshow;
            }

            // Grenze Bestmessung rot
            if (Config.EvaluationLimitDeviationRed != _evaluationlimitdeviationred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitDeviationRed = _evaluationlimitdeviationred;
            }

            // Grenze Bestmessung gelb
            if (Config.EvaluationLimitDeviationYellow != _evaluationlimitdeviationyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitDeviationYellow = _evaluationlimitdeviationyellow;
            }

            // Grenze Max LF Delta rot
            if (Config.EvaluationLimitMaximumDeltaConductivityRed != _evaluationlimitmaximumdeltaconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitMaximumDeltaConductivityRed = _evaluationlimitmaximumdeltaconductivityred;
            }

            // Grenze Max LF Delta gelb
            if (Config.EvaluationLimitMaximumDeltaConductivityYellow != _evaluationlimitmaximumdeltaconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitMaximumDeltaConductivityYellow = _evaluationlimitmaximumdeltaconductivityyellow;
            }

            // Grenze Max FL Delta rot
            if (Config.EvaluationLimitMaximumDeltaFluorescenceRed != _evaluationlimitmaximumdeltafluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitMaximumDeltaFluorescenceRed = _evaluationlimitmaximumdeltafluorescencered;
            }

            // Grenze Max FL Delta gelb
            if (Config.EvaluationLimitMaximumDeltaFluorescenceYellow != _evaluationlimitmaximumdeltafluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitMaximumDeltaFluorescenceYellow = _evaluationlimitmaximumdeltafluorescenceyellow;
            }

            // Grenze Prozent rot
            if (Config.EvaluationLimitMaximumPercentRed != _evaluationlimitmaximumpercentred)
            {
                // Benachrichtigen
                changed = true;
                
                // Setzen
                Config.EvaluationLimitMaximumPercentRed = _evaluationlimitmaximumpercentred;
            }

            // Grenze Prozent gelb
            if (Config.EvaluationLimitMaximumPercentYellow != _evaluationlimitmaximumpercentyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitMaximumPercentYellow = _evaluationlimitmaximumpercentyellow;
            }

            // Grenze Start LF Delta rot
            if (Config.EvaluationLimitStartDeltaConductivityRed != _evaluationlimitstartdeltaconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitStartDeltaConductivityRed = _evaluationlimitstartdeltaconductivityred;
            }

            // Grenze Start LF Delta gelb
            if (Config.EvaluationLimitStartDeltaConductivityYellow != _evaluationlimitstartdeltaconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitStartDeltaConductivityYellow = _evaluationlimitstartdeltaconductivityyellow;
            }

            // Grenze Start FL Delta rot
            if (Config.EvaluationLimitStartDeltaFluorescenceRed != _evaluationlimitstartdeltafluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitStartDeltaFluorescenceRed = _evaluationlimitstartdeltafluorescencered;
            }

            // Grenze Start FL Delta gelb
            if (Config.EvaluationLimitStartDeltaFluorescenceYellow != _evaluationlimitstartdeltafluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitStartDeltaFluorescenceYellow = _evaluationlimitstartdeltafluorescenceyellow;
            }

            // Grenze End LF Delta rot
            if (Config.EvaluationLimitEndDeltaConductivityRed != _evaluationlimitenddeltaconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitEndDeltaConductivityRed = _evaluationlimitenddeltaconductivityred;
            }

            // Grenze End LF Delta gelb
            if (Config.EvaluationLimitEndDeltaConductivityYellow != _evaluationlimitenddeltaconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitEndDeltaConductivityYellow = _evaluationlimitenddeltaconductivityyellow;
            }

            // Grenze End FL Delta rot
            if (Config.EvaluationLimitEndDeltaFluorescenceRed != _evaluationlimitenddeltafluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitEndDeltaFluorescenceRed = _evaluationlimitenddeltafluorescencered;
            }

            // Grenze End FL Delta gelb
            if (Config.EvaluationLimitEndDeltaFluorescenceYellow != _evaluationlimitenddeltafluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationLimitEndDeltaFluorescenceYellow = _evaluationlimitenddeltafluorescenceyellow;
            }

            // Grenze Koeffizient Min LF rot
            if (Config.EvaluationCoefficientMinimumConductivityRed != _evaluationcoefficientminimumconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMinimumConductivityRed = _evaluationcoefficientminimumconductivityred;
            }

            // Grenze Koeffizient Min LF gelb
            if (Config.EvaluationCoefficientMinimumConductivityYellow != _evaluationcoefficientminimumconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMinimumConductivityYellow = _evaluationcoefficientminimumconductivityyellow;
            }

            // Grenze Koeffizient Max LF rot
            if (Config.EvaluationCoefficientMaximumConductivityRed != _evaluationcoefficientmaximumconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMaximumConductivityRed = _evaluationcoefficientmaximumconductivityred;
            }

            // Grenze Koeffizient Max LF gelb
            if (Config.EvaluationCoefficientMaximumConductivityYellow != _evaluationcoefficientmaximumconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMaximumConductivityYellow = _evaluationcoefficientmaximumconductivityyellow;
            }

            // Grenze Koeffizient Min FL rot
            if (Config.EvaluationCoefficientMinimumFluorescenceRed != _evaluationcoefficientminimumfluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMinimumFluorescenceRed = _evaluationcoefficientminimumfluorescencered;
            }

            // Grenze Koeffizient Min FL gelb
            if (Config.EvaluationCoefficientMinimumFluorescenceYellow != _evaluationcoefficientminimumfluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMinimumFluorescenceYellow = _evaluationcoefficientminimumfluorescenceyellow;
            }

            // Grenze Koeffizient Max FL rot
            if (Config.EvaluationCoefficientMaximumFluorescenceRed != _evaluationcoefficientmaximumfluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMaximumFluorescenceRed = _evaluationcoefficientmaximumfluorescencered;
            }

            // Grenze Koeffizient Max FL gelb
            if (Config.EvaluationCoefficientMaximumFluorescenceYellow != _evaluationcoefficientmaximumfluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCoefficientMaximumFluorescenceYellow = _evaluationcoefficientmaximumfluorescenceyellow;
            }

            // Grenze Korrelation rot
            if (Config.EvaluationCorrelationRed != _evaluationcorrelationred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCorrelationRed = _evaluationcorrelationred;
            }

            // Grenze Korrelation gelb
            if (Config.EvaluationCorrelationYellow != _evaluationcorrelationyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCorrelationYellow = _evaluationcorrelationyellow;
            }

            // Grenze Kalibrierung Anzahl der Punkte rot
            if (Config.EvaluationCalibrationPointsRed != _evaluationcalibrationpointsred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationPointsRed = _evaluationcalibrationpointsred;
            }

            // Grenze Kalibrierung Anzahl der Punkte gelb
            if (Config.EvaluationCalibrationPointsYellow != _evaluationcalibrationpointsyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationPointsYellow = _evaluationcalibrationpointsyellow;
            }

            // Grenze Kalibrierung Kennlinie LF rot
            if (Config.EvaluationCalibrationRangeConductivityRed != _evaluationcalibrationrangeconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationRangeConductivityRed = _evaluationcalibrationrangeconductivityred;
            }

            // Grenze Kalibrierung Kennlinie LF gelb
            if (Config.EvaluationCalibrationRangeConductivityYellow != _evaluationcalibrationrangeconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationRangeConductivityYellow = _evaluationcalibrationrangeconductivityyellow;
            }

            // Grenze Kalibrierung Kennlinie FL rot
            if (Config.EvaluationCalibrationRangeFluorescenceRed != _evaluationcalibrationrangefluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationRangeFluorescenceRed = _evaluationcalibrationrangefluorescencered;
            }

            // Grenze Kalibrierung Kennlinie FL gelb
            if (Config.EvaluationCalibrationRangeFluorescenceYellow != _evaluationcalibrationrangefluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationRangeFluorescenceYellow = _evaluationcalibrationrangefluorescenceyellow;
            }

            // Grenze Kalibrierung Kennlinie Prozent rot
            if (Config.EvaluationCalibrationRangePercentRed != _evaluationcalibrationrangepercentred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationRangePercentRed = _evaluationcalibrationrangepercentred;
            }

            // Grenze Kalibrierung Kennlinie Prozent gelb
            if (Config.EvaluationCalibrationRangePercentYellow != _evaluationcalibrationrangepercentyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationRangePercentYellow = _evaluationcalibrationrangepercentyellow;
            }

            // Grenze Kalibrierung Nullpunkt LF rot
            if (Config.EvaluationCalibrationBaseValueConductivityRed != _evaluationcalibrationbasevalueconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationBaseValueConductivityRed = _evaluationcalibrationbasevalueconductivityred;
            }

            // Grenze Kalibrierung Nullpunkt LF gelb
            if (Config.EvaluationCalibrationBaseValueConductivityYellow != _evaluationcalibrationbasevalueconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationBaseValueConductivityYellow = _evaluationcalibrationbasevalueconductivityyellow;
            }

            // Grenze Kalibrierung Nullpunkt FL rot
            if (Config.EvaluationCalibrationBaseValueFluorescenceRed != _evaluationcalibrationbasevaluefluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationBaseValueFluorescenceRed = _evaluationcalibrationbasevaluefluorescencered;
            }

            // Grenze Kalibrierung Nullpunkt FL gelb
            if (Config.EvaluationCalibrationBaseValueFluorescenceYellow != _evaluationcalibrationbasevaluefluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationBaseValueFluorescenceYellow = _evaluationcalibrationbasevaluefluorescenceyellow;
            }

            // Grenze Kalibrierung Maximalwert LF rot
            if (Config.EvaluationCalibrationMaximumValueConductivityRed != _evaluationcalibrationmaximumvalueconductivityred)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationMaximumValueConductivityRed = _evaluationcalibrationmaximumvalueconductivityred;
            }

            // Grenze Kalibrierung Maximalwert LF gelb
            if (Config.EvaluationCalibrationMaximumValueConductivityYellow != _evaluationcalibrationmaximumvalueconductivityyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationMaximumValueConductivityYellow = _evaluationcalibrationmaximumvalueconductivityyellow;
            }

            // Grenze Kalibrierung Maximalwert FL rot
            if (Config.EvaluationCalibrationMaximumValueFluorescenceRed != _evaluationcalibrationmaximumvaluefluorescencered)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationMaximumValueFluorescenceRed = _evaluationcalibrationmaximumvaluefluorescencered;
            }

            // Grenze Kalibrierung Maximalwert FL gelb
            if (Config.EvaluationCalibrationMaximumValueFluorescenceYellow != _evaluationcalibrationmaximumvaluefluorescenceyellow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.EvaluationCalibrationMaximumValueFluorescenceYellow = _evaluationcalibrationmaximumvaluefluorescenceyellow;
            }

            // Prognoseerhöhung Berechnung
            if (Config.TracerRequirementCalculationIncreaseConductivity != _tracerrequirementcalculationincreaseconductivity)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.TracerRequirementCalculationIncreaseConductivity = _tracerrequirementcalculationincreaseconductivity;
            }

            // Prognoseerhöhung Berechnung
            if (Config.TracerRequirementCalculationIncreaseFluorescence != _tracerrequirementcalculationincreasefluorescence)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.TracerRequirementCalculationIncreaseFluorescence = _tracerrequirementcalculationincreasefluorescence;
            }

            // Prognoseerhöhung Berechnung
            if (Config.TracerRequirementCalculationPercent != _tracerrequirementcalculationpercent)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.TracerRequirementCalculationPercent = _tracerrequirementcalculationpercent;
            }

            // Unips anzeigen
            if (Config.UncertaintyShow != _uncertaintyshow)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyShow = _uncertaintyshow;
            }

            // Unips Parameterliste anzeigen
            if (Config.UncertaintyShowParamList != _uncertaintyshowparamlist)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyShowParamList = _uncertaintyshowparamlist;
            }

            // Unsicherheit Tracermasse LF
            if (Config.UncertaintyConductivityUncertaintyTracerAmount != _uncertaintyconductivityuncertaintytraceramount)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyConductivityUncertaintyTracerAmount = _uncertaintyconductivityuncertaintytraceramount;
            }

            // Unsicherheit Tracermasse FL
            if (Config.UncertaintyFluorescenceUncertaintyTracerAmount != _uncertaintyFluorescenceuncertaintytraceramount)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyFluorescenceUncertaintyTracerAmount = _uncertaintyFluorescenceuncertaintytraceramount;
            }

            // Unips Grenze
            if (Config.UncertaintyLimit != _uncertaintylimit)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyLimit = _uncertaintylimit;
            }

            // nur eine Sonde mischen
            if (Config.UncertaintyMixingOneProbeOnly != _uncertaintymixingoneprobeonly)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyMixingOneProbeOnly = _uncertaintymixingoneprobeonly;
            }

            // Intervalldauer
            if (Config.UncertaintyIntervalTime != _uncertaintyintervaltime)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyIntervalTime = _uncertaintyintervaltime;
            }

            // Tracerverluste
            if (Config.UncertaintyTracerLoss != _uncertaintytracerloss)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyTracerLoss = _uncertaintytracerloss;
            }

            // Abflussstabilität
            if (Config.UncertaintyFlowSteadiness != _uncertaintyflowsteadiness)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyFlowSteadiness = _uncertaintyflowsteadiness;
            }

            // Restfehler der Anpassungskurve
            if (Config.UncertaintyResidualErrors != _uncertaintyresidualerrors)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyResidualErrors = _uncertaintyresidualerrors;
            }

            // Temperatur
            if (Config.UncertaintyTemperature != _uncertaintytemperature)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyTemperature = _uncertaintytemperature;
            }

            // Temperaturdifferenz
            if (Config.UncertaintyDeltaTemperature != _uncertaintydeltatemperature)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyDeltaTemperature = _uncertaintydeltatemperature;
            }

            // Volumenfehler des Kolben
            if (Config.UncertaintyConductivityToleranceFlask != _uncertaintyconductivitytoleranceflask)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyConductivityToleranceFlask = _uncertaintyconductivitytoleranceflask;
            }

            // Volumenfehler des Kolben
            if (Config.UncertaintyFluorescenceToleranceFlask != _uncertaintyfluorescencetoleranceflask)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyFluorescenceToleranceFlask = _uncertaintyfluorescencetoleranceflask;
            }

            // Volumenfehler der Pipette
            if (Config.UncertaintyConductivityTolerancePipette != _uncertaintyconductivitytolerancepipette)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyConductivityTolerancePipette = _uncertaintyconductivitytolerancepipette;
            }

            // Volumenfehler der Pipette
            if (Config.UncertaintyFluorescenceTolerancePipette != _uncertaintyfluorescencetolerancepipette)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyFluorescenceTolerancePipette = _uncertaintyfluorescencetolerancepipette;
            }

            // LF Prognostizierter Unsicherheit des Betreibers
            if (Config.UncertaintyConductivityUncertaintyOperator != _uncertaintyconductivityuncertaintyoperator)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyConductivityUncertaintyOperator = _uncertaintyconductivityuncertaintyoperator;
            }

            // FL Prognostizierter Unsicherheit des Betreibers
            if (Config.UncertaintyFluorescenceUncertaintyOperator != _uncertaintyfluorescenceuncertaintyoperator)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.UncertaintyFluorescenceUncertaintyOperator = _uncertaintyfluorescenceuncertaintyoperator;
            }

            // LF Prognostizierte Stabilität der Kalibrierungslösung
            if (Config.UncertaintyConductivityUncertaintyCalibrationSolution != _uncertaintyconductivityuncertaintycalibrationsolution)
            {
                // Benachrichtigen 
                changed = true;

                // Setzen
                Config.UncertaintyConductivityUncertaintyCalibrationSolution = _uncertaintyconductivityuncertaintycalibrationsolution;
            }

            // FL Prognostizierte Stabilität der Kalibrierungslösung
            if (Config.UncertaintyFluorescenceUncertaintyCalibrationSolution != _uncertaintyfluorescenceuncertaintycalibrationsolution)
            {
                // Benachrichtigen 
                changed = true;

                // Setzen
                Config.UncertaintyFluorescenceUncertaintyCalibrationSolution = _uncertaintyfluorescenceuncertaintycalibrationsolution;
            }

            // Unsicherheit Bewertungsmodus
            if (Config.UncertaintyAssessmentMode != _uncertaintyassessmentmode)
            {
                // Benachrichtigen 
                changed = true;

                // Setzen
                Config.UncertaintyAssessmentMode = _uncertaintyassessmentmode;
            }
            
            // Wenn gewünscht, auch anpassen
            if (UncertaintyAssessmentMode == TQUncertaintyAssessmentModes.Custom)
            {
                // Unsicherheit Bewertung USER Grenze Hervoragend
                if (Config.UncertaintyAssessmentCustomLimitExcellent != _uncertaintyassessmentcustomlimitexcellent)
                {
                    // Benachrichtigen
                    changed = true;

                    // Setzen
                    Config.UncertaintyAssessmentCustomLimitExcellent = _uncertaintyassessmentcustomlimitexcellent;
                }

                // Unsicherheit Bewertung USER Grenze Gut
                if (Config.UncertaintyAssessmentCustomLimitGood != _uncertaintyassessmentcustomlimitgood)
                {
                    // Benachrichtigen
                    changed = true;

                    // Setzen
                    Config.UncertaintyAssessmentCustomLimitGood = _uncertaintyassessmentcustomlimitgood;
                }

                // Unsicherheit Bewertung USER Grenze Ausreichend
                if (Config.UncertaintyAssessmentCustomLimitFair != _uncertaintyassessmentcustomlimitfair)
                {
                    // Benachrichtigen
                    changed = true;

                    // Setzen
                    Config.UncertaintyAssessmentCustomLimitFair = _uncertaintyassessmentcustomlimitfair;
                }
            }

            // Linienstärke
            if (Config.PlotLineThickness != _plotlinethickness)
            {
                // Benachrichtigen
                changed = true;
                // Line thickness opens the plot appearance settings and sets only updatePlots. It
                // is compared against Config regardless of the assessment mode check above it.
                // Changing only the line thickness returns true after RaisePropertyChanged and a
                // single UpdatePlots(null).
                updatePlots = true;

                // Setzen
                Config.PlotLineThickness = _plotlinethickness;
            }

            // Plotfläche
            if (Config.PlotArea != _plotarea)
            {
                // Benachrichtigen
                changed = true;
                // Plot area is the last of the plot appearance settings. The report page, picture,
                // calibration, prominent point and uncertainty page options that follow set no
                // refresh flags. Neither do the device number, automatic mode and path, CSV
                // separators, or the data path, folder and default options.
                updatePlots = true;

                // Setzen
                Config.PlotArea = _plotarea;
            }

            // Seitenformat des Berichtes
            if (Config.ReportPageSize != _reportpagesize)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ReportPageSize = _reportpagesize;
            }

            // Seite Bilder erstellen
            if (Config.ReportPicturesPage != _reportpicturespage)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ReportPicturesPage = _reportpicturespage;
            }

            // Seite Kalibrierdaten anzeigen
            if (Config.ReportCalibrationPage != _reportcalibrationpage)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ReportCalibrationPage = _reportcalibrationpage;
            }

            // Seite Messwerte anzeigen
            if (Config.ReportProminentPointsPage != _reportprominentpointspage)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ReportProminentPointsPage = _reportprominentpointspage;
            }

            // Seite Unips anzeigen
            if (Config.ReportPageUncertainty != _reportpageuncertainty)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.ReportPageUncertainty = _reportpageuncertainty;
            }

            // Biberdatensatz Gerätenummer
            if (Config.FendezaDeviceNumber != _biberdevicenumber)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.FendezaDeviceNumber = _biberdevicenumber;
            }

            // Biberdatensatz Automatik
            if (Config.FendezaAutomatic != _biberautomatic)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.FendezaAutomatic = _biberautomatic;
            }

            // Biberdatensatz Automatik-Zielpfad
            if (Config.FendezaAutomaticPath != _biberautomaticpath)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.FendezaAutomaticPath = _biberautomaticpath;
            }

            // CSV-Export Spaltentrenner
            if (Config.CsvColumnSeparator != _csvcolumnseparator)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CsvColumnSeparator = _csvcolumnseparator;
            }

            // CSV-Export Dezimaltrenner
            if (Config.CsvDecimalSeparator != _csvdecimalseparator)
            {
                // Benachrichtigen
                changed = true;

                // Setzen
                Config.CsvDecimalSeparator = _csvdecimalseparator;
            }

            // Externer Zielpfad der Melvato-Datenbank
            if (Config.MelvatoDataPath != _sommerdatapath)
            {
                // Setzen
                Config.MelvatoDataPath = _sommerdatapath;

                // Benachrichtigen
                changed = true;
            }

            // Eigener Ordnername der Melvato-Datenbank
            if (Config.MelvatoDataFolder != _sommerdatafolder)
            {
                // Setze
                Config.MelvatoDataFolder = _sommerdatafolder;

                // Benachrichtigen
                changed = true;
            }

            // Standard-Ordnername der Melvato-Datenbank verwenden
            if (Config.MelvatoDataDefault != _sommerdatadefault)
            {
                // Setze
                Config.MelvatoDataDefault = _sommerdatadefault;

                // Benachrichtigen
                changed = true;
            }

            // Sonderfunktion Beachtung des 100% Wertes bei Abflusskurve und Abflussabschätzung
            if (Config.DatabaseRatingCurve != _databaseratingcurve)
            {
                // Setzen
                Config.DatabaseRatingCurve = _databaseratingcurve;

                // Benachrichtigen
                changed = true;
                // The database rating curve option writes Config before setting the flags, then
                // requests a plot refresh. It is the only setting after the plot area that does
                // so. The last block, the import button visibility, again only affects the
                // returned changed value.
                updatePlots = true;
            }
            
            // Schaltfläche Import anzeigen
            if (Config.ShowImportTQDatabase != _showimporttqdatabase)
            {
                // Setzen
                Config.ShowImportTQDatabase = _showimporttqdatabase;

                // Benachrichtigen
                changed = true;
            }

            // Config aktualisieren
            RaisePropertyChanged(() => Config);

            // Berechnung
            if (updateCalculation)
            {
                // Refreshes run only after every setting has been written and Config has been
                // announced, so each routine sees the complete new configuration. The order is
                // fixed: calculation, values, plots with a null argument, then lists. Example:
                // changing the temperature correction and the language calls UpdateCalculation,
                // then UpdatePlots(null), then UpdateLists, and skips UpdateValues.
                // RaisePropertyChanged for Config runs even when changed is false, and the
                // returned flag covers every compared setting, including ones that trigger no
                // refresh.
                UpdateCalculation();
            }

            // Werte
            if (updateValues)
            {
                // Aktualisieren
                UpdateValues();
            }

            // Plots
            if (updatePlots)
            {
                // Aktualisieren
                UpdatePlots(null);
            }

            // Listen
            if (updateLists)
            {
                // Aktualisieren
                UpdateLists();
            }

            // Ergebnis zurück
            return changed;
        }
        #endregion
    }
}
