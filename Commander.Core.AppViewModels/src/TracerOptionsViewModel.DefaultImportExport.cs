/*
 * Restores the defaults of one options page after the user confirms, lets the user pick two
 * folders, and saves or loads the whole configuration as an XML file. Default goes through the
 * same page enum twice: the first switch only picks the localized page title for the confirmation
 * question, and the second switch, reached only after the user confirms, writes that page's
 * default values. The folder pickers and the export and import commands each resolve IFileDialogs
 * from the MvvmCross IoC container, call Clear, set up the dialog, show it, and act only when it
 * returns a non-empty path. Import refreshes the view model with InitConfig and clears Modified
 * only when Config.Load reports success.
 */
using System;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection.Helper.Bluetooth;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase, IMvxViewModel<ValueReference<OptionsPages>>
    {
        /// <summary>
        /// Resets the settings of a single page to their defaults. It does nothing, and shows no
        /// dialog, while DefaultIsEnabled is false. Pages other than the five listed in both
        /// switches still get a confirmation, with an empty title, and then nothing is changed.
        /// </summary>
        private async Task Default(OptionsPages page)
        {
            // This check runs before any dialog, so a disabled reset never asks the user anything.
            if (!DefaultIsEnabled) return;

            // The title starts empty. An OptionsPages value with no case keeps it empty, and the
            // format string below then gets an empty argument.
            string headerpage = "";
            switch (page)
            {
                case OptionsPages.Connection:
                    headerpage = LngMng.GetString(nameof(Lng.Resources.LngResources.OptionsTitleConnection));
                    break;
                case OptionsPages.LineMeasurement:
                    headerpage = LngMng.GetString(nameof(Lng.Resources.LngResources.OptionsTitleMeasurement));
                    break;
                case OptionsPages.LineCalibration:
                    headerpage = LngMng.GetString(nameof(Lng.Resources.LngResources.OptionsTitleCalibration));
                    break;
                case OptionsPages.LineEvaluation:
                    headerpage = LngMng.GetString(nameof(Lng.Resources.LngResources.OptionsTitleEvaluation));
                    break;
                case OptionsPages.LineUncertainty:
                    headerpage = LngMng.GetString(nameof(Lng.Resources.LngResources.OptionsTitleUncertainty));
                    break;
            }

            // IUserInteraction is resolved from the container on each call, not stored in a field.
            IUserInteraction userinterface = Mvx.IoCProvider.Resolve<IUserInteraction>();
            // The localized question is a format string, and the page title fills its placeholder.
            // If the user cancels, the method returns before the second switch, so no value on the
            // page changes.
            if (!await userinterface.ConfirmAsync(String.Format(LngMng.GetString(nameof(Lng.Resources.LngResources.QstOptionsSetPageDefault)), headerpage),
                                                  LngMng.GetString(nameof(Lng.Resources.LngResources.MsgTitleConfirmation)),
                                                  LngMng.GetString(nameof(Lng.Resources.LngResources.ButtonOk)),
                                                  LngMng.GetString(nameof(Lng.Resources.LngResources.ButtonCancel)))) return;

            // Most values below go through the public properties, not the fields, so whatever the
            // setters do runs once for each value. Each case changes only its own page's settings.
            // Settings on other pages keep their current values.
            switch (page)
            {
                case OptionsPages.Connection:
                    // The connection page resets the scan, polling, PIN, baud rate and Bluetooth
                    // scan type settings. The two baud rates and the scan type come from the
                    // TRACER_* constants, not from the CONFIG_DEF_* ones.
                    AutoConnect = ConfigConstants.CONFIG_DEF_AUTOCONNECT;
                    StartupScanTime = ConfigConstants.CONFIG_DEF_STARTUP_SCANTIME;
                    ValueRequestInterval = ConfigConstants.CONFIG_DEF_VALUE_REQUEST_INTERVAL;
                    BluetoothPin = ConfigConstants.CONFIG_DEF_BLUETOOTHPIN;
                    BluetoothLEPin = ConfigConstants.CONFIG_DEF_BLUETOOTHLEPIN;
                    RadioBaudRate = ConfigConstants.TRACER_RADIO_BAUDRATE_DEFAULT;
                    UsbBaudRate = ConfigConstants.TRACER_USB_BAUDRATE_DEFAULT;
                    BluetoothScanType = ConfigConstants.TRACER_BLUETOOTH_SCANTYPE;
                    break;
                case OptionsPages.LineMeasurement:
                    // The injection mode default is the enum value TQInjectionModes.SlugInjection, not a
                    // ConfigConstants entry, so changing the constants never changes this default.
                    MeasurementInjectionMode = TQInjectionModes.SlugInjection;
                    MeasurementConductivityTracerAmount = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_TRACERAMOUNT;
                    MeasurementFluorescenceTracerAmount = ConfigConstants.CONFIG_DEF_FLUORESCENCE_TRACERAMOUNT;
                    MeasurementConductivityInjectionRate = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_INJECTIONRATE;
                    MeasurementFluorescenceInjectionRate = ConfigConstants.CONFIG_DEF_FLUORESCENCE_INJECTIONRATE;
                    MeasurementShowInformation = ConfigConstants.CONFIG_DEF_MEASUREMENT_SHOWINFORMATION;
                    MeasurementCalibrationRange = ConfigConstants.CONFIG_DEF_MEASUREMENT_CALIBRATIONRANGE;
                    // The plot thickness and plot area are reset together with the measurement
                    // page, because they are set in this case.
                    PlotLineThickness = ConfigConstants.CONFIG_DEF_PLOT_LINETHICKNESS;
                    PlotArea = ConfigConstants.CONFIG_DEF_PLOT_AREA;
                    MeasurementPlotTimeRangeFixed = ConfigConstants.CONFIG_DEF_MEASUREMENT_PLOT_TIMERANGE_FIXED;
                    MeasurementPlotTimeRange = ConfigConstants.CONFIG_DEF_PLOT_TIMERANGE;
                    MeasurementGapMode = ConfigConstants.CONFIG_DEF_MEASUREMENT_GAP_MODE;
                    MeasurementGapLimit = ConfigConstants.CONFIG_DEF_MEASUREMENT_GAP_LIMIT;
                    MeasurementFluorescenceTemperatureCorrection = ConfigConstants.CONFIG_DEF_MEASUREMENT_FLUORESCENCE_TEMPERATURE_CORRECTION;
                    // The three tracer requirement values are reset only while
                    // ConfigSession.ModuleTracerRequirementCalculation is true. If it is false,
                    // they keep whatever value they had before.
                    if (ConfigSession.ModuleTracerRequirementCalculation)
                    {
                        TracerRequirementCalculationIncreaseConductivity = ConfigConstants.CONFIG_DEF_TRACERREQUIREMENTCALCULATION_INCREASE_CONDUCTIVITY;
                        TracerRequirementCalculationIncreaseFluorescence = ConfigConstants.CONFIG_DEF_TRACERREQUIREMENTCALCULATION_INCREASE_FLUORESCENCE;
                        TracerRequirementCalculationPercent = ConfigConstants.CONFIG_DEF_TRACERREQUIREMENTCALCULATION_PERCENT;
                    }
                    break;
                case OptionsPages.LineCalibration:
                    CalibrationConductivityInitialVolume = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_INITALVOLUME;
                    CalibrationConductivityAdditionVolume = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_ADDITIONVOLUME;
                    CalibrationConductivityAdditionConcentration = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_ADDITIONCONCENTRATION;
                    CalibrationFluorescenceInitialVolume = ConfigConstants.CONFIG_DEF_FLUORESCENCE_INITALVOLUME;
                    CalibrationFluorescenceAdditionVolume = ConfigConstants.CONFIG_DEF_FLUORESCENCE_ADDITIONVOLUME;
                    CalibrationFluorescenceAdditionConcentration = ConfigConstants.CONFIG_DEF_FLUORESCENCE_ADDITIONCONCENTRATION;
                    CalibrationConductivitySecondaryInitialVolume = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_SECONDARYINITIALVOLUME;
                    CalibrationConductivityInjectionSolutionVolume = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_INJECTIONSOLUTIONVOLUME;
                    CalibrationFluorescenceSecondaryInitialVolume = ConfigConstants.CONFIG_DEF_FLUORESCENCE_SECONDARYINITIALVOLUME;
                    CalibrationFluorescenceInjectionSolutionVolume = ConfigConstants.CONFIG_DEF_FLUORESCENCE_INJECTIONSOLUTIONVOLUME;
                    CalibrationConductivityMinimumIncrease = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_MINIMUMINCREASE;
                    CalibrationFluorescenceMinimumIncrease = ConfigConstants.CONFIG_DEF_FLUORESCENCE_MINIMUMINCREASE;
                    CalibrationConductivityMinimumIncreaseConstantRate = ConfigConstants.CONFIG_DEF_CONDUCTIVITY_MINIMUMINCREASE_CONSTANTRATE;
                    CalibrationFluorescenceMinimumIncreaseConstantRate = ConfigConstants.CONFIG_DEF_FLUORESCENCE_MINIMUMINCREASE_CONSTANTRATE;
                    CalibrationCalculationType = ConfigConstants.CONFIG_DEF_CALIBRATION_CALCULATIONTYPE;
                    CalibrationCalculationUsedPoints = ConfigConstants.CONFIG_DEF_CALIBRATION_CALCULATIONUSEDPOINTS;
                    CalibrationMeasurementRange = ConfigConstants.CONFIG_DEF_CALIBRATION_MEASUREMENTRANGE;
                    // CalibrationColumnsDelta is reset only when Config.ProgramPlatform is
                    // Android. On any other platform it keeps its current value, while the rest of
                    // the calibration page is reset.
                    if (Config.ProgramPlatform == ProgramPlatform.Android) CalibrationColumnsDelta = ConfigConstants.CONFIG_DEF_COLUMNS_DELTA;
                    CalibrationLinesRegression = ConfigConstants.CONFIG_DEF_LINES_REGRESSION;
                    break;
                case OptionsPages.LineEvaluation:
                    // The evaluation page resets each limit as a red and yellow pair, separately
                    // for conductivity and fluorescence where both exist. Every pair takes its own
                    // constant, so changing one threshold leaves its partner alone.
                    EvaluationShow = ConfigConstants.CONFIG_DEF_EVALUATION_SHOW;
                    EvaluationLimitDeviationRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_DEVIATION_RED;
                    EvaluationLimitDeviationYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_DEVIATION_YELLOW;
                    EvaluationLimitMaximumDeltaConductivityRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_CONDUCTIVITY_RED;
                    EvaluationLimitMaximumDeltaConductivityYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_CONDUCTIVITY_YELLOW;
                    EvaluationLimitMaximumDeltaFluorescenceRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_FLUORESCENCE_RED;
                    EvaluationLimitMaximumDeltaFluorescenceYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMDELTA_FLUORESCENCE_YELLOW;
                    EvaluationLimitMaximumPercentRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMPERCENT_RED;
                    EvaluationLimitMaximumPercentYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_MAXIMUMPERCENT_YELLOW;
                    EvaluationLimitEndDeltaConductivityRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_CONDUCTIVITY_RED;
                    EvaluationLimitEndDeltaConductivityYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_CONDUCTIVITY_YELLOW;
                    EvaluationLimitEndDeltaFluorescenceRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_FLUORESCENCE_RED;
                    EvaluationLimitEndDeltaFluorescenceYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_ENDDELTA_FLUORESCENCE_YELLOW;
                    EvaluationCoefficientMinimumConductivityRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_CONDUCTIVITY_RED;
                    EvaluationCoefficientMinimumConductivityYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_CONDUCTIVITY_YELLOW;
                    EvaluationCoefficientMaximumConductivityRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_CONDUCTIVITY_RED;
                    EvaluationCoefficientMaximumConductivityYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_CONDUCTIVITY_YELLOW;
                    EvaluationCoefficientMinimumFluorescenceRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_FLUORESCENCE_RED;
                    EvaluationCoefficientMinimumFluorescenceYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MINIMUM_FLUORESCENCE_YELLOW;
                    EvaluationCoefficientMaximumFluorescenceRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_FLUORESCENCE_RED;
                    EvaluationCoefficientMaximumFluorescenceYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_COEFFICIENT_MAXIMUM_FLUORESCENCE_YELLOW;
                    EvaluationCorrelationRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CORRELATION_RED;
                    EvaluationCorrelationYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CORRELATION_YELLOW;
                    EvaluationCalibrationPointsRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_POINTS_RED;
                    EvaluationCalibrationPointsYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_POINTS_YELLOW;
                    EvaluationCalibrationRangePercentRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_PERCENT_RED;
                    EvaluationCalibrationRangePercentYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONRANGE_PERCENT_YELLOW;
                    EvaluationCalibrationMaximumValueConductivityRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_CONDUCTIVITY_RED;
                    EvaluationCalibrationMaximumValueConductivityYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_CONDUCTIVITY_YELLOW;
                    EvaluationCalibrationMaximumValueFluorescenceRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_FLUORESCENCE_RED;
                    EvaluationCalibrationMaximumValueFluorescenceYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONMAXIMUMVALUE_FLUORESCENCE_YELLOW;
                    EvaluationCalibrationBaseValueConductivityRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_CONDUCTIVITY_RED;
                    EvaluationCalibrationBaseValueConductivityYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_CONDUCTIVITY_YELLOW;
                    EvaluationCalibrationBaseValueFluorescenceRed = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_FLUORESCENCE_RED;
                    EvaluationCalibrationBaseValueFluorescenceYellow = ConfigConstants.CONFIG_DEF_EVALUATIONLIMIT_CALIBRATIONBASEVALUE_FLUORESCENCE_YELLOW;
                    break;
                case OptionsPages.LineUncertainty:
                    // The uncertainty page resets the display switches, the tolerances and
                    // uncertainties for each tracer type, and the limit and timing values through
                    // their properties.
                    UncertaintyShow = ConfigConstants.CONFIG_DEF_UNCERTAINTY_SHOW;
                    UncertaintyShowParamList = ConfigConstants.CONFIG_DEF_UNCERTAINTY_SHOWPARAMLIST;
                    UncertaintyConductivityUncertaintyTracerAmount = ConfigConstants.CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_UNCERTAINTYTRACERAMOUNT;
                    UncertaintyFluorescenceUncertaintyTracerAmount = ConfigConstants.CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_UNCERTAINTYTRACERAMOUNT;
                    UncertaintyConductivityToleranceFlask = ConfigConstants.CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_TOLERANCEFLASK;
                    UncertaintyFluorescenceToleranceFlask = ConfigConstants.CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_TOLERANCEFLASK;
                    UncertaintyConductivityTolerancePipette = ConfigConstants.CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_TOLERANCEPIPETTE;
                    UncertaintyFluorescenceTolerancePipette = ConfigConstants.CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_TOLERANCEPIPETTE;
                    UncertaintyConductivityUncertaintyOperator = ConfigConstants.CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_UNCERTAINTYOPERATOR;
                    UncertaintyFluorescenceUncertaintyOperator = ConfigConstants.CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_UNCERTAINTYOPERATOR;
                    UncertaintyConductivityUncertaintyCalibrationSolution = ConfigConstants.CONFIG_DEF_UNCERTAINTY_CONDUCTIVITY_UNCERTAINTYCALIBRATIONSOLUTION;
                    UncertaintyFluorescenceUncertaintyCalibrationSolution = ConfigConstants.CONFIG_DEF_UNCERTAINTY_FLUORESCENCE_UNCERTAINTYCALIBRATIONSOLUTION;
                    UncertaintyLimit = ConfigConstants.CONFIG_DEF_UNCERTAINTY_UNCERTAINTYLIMIT;
                    UncertaintyMixingOneProbeOnly = ConfigConstants.CONFIG_DEF_UNCERTAINTY_UNCERTAINTYMIXINGONEPROBEONLY;
                    UncertaintyIntervalTime = ConfigConstants.CONFIG_DEF_UNCERTAINTY_UNCERTAINTYINTERVALTIME;
                    UncertaintyDeltaTemperature = ConfigConstants.CONFIG_DEF_UNCERTAINTY_UNCERTAINTYDELTATEMPERATURE;
                    // These four assessment values are written straight to their backing fields,
                    // unlike the rest of this page. Their property setters therefore do not run
                    // here, so nothing those setters would do happens during this reset.
                    _uncertaintyassessmentmode = ConfigConstants.CONFIG_DEF_UNCERTAINTY_ASSESSMENT_MODE;
                    _uncertaintyassessmentcustomlimitexcellent = ConfigConstants.CONFIG_DEF_UNCERTAINTY_ASSESSMENT_LIMIT_EXCELLENT;
                    _uncertaintyassessmentcustomlimitgood = ConfigConstants.CONFIG_DEF_UNCERTAINTY_ASSESSMENT_LIMIT_GOOD;
                    _uncertaintyassessmentcustomlimitfair = ConfigConstants.CONFIG_DEF_UNCERTAINTY_ASSESSMENT_LIMIT_FAIR;
                    break;
            }
        }

        /// <summary>
        /// The expression-bodied property builds a new MvxCommand every time it is read, and that
        /// command calls OpenFendezaAutomaticPath.
        /// </summary>
        public IMvxCommand OpenFendezaAutomaticPathCommand =>
             new MvxCommand(OpenFendezaAutomaticPath);
        /// <summary>
        /// Lets the user pick the folder for FendezaAutomaticPath. The dialog opens at the current
        /// path.
        /// </summary>
        public void OpenFendezaAutomaticPath()
        {
            // The dialog is cleared, given a localized description, and allowed to offer a
            // new-folder button. It has no title, filter or extension, which the file dialogs
            // below do set.
            IFileDialogs fldialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fldialog.Clear();
            fldialog.Description(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgTitleSelectFolder)));
            fldialog.NewFolderButton(true);

            // The current FendezaAutomaticPath is passed in as the folder the dialog starts from.
            string path = FendezaAutomaticPath;
            path = fldialog.OpenFolder(path);

            // A null or empty result means nothing was picked, and the stored path stays
            // unchanged.
            if (!String.IsNullOrEmpty(path)) FendezaAutomaticPath = path;
        }

        /// <summary>
        /// As with the command above, every read returns a new MvxCommand, which calls
        /// OpenMelvatoDataPath.
        /// </summary>
        public IMvxCommand OpenMelvatoDataPathCommand =>
             new MvxCommand(OpenMelvatoDataPath);
        /// <summary>
        /// Lets the user pick the data folder. It works the same way as OpenFendezaAutomaticPath and
        /// uses the same dialog settings.
        /// </summary>
        public void OpenMelvatoDataPath()
        {
            // The dialog setup here is the same as in OpenFendezaAutomaticPath, step for step, so
            // a change to one should usually be made in both.
            IFileDialogs fldialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fldialog.Clear();
            fldialog.Description(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgTitleSelectFolder)));
            fldialog.NewFolderButton(true);

            // The dialog starts at the current MelvatoDataPath.
            string path = MelvatoDataPath;
            path = fldialog.OpenFolder(path);

            // On cancel, when the dialog returns empty or null, MelvatoDataPath stays as it was.
            if (!String.IsNullOrEmpty(path)) MelvatoDataPath = path;
        }

        /// <summary>
        /// Every read returns a new MvxCommand bound to Export.
        /// </summary>
        public IMvxCommand ExportCommand =>
            new MvxCommand(Export);
        /// <summary>
        /// Saves the whole configuration to a file the user chooses, not just the page on screen.
        /// Nothing is written unless the save dialog returns a non-empty path.
        /// </summary>
        public void Export()
        {
            // Clear runs before the title, extension and filters are set, so this dialog is
            // configured from scratch on each export.
            IFileDialogs fldialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fldialog.Clear();
            fldialog.Title(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgTitleSaveFile)));
            // The default extension is ".xml", and the XML filter is added before the all-files
            // filter. The first label is localized text followed by the fixed " (*.xml)" suffix,
            // and the second argument is the matching pattern.
            fldialog.DefaultExtension(".xml");
            fldialog.AddFilter(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgFileFilterXml)) + " (*.xml)", "*.xml");
            fldialog.AddFilter(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgFileFilterAll)) + " (*.*)", "*.*");

            // The save dialog gets an empty starting path instead of a previous file name.
            string path = "";
            path = fldialog.SaveFile(path);

            // Config.Save is called only for a non-empty path. If it returns anything, the value
            // is not used.
            if (!String.IsNullOrEmpty(path)) Config.Save(path);
        }

        /// <summary>
        /// Every read returns a new MvxCommand bound to Import.
        /// </summary>
        public IMvxCommand ImportCommand =>
            new MvxCommand(Import);
        /// <summary>
        /// Loads a configuration file the user chooses into Config and then refreshes this view
        /// model. Its dialog setup matches Export except for the title and the use of OpenFile.
        /// </summary>
        public void Import()
        {
            IFileDialogs fldialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fldialog.Clear();
            fldialog.Title(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgTitleOpenFile)));
            fldialog.DefaultExtension(".xml");
            fldialog.AddFilter(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgFileFilterXml)) + " (*.xml)", "*.xml");
            fldialog.AddFilter(LngMng.GetString(nameof(Lng.Resources.LngResources.DlgFileFilterAll)) + " (*.*)", "*.*");

            string path = "";
            // The open dialog also starts with an empty path. A null or empty result means the
            // user cancelled, and the method does nothing.
            path = fldialog.OpenFile(path);

            if (!String.IsNullOrEmpty(path))
            {
                // Config.Load returns a bool. When it returns false, InitConfig is skipped and
                // Modified keeps its previous value, so a failed import changes nothing here.
                if (Config.Load(path))
                {
                    // InitConfig runs only after a successful load, so the view model is refreshed
                    // from the newly loaded configuration.
                    InitConfig();
                    // Modified is set after InitConfig, so it ends up false even if InitConfig
                    // changes it. The values just loaded then count as unmodified.
                    Modified = false;
                }
            }
        }
    }
}
