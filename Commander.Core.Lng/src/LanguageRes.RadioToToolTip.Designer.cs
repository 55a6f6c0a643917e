namespace Commander.Core.Lng {
    internal partial class LanguageRes {
        
        internal static string RadioConfigAccessTypeConfigCable {
            get {
                return ResourceManager.GetString("RadioConfigAccessTypeConfigCable", resourceCulture);
            }
        }
        
        internal static string RadioConfigAccessTypeRadioStick {
            get {
                return ResourceManager.GetString("RadioConfigAccessTypeRadioStick", resourceCulture);
            }
        }
        
        internal static string RadioDestinationID {
            get {
                return ResourceManager.GetString("RadioDestinationID", resourceCulture);
            }
        }
        
        internal static string RadioInfoAddressing {
            get {
                return ResourceManager.GetString("RadioInfoAddressing", resourceCulture);
            }
        }
        
        internal static string RadioInfoCarrierTX {
            get {
                return ResourceManager.GetString("RadioInfoCarrierTX", resourceCulture);
            }
        }
        
        internal static string RadioInfoChannel {
            get {
                return ResourceManager.GetString("RadioInfoChannel", resourceCulture);
            }
        }
        
        internal static string RadioInfoConnection {
            get {
                return ResourceManager.GetString("RadioInfoConnection", resourceCulture);
            }
        }
        
        internal static string RadioInfoFrequency {
            get {
                return ResourceManager.GetString("RadioInfoFrequency", resourceCulture);
            }
        }
        
        internal static string RadioInfoParameters {
            get {
                return ResourceManager.GetString("RadioInfoParameters", resourceCulture);
            }
        }
        
        internal static string RadioInfoPower {
            get {
                return ResourceManager.GetString("RadioInfoPower", resourceCulture);
            }
        }
        
        internal static string RadioInfoRadarAssessmentParameter {
            get {
                return ResourceManager.GetString("RadioInfoRadarAssessmentParameter", resourceCulture);
            }
        }
        
        internal static string RadioInfoRadarAssessmentResults {
            get {
                return ResourceManager.GetString("RadioInfoRadarAssessmentResults", resourceCulture);
            }
        }
        
        internal static string RadioInfoRadarAssessmentSettings {
            get {
                return ResourceManager.GetString("RadioInfoRadarAssessmentSettings", resourceCulture);
            }
        }
        
        internal static string RadioInfoRegion {
            get {
                return ResourceManager.GetString("RadioInfoRegion", resourceCulture);
            }
        }
        
        internal static string RadioInfoRSSI {
            get {
                return ResourceManager.GetString("RadioInfoRSSI", resourceCulture);
            }
        }
        
        internal static string RadioInfoSend {
            get {
                return ResourceManager.GetString("RadioInfoSend", resourceCulture);
            }
        }
        
        internal static string RadioInfoSendTerminal {
            get {
                return ResourceManager.GetString("RadioInfoSendTerminal", resourceCulture);
            }
        }
        
        internal static string RadioInfoSetup {
            get {
                return ResourceManager.GetString("RadioInfoSetup", resourceCulture);
            }
        }
        
        internal static string RadioInfoStick {
            get {
                return ResourceManager.GetString("RadioInfoStick", resourceCulture);
            }
        }
        
        internal static string RadioInfoTools {
            get {
                return ResourceManager.GetString("RadioInfoTools", resourceCulture);
            }
        }
        
        internal static string RadioParamAddressMode {
            get {
                return ResourceManager.GetString("RadioParamAddressMode", resourceCulture);
            }
        }
        
        internal static string RadioParamAddressModeFourByteAddressing {
            get {
                return ResourceManager.GetString("RadioParamAddressModeFourByteAddressing", resourceCulture);
            }
        }
        
        internal static string RadioParamAddressModeNoAddressing {
            get {
                return ResourceManager.GetString("RadioParamAddressModeNoAddressing", resourceCulture);
            }
        }
        
        internal static string RadioParamAddressModeOneByteAddressing {
            get {
                return ResourceManager.GetString("RadioParamAddressModeOneByteAddressing", resourceCulture);
            }
        }
        
        internal static string RadioParamAddressModeUseAddressing {
            get {
                return ResourceManager.GetString("RadioParamAddressModeUseAddressing", resourceCulture);
            }
        }
        
        internal static string RadioParamDeviceType {
            get {
                return ResourceManager.GetString("RadioParamDeviceType", resourceCulture);
            }
        }
        
        internal static string RadioParamDeviceTypesEndDevice {
            get {
                return ResourceManager.GetString("RadioParamDeviceTypesEndDevice", resourceCulture);
            }
        }
        
        internal static string RadioParamDeviceTypesGateway {
            get {
                return ResourceManager.GetString("RadioParamDeviceTypesGateway", resourceCulture);
            }
        }
        
        internal static string RadioParamDeviceTypesRouter {
            get {
                return ResourceManager.GetString("RadioParamDeviceTypesRouter", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassLong {
            get {
                return ResourceManager.GetString("RadioPowerClassLong", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassLongShort {
            get {
                return ResourceManager.GetString("RadioPowerClassLongShort", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassMax {
            get {
                return ResourceManager.GetString("RadioPowerClassMax", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassMaxShort {
            get {
                return ResourceManager.GetString("RadioPowerClassMaxShort", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassMean {
            get {
                return ResourceManager.GetString("RadioPowerClassMean", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassMeanShort {
            get {
                return ResourceManager.GetString("RadioPowerClassMeanShort", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassMin {
            get {
                return ResourceManager.GetString("RadioPowerClassMin", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassMinShort {
            get {
                return ResourceManager.GetString("RadioPowerClassMinShort", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassShort {
            get {
                return ResourceManager.GetString("RadioPowerClassShort", resourceCulture);
            }
        }
        
        internal static string RadioPowerClassShortShort {
            get {
                return ResourceManager.GetString("RadioPowerClassShortShort", resourceCulture);
            }
        }
        
        internal static string RadioRegionAll {
            get {
                return ResourceManager.GetString("RadioRegionAll", resourceCulture);
            }
        }
        
        internal static string RadioRegionDACH {
            get {
                return ResourceManager.GetString("RadioRegionDACH", resourceCulture);
            }
        }
        
        internal static string RadioRegionEC {
            get {
                return ResourceManager.GetString("RadioRegionEC", resourceCulture);
            }
        }
        
        internal static string RadioRegionNorthAmerica {
            get {
                return ResourceManager.GetString("RadioRegionNorthAmerica", resourceCulture);
            }
        }
        
        internal static string RadioRSSIdBm {
            get {
                return ResourceManager.GetString("RadioRSSIdBm", resourceCulture);
            }
        }
        
        internal static string RadioStickRP {
            get {
                return ResourceManager.GetString("RadioStickRP", resourceCulture);
            }
        }
        
        internal static string RadioStickTQ {
            get {
                return ResourceManager.GetString("RadioStickTQ", resourceCulture);
            }
        }
        
        internal static string RadioSystemID {
            get {
                return ResourceManager.GetString("RadioSystemID", resourceCulture);
            }
        }
        
        internal static string RadioTitleAddressing {
            get {
                return ResourceManager.GetString("RadioTitleAddressing", resourceCulture);
            }
        }
        
        internal static string RadioTitleAnalysis {
            get {
                return ResourceManager.GetString("RadioTitleAnalysis", resourceCulture);
            }
        }
        
        internal static string RadioTitleCarrierTX {
            get {
                return ResourceManager.GetString("RadioTitleCarrierTX", resourceCulture);
            }
        }
        
        internal static string RadioTitleFrequency {
            get {
                return ResourceManager.GetString("RadioTitleFrequency", resourceCulture);
            }
        }
        
        internal static string RadioTitlePower {
            get {
                return ResourceManager.GetString("RadioTitlePower", resourceCulture);
            }
        }

        internal static string RadioTitleRegion {
            get {
                return ResourceManager.GetString("RadioTitleRegion", resourceCulture);
            }
        }
        
        internal static string RadioTitleRSSI {
            get {
                return ResourceManager.GetString("RadioTitleRSSI", resourceCulture);
            }
        }
        
        internal static string RadioTitleSend {
            get {
                return ResourceManager.GetString("RadioTitleSend", resourceCulture);
            }
        }
        
        internal static string RadioTitleSendTerminal {
            get {
                return ResourceManager.GetString("RadioTitleSendTerminal", resourceCulture);
            }
        }
        
        internal static string RadioTitleTools {
            get {
                return ResourceManager.GetString("RadioTitleTools", resourceCulture);
            }
        }
        
        internal static string RadioUniqueID {
            get {
                return ResourceManager.GetString("RadioUniqueID", resourceCulture);
            }
        }
        
        internal static string RadioWarningFrequency {
            get {
                return ResourceManager.GetString("RadioWarningFrequency", resourceCulture);
            }
        }
        
        internal static string RadioWarningPower {
            get {
                return ResourceManager.GetString("RadioWarningPower", resourceCulture);
            }
        }
        
        internal static string SelfCheck_DischargeNotCalculable_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_DischargeNotCalculable_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_DischargeNotCalculable_Description {
            get {
                return ResourceManager.GetString("SelfCheck_DischargeNotCalculable_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_DischargeNotCalculable_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_DischargeNotCalculable_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_DischargeTableNotAvailable_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_DischargeTableNotAvailable_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_DischargeTableNotAvailable_Description {
            get {
                return ResourceManager.GetString("SelfCheck_DischargeTableNotAvailable_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_DischargeTableNotAvailable_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_DischargeTableNotAvailable_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_FlowDirectionMaybeWrong_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_FlowDirectionMaybeWrong_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_FlowDirectionMaybeWrong_Description {
            get {
                return ResourceManager.GetString("SelfCheck_FlowDirectionMaybeWrong_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_FlowDirectionMaybeWrong_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_FlowDirectionMaybeWrong_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_InclinationInvalid_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_InclinationInvalid_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_InclinationInvalid_Description {
            get {
                return ResourceManager.GetString("SelfCheck_InclinationInvalid_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_InclinationInvalid_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_InclinationInvalid_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelAboveFixation_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_LevelAboveFixation_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelAboveFixation_Description {
            get {
                return ResourceManager.GetString("SelfCheck_LevelAboveFixation_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelAboveFixation_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_LevelAboveFixation_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelAboveWMA_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_LevelAboveWMA_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelAboveWMA_Description {
            get {
                return ResourceManager.GetString("SelfCheck_LevelAboveWMA_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelAboveWMA_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_LevelAboveWMA_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelBellowWCF_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_LevelBellowWCF_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelBellowWCF_Description {
            get {
                return ResourceManager.GetString("SelfCheck_LevelBellowWCF_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelBellowWCF_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_LevelBellowWCF_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelInvalid_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_LevelInvalid_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelInvalid_Description {
            get {
                return ResourceManager.GetString("SelfCheck_LevelInvalid_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelInvalid_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_LevelInvalid_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelSettingsEqual_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_LevelSettingsEqual_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelSettingsEqual_Description {
            get {
                return ResourceManager.GetString("SelfCheck_LevelSettingsEqual_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_LevelSettingsEqual_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_LevelSettingsEqual_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_Normal_Description {
            get {
                return ResourceManager.GetString("SelfCheck_Normal_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_NotSpecified_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_NotSpecified_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_NotSpecified_Description {
            get {
                return ResourceManager.GetString("SelfCheck_NotSpecified_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_NotSpecified_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_NotSpecified_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_OppositeDirectionTooHigh_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_OppositeDirectionTooHigh_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_OppositeDirectionTooHigh_Description {
            get {
                return ResourceManager.GetString("SelfCheck_OppositeDirectionTooHigh_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_OppositeDirectionTooHigh_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_OppositeDirectionTooHigh_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_QualityInsufficient_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_QualityInsufficient_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_QualityInsufficient_Description {
            get {
                return ResourceManager.GetString("SelfCheck_QualityInsufficient_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_QualityInsufficient_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_QualityInsufficient_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityModePeakdownExtrapolation_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityModePeakdownExtrapolation_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityModePeakdownExtrapolation_Description {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityModePeakdownExtrapolation_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityModePeakdownExtrapolation_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityModePeakdownExtrapolation_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityNotDeterminable_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityNotDeterminable_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityNotDeterminable_Description {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityNotDeterminable_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityNotDeterminable_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityNotDeterminable_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityNotMeasured_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityNotMeasured_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityNotMeasured_Description {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityNotMeasured_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityNotMeasured_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityNotMeasured_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityTooHigh_Cause {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityTooHigh_Cause", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityTooHigh_Description {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityTooHigh_Description", resourceCulture);
            }
        }
        
        internal static string SelfCheck_VelocityTooHigh_Solution {
            get {
                return ResourceManager.GetString("SelfCheck_VelocityTooHigh_Solution", resourceCulture);
            }
        }
        
        internal static string SelfCheckCause {
            get {
                return ResourceManager.GetString("SelfCheckCause", resourceCulture);
            }
        }
        
        internal static string SelfCheckCode {
            get {
                return ResourceManager.GetString("SelfCheckCode", resourceCulture);
            }
        }
        
        internal static string SelfCheckDescription {
            get {
                return ResourceManager.GetString("SelfCheckDescription", resourceCulture);
            }
        }
        
        internal static string SelfCheckSolution {
            get {
                return ResourceManager.GetString("SelfCheckSolution", resourceCulture);
            }
        }
        
        internal static string SelfCheckSymbolDeviceFailure {
            get {
                return ResourceManager.GetString("SelfCheckSymbolDeviceFailure", resourceCulture);
            }
        }
        
        internal static string SelfCheckSymbolFunctionCheck {
            get {
                return ResourceManager.GetString("SelfCheckSymbolFunctionCheck", resourceCulture);
            }
        }
        
        internal static string SelfCheckSymbolNormalOperation {
            get {
                return ResourceManager.GetString("SelfCheckSymbolNormalOperation", resourceCulture);
            }
        }
        
        internal static string SelfCheckSymbolNormalOperationSetup {
            get {
                return ResourceManager.GetString("SelfCheckSymbolNormalOperationSetup", resourceCulture);
            }
        }
        
        internal static string SelfCheckSymbolOutOfRange {
            get {
                return ResourceManager.GetString("SelfCheckSymbolOutOfRange", resourceCulture);
            }
        }
        
        internal static string SelfCheckSymbols {
            get {
                return ResourceManager.GetString("SelfCheckSymbols", resourceCulture);
            }
        }
        
        internal static string SensorDatabaseFreeSensors {
            get {
                return ResourceManager.GetString("SensorDatabaseFreeSensors", resourceCulture);
            }
        }
        
        internal static string SensorDatabaseSensorTypeAnalogWithType {
            get {
                return ResourceManager.GetString("SensorDatabaseSensorTypeAnalogWithType", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoCommander {
            get {
                return ResourceManager.GetString("SoftwareInfoCommander", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoMDS {
            get {
                return ResourceManager.GetString("SoftwareInfoMDS", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoQCommander {
            get {
                return ResourceManager.GetString("SoftwareInfoQCommander", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoRPCommander {
            get {
                return ResourceManager.GetString("SoftwareInfoRPCommander", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoSQCommander {
            get {
                return ResourceManager.GetString("SoftwareInfoSQCommander", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoSQPQCommander {
            get {
                return ResourceManager.GetString("SoftwareInfoSQPQCommander", resourceCulture);
            }
        }
        
        internal static string SoftwareInfoTQCommander {
            get {
                return ResourceManager.GetString("SoftwareInfoTQCommander", resourceCulture);
            }
        }
        
        internal static string SpectrumAmpMean {
            get {
                return ResourceManager.GetString("SpectrumAmpMean", resourceCulture);
            }
        }
        
        internal static string SpectrumAmpRMS {
            get {
                return ResourceManager.GetString("SpectrumAmpRMS", resourceCulture);
            }
        }
        
        internal static string SpectrumBitError {
            get {
                return ResourceManager.GetString("SpectrumBitError", resourceCulture);
            }
        }
        
        internal static string SpectrumBitSpectrum {
            get {
                return ResourceManager.GetString("SpectrumBitSpectrum", resourceCulture);
            }
        }
        
        internal static string SpectrumDisplayModeAllSpectra {
            get {
                return ResourceManager.GetString("SpectrumDisplayModeAllSpectra", resourceCulture);
            }
        }
        
        internal static string SpectrumDisplayModeSpectra {
            get {
                return ResourceManager.GetString("SpectrumDisplayModeSpectra", resourceCulture);
            }
        }
        
        internal static string SpectrumDisplayModeSpectrum {
            get {
                return ResourceManager.GetString("SpectrumDisplayModeSpectrum", resourceCulture);
            }
        }
        
        internal static string SpectrumErrorCount {
            get {
                return ResourceManager.GetString("SpectrumErrorCount", resourceCulture);
            }
        }
        
        internal static string SpectrumMax {
            get {
                return ResourceManager.GetString("SpectrumMax", resourceCulture);
            }
        }
        
        internal static string SpectrumMax1 {
            get {
                return ResourceManager.GetString("SpectrumMax1", resourceCulture);
            }
        }
        
        internal static string SpectrumMax1Max2 {
            get {
                return ResourceManager.GetString("SpectrumMax1Max2", resourceCulture);
            }
        }
        
        internal static string SpectrumMax2 {
            get {
                return ResourceManager.GetString("SpectrumMax2", resourceCulture);
            }
        }
        
        internal static string SpectrumMean {
            get {
                return ResourceManager.GetString("SpectrumMean", resourceCulture);
            }
        }
        
        internal static string SpectrumMin {
            get {
                return ResourceManager.GetString("SpectrumMin", resourceCulture);
            }
        }
        
        internal static string SpectrumMonitor1 {
            get {
                return ResourceManager.GetString("SpectrumMonitor1", resourceCulture);
            }
        }
        
        internal static string SpectrumMonitor2 {
            get {
                return ResourceManager.GetString("SpectrumMonitor2", resourceCulture);
            }
        }
        
        internal static string SpectrumNetCSR {
            get {
                return ResourceManager.GetString("SpectrumNetCSR", resourceCulture);
            }
        }
        
        internal static string SpectrumNoiseOffset {
            get {
                return ResourceManager.GetString("SpectrumNoiseOffset", resourceCulture);
            }
        }
        
        internal static string SpectrumNumSmooth {
            get {
                return ResourceManager.GetString("SpectrumNumSmooth", resourceCulture);
            }
        }
        
        internal static string SpectrumOvermodulation {
            get {
                return ResourceManager.GetString("SpectrumOvermodulation", resourceCulture);
            }
        }
        
        internal static string SpectrumPdfTitle {
            get {
                return ResourceManager.GetString("SpectrumPdfTitle", resourceCulture);
            }
        }
        
        internal static string SpectrumPeak {
            get {
                return ResourceManager.GetString("SpectrumPeak", resourceCulture);
            }
        }
        
        internal static string SpectrumPeakSink {
            get {
                return ResourceManager.GetString("SpectrumPeakSink", resourceCulture);
            }
        }
        
        internal static string SpectrumRMSModul {
            get {
                return ResourceManager.GetString("SpectrumRMSModul", resourceCulture);
            }
        }
        
        internal static string SpectrumSink {
            get {
                return ResourceManager.GetString("SpectrumSink", resourceCulture);
            }
        }
        
        internal static string SpectrumSNR {
            get {
                return ResourceManager.GetString("SpectrumSNR", resourceCulture);
            }
        }
        
        internal static string StationBluetooth {
            get {
                return ResourceManager.GetString("StationBluetooth", resourceCulture);
            }
        }
        
        internal static string StationBluetoothPin {
            get {
                return ResourceManager.GetString("StationBluetoothPin", resourceCulture);
            }
        }
        
        internal static string StationBluetoothType {
            get {
                return ResourceManager.GetString("StationBluetoothType", resourceCulture);
            }
        }
        
        internal static string StationCommon {
            get {
                return ResourceManager.GetString("StationCommon", resourceCulture);
            }
        }
        
        internal static string StationID {
            get {
                return ResourceManager.GetString("StationID", resourceCulture);
            }
        }
        
        internal static string StationIDFull {
            get {
                return ResourceManager.GetString("StationIDFull", resourceCulture);
            }
        }
        
        internal static string StationIPCall {
            get {
                return ResourceManager.GetString("StationIPCall", resourceCulture);
            }
        }
        
        internal static string StationIPCallIMSI {
            get {
                return ResourceManager.GetString("StationIPCallIMSI", resourceCulture);
            }
        }
        
        internal static string StationIPCallPinIMSI {
            get {
                return ResourceManager.GetString("StationIPCallPinIMSI", resourceCulture);
            }
        }
        
        internal static string StationLabel {
            get {
                return ResourceManager.GetString("StationLabel", resourceCulture);
            }
        }
        
        internal static string StationLocation {
            get {
                return ResourceManager.GetString("StationLocation", resourceCulture);
            }
        }
        
        internal static string StationModem {
            get {
                return ResourceManager.GetString("StationModem", resourceCulture);
            }
        }
        
        internal static string StationModemNumber {
            get {
                return ResourceManager.GetString("StationModemNumber", resourceCulture);
            }
        }
        
        internal static string StationNumber {
            get {
                return ResourceManager.GetString("StationNumber", resourceCulture);
            }
        }
        
        internal static string StationSite {
            get {
                return ResourceManager.GetString("StationSite", resourceCulture);
            }
        }
        
        internal static string StationSocket {
            get {
                return ResourceManager.GetString("StationSocket", resourceCulture);
            }
        }
        
        internal static string StationMelvatoID {
            get {
                return ResourceManager.GetString("StationMelvatoID", resourceCulture);
            }
        }
        
        internal static string StationType {
            get {
                return ResourceManager.GetString("StationType", resourceCulture);
            }
        }
        
        internal static string StationTypeLogger {
            get {
                return ResourceManager.GetString("StationTypeLogger", resourceCulture);
            }
        }
        
        internal static string StationTypeSensor {
            get {
                return ResourceManager.GetString("StationTypeSensor", resourceCulture);
            }
        }
        
        internal static string StationTypeSmartSensor {
            get {
                return ResourceManager.GetString("StationTypeSmartSensor", resourceCulture);
            }
        }
        
        internal static string StationWater {
            get {
                return ResourceManager.GetString("StationWater", resourceCulture);
            }
        }
        
        internal static string TargetDeviceCheck {
            get {
                return ResourceManager.GetString("TargetDeviceCheck", resourceCulture);
            }
        }
        
        internal static string TargetDeviceLogger {
            get {
                return ResourceManager.GetString("TargetDeviceLogger", resourceCulture);
            }
        }
        
        internal static string TargetDeviceModbus {
            get {
                return ResourceManager.GetString("TargetDeviceModbus", resourceCulture);
            }
        }
        
        internal static string TargetDeviceModbusInfo {
            get {
                return ResourceManager.GetString("TargetDeviceModbusInfo", resourceCulture);
            }
        }
        
        internal static string TargetDeviceMRL {
            get {
                return ResourceManager.GetString("TargetDeviceMRL", resourceCulture);
            }
        }
        
        internal static string TargetDeviceRadar {
            get {
                return ResourceManager.GetString("TargetDeviceRadar", resourceCulture);
            }
        }
        
        internal static string TargetDeviceRQADMS {
            get {
                return ResourceManager.GetString("TargetDeviceRQADMS", resourceCulture);
            }
        }
        
        internal static string TargetDeviceSensor {
            get {
                return ResourceManager.GetString("TargetDeviceSensor", resourceCulture);
            }
        }
        
        internal static string TerminalCommand {
            get {
                return ResourceManager.GetString("TerminalCommand", resourceCulture);
            }
        }
        
        internal static string ToolTipAddProfile {
            get {
                return ResourceManager.GetString("ToolTipAddProfile", resourceCulture);
            }
        }
        
        internal static string ToolTipBackSection {
            get {
                return ResourceManager.GetString("ToolTipBackSection", resourceCulture);
            }
        }
        
        internal static string ToolTipDeleteMeasurement {
            get {
                return ResourceManager.GetString("ToolTipDeleteMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipDeleteProfile {
            get {
                return ResourceManager.GetString("ToolTipDeleteProfile", resourceCulture);
            }
        }
        
        internal static string ToolTipDeleteStation {
            get {
                return ResourceManager.GetString("ToolTipDeleteStation", resourceCulture);
            }
        }
        
        internal static string ToolTipImportMeasurement {
            get {
                return ResourceManager.GetString("ToolTipImportMeasurement", resourceCulture);
            }
        }
        
        internal static string ToolTipImportProfile {
            get {
                return ResourceManager.GetString("ToolTipImportProfile", resourceCulture);
            }
        }
        
        internal static string ToolTipImportStation {
            get {
                return ResourceManager.GetString("ToolTipImportStation", resourceCulture);
            }
        }
        
        internal static string ToolTipInitLists {
            get {
                return ResourceManager.GetString("ToolTipInitLists", resourceCulture);
            }
        }
        
        internal static string ToolTipNewProfile {
            get {
                return ResourceManager.GetString("ToolTipNewProfile", resourceCulture);
            }
        }
        
        internal static string ToolTipNewStation {
            get {
                return ResourceManager.GetString("ToolTipNewStation", resourceCulture);
            }
        }
        
        internal static string ToolTipNextSection {
            get {
                return ResourceManager.GetString("ToolTipNextSection", resourceCulture);
            }
        }
        
        internal static string ToolTipOpenProfile {
            get {
                return ResourceManager.GetString("ToolTipOpenProfile", resourceCulture);
            }
        }
        
        internal static string ToolTipOpenStation {
            get {
                return ResourceManager.GetString("ToolTipOpenStation", resourceCulture);
            }
        }
        
        internal static string ToolTipPicture {
            get {
                return ResourceManager.GetString("ToolTipPicture", resourceCulture);
            }
        }
        
        internal static string ToolTipProfilerMeasurements {
            get {
                return ResourceManager.GetString("ToolTipProfilerMeasurements", resourceCulture);
            }
        }
        
        internal static string ToolTipProfilerProfiles {
            get {
                return ResourceManager.GetString("ToolTipProfilerProfiles", resourceCulture);
            }
        }
        
        internal static string ToolTipProfilerStations {
            get {
                return ResourceManager.GetString("ToolTipProfilerStations", resourceCulture);
            }
        }
    }
}
