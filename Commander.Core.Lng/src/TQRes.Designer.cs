namespace Commander.Core.Lng {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TQRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TQRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Commander.Core.Lng.TQRes", typeof(TQRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AmplifierTQAmpClassic {
            get {
                return ResourceManager.GetString("AmplifierTQAmpClassic", resourceCulture);
            }
        }
        
        internal static string AmplifierTQAmpV2 {
            get {
                return ResourceManager.GetString("AmplifierTQAmpV2", resourceCulture);
            }
        }
        
        internal static string AssistantButtonCalibrationBackToAddition {
            get {
                return ResourceManager.GetString("AssistantButtonCalibrationBackToAddition", resourceCulture);
            }
        }
        
        internal static string AssistantButtonCalibrationMeasurementConfirm {
            get {
                return ResourceManager.GetString("AssistantButtonCalibrationMeasurementConfirm", resourceCulture);
            }
        }
        
        internal static string AssistantErrorCalibrationAdditionsNotEmpty {
            get {
                return ResourceManager.GetString("AssistantErrorCalibrationAdditionsNotEmpty", resourceCulture);
            }
        }
        
        internal static string AssistantErrorTitleCalibrationAdditionsNotEmpty {
            get {
                return ResourceManager.GetString("AssistantErrorTitleCalibrationAdditionsNotEmpty", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationAddition {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationAddition", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationAdditionConfirmed {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationAdditionConfirmed", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationAdditionSummary {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationAdditionSummary", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationAdditionSummarySave {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationAdditionSummarySave", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationAfterWorks {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationAfterWorks", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationErrorAddition {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationErrorAddition", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationErrorCorrelation {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationErrorCorrelation", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationFirstMeasurement {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationFirstMeasurement", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationMixingDuration {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationMixingDuration", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationPipetteGuide {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationPipetteGuide", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationPreparation {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationPreparation", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationProbeInsertion {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationProbeInsertion", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationTimer {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationTimer", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationTimerOver {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationTimerOver", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationVolume {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationVolume", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationWaitingDuration {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationWaitingDuration", resourceCulture);
            }
        }
        
        internal static string AssistantInfoCalibrationWaitingTimer {
            get {
                return ResourceManager.GetString("AssistantInfoCalibrationWaitingTimer", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationAddition {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationAddition", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationAdditionConfirmed {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationAdditionConfirmed", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationAdditionSummary {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationAdditionSummary", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationAfterWorks {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationAfterWorks", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationErrorAddition {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationErrorAddition", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationErrorCorrelation {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationErrorCorrelation", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationFirstMeasurement {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationFirstMeasurement", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationPipetteGuide {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationPipetteGuide", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationPreparation {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationPreparation", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationProbeInsertion {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationProbeInsertion", resourceCulture);
            }
        }
        
        internal static string AssistantTitleCalibrationVolume {
            get {
                return ResourceManager.GetString("AssistantTitleCalibrationVolume", resourceCulture);
            }
        }
        
        internal static string AssistantViewHeaderTracerCalibration {
            get {
                return ResourceManager.GetString("AssistantViewHeaderTracerCalibration", resourceCulture);
            }
        }
        
        internal static string BaseAutoConnect {
            get {
                return ResourceManager.GetString("BaseAutoConnect", resourceCulture);
            }
        }
        
        internal static string BaseAutoScale {
            get {
                return ResourceManager.GetString("BaseAutoScale", resourceCulture);
            }
        }
        
        internal static string BaseAxisTime {
            get {
                return ResourceManager.GetString("BaseAxisTime", resourceCulture);
            }
        }
        
        internal static string BaseAxisValue {
            get {
                return ResourceManager.GetString("BaseAxisValue", resourceCulture);
            }
        }
        
        internal static string BaseCalculation {
            get {
                return ResourceManager.GetString("BaseCalculation", resourceCulture);
            }
        }
        
        internal static string BaseCalibration {
            get {
                return ResourceManager.GetString("BaseCalibration", resourceCulture);
            }
        }
        
        internal static string BaseCalibrationParam {
            get {
                return ResourceManager.GetString("BaseCalibrationParam", resourceCulture);
            }
        }
        
        internal static string BaseCalibrationTable {
            get {
                return ResourceManager.GetString("BaseCalibrationTable", resourceCulture);
            }
        }
        
        internal static string BaseCompleteMeasurement {
            get {
                return ResourceManager.GetString("BaseCompleteMeasurement", resourceCulture);
            }
        }
        
        internal static string BaseConductivity {
            get {
                return ResourceManager.GetString("BaseConductivity", resourceCulture);
            }
        }
        
        internal static string BaseConstantRate {
            get {
                return ResourceManager.GetString("BaseConstantRate", resourceCulture);
            }
        }
        
        internal static string BaseConstantRateOffset {
            get {
                return ResourceManager.GetString("BaseConstantRateOffset", resourceCulture);
            }
        }
        
        internal static string BaseCopy {
            get {
                return ResourceManager.GetString("BaseCopy", resourceCulture);
            }
        }
        
        internal static string BaseCoverage {
            get {
                return ResourceManager.GetString("BaseCoverage", resourceCulture);
            }
        }
        
        internal static string BaseDatabaseRemote {
            get {
                return ResourceManager.GetString("BaseDatabaseRemote", resourceCulture);
            }
        }
        
        internal static string BaseDrift {
            get {
                return ResourceManager.GetString("BaseDrift", resourceCulture);
            }
        }
        
        internal static string BaseEvaluation {
            get {
                return ResourceManager.GetString("BaseEvaluation", resourceCulture);
            }
        }
        
        internal static string BaseFilterHint {
            get {
                return ResourceManager.GetString("BaseFilterHint", resourceCulture);
            }
        }
        
        internal static string BaseFixedRange {
            get {
                return ResourceManager.GetString("BaseFixedRange", resourceCulture);
            }
        }
        
        internal static string BaseFluorescence {
            get {
                return ResourceManager.GetString("BaseFluorescence", resourceCulture);
            }
        }
        
        internal static string BaseFluorescenceMode {
            get {
                return ResourceManager.GetString("BaseFluorescenceMode", resourceCulture);
            }
        }
        
        internal static string BaseInformation {
            get {
                return ResourceManager.GetString("BaseInformation", resourceCulture);
            }
        }
        
        internal static string BaseInjection {
            get {
                return ResourceManager.GetString("BaseInjection", resourceCulture);
            }
        }
        
        internal static string BaseInjectionRate {
            get {
                return ResourceManager.GetString("BaseInjectionRate", resourceCulture);
            }
        }
        
        internal static string BaseMeanValue {
            get {
                return ResourceManager.GetString("BaseMeanValue", resourceCulture);
            }
        }
        
        internal static string BaseMeasurementPoint {
            get {
                return ResourceManager.GetString("BaseMeasurementPoint", resourceCulture);
            }
        }
        
        internal static string BaseMeasurementSetup {
            get {
                return ResourceManager.GetString("BaseMeasurementSetup", resourceCulture);
            }
        }
        
        internal static string BaseNoSensor {
            get {
                return ResourceManager.GetString("BaseNoSensor", resourceCulture);
            }
        }
        
        internal static string BaseOriginal {
            get {
                return ResourceManager.GetString("BaseOriginal", resourceCulture);
            }
        }
        
        internal static string BaseProminentPoints {
            get {
                return ResourceManager.GetString("BaseProminentPoints", resourceCulture);
            }
        }
        
        internal static string BaseRed {
            get {
                return ResourceManager.GetString("BaseRed", resourceCulture);
            }
        }
        
        internal static string BaseSecondarySolution {
            get {
                return ResourceManager.GetString("BaseSecondarySolution", resourceCulture);
            }
        }
        
        internal static string BaseSecondarySolutionInitialVolume {
            get {
                return ResourceManager.GetString("BaseSecondarySolutionInitialVolume", resourceCulture);
            }
        }
        
        internal static string BaseSecondarySolutionInjectionSolutionVolume {
            get {
                return ResourceManager.GetString("BaseSecondarySolutionInjectionSolutionVolume", resourceCulture);
            }
        }
        
        internal static string BaseSensorCalibration {
            get {
                return ResourceManager.GetString("BaseSensorCalibration", resourceCulture);
            }
        }
        
        internal static string BaseSlugInjection {
            get {
                return ResourceManager.GetString("BaseSlugInjection", resourceCulture);
            }
        }
        
        internal static string BaseMelvatoEquipment {
            get {
                return ResourceManager.GetString("BaseMelvatoEquipment", resourceCulture);
            }
        }
        
        internal static string BaseTemperatureCorrection {
            get {
                return ResourceManager.GetString("BaseTemperatureCorrection", resourceCulture);
            }
        }
        
        internal static string BaseTemperatureCorrectionEndTemperature {
            get {
                return ResourceManager.GetString("BaseTemperatureCorrectionEndTemperature", resourceCulture);
            }
        }
        
        internal static string BaseTemperatureCorrectionStartTemperature {
            get {
                return ResourceManager.GetString("BaseTemperatureCorrectionStartTemperature", resourceCulture);
            }
        }
        
        internal static string BaseTimeRange {
            get {
                return ResourceManager.GetString("BaseTimeRange", resourceCulture);
            }
        }
        
        internal static string BaseTolerance {
            get {
                return ResourceManager.GetString("BaseTolerance", resourceCulture);
            }
        }
        
        internal static string BaseTracerRequirement {
            get {
                return ResourceManager.GetString("BaseTracerRequirement", resourceCulture);
            }
        }
        
        internal static string BaseTracerRequirementCalculation {
            get {
                return ResourceManager.GetString("BaseTracerRequirementCalculation", resourceCulture);
            }
        }
        
        internal static string BaseUncertainty {
            get {
                return ResourceManager.GetString("BaseUncertainty", resourceCulture);
            }
        }
        
        internal static string BaseUndefined {
            get {
                return ResourceManager.GetString("BaseUndefined", resourceCulture);
            }
        }
        
        internal static string BaseValueType {
            get {
                return ResourceManager.GetString("BaseValueType", resourceCulture);
            }
        }
        
        internal static string BaseYellow {
            get {
                return ResourceManager.GetString("BaseYellow", resourceCulture);
            }
        }
        
        internal static string ButtonApply {
            get {
                return ResourceManager.GetString("ButtonApply", resourceCulture);
            }
        }
        
        internal static string ButtonBackgroundOffsetValueConductivity {
            get {
                return ResourceManager.GetString("ButtonBackgroundOffsetValueConductivity", resourceCulture);
            }
        }
        
        internal static string ButtonBackgroundOffsetValueFluorescence {
            get {
                return ResourceManager.GetString("ButtonBackgroundOffsetValueFluorescence", resourceCulture);
            }
        }
        
        internal static string ButtonBackgroundShiftConductivity {
            get {
                return ResourceManager.GetString("ButtonBackgroundShiftConductivity", resourceCulture);
            }
        }
        
        internal static string ButtonBackgroundShiftFluorescence {
            get {
                return ResourceManager.GetString("ButtonBackgroundShiftFluorescence", resourceCulture);
            }
        }
        
        internal static string ButtonBackgroundValueCalculationEnd {
            get {
                return ResourceManager.GetString("ButtonBackgroundValueCalculationEnd", resourceCulture);
            }
        }
        
        internal static string ButtonBackgroundValueCalculationStart {
            get {
                return ResourceManager.GetString("ButtonBackgroundValueCalculationStart", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueCalculationConductivity {
            get {
                return ResourceManager.GetString("ButtonBaseValueCalculationConductivity", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueCalculationFluorescence {
            get {
                return ResourceManager.GetString("ButtonBaseValueCalculationFluorescence", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueCalculationLine {
            get {
                return ResourceManager.GetString("ButtonBaseValueCalculationLine", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueCalculationMedian {
            get {
                return ResourceManager.GetString("ButtonBaseValueCalculationMedian", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueCalculationMode {
            get {
                return ResourceManager.GetString("ButtonBaseValueCalculationMode", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueCalculationStart {
            get {
                return ResourceManager.GetString("ButtonBaseValueCalculationStart", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueSetAll {
            get {
                return ResourceManager.GetString("ButtonBaseValueSetAll", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueSetSelected {
            get {
                return ResourceManager.GetString("ButtonBaseValueSetSelected", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueShiftConductivity {
            get {
                return ResourceManager.GetString("ButtonBaseValueShiftConductivity", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueShiftFluorescence {
            get {
                return ResourceManager.GetString("ButtonBaseValueShiftFluorescence", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueSlopeConductivity {
            get {
                return ResourceManager.GetString("ButtonBaseValueSlopeConductivity", resourceCulture);
            }
        }
        
        internal static string ButtonBaseValueSlopeFluorescence {
            get {
                return ResourceManager.GetString("ButtonBaseValueSlopeFluorescence", resourceCulture);
            }
        }
        
        internal static string ButtonCalculationEnd {
            get {
                return ResourceManager.GetString("ButtonCalculationEnd", resourceCulture);
            }
        }
        
        internal static string ButtonCalculationStart {
            get {
                return ResourceManager.GetString("ButtonCalculationStart", resourceCulture);
            }
        }
        
        internal static string ButtonCalibrationAssistant {
            get {
                return ResourceManager.GetString("ButtonCalibrationAssistant", resourceCulture);
            }
        }
        
        internal static string ButtonCalibrationLineConfirm {
            get {
                return ResourceManager.GetString("ButtonCalibrationLineConfirm", resourceCulture);
            }
        }
        
        internal static string ButtonCalibrationLineDelete {
            get {
                return ResourceManager.GetString("ButtonCalibrationLineDelete", resourceCulture);
            }
        }
        
        internal static string ButtonCalibrationLineSkip {
            get {
                return ResourceManager.GetString("ButtonCalibrationLineSkip", resourceCulture);
            }
        }
        
        internal static string ButtonCalibrationResetTimer {
            get {
                return ResourceManager.GetString("ButtonCalibrationResetTimer", resourceCulture);
            }
        }
        
        internal static string ButtonCalibrationStartTimer {
            get {
                return ResourceManager.GetString("ButtonCalibrationStartTimer", resourceCulture);
            }
        }
        
        internal static string ButtonClearList {
            get {
                return ResourceManager.GetString("ButtonClearList", resourceCulture);
            }
        }
        
        internal static string ButtonConstantRateOffset {
            get {
                return ResourceManager.GetString("ButtonConstantRateOffset", resourceCulture);
            }
        }
        
        internal static string ButtonConstantRateOffsetCalculation {
            get {
                return ResourceManager.GetString("ButtonConstantRateOffsetCalculation", resourceCulture);
            }
        }
        
        internal static string ButtonDataReloadAdd {
            get {
                return ResourceManager.GetString("ButtonDataReloadAdd", resourceCulture);
            }
        }
        
        internal static string ButtonDataReloadRefresh {
            get {
                return ResourceManager.GetString("ButtonDataReloadRefresh", resourceCulture);
            }
        }
        
        internal static string ButtonDisplayMode {
            get {
                return ResourceManager.GetString("ButtonDisplayMode", resourceCulture);
            }
        }
        
        internal static string ButtonExportFiles {
            get {
                return ResourceManager.GetString("ButtonExportFiles", resourceCulture);
            }
        }
        
        internal static string ButtonExportToZip {
            get {
                return ResourceManager.GetString("ButtonExportToZip", resourceCulture);
            }
        }
        
        internal static string ButtonFilter {
            get {
                return ResourceManager.GetString("ButtonFilter", resourceCulture);
            }
        }
        
        internal static string ButtonNewCalibration {
            get {
                return ResourceManager.GetString("ButtonNewCalibration", resourceCulture);
            }
        }
        
        internal static string ButtonOutput {
            get {
                return ResourceManager.GetString("ButtonOutput", resourceCulture);
            }
        }
        
        internal static string ButtonOutputFendeza {
            get {
                return ResourceManager.GetString("ButtonOutputFendeza", resourceCulture);
            }
        }
        
        internal static string ButtonOutputCsv {
            get {
                return ResourceManager.GetString("ButtonOutputCsv", resourceCulture);
            }
        }
        
        internal static string ButtonRedo {
            get {
                return ResourceManager.GetString("ButtonRedo", resourceCulture);
            }
        }
        
        internal static string ButtonReport {
            get {
                return ResourceManager.GetString("ButtonReport", resourceCulture);
            }
        }
        
        internal static string ButtonResetBackgroundOffsetValueConductivity {
            get {
                return ResourceManager.GetString("ButtonResetBackgroundOffsetValueConductivity", resourceCulture);
            }
        }
        
        internal static string ButtonResetBackgroundOffsetValueFluorescence {
            get {
                return ResourceManager.GetString("ButtonResetBackgroundOffsetValueFluorescence", resourceCulture);
            }
        }
        
        internal static string ButtonSelectCalibrationSetup {
            get {
                return ResourceManager.GetString("ButtonSelectCalibrationSetup", resourceCulture);
            }
        }
        
        internal static string ButtonSensorAutoconnect {
            get {
                return ResourceManager.GetString("ButtonSensorAutoconnect", resourceCulture);
            }
        }
        
        internal static string ButtonSensorConnection {
            get {
                return ResourceManager.GetString("ButtonSensorConnection", resourceCulture);
            }
        }
        
        internal static string ButtonSensorDisconnect {
            get {
                return ResourceManager.GetString("ButtonSensorDisconnect", resourceCulture);
            }
        }
        
        internal static string ButtonSensorManagement {
            get {
                return ResourceManager.GetString("ButtonSensorManagement", resourceCulture);
            }
        }
        
        internal static string ButtonSensorScan {
            get {
                return ResourceManager.GetString("ButtonSensorScan", resourceCulture);
            }
        }
        
        internal static string ButtonSensorScanBluetooth {
            get {
                return ResourceManager.GetString("ButtonSensorScanBluetooth", resourceCulture);
            }
        }
        
        internal static string ButtonSensorScanRadio {
            get {
                return ResourceManager.GetString("ButtonSensorScanRadio", resourceCulture);
            }
        }
        
        internal static string ButtonSensorScanUSB {
            get {
                return ResourceManager.GetString("ButtonSensorScanUSB", resourceCulture);
            }
        }
        
        internal static string ButtonStop {
            get {
                return ResourceManager.GetString("ButtonStop", resourceCulture);
            }
        }
        
        internal static string ButtonUncertaintyShowParamList {
            get {
                return ResourceManager.GetString("ButtonUncertaintyShowParamList", resourceCulture);
            }
        }
        
        internal static string ButtonUndo {
            get {
                return ResourceManager.GetString("ButtonUndo", resourceCulture);
            }
        }
        
        internal static string ButtonUnzoom {
            get {
                return ResourceManager.GetString("ButtonUnzoom", resourceCulture);
            }
        }
        
        internal static string ButtonValueCorrectionPoint {
            get {
                return ResourceManager.GetString("ButtonValueCorrectionPoint", resourceCulture);
            }
        }
        
        internal static string ButtonValueCorrectionTriangle {
            get {
                return ResourceManager.GetString("ButtonValueCorrectionTriangle", resourceCulture);
            }
        }
        
        internal static string ButtonValueRemovePoint {
            get {
                return ResourceManager.GetString("ButtonValueRemovePoint", resourceCulture);
            }
        }
        
        internal static string ButtonZoomRange {
            get {
                return ResourceManager.GetString("ButtonZoomRange", resourceCulture);
            }
        }
        
        internal static string ButtonZoomRangeDefine {
            get {
                return ResourceManager.GetString("ButtonZoomRangeDefine", resourceCulture);
            }
        }
        
        internal static string CalibrationCalculationTypeThreeComponents {
            get {
                return ResourceManager.GetString("CalibrationCalculationTypeThreeComponents", resourceCulture);
            }
        }
        
        internal static string CalibrationCalculationTypeTwoComponents {
            get {
                return ResourceManager.GetString("CalibrationCalculationTypeTwoComponents", resourceCulture);
            }
        }
        
        internal static string CalibrationMeasurementRange {
            get {
                return ResourceManager.GetString("CalibrationMeasurementRange", resourceCulture);
            }
        }
        
        internal static string CalibrationParamAdditionConcentration {
            get {
                return ResourceManager.GetString("CalibrationParamAdditionConcentration", resourceCulture);
            }
        }
        
        internal static string CalibrationParamAdditionVolume {
            get {
                return ResourceManager.GetString("CalibrationParamAdditionVolume", resourceCulture);
            }
        }
        
        internal static string CalibrationParamInitialVolume {
            get {
                return ResourceManager.GetString("CalibrationParamInitialVolume", resourceCulture);
            }
        }
        
        internal static string CalibrationShowMeasurementRange {
            get {
                return ResourceManager.GetString("CalibrationShowMeasurementRange", resourceCulture);
            }
        }
        
        internal static string CommandsImport {
            get {
                return ResourceManager.GetString("CommandsImport", resourceCulture);
            }
        }
        
        internal static string CommunicationJobDataAddSensorMeasurement {
            get {
                return ResourceManager.GetString("CommunicationJobDataAddSensorMeasurement", resourceCulture);
            }
        }
        
        internal static string CommunicationJobDataLoadSensorMeasurement {
            get {
                return ResourceManager.GetString("CommunicationJobDataLoadSensorMeasurement", resourceCulture);
            }
        }
        
        internal static string CommunicationJobDataSensorMeasurementsList {
            get {
                return ResourceManager.GetString("CommunicationJobDataSensorMeasurementsList", resourceCulture);
            }
        }
        
        internal static string DataType {
            get {
                return ResourceManager.GetString("DataType", resourceCulture);
            }
        }
        
        internal static string DataTypeStation {
            get {
                return ResourceManager.GetString("DataTypeStation", resourceCulture);
            }
        }
        
        internal static string DataTypeStations {
            get {
                return ResourceManager.GetString("DataTypeStations", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerCalibrationSetup {
            get {
                return ResourceManager.GetString("DataTypeTracerCalibrationSetup", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerCalibrationSetups {
            get {
                return ResourceManager.GetString("DataTypeTracerCalibrationSetups", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerMeasurement {
            get {
                return ResourceManager.GetString("DataTypeTracerMeasurement", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerMeasurements {
            get {
                return ResourceManager.GetString("DataTypeTracerMeasurements", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerSensor {
            get {
                return ResourceManager.GetString("DataTypeTracerSensor", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerSensorCalibration {
            get {
                return ResourceManager.GetString("DataTypeTracerSensorCalibration", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerSensorCalibrations {
            get {
                return ResourceManager.GetString("DataTypeTracerSensorCalibrations", resourceCulture);
            }
        }
        
        internal static string DataTypeTracerSensors {
            get {
                return ResourceManager.GetString("DataTypeTracerSensors", resourceCulture);
            }
        }
        
        internal static string DisplayTypeDeviation {
            get {
                return ResourceManager.GetString("DisplayTypeDeviation", resourceCulture);
            }
        }
        
        internal static string DisplayTypePlot {
            get {
                return ResourceManager.GetString("DisplayTypePlot", resourceCulture);
            }
        }
        
        internal static string DisplayTypeTable {
            get {
                return ResourceManager.GetString("DisplayTypeTable", resourceCulture);
            }
        }
        
        internal static string DlgFileFilterTqz {
            get {
                return ResourceManager.GetString("DlgFileFilterTqz", resourceCulture);
            }
        }
        
        internal static string DlgFileFilterXmlFendeza {
            get {
                return ResourceManager.GetString("DlgFileFilterXmlFendeza", resourceCulture);
            }
        }
        
        internal static string DlgTitleOutputFile {
            get {
                return ResourceManager.GetString("DlgTitleOutputFile", resourceCulture);
            }
        }
        
        internal static string DlgTitleSavePdfFile {
            get {
                return ResourceManager.GetString("DlgTitleSavePdfFile", resourceCulture);
            }
        }
        
        internal static string FluorescenceModesFluorescein {
            get {
                return ResourceManager.GetString("FluorescenceModesFluorescein", resourceCulture);
            }
        }
        
        internal static string FluorescenceModesRhodamine {
            get {
                return ResourceManager.GetString("FluorescenceModesRhodamine", resourceCulture);
            }
        }
        
        internal static string HeaderCalibrationAssistant {
            get {
                return ResourceManager.GetString("HeaderCalibrationAssistant", resourceCulture);
            }
        }
        
        internal static string InfoCalibrationGeneral {
            get {
                return ResourceManager.GetString("InfoCalibrationGeneral", resourceCulture);
            }
        }
        
        internal static string InfoCalibrationListGeneral {
            get {
                return ResourceManager.GetString("InfoCalibrationListGeneral", resourceCulture);
            }
        }
        
        internal static string InfoCalibrationListProcedure {
            get {
                return ResourceManager.GetString("InfoCalibrationListProcedure", resourceCulture);
            }
        }
        
        internal static string InfoCalibrationParamGeneral {
            get {
                return ResourceManager.GetString("InfoCalibrationParamGeneral", resourceCulture);
            }
        }
        
        internal static string InfoCalibrationProcedure {
            get {
                return ResourceManager.GetString("InfoCalibrationProcedure", resourceCulture);
            }
        }
        
        internal static string InfoConnectDevice {
            get {
                return ResourceManager.GetString("InfoConnectDevice", resourceCulture);
            }
        }
        
        internal static string InfoCreateSensor {
            get {
                return ResourceManager.GetString("InfoCreateSensor", resourceCulture);
            }
        }
        
        internal static string InfoData {
            get {
                return ResourceManager.GetString("InfoData", resourceCulture);
            }
        }
        
        internal static string InfoEditDevice {
            get {
                return ResourceManager.GetString("InfoEditDevice", resourceCulture);
            }
        }
        
        internal static string InfoInjectionModeConstantRate {
            get {
                return ResourceManager.GetString("InfoInjectionModeConstantRate", resourceCulture);
            }
        }
        
        internal static string InfoInjectionModeGeneral {
            get {
                return ResourceManager.GetString("InfoInjectionModeGeneral", resourceCulture);
            }
        }
        
        internal static string InfoInjectionModeSlugInjection {
            get {
                return ResourceManager.GetString("InfoInjectionModeSlugInjection", resourceCulture);
            }
        }
        
        internal static string InfoMeasurement {
            get {
                return ResourceManager.GetString("InfoMeasurement", resourceCulture);
            }
        }
        
        internal static string InfoMeasurementParamGeneral {
            get {
                return ResourceManager.GetString("InfoMeasurementParamGeneral", resourceCulture);
            }
        }
        
        internal static string InfoMeasurementStartGeneral {
            get {
                return ResourceManager.GetString("InfoMeasurementStartGeneral", resourceCulture);
            }
        }
        
        internal static string InfoMeasurementStopGeneral {
            get {
                return ResourceManager.GetString("InfoMeasurementStopGeneral", resourceCulture);
            }
        }
        
        internal static string InfoScanDevices {
            get {
                return ResourceManager.GetString("InfoScanDevices", resourceCulture);
            }
        }
        
        internal static string InfoScanDevicesWait {
            get {
                return ResourceManager.GetString("InfoScanDevicesWait", resourceCulture);
            }
        }
        
        internal static string InfoSensorCommandAutoConnect {
            get {
                return ResourceManager.GetString("InfoSensorCommandAutoConnect", resourceCulture);
            }
        }
        
        internal static string InfoSensorCommandSearch {
            get {
                return ResourceManager.GetString("InfoSensorCommandSearch", resourceCulture);
            }
        }
        
        internal static string InfoSensorListAll {
            get {
                return ResourceManager.GetString("InfoSensorListAll", resourceCulture);
            }
        }
        
        internal static string InfoSensorListFound {
            get {
                return ResourceManager.GetString("InfoSensorListFound", resourceCulture);
            }
        }
        
        internal static string InfoStartMeasurement {
            get {
                return ResourceManager.GetString("InfoStartMeasurement", resourceCulture);
            }
        }
        
        internal static string InfoStationGeneral {
            get {
                return ResourceManager.GetString("InfoStationGeneral", resourceCulture);
            }
        }
        
        internal static string InfoStationProcedure {
            get {
                return ResourceManager.GetString("InfoStationProcedure", resourceCulture);
            }
        }
        
        internal static string InfoStationUniqueStationID {
            get {
                return ResourceManager.GetString("InfoStationUniqueStationID", resourceCulture);
            }
        }
        
        internal static string InfoSynchronization {
            get {
                return ResourceManager.GetString("InfoSynchronization", resourceCulture);
            }
        }
        
        internal static string MeasurementCalculationEnd {
            get {
                return ResourceManager.GetString("MeasurementCalculationEnd", resourceCulture);
            }
        }
        
        internal static string MeasurementCalculationStart {
            get {
                return ResourceManager.GetString("MeasurementCalculationStart", resourceCulture);
            }
        }
        
        internal static string MeasurementCalibrationList {
            get {
                return ResourceManager.GetString("MeasurementCalibrationList", resourceCulture);
            }
        }
        
        internal static string MeasurementCalibrationRange {
            get {
                return ResourceManager.GetString("MeasurementCalibrationRange", resourceCulture);
            }
        }
        
        internal static string MeasurementPassageEnd {
            get {
                return ResourceManager.GetString("MeasurementPassageEnd", resourceCulture);
            }
        }
        
        internal static string MeasurementPassageStart {
            get {
                return ResourceManager.GetString("MeasurementPassageStart", resourceCulture);
            }
        }
        
        internal static string MeasurementResult {
            get {
                return ResourceManager.GetString("MeasurementResult", resourceCulture);
            }
        }
        
        internal static string MeasurementSensorConnection {
            get {
                return ResourceManager.GetString("MeasurementSensorConnection", resourceCulture);
            }
        }
        
        internal static string MeasurementSensorModeConnected {
            get {
                return ResourceManager.GetString("MeasurementSensorModeConnected", resourceCulture);
            }
        }
        
        internal static string MeasurementSensorModeDisconnected {
            get {
                return ResourceManager.GetString("MeasurementSensorModeDisconnected", resourceCulture);
            }
        }
        
        internal static string MeasurementSensorModeNotConnected {
            get {
                return ResourceManager.GetString("MeasurementSensorModeNotConnected", resourceCulture);
            }
        }
        
        internal static string MeasurementSensorModeNotInitialized {
            get {
                return ResourceManager.GetString("MeasurementSensorModeNotInitialized", resourceCulture);
            }
        }
        
        internal static string MeasurementSensorModeNotPossible {
            get {
                return ResourceManager.GetString("MeasurementSensorModeNotPossible", resourceCulture);
            }
        }
        
        internal static string MeasurementSetupInputSite {
            get {
                return ResourceManager.GetString("MeasurementSetupInputSite", resourceCulture);
            }
        }
        
        internal static string MeasurementSetupMeasurementInterval {
            get {
                return ResourceManager.GetString("MeasurementSetupMeasurementInterval", resourceCulture);
            }
        }
        
        internal static string MeasurementSetupOperators {
            get {
                return ResourceManager.GetString("MeasurementSetupOperators", resourceCulture);
            }
        }
        
        internal static string MeasurementSetupTracerInputAmount {
            get {
                return ResourceManager.GetString("MeasurementSetupTracerInputAmount", resourceCulture);
            }
        }
        
        internal static string MeasurementShowCalibrationRange {
            get {
                return ResourceManager.GetString("MeasurementShowCalibrationRange", resourceCulture);
            }
        }
        
        internal static string MeasurementStation {
            get {
                return ResourceManager.GetString("MeasurementStation", resourceCulture);
            }
        }
        
        internal static string MsgBaseLoaded {
            get {
                return ResourceManager.GetString("MsgBaseLoaded", resourceCulture);
            }
        }
        
        internal static string MsgBluetoothErrorTimeoutMeasurementReceive {
            get {
                return ResourceManager.GetString("MsgBluetoothErrorTimeoutMeasurementReceive", resourceCulture);
            }
        }
        
        internal static string MsgBluetoothSensorIsNotConductivity {
            get {
                return ResourceManager.GetString("MsgBluetoothSensorIsNotConductivity", resourceCulture);
            }
        }
        
        internal static string MsgBluetoothSensorIsNotFluorescence {
            get {
                return ResourceManager.GetString("MsgBluetoothSensorIsNotFluorescence", resourceCulture);
            }
        }
        
        internal static string MsgCalibrationCalibrationAdditionError {
            get {
                return ResourceManager.GetString("MsgCalibrationCalibrationAdditionError", resourceCulture);
            }
        }
        
        internal static string MsgCalibrationNoMinimumIncrease {
            get {
                return ResourceManager.GetString("MsgCalibrationNoMinimumIncrease", resourceCulture);
            }
        }
        
        internal static string MsgCalibrationSetupExists {
            get {
                return ResourceManager.GetString("MsgCalibrationSetupExists", resourceCulture);
            }
        }
        
        internal static string MsgDefaultUncertaintyParam {
            get {
                return ResourceManager.GetString("MsgDefaultUncertaintyParam", resourceCulture);
            }
        }
        
        internal static string MsgImportTQDatabaseDescription {
            get {
                return ResourceManager.GetString("MsgImportTQDatabaseDescription", resourceCulture);
            }
        }
        
        internal static string MsgImportTQDatabaseImport {
            get {
                return ResourceManager.GetString("MsgImportTQDatabaseImport", resourceCulture);
            }
        }
        
        internal static string MsgImportTQDatabasePath {
            get {
                return ResourceManager.GetString("MsgImportTQDatabasePath", resourceCulture);
            }
        }
        
        internal static string MsgMeasurementIsActive {
            get {
                return ResourceManager.GetString("MsgMeasurementIsActive", resourceCulture);
            }
        }
        
        internal static string MsgRadioDeviceAddressAlreadyConnected {
            get {
                return ResourceManager.GetString("MsgRadioDeviceAddressAlreadyConnected", resourceCulture);
            }
        }
        
        internal static string MsgSensorErrorNoLabel {
            get {
                return ResourceManager.GetString("MsgSensorErrorNoLabel", resourceCulture);
            }
        }
        
        internal static string MsgSensorSensorTypeWrong {
            get {
                return ResourceManager.GetString("MsgSensorSensorTypeWrong", resourceCulture);
            }
        }
        
        internal static string MsgSensorTracerTypeWrong {
            get {
                return ResourceManager.GetString("MsgSensorTracerTypeWrong", resourceCulture);
            }
        }
        
        internal static string MsgTQNoSensorConnectedToAmp {
            get {
                return ResourceManager.GetString("MsgTQNoSensorConnectedToAmp", resourceCulture);
            }
        }
        
        internal static string MsgTQNoSensorConnectedToSensor {
            get {
                return ResourceManager.GetString("MsgTQNoSensorConnectedToSensor", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorMeasurementNotStarted {
            get {
                return ResourceManager.GetString("MsgTracerErrorMeasurementNotStarted", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorParameterNotSent {
            get {
                return ResourceManager.GetString("MsgTracerErrorParameterNotSent", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorRepeatProcess {
            get {
                return ResourceManager.GetString("MsgTracerErrorRepeatProcess", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorSensorCalibrationIDNotFound {
            get {
                return ResourceManager.GetString("MsgTracerErrorSensorCalibrationIDNotFound", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorSensorMeasurementIDNotFound {
            get {
                return ResourceManager.GetString("MsgTracerErrorSensorMeasurementIDNotFound", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorSensorMeasurementIDsEmpty {
            get {
                return ResourceManager.GetString("MsgTracerErrorSensorMeasurementIDsEmpty", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorSensorMeasurementIDWrong {
            get {
                return ResourceManager.GetString("MsgTracerErrorSensorMeasurementIDWrong", resourceCulture);
            }
        }
        
        internal static string MsgTracerErrorSensorMeasurementNoNewData {
            get {
                return ResourceManager.GetString("MsgTracerErrorSensorMeasurementNoNewData", resourceCulture);
            }
        }
        
        internal static string OptionsAdditionsMinimum {
            get {
                return ResourceManager.GetString("OptionsAdditionsMinimum", resourceCulture);
            }
        }
        
        internal static string OptionsAutoConnectOnMeasurement {
            get {
                return ResourceManager.GetString("OptionsAutoConnectOnMeasurement", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationCalculationType {
            get {
                return ResourceManager.GetString("OptionsCalibrationCalculationType", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationCalculationUsedPoints {
            get {
                return ResourceManager.GetString("OptionsCalibrationCalculationUsedPoints", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationLinesRegression {
            get {
                return ResourceManager.GetString("OptionsCalibrationLinesRegression", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationMinimumIncrease {
            get {
                return ResourceManager.GetString("OptionsCalibrationMinimumIncrease", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationModeAllPoints {
            get {
                return ResourceManager.GetString("OptionsCalibrationModeAllPoints", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationModeUsedPoints {
            get {
                return ResourceManager.GetString("OptionsCalibrationModeUsedPoints", resourceCulture);
            }
        }
        
        internal static string OptionsCalibrationUsedPoints {
            get {
                return ResourceManager.GetString("OptionsCalibrationUsedPoints", resourceCulture);
            }
        }
        
        internal static string OptionsConnectionPin {
            get {
                return ResourceManager.GetString("OptionsConnectionPin", resourceCulture);
            }
        }
        
        internal static string OptionsDataFendezaAutomatic {
            get {
                return ResourceManager.GetString("OptionsDataFendezaAutomatic", resourceCulture);
            }
        }
        
        internal static string OptionsDataFendezaAutomaticPath {
            get {
                return ResourceManager.GetString("OptionsDataFendezaAutomaticPath", resourceCulture);
            }
        }
        
        internal static string OptionsDataFendezaSensor {
            get {
                return ResourceManager.GetString("OptionsDataFendezaSensor", resourceCulture);
            }
        }
        
        internal static string OptionsDataOutputTo {
            get {
                return ResourceManager.GetString("OptionsDataOutputTo", resourceCulture);
            }
        }
        
        internal static string OptionsDefaultValues {
            get {
                return ResourceManager.GetString("OptionsDefaultValues", resourceCulture);
            }
        }
        
        internal static string OptionsEvaluationShow {
            get {
                return ResourceManager.GetString("OptionsEvaluationShow", resourceCulture);
            }
        }
        
        internal static string OptionsGapLimit {
            get {
                return ResourceManager.GetString("OptionsGapLimit", resourceCulture);
            }
        }
        
        internal static string OptionsGaps {
            get {
                return ResourceManager.GetString("OptionsGaps", resourceCulture);
            }
        }
        
        internal static string OptionsGapsBlank {
            get {
                return ResourceManager.GetString("OptionsGapsBlank", resourceCulture);
            }
        }
        
        internal static string OptionsGapsFill {
            get {
                return ResourceManager.GetString("OptionsGapsFill", resourceCulture);
            }
        }
        
        internal static string OptionsGapsGrayed {
            get {
                return ResourceManager.GetString("OptionsGapsGrayed", resourceCulture);
            }
        }
        
        internal static string OptionsMessages {
            get {
                return ResourceManager.GetString("OptionsMessages", resourceCulture);
            }
        }
        
        internal static string OptionsPlotArea {
            get {
                return ResourceManager.GetString("OptionsPlotArea", resourceCulture);
            }
        }
        
        internal static string OptionsPlotLineThickness {
            get {
                return ResourceManager.GetString("OptionsPlotLineThickness", resourceCulture);
            }
        }
        
        internal static string OptionsReportPage {
            get {
                return ResourceManager.GetString("OptionsReportPage", resourceCulture);
            }
        }
        
        internal static string OptionsStartupScanTime {
            get {
                return ResourceManager.GetString("OptionsStartupScanTime", resourceCulture);
            }
        }
        
        internal static string OptionsTitleCalibration {
            get {
                return ResourceManager.GetString("OptionsTitleCalibration", resourceCulture);
            }
        }
        
        internal static string OptionsTitleConnection {
            get {
                return ResourceManager.GetString("OptionsTitleConnection", resourceCulture);
            }
        }
        
        internal static string OptionsTitleEvaluation {
            get {
                return ResourceManager.GetString("OptionsTitleEvaluation", resourceCulture);
            }
        }
        
        internal static string OptionsTitleExport {
            get {
                return ResourceManager.GetString("OptionsTitleExport", resourceCulture);
            }
        }
        
        internal static string OptionsTitleMeasurement {
            get {
                return ResourceManager.GetString("OptionsTitleMeasurement", resourceCulture);
            }
        }
        
        internal static string OptionsTitlePlot {
            get {
                return ResourceManager.GetString("OptionsTitlePlot", resourceCulture);
            }
        }
        
        internal static string OptionsTitleReport {
            get {
                return ResourceManager.GetString("OptionsTitleReport", resourceCulture);
            }
        }
        
        internal static string OptionsTitleUncertainty {
            get {
                return ResourceManager.GetString("OptionsTitleUncertainty", resourceCulture);
            }
        }
        
        internal static string OptionsUncertaintyShow {
            get {
                return ResourceManager.GetString("OptionsUncertaintyShow", resourceCulture);
            }
        }
        
        internal static string OptionsUncertaintyShowParamList {
            get {
                return ResourceManager.GetString("OptionsUncertaintyShowParamList", resourceCulture);
            }
        }
        
        internal static string ParamAdditions {
            get {
                return ResourceManager.GetString("ParamAdditions", resourceCulture);
            }
        }
        
        internal static string ParamAdditionsShort {
            get {
                return ResourceManager.GetString("ParamAdditionsShort", resourceCulture);
            }
        }
        
        internal static string ParamBaseValue {
            get {
                return ResourceManager.GetString("ParamBaseValue", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueConductivity {
            get {
                return ResourceManager.GetString("ParamBaseValueConductivity", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueConductivityDeltaEnd {
            get {
                return ResourceManager.GetString("ParamBaseValueConductivityDeltaEnd", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueConductivityShort {
            get {
                return ResourceManager.GetString("ParamBaseValueConductivityShort", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueFluorescence {
            get {
                return ResourceManager.GetString("ParamBaseValueFluorescence", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueFluorescenceDeltaEnd {
            get {
                return ResourceManager.GetString("ParamBaseValueFluorescenceDeltaEnd", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueFluorescenceShort {
            get {
                return ResourceManager.GetString("ParamBaseValueFluorescenceShort", resourceCulture);
            }
        }
        
        internal static string ParamBaseValueShort {
            get {
                return ResourceManager.GetString("ParamBaseValueShort", resourceCulture);
            }
        }
        
        internal static string ParamCalibrationDeltaMaximum {
            get {
                return ResourceManager.GetString("ParamCalibrationDeltaMaximum", resourceCulture);
            }
        }
        
        internal static string ParamCalibrationDeltaMinimum {
            get {
                return ResourceManager.GetString("ParamCalibrationDeltaMinimum", resourceCulture);
            }
        }
        
        internal static string ParamCalibrationPoints {
            get {
                return ResourceManager.GetString("ParamCalibrationPoints", resourceCulture);
            }
        }
        
        internal static string ParamCalibrationRange {
            get {
                return ResourceManager.GetString("ParamCalibrationRange", resourceCulture);
            }
        }
        
        internal static string ParamCoefficient {
            get {
                return ResourceManager.GetString("ParamCoefficient", resourceCulture);
            }
        }
        
        internal static string ParamCoefficientShort {
            get {
                return ResourceManager.GetString("ParamCoefficientShort", resourceCulture);
            }
        }
        
        internal static string ParamConcentration {
            get {
                return ResourceManager.GetString("ParamConcentration", resourceCulture);
            }
        }
        
        internal static string ParamConcentrationShort {
            get {
                return ResourceManager.GetString("ParamConcentrationShort", resourceCulture);
            }
        }
        
        internal static string ParamCorrelation {
            get {
                return ResourceManager.GetString("ParamCorrelation", resourceCulture);
            }
        }
        
        internal static string ParamCorrelationShort {
            get {
                return ResourceManager.GetString("ParamCorrelationShort", resourceCulture);
            }
        }
        
        internal static string ParamDeltaShort {
            get {
                return ResourceManager.GetString("ParamDeltaShort", resourceCulture);
            }
        }
        
        internal static string ParamDeviation {
            get {
                return ResourceManager.GetString("ParamDeviation", resourceCulture);
            }
        }
        
        internal static string ParamDeviationShort {
            get {
                return ResourceManager.GetString("ParamDeviationShort", resourceCulture);
            }
        }
        
        internal static string ParamDischargeDeviation {
            get {
                return ResourceManager.GetString("ParamDischargeDeviation", resourceCulture);
            }
        }
        
        internal static string ParamDischargeShort {
            get {
                return ResourceManager.GetString("ParamDischargeShort", resourceCulture);
            }
        }
        
        internal static string ParamEditing {
            get {
                return ResourceManager.GetString("ParamEditing", resourceCulture);
            }
        }
        
        internal static string ParamIncrease {
            get {
                return ResourceManager.GetString("ParamIncrease", resourceCulture);
            }
        }
        
        internal static string ParamIncreasePercent {
            get {
                return ResourceManager.GetString("ParamIncreasePercent", resourceCulture);
            }
        }
        
        internal static string ParamIncreaseTarget {
            get {
                return ResourceManager.GetString("ParamIncreaseTarget", resourceCulture);
            }
        }
        
        internal static string ParamMass {
            get {
                return ResourceManager.GetString("ParamMass", resourceCulture);
            }
        }
        
        internal static string ParamPeak {
            get {
                return ResourceManager.GetString("ParamPeak", resourceCulture);
            }
        }
        
        internal static string ParamRate {
            get {
                return ResourceManager.GetString("ParamRate", resourceCulture);
            }
        }
        
        internal static string ParamRegression {
            get {
                return ResourceManager.GetString("ParamRegression", resourceCulture);
            }
        }
        
        internal static string ParamSetupDissolutionDistance {
            get {
                return ResourceManager.GetString("ParamSetupDissolutionDistance", resourceCulture);
            }
        }
        
        internal static string ParamSetupWaterLevel {
            get {
                return ResourceManager.GetString("ParamSetupWaterLevel", resourceCulture);
            }
        }
        
        internal static string ParamTemperatureShort {
            get {
                return ResourceManager.GetString("ParamTemperatureShort", resourceCulture);
            }
        }
        
        internal static string ParamValue {
            get {
                return ResourceManager.GetString("ParamValue", resourceCulture);
            }
        }
        
        internal static string ParamValues {
            get {
                return ResourceManager.GetString("ParamValues", resourceCulture);
            }
        }
        
        internal static string ParamValueShort {
            get {
                return ResourceManager.GetString("ParamValueShort", resourceCulture);
            }
        }
        
        internal static string ParamVolume {
            get {
                return ResourceManager.GetString("ParamVolume", resourceCulture);
            }
        }
        
        internal static string ParamVolumeShort {
            get {
                return ResourceManager.GetString("ParamVolumeShort", resourceCulture);
            }
        }
        
        internal static string ProgressConfirmSensorMeasurement {
            get {
                return ResourceManager.GetString("ProgressConfirmSensorMeasurement", resourceCulture);
            }
        }
        
        internal static string ProgressTransferMeasurementsList {
            get {
                return ResourceManager.GetString("ProgressTransferMeasurementsList", resourceCulture);
            }
        }
        
        internal static string QstCalibrationContinueWithoutCalibrations {
            get {
                return ResourceManager.GetString("QstCalibrationContinueWithoutCalibrations", resourceCulture);
            }
        }
        
        internal static string QstCalibrationProcessCancel {
            get {
                return ResourceManager.GetString("QstCalibrationProcessCancel", resourceCulture);
            }
        }
        
        internal static string QstCalibrationProcessFinish {
            get {
                return ResourceManager.GetString("QstCalibrationProcessFinish", resourceCulture);
            }
        }
        
        internal static string QstCalibrationSetupSaveChanges {
            get {
                return ResourceManager.GetString("QstCalibrationSetupSaveChanges", resourceCulture);
            }
        }
        
        internal static string QstCreateMeasurementCopy {
            get {
                return ResourceManager.GetString("QstCreateMeasurementCopy", resourceCulture);
            }
        }
        
        internal static string QstMeasurementFinish {
            get {
                return ResourceManager.GetString("QstMeasurementFinish", resourceCulture);
            }
        }
        
        internal static string QstMeasurementRemovePoint {
            get {
                return ResourceManager.GetString("QstMeasurementRemovePoint", resourceCulture);
            }
        }
        
        internal static string QstMeasurementSaveChanges {
            get {
                return ResourceManager.GetString("QstMeasurementSaveChanges", resourceCulture);
            }
        }
        
        internal static string QstSensorCalibrationSaveChanges {
            get {
                return ResourceManager.GetString("QstSensorCalibrationSaveChanges", resourceCulture);
            }
        }
        
        internal static string QstSensorSaveChanges {
            get {
                return ResourceManager.GetString("QstSensorSaveChanges", resourceCulture);
            }
        }
        
        internal static string QstStationSaveChanges {
            get {
                return ResourceManager.GetString("QstStationSaveChanges", resourceCulture);
            }
        }
        
        internal static string ReportHeader {
            get {
                return ResourceManager.GetString("ReportHeader", resourceCulture);
            }
        }
        
        internal static string ReportTitle {
            get {
                return ResourceManager.GetString("ReportTitle", resourceCulture);
            }
        }
        
        internal static string SensorAmpID {
            get {
                return ResourceManager.GetString("SensorAmpID", resourceCulture);
            }
        }
        
        internal static string SensorAutoConnect {
            get {
                return ResourceManager.GetString("SensorAutoConnect", resourceCulture);
            }
        }
        
        internal static string SensorDeviceAddressAbbreviation {
            get {
                return ResourceManager.GetString("SensorDeviceAddressAbbreviation", resourceCulture);
            }
        }
        
        internal static string SensorLabel {
            get {
                return ResourceManager.GetString("SensorLabel", resourceCulture);
            }
        }
        
        internal static string SensorListTypeAllSensors {
            get {
                return ResourceManager.GetString("SensorListTypeAllSensors", resourceCulture);
            }
        }
        
        internal static string SensorListTypeFoundSensors {
            get {
                return ResourceManager.GetString("SensorListTypeFoundSensors", resourceCulture);
            }
        }
        
        internal static string SensorRadioChannelAbbreviation {
            get {
                return ResourceManager.GetString("SensorRadioChannelAbbreviation", resourceCulture);
            }
        }
        
        internal static string StationID {
            get {
                return ResourceManager.GetString("StationID", resourceCulture);
            }
        }
        
        internal static string StationWater {
            get {
                return ResourceManager.GetString("StationWater", resourceCulture);
            }
        }
        
        internal static string SynchronizeTypesCsvFile {
            get {
                return ResourceManager.GetString("SynchronizeTypesCsvFile", resourceCulture);
            }
        }
        
        internal static string SynchronizeTypesXmlFendezaFile {
            get {
                return ResourceManager.GetString("SynchronizeTypesXmlFendezaFile", resourceCulture);
            }
        }
        
        internal static string ToolTipAddStation {
            get {
                return ResourceManager.GetString("ToolTipAddStation", resourceCulture);
            }
        }
        
        internal static string ToolTipBackgroundOffsetValueConductivity {
            get {
                return ResourceManager.GetString("ToolTipBackgroundOffsetValueConductivity", resourceCulture);
            }
        }
        
        internal static string ToolTipBackgroundOffsetValueFluorescence {
            get {
                return ResourceManager.GetString("ToolTipBackgroundOffsetValueFluorescence", resourceCulture);
            }
        }
        
        internal static string ToolTipBackgroundShiftConductivity {
            get {
                return ResourceManager.GetString("ToolTipBackgroundShiftConductivity", resourceCulture);
            }
        }
        
        internal static string ToolTipBackgroundShiftFluorescence {
            get {
                return ResourceManager.GetString("ToolTipBackgroundShiftFluorescence", resourceCulture);
            }
        }
        
        internal static string ToolTipBaseValueCalculationConductivity {
            get {
                return ResourceManager.GetString("ToolTipBaseValueCalculationConductivity", resourceCulture);
            }
        }
        
        internal static string ToolTipBaseValueCalculationFluorescence {
            get {
                return ResourceManager.GetString("ToolTipBaseValueCalculationFluorescence", resourceCulture);
            }
        }
        
        internal static string ToolTipBaseValueShiftConductivity {
            get {
                return ResourceManager.GetString("ToolTipBaseValueShiftConductivity", resourceCulture);
            }
        }
        
        internal static string ToolTipBaseValueShiftFluorescence {
            get {
                return ResourceManager.GetString("ToolTipBaseValueShiftFluorescence", resourceCulture);
            }
        }
        
        internal static string ToolTipBaseValueSlopeConductivity {
            get {
                return ResourceManager.GetString("ToolTipBaseValueSlopeConductivity", resourceCulture);
            }
        }
        
        internal static string ToolTipBaseValueSlopeFluorescence {
            get {
                return ResourceManager.GetString("ToolTipBaseValueSlopeFluorescence", resourceCulture);
            }
        }
        
        internal static string ToolTipCalculateCalibration {
            get {
                return ResourceManager.GetString("ToolTipCalculateCalibration", resourceCulture);
            }
        }
        
        internal static string ToolTipCalculateUncertainty {
            get {
                return ResourceManager.GetString("ToolTipCalculateUncertainty", resourceCulture);
            }
        }
        
        internal static string ToolTipCalculationEnd {
            get {
                return ResourceManager.GetString("ToolTipCalculationEnd", resourceCulture);
            }
        }
        
        internal static string ToolTipCalculationStart {
            get {
                return ResourceManager.GetString("ToolTipCalculationStart", resourceCulture);
            }
        }
        
        internal static string ToolTipConstantRateOffset {
            get {
                return ResourceManager.GetString("ToolTipConstantRateOffset", resourceCulture);
            }
        }
        
        internal static string ToolTipConstantRateOffsetCalculation {
            get {
                return ResourceManager.GetString("ToolTipConstantRateOffsetCalculation", resourceCulture);
            }
        }
        
        internal static string ToolTipDataReloadAddMeasurement {
            get {
                return ResourceManager.GetString("ToolTipDataReloadAddMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipDataReloadRefreshMeasurement {
            get {
                return ResourceManager.GetString("ToolTipDataReloadRefreshMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipDefaultUncertaintyParam {
            get {
                return ResourceManager.GetString("ToolTipDefaultUncertaintyParam", resourceCulture);
            }
        }
        
        internal static string ToolTipDeleteCalibrationSetup {
            get {
                return ResourceManager.GetString("ToolTipDeleteCalibrationSetup", resourceCulture);
            }
        }
        
        internal static string ToolTipDeleteSensor {
            get {
                return ResourceManager.GetString("ToolTipDeleteSensor", resourceCulture);
            }
        }
        
        internal static string ToolTipDeleteSensorCalibration {
            get {
                return ResourceManager.GetString("ToolTipDeleteSensorCalibration", resourceCulture);
            }
        }
        
        internal static string ToolTipDisplayModeCalibration {
            get {
                return ResourceManager.GetString("ToolTipDisplayModeCalibration", resourceCulture);
            }
        }
        
        internal static string ToolTipDisplayModeMeasurement {
            get {
                return ResourceManager.GetString("ToolTipDisplayModeMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipLocation {
            get {
                return ResourceManager.GetString("ToolTipLocation", resourceCulture);
            }
        }
        
        internal static string ToolTipOutput {
            get {
                return ResourceManager.GetString("ToolTipOutput", resourceCulture);
            }
        }
        
        internal static string ToolTipRedo {
            get {
                return ResourceManager.GetString("ToolTipRedo", resourceCulture);
            }
        }
        
        internal static string ToolTipSaveCalibrationSetup {
            get {
                return ResourceManager.GetString("ToolTipSaveCalibrationSetup", resourceCulture);
            }
        }
        
        internal static string ToolTipSaveMeasurementCalibrationSetup {
            get {
                return ResourceManager.GetString("ToolTipSaveMeasurementCalibrationSetup", resourceCulture);
            }
        }
        
        internal static string ToolTipSaveSensor {
            get {
                return ResourceManager.GetString("ToolTipSaveSensor", resourceCulture);
            }
        }
        
        internal static string ToolTipSaveSensorCalibration {
            get {
                return ResourceManager.GetString("ToolTipSaveSensorCalibration", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerAddMeasurement {
            get {
                return ResourceManager.GetString("ToolTipTracerAddMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerCalibrationSetups {
            get {
                return ResourceManager.GetString("ToolTipTracerCalibrationSetups", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerCopyMeasurement {
            get {
                return ResourceManager.GetString("ToolTipTracerCopyMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerMeasurements {
            get {
                return ResourceManager.GetString("ToolTipTracerMeasurements", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerSelectCalibrationSetup {
            get {
                return ResourceManager.GetString("ToolTipTracerSelectCalibrationSetup", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerSensorCalibrations {
            get {
                return ResourceManager.GetString("ToolTipTracerSensorCalibrations", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerSensors {
            get {
                return ResourceManager.GetString("ToolTipTracerSensors", resourceCulture);
            }
        }
        
        internal static string ToolTipTracerStations {
            get {
                return ResourceManager.GetString("ToolTipTracerStations", resourceCulture);
            }
        }
        
        internal static string ToolTipUncertaintyShowParamList {
            get {
                return ResourceManager.GetString("ToolTipUncertaintyShowParamList", resourceCulture);
            }
        }
        
        internal static string ToolTipUndo {
            get {
                return ResourceManager.GetString("ToolTipUndo", resourceCulture);
            }
        }
        
        internal static string ToolTipUnzoom {
            get {
                return ResourceManager.GetString("ToolTipUnzoom", resourceCulture);
            }
        }
        
        internal static string ToolTipValueCorrectionPoint {
            get {
                return ResourceManager.GetString("ToolTipValueCorrectionPoint", resourceCulture);
            }
        }
        
        internal static string ToolTipValueCorrectionTriangle {
            get {
                return ResourceManager.GetString("ToolTipValueCorrectionTriangle", resourceCulture);
            }
        }
        
        internal static string ToolTipValueRemovePoint {
            get {
                return ResourceManager.GetString("ToolTipValueRemovePoint", resourceCulture);
            }
        }
        
        internal static string ToolTipZoomRange {
            get {
                return ResourceManager.GetString("ToolTipZoomRange", resourceCulture);
            }
        }
        
        internal static string ToolTipZoomRangeDefine {
            get {
                return ResourceManager.GetString("ToolTipZoomRangeDefine", resourceCulture);
            }
        }
        
        internal static string TracerDataPercentage {
            get {
                return ResourceManager.GetString("TracerDataPercentage", resourceCulture);
            }
        }
        
        internal static string UncertaintyAssessment {
            get {
                return ResourceManager.GetString("UncertaintyAssessment", resourceCulture);
            }
        }
        
        internal static string UncertaintyAt95ConfidenceLevel {
            get {
                return ResourceManager.GetString("UncertaintyAt95ConfidenceLevel", resourceCulture);
            }
        }
        
        internal static string UncertaintyAtk1 {
            get {
                return ResourceManager.GetString("UncertaintyAtk1", resourceCulture);
            }
        }
        
        internal static string UncertaintyBase {
            get {
                return ResourceManager.GetString("UncertaintyBase", resourceCulture);
            }
        }
        
        internal static string UncertaintyCalibrationFactor {
            get {
                return ResourceManager.GetString("UncertaintyCalibrationFactor", resourceCulture);
            }
        }
        
        internal static string UncertaintyCalibrationRange {
            get {
                return ResourceManager.GetString("UncertaintyCalibrationRange", resourceCulture);
            }
        }
        
        internal static string UncertaintyCalibrationSolution {
            get {
                return ResourceManager.GetString("UncertaintyCalibrationSolution", resourceCulture);
            }
        }
        
        internal static string UncertaintyFlaskVolume {
            get {
                return ResourceManager.GetString("UncertaintyFlaskVolume", resourceCulture);
            }
        }
        
        internal static string UncertaintyFlowSteadiness {
            get {
                return ResourceManager.GetString("UncertaintyFlowSteadiness", resourceCulture);
            }
        }
        
        internal static string UncertaintyIntervalTime {
            get {
                return ResourceManager.GetString("UncertaintyIntervalTime", resourceCulture);
            }
        }
        
        internal static string UncertaintyLimits {
            get {
                return ResourceManager.GetString("UncertaintyLimits", resourceCulture);
            }
        }
        
        internal static string UncertaintyMixing {
            get {
                return ResourceManager.GetString("UncertaintyMixing", resourceCulture);
            }
        }
        
        internal static string UncertaintyMixingOneProbeOnly {
            get {
                return ResourceManager.GetString("UncertaintyMixingOneProbeOnly", resourceCulture);
            }
        }
        
        internal static string UncertaintyOperatorEnvironment {
            get {
                return ResourceManager.GetString("UncertaintyOperatorEnvironment", resourceCulture);
            }
        }
        
        internal static string UncertaintyPipetteVolume {
            get {
                return ResourceManager.GetString("UncertaintyPipetteVolume", resourceCulture);
            }
        }
        
        internal static string UncertaintyResidualErrors {
            get {
                return ResourceManager.GetString("UncertaintyResidualErrors", resourceCulture);
            }
        }
        
        internal static string UncertaintySampling {
            get {
                return ResourceManager.GetString("UncertaintySampling", resourceCulture);
            }
        }
        
        internal static string UncertaintySignalToNoise {
            get {
                return ResourceManager.GetString("UncertaintySignalToNoise", resourceCulture);
            }
        }
        
        internal static string UncertaintyTemperature {
            get {
                return ResourceManager.GetString("UncertaintyTemperature", resourceCulture);
            }
        }
        
        internal static string UncertaintyTracerLoss {
            get {
                return ResourceManager.GetString("UncertaintyTracerLoss", resourceCulture);
            }
        }
        
        internal static string ViewTitleImportCsvStation {
            get {
                return ResourceManager.GetString("ViewTitleImportCsvStation", resourceCulture);
            }
        }
        
        internal static string ViewTitleSelectCalibrationSetup {
            get {
                return ResourceManager.GetString("ViewTitleSelectCalibrationSetup", resourceCulture);
            }
        }
    }
}
