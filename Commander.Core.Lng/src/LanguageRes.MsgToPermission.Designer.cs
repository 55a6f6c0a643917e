namespace Commander.Core.Lng {
    internal partial class LanguageRes {
        
        internal static string MsgFileErrorSave {
            get {
                return ResourceManager.GetString("MsgFileErrorSave", resourceCulture);
            }
        }
        
        internal static string MsgFileErrorUnknownFormat {
            get {
                return ResourceManager.GetString("MsgFileErrorUnknownFormat", resourceCulture);
            }
        }
        
        internal static string MsgFileErrorWrongDevice {
            get {
                return ResourceManager.GetString("MsgFileErrorWrongDevice", resourceCulture);
            }
        }
        
        internal static string MsgFileFolderCreate {
            get {
                return ResourceManager.GetString("MsgFileFolderCreate", resourceCulture);
            }
        }
        
        internal static string MsgFileFolderExistsDeleteAndOverwrite {
            get {
                return ResourceManager.GetString("MsgFileFolderExistsDeleteAndOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgFileFolderRequired {
            get {
                return ResourceManager.GetString("MsgFileFolderRequired", resourceCulture);
            }
        }
        
        internal static string MsgFileLoggingFileIOException {
            get {
                return ResourceManager.GetString("MsgFileLoggingFileIOException", resourceCulture);
            }
        }
        
        internal static string MsgFileOverwriteLoggingFile {
            get {
                return ResourceManager.GetString("MsgFileOverwriteLoggingFile", resourceCulture);
            }
        }
        
        internal static string MsgFileSaveChanges {
            get {
                return ResourceManager.GetString("MsgFileSaveChanges", resourceCulture);
            }
        }
        
        internal static string MsgFileSaveChangesFilename {
            get {
                return ResourceManager.GetString("MsgFileSaveChangesFilename", resourceCulture);
            }
        }
        
        internal static string MsgFirmwareNoLocalFirmware {
            get {
                return ResourceManager.GetString("MsgFirmwareNoLocalFirmware", resourceCulture);
            }
        }
        
        internal static string MsgFirmwareNoNewerServerFirmware {
            get {
                return ResourceManager.GetString("MsgFirmwareNoNewerServerFirmware", resourceCulture);
            }
        }
        
        internal static string MsgFirmwareNoServerFirmware {
            get {
                return ResourceManager.GetString("MsgFirmwareNoServerFirmware", resourceCulture);
            }
        }
        
        internal static string MsgFirmwareSoftwareIdentical {
            get {
                return ResourceManager.GetString("MsgFirmwareSoftwareIdentical", resourceCulture);
            }
        }
        
        internal static string MsgInfoItemProhibited {
            get {
                return ResourceManager.GetString("MsgInfoItemProhibited", resourceCulture);
            }
        }
        
        internal static string MsgInfoOpenMenu {
            get {
                return ResourceManager.GetString("MsgInfoOpenMenu", resourceCulture);
            }
        }
        
        internal static string MsgInfoOpenTable {
            get {
                return ResourceManager.GetString("MsgInfoOpenTable", resourceCulture);
            }
        }
        
        internal static string MsgLicenseExpiredDateTime {
            get {
                return ResourceManager.GetString("MsgLicenseExpiredDateTime", resourceCulture);
            }
        }
        
        internal static string MsgMeasurementDelete {
            get {
                return ResourceManager.GetString("MsgMeasurementDelete", resourceCulture);
            }
        }
        
        internal static string MsgMeasurementSaveClose {
            get {
                return ResourceManager.GetString("MsgMeasurementSaveClose", resourceCulture);
            }
        }
        
        internal static string MsgMeasurementSaveOverwrite {
            get {
                return ResourceManager.GetString("MsgMeasurementSaveOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgMeasurementsDelete {
            get {
                return ResourceManager.GetString("MsgMeasurementsDelete", resourceCulture);
            }
        }
        
        internal static string MsgParameterEmpty {
            get {
                return ResourceManager.GetString("MsgParameterEmpty", resourceCulture);
            }
        }
        
        internal static string MsgParameterExists {
            get {
                return ResourceManager.GetString("MsgParameterExists", resourceCulture);
            }
        }
        
        internal static string MsgPermissionMissingClose {
            get {
                return ResourceManager.GetString("MsgPermissionMissingClose", resourceCulture);
            }
        }
        
        internal static string MsgPollingModeWithSavingSuspend {
            get {
                return ResourceManager.GetString("MsgPollingModeWithSavingSuspend", resourceCulture);
            }
        }
        
        internal static string MsgProfileDelete {
            get {
                return ResourceManager.GetString("MsgProfileDelete", resourceCulture);
            }
        }
        
        internal static string MsgProfileItemsLimit {
            get {
                return ResourceManager.GetString("MsgProfileItemsLimit", resourceCulture);
            }
        }
        
        internal static string MsgProfileNoZeroPointSet {
            get {
                return ResourceManager.GetString("MsgProfileNoZeroPointSet", resourceCulture);
            }
        }
        
        internal static string MsgProfileNoZeroPointSetQuestion {
            get {
                return ResourceManager.GetString("MsgProfileNoZeroPointSetQuestion", resourceCulture);
            }
        }
        
        internal static string MsgProfilerNoProfileContinue {
            get {
                return ResourceManager.GetString("MsgProfilerNoProfileContinue", resourceCulture);
            }
        }
        
        internal static string MsgProfilerNoSections {
            get {
                return ResourceManager.GetString("MsgProfilerNoSections", resourceCulture);
            }
        }
        
        internal static string MsgProfilerNoSectionsContinue {
            get {
                return ResourceManager.GetString("MsgProfilerNoSectionsContinue", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileAdoptStation {
            get {
                return ResourceManager.GetString("MsgProfilerProfileAdoptStation", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileChangedOverwrite {
            get {
                return ResourceManager.GetString("MsgProfilerProfileChangedOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileChangedSave {
            get {
                return ResourceManager.GetString("MsgProfilerProfileChangedSave", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileCreateNew {
            get {
                return ResourceManager.GetString("MsgProfilerProfileCreateNew", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileModifiedOverwrite {
            get {
                return ResourceManager.GetString("MsgProfilerProfileModifiedOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileNoStation {
            get {
                return ResourceManager.GetString("MsgProfilerProfileNoStation", resourceCulture);
            }
        }
        
        internal static string MsgProfilerProfileNotSavedSave {
            get {
                return ResourceManager.GetString("MsgProfilerProfileNotSavedSave", resourceCulture);
            }
        }
        
        internal static string MsgProfilerRemoveAllSections {
            get {
                return ResourceManager.GetString("MsgProfilerRemoveAllSections", resourceCulture);
            }
        }
        
        internal static string MsgProfilerRemoveSection {
            get {
                return ResourceManager.GetString("MsgProfilerRemoveSection", resourceCulture);
            }
        }
        
        internal static string MsgProfilerSaveChangesMeasurement {
            get {
                return ResourceManager.GetString("MsgProfilerSaveChangesMeasurement", resourceCulture);
            }
        }
        
        internal static string MsgProfilerSaveChangesProfile {
            get {
                return ResourceManager.GetString("MsgProfilerSaveChangesProfile", resourceCulture);
            }
        }
        
        internal static string MsgProfilerSaveChangesStation {
            get {
                return ResourceManager.GetString("MsgProfilerSaveChangesStation", resourceCulture);
            }
        }
        
        internal static string MsgProfileSaveOverwrite {
            get {
                return ResourceManager.GetString("MsgProfileSaveOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgProfileSaveOverwriteOrNew {
            get {
                return ResourceManager.GetString("MsgProfileSaveOverwriteOrNew", resourceCulture);
            }
        }
        
        internal static string MsgProfilesDelete {
            get {
                return ResourceManager.GetString("MsgProfilesDelete", resourceCulture);
            }
        }
        
        internal static string MsgProfileSwitchToMouseMove {
            get {
                return ResourceManager.GetString("MsgProfileSwitchToMouseMove", resourceCulture);
            }
        }
        
        internal static string MsgProfileSwitchToMouseMoveQuestion {
            get {
                return ResourceManager.GetString("MsgProfileSwitchToMouseMoveQuestion", resourceCulture);
            }
        }
        
        internal static string MsgProfileSwitchToMouseMoveWarning {
            get {
                return ResourceManager.GetString("MsgProfileSwitchToMouseMoveWarning", resourceCulture);
            }
        }
        
        internal static string MsgProfileSwitchToStandardQuestion {
            get {
                return ResourceManager.GetString("MsgProfileSwitchToStandardQuestion", resourceCulture);
            }
        }
        
        internal static string MsgRadarAssessmentModifiedSave {
            get {
                return ResourceManager.GetString("MsgRadarAssessmentModifiedSave", resourceCulture);
            }
        }
        
        internal static string MsgRadarAssessmentNewSave {
            get {
                return ResourceManager.GetString("MsgRadarAssessmentNewSave", resourceCulture);
            }
        }
        
        internal static string MsgRadarAssessmentSaveAssessment {
            get {
                return ResourceManager.GetString("MsgRadarAssessmentSaveAssessment", resourceCulture);
            }
        }
        
        internal static string MsgRadioConfigAccessMicroButton {
            get {
                return ResourceManager.GetString("MsgRadioConfigAccessMicroButton", resourceCulture);
            }
        }
        
        internal static string MsgRadioConfigAccessMicroButtonFailed {
            get {
                return ResourceManager.GetString("MsgRadioConfigAccessMicroButtonFailed", resourceCulture);
            }
        }
        
        internal static string MsgRadioConfigEqualNoSending {
            get {
                return ResourceManager.GetString("MsgRadioConfigEqualNoSending", resourceCulture);
            }
        }
        
        internal static string MsgRadioParameterChanged {
            get {
                return ResourceManager.GetString("MsgRadioParameterChanged", resourceCulture);
            }
        }
        
        internal static string MsgRadioParameterUploaded {
            get {
                return ResourceManager.GetString("MsgRadioParameterUploaded", resourceCulture);
            }
        }
        
        internal static string MsgSchemaAdoptDischargeTable {
            get {
                return ResourceManager.GetString("MsgSchemaAdoptDischargeTable", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorConnectedDeviceInvalid {
            get {
                return ResourceManager.GetString("MsgSchemaErrorConnectedDeviceInvalid", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorDeviceInvalid {
            get {
                return ResourceManager.GetString("MsgSchemaErrorDeviceInvalid", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorOpenParamInEmptyStation {
            get {
                return ResourceManager.GetString("MsgSchemaErrorOpenParamInEmptyStation", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorOpenParamWithEmptyDevices {
            get {
                return ResourceManager.GetString("MsgSchemaErrorOpenParamWithEmptyDevices", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorOverlayNumberInvalid {
            get {
                return ResourceManager.GetString("MsgSchemaErrorOverlayNumberInvalid", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorProgramSessionInvalid {
            get {
                return ResourceManager.GetString("MsgSchemaErrorProgramSessionInvalid", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorSchemaFormat {
            get {
                return ResourceManager.GetString("MsgSchemaErrorSchemaFormat", resourceCulture);
            }
        }
        
        internal static string MsgSchemaErrorSchemaNotFound {
            get {
                return ResourceManager.GetString("MsgSchemaErrorSchemaNotFound", resourceCulture);
            }
        }
        
        internal static string MsgSchemaIsAdminFile {
            get {
                return ResourceManager.GetString("MsgSchemaIsAdminFile", resourceCulture);
            }
        }
        
        internal static string MsgSchemaMeasurementTableReduced {
            get {
                return ResourceManager.GetString("MsgSchemaMeasurementTableReduced", resourceCulture);
            }
        }
        
        internal static string MsgSchemaNotModified {
            get {
                return ResourceManager.GetString("MsgSchemaNotModified", resourceCulture);
            }
        }
        
        internal static string MsgSchemaOverwriteCalibrationParameters {
            get {
                return ResourceManager.GetString("MsgSchemaOverwriteCalibrationParameters", resourceCulture);
            }
        }
        
        internal static string MsgSchemaOverwriteComplexeKeyAndDeviceNumber {
            get {
                return ResourceManager.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber", resourceCulture);
            }
        }
        
        internal static string MsgSchemaOverwriteMelvatoID {
            get {
                return ResourceManager.GetString("MsgSchemaOverwriteMelvatoID", resourceCulture);
            }
        }
        
        internal static string MsgSchemaSendDischargeTable {
            get {
                return ResourceManager.GetString("MsgSchemaSendDischargeTable", resourceCulture);
            }
        }
        
        internal static string MsgSchemaSendParamComplete {
            get {
                return ResourceManager.GetString("MsgSchemaSendParamComplete", resourceCulture);
            }
        }
        
        internal static string MsgSchemaTechnicsTableReduced {
            get {
                return ResourceManager.GetString("MsgSchemaTechnicsTableReduced", resourceCulture);
            }
        }
        
        internal static string MsgSchemaUnitChanged {
            get {
                return ResourceManager.GetString("MsgSchemaUnitChanged", resourceCulture);
            }
        }
        
        internal static string MsgSchemaWithoutMaintenanceMenu {
            get {
                return ResourceManager.GetString("MsgSchemaWithoutMaintenanceMenu", resourceCulture);
            }
        }
        
        internal static string MsgSerialNumberIsDefault {
            get {
                return ResourceManager.GetString("MsgSerialNumberIsDefault", resourceCulture);
            }
        }
        
        internal static string MsgStationContainsMeasurements {
            get {
                return ResourceManager.GetString("MsgStationContainsMeasurements", resourceCulture);
            }
        }
        
        internal static string MsgStationContainsMeasurementsProfiles {
            get {
                return ResourceManager.GetString("MsgStationContainsMeasurementsProfiles", resourceCulture);
            }
        }
        
        internal static string MsgStationContainsProfiles {
            get {
                return ResourceManager.GetString("MsgStationContainsProfiles", resourceCulture);
            }
        }
        
        internal static string MsgStationDelete {
            get {
                return ResourceManager.GetString("MsgStationDelete", resourceCulture);
            }
        }
        
        internal static string MsgStationExistsNoSaving {
            get {
                return ResourceManager.GetString("MsgStationExistsNoSaving", resourceCulture);
            }
        }
        
        internal static string MsgStationExistsOverwrite {
            get {
                return ResourceManager.GetString("MsgStationExistsOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgStationExistsOverwriteOrNew {
            get {
                return ResourceManager.GetString("MsgStationExistsOverwriteOrNew", resourceCulture);
            }
        }
        
        internal static string MsgStationFolderExists {
            get {
                return ResourceManager.GetString("MsgStationFolderExists", resourceCulture);
            }
        }
        
        internal static string MsgStationFolderRenameError {
            get {
                return ResourceManager.GetString("MsgStationFolderRenameError", resourceCulture);
            }
        }
        
        internal static string MsgStationFolderRenameQuestion {
            get {
                return ResourceManager.GetString("MsgStationFolderRenameQuestion", resourceCulture);
            }
        }
        
        internal static string MsgStationNoConnectionSelected {
            get {
                return ResourceManager.GetString("MsgStationNoConnectionSelected", resourceCulture);
            }
        }
        
        internal static string MsgStationPerformScanDevices {
            get {
                return ResourceManager.GetString("MsgStationPerformScanDevices", resourceCulture);
            }
        }
        
        internal static string MsgStationSaveChanges {
            get {
                return ResourceManager.GetString("MsgStationSaveChanges", resourceCulture);
            }
        }
        
        internal static string MsgStationSaved {
            get {
                return ResourceManager.GetString("MsgStationSaved", resourceCulture);
            }
        }
        
        internal static string MsgStationSavedAndSelected {
            get {
                return ResourceManager.GetString("MsgStationSavedAndSelected", resourceCulture);
            }
        }
        
        internal static string MsgStationSaveOverwrite {
            get {
                return ResourceManager.GetString("MsgStationSaveOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgStationSavingNotPossible {
            get {
                return ResourceManager.GetString("MsgStationSavingNotPossible", resourceCulture);
            }
        }
        
        internal static string MsgStationsContainMeasurements {
            get {
                return ResourceManager.GetString("MsgStationsContainMeasurements", resourceCulture);
            }
        }
        
        internal static string MsgStationsContainMeasurementsProfiles {
            get {
                return ResourceManager.GetString("MsgStationsContainMeasurementsProfiles", resourceCulture);
            }
        }
        
        internal static string MsgStationsContainProfiles {
            get {
                return ResourceManager.GetString("MsgStationsContainProfiles", resourceCulture);
            }
        }
        
        internal static string MsgStationsDelete {
            get {
                return ResourceManager.GetString("MsgStationsDelete", resourceCulture);
            }
        }
        
        internal static string MsgStationSelected {
            get {
                return ResourceManager.GetString("MsgStationSelected", resourceCulture);
            }
        }
        
        internal static string MsgStationMelvatoIDNotInDevices {
            get {
                return ResourceManager.GetString("MsgStationMelvatoIDNotInDevices", resourceCulture);
            }
        }
        
        internal static string MsgTitleConnectionFound {
            get {
                return ResourceManager.GetString("MsgTitleConnectionFound", resourceCulture);
            }
        }
        
        internal static string MsgUpdateAsAuthorizationAdministrator {
            get {
                return ResourceManager.GetString("MsgUpdateAsAuthorizationAdministrator", resourceCulture);
            }
        }
        
        internal static string MsgUpdateCloseInstances {
            get {
                return ResourceManager.GetString("MsgUpdateCloseInstances", resourceCulture);
            }
        }
        
        internal static string OptionsAndroidDisconnectWaitTime {
            get {
                return ResourceManager.GetString("OptionsAndroidDisconnectWaitTime", resourceCulture);
            }
        }
        
        internal static string OptionsCommonAuthorizationType {
            get {
                return ResourceManager.GetString("OptionsCommonAuthorizationType", resourceCulture);
            }
        }
        
        internal static string OptionsCommonStartUpType {
            get {
                return ResourceManager.GetString("OptionsCommonStartUpType", resourceCulture);
            }
        }
        
        internal static string OptionsCommunicationMaxCommands {
            get {
                return ResourceManager.GetString("OptionsCommunicationMaxCommands", resourceCulture);
            }
        }
        
        internal static string OptionsCommunicationMaxLength {
            get {
                return ResourceManager.GetString("OptionsCommunicationMaxLength", resourceCulture);
            }
        }
        
        internal static string OptionsDataGraphInvalidValue {
            get {
                return ResourceManager.GetString("OptionsDataGraphInvalidValue", resourceCulture);
            }
        }
        
        internal static string OptionsDataListColumns {
            get {
                return ResourceManager.GetString("OptionsDataListColumns", resourceCulture);
            }
        }
        
        internal static string OptionsDataPollingInterval {
            get {
                return ResourceManager.GetString("OptionsDataPollingInterval", resourceCulture);
            }
        }
        
        internal static string OptionsDataMelvatoDataFolder {
            get {
                return ResourceManager.GetString("OptionsDataMelvatoDataFolder", resourceCulture);
            }
        }
        
        internal static string OptionsDataMelvatoDataPath {
            get {
                return ResourceManager.GetString("OptionsDataMelvatoDataPath", resourceCulture);
            }
        }
        
        internal static string OptionsDataMelvatoMainDataPath {
            get {
                return ResourceManager.GetString("OptionsDataMelvatoMainDataPath", resourceCulture);
            }
        }
        
        internal static string OptionsDataMelvatoStationDataView {
            get {
                return ResourceManager.GetString("OptionsDataMelvatoStationDataView", resourceCulture);
            }
        }
        
        internal static string OptionsDataMelvatoStationDefault {
            get {
                return ResourceManager.GetString("OptionsDataMelvatoStationDefault", resourceCulture);
            }
        }
        
        internal static string OptionsDataMelvatoStationFolder {
            get {
                return ResourceManager.GetString("OptionsDataMelvatoStationFolder", resourceCulture);
            }
        }
        
        internal static string OptionsDeviceUnits {
            get {
                return ResourceManager.GetString("OptionsDeviceUnits", resourceCulture);
            }
        }
        
        internal static string OptionsExternalStorage {
            get {
                return ResourceManager.GetString("OptionsExternalStorage", resourceCulture);
            }
        }
        
        internal static string OptionsIPCallConnectTimeOut {
            get {
                return ResourceManager.GetString("OptionsIPCallConnectTimeOut", resourceCulture);
            }
        }
        
        internal static string OptionsLoadSchemaFromWeb {
            get {
                return ResourceManager.GetString("OptionsLoadSchemaFromWeb", resourceCulture);
            }
        }
        
        internal static string OptionsLoggingOutgoing {
            get {
                return ResourceManager.GetString("OptionsLoggingOutgoing", resourceCulture);
            }
        }
        
        internal static string OptionsProfileRoughness {
            get {
                return ResourceManager.GetString("OptionsProfileRoughness", resourceCulture);
            }
        }
        
        internal static string OptionsProfilerPlotVDiscrete {
            get {
                return ResourceManager.GetString("OptionsProfilerPlotVDiscrete", resourceCulture);
            }
        }
        
        internal static string OptionsProfilerVelocityCount {
            get {
                return ResourceManager.GetString("OptionsProfilerVelocityCount", resourceCulture);
            }
        }
        
        internal static string OptionsSpectrumUnits {
            get {
                return ResourceManager.GetString("OptionsSpectrumUnits", resourceCulture);
            }
        }
        
        internal static string OptionsStationSortType {
            get {
                return ResourceManager.GetString("OptionsStationSortType", resourceCulture);
            }
        }
        
        internal static string OptionsTitleAndroid {
            get {
                return ResourceManager.GetString("OptionsTitleAndroid", resourceCulture);
            }
        }
        
        internal static string OptionsTitleCommunication {
            get {
                return ResourceManager.GetString("OptionsTitleCommunication", resourceCulture);
            }
        }
        
        internal static string OptionsTitleData {
            get {
                return ResourceManager.GetString("OptionsTitleData", resourceCulture);
            }
        }
        
        internal static string OptionsTitleGraph {
            get {
                return ResourceManager.GetString("OptionsTitleGraph", resourceCulture);
            }
        }
        
        internal static string OptionsTitleProfile {
            get {
                return ResourceManager.GetString("OptionsTitleProfile", resourceCulture);
            }
        }
        
        internal static string OptionsTitleProfiler {
            get {
                return ResourceManager.GetString("OptionsTitleProfiler", resourceCulture);
            }
        }
        
        internal static string OptionsTitleUnits {
            get {
                return ResourceManager.GetString("OptionsTitleUnits", resourceCulture);
            }
        }
        
        internal static string OptionsTitleViews {
            get {
                return ResourceManager.GetString("OptionsTitleViews", resourceCulture);
            }
        }
        
        internal static string OptionsToolsJavaPath {
            get {
                return ResourceManager.GetString("OptionsToolsJavaPath", resourceCulture);
            }
        }
        
        internal static string OptionsValueRequest {
            get {
                return ResourceManager.GetString("OptionsValueRequest", resourceCulture);
            }
        }
        
        internal static string OptionsViewsConnections {
            get {
                return ResourceManager.GetString("OptionsViewsConnections", resourceCulture);
            }
        }
        
        internal static string OptionsViewsData {
            get {
                return ResourceManager.GetString("OptionsViewsData", resourceCulture);
            }
        }
        
        internal static string OptionsViewsRadarSpectrum {
            get {
                return ResourceManager.GetString("OptionsViewsRadarSpectrum", resourceCulture);
            }
        }
        
        internal static string OptionsViewsSchema {
            get {
                return ResourceManager.GetString("OptionsViewsSchema", resourceCulture);
            }
        }
        
        internal static string OptionsViewsSpectrum {
            get {
                return ResourceManager.GetString("OptionsViewsSpectrum", resourceCulture);
            }
        }
        
        internal static string OptionsViewsStation {
            get {
                return ResourceManager.GetString("OptionsViewsStation", resourceCulture);
            }
        }
        
        internal static string OptionsViewsTerminal {
            get {
                return ResourceManager.GetString("OptionsViewsTerminal", resourceCulture);
            }
        }
        
        internal static string ParamAirPressure {
            get {
                return ResourceManager.GetString("ParamAirPressure", resourceCulture);
            }
        }
        
        internal static string ParamArea {
            get {
                return ResourceManager.GetString("ParamArea", resourceCulture);
            }
        }
        
        internal static string ParamAreaMean {
            get {
                return ResourceManager.GetString("ParamAreaMean", resourceCulture);
            }
        }
        
        internal static string ParamAreaRed {
            get {
                return ResourceManager.GetString("ParamAreaRed", resourceCulture);
            }
        }
        
        internal static string ParamAreaTotal {
            get {
                return ResourceManager.GetString("ParamAreaTotal", resourceCulture);
            }
        }
        
        internal static string ParamConcentration {
            get {
                return ResourceManager.GetString("ParamConcentration", resourceCulture);
            }
        }
        
        internal static string ParamContent {
            get {
                return ResourceManager.GetString("ParamContent", resourceCulture);
            }
        }
        
        internal static string ParamDecibel {
            get {
                return ResourceManager.GetString("ParamDecibel", resourceCulture);
            }
        }
        
        internal static string ParamDensity {
            get {
                return ResourceManager.GetString("ParamDensity", resourceCulture);
            }
        }
        
        internal static string ParamDischarge {
            get {
                return ResourceManager.GetString("ParamDischarge", resourceCulture);
            }
        }
        
        internal static string ParamDischargeMean {
            get {
                return ResourceManager.GetString("ParamDischargeMean", resourceCulture);
            }
        }
        
        internal static string ParamDischargeTotal {
            get {
                return ResourceManager.GetString("ParamDischargeTotal", resourceCulture);
            }
        }
        
        internal static string ParamDistance {
            get {
                return ResourceManager.GetString("ParamDistance", resourceCulture);
            }
        }
        
        internal static string ParamEvaporation {
            get {
                return ResourceManager.GetString("ParamEvaporation", resourceCulture);
            }
        }
        
        internal static string ParamExtension {
            get {
                return ResourceManager.GetString("ParamExtension", resourceCulture);
            }
        }
        
        internal static string ParamFlow {
            get {
                return ResourceManager.GetString("ParamFlow", resourceCulture);
            }
        }
        
        internal static string ParamFlowVelocity {
            get {
                return ResourceManager.GetString("ParamFlowVelocity", resourceCulture);
            }
        }
        
        internal static string ParamFrequency {
            get {
                return ResourceManager.GetString("ParamFrequency", resourceCulture);
            }
        }
        
        internal static string ParamGlobalRadiation {
            get {
                return ResourceManager.GetString("ParamGlobalRadiation", resourceCulture);
            }
        }
        
        internal static string ParamHail {
            get {
                return ResourceManager.GetString("ParamHail", resourceCulture);
            }
        }
        
        internal static string ParamHailIntensity {
            get {
                return ResourceManager.GetString("ParamHailIntensity", resourceCulture);
            }
        }
        
        internal static string ParamInclinationAngle {
            get {
                return ResourceManager.GetString("ParamInclinationAngle", resourceCulture);
            }
        }
        
        internal static string ParamKFactor {
            get {
                return ResourceManager.GetString("ParamKFactor", resourceCulture);
            }
        }
        
        internal static string ParamLevel {
            get {
                return ResourceManager.GetString("ParamLevel", resourceCulture);
            }
        }
        
        internal static string ParamLevelMean {
            get {
                return ResourceManager.GetString("ParamLevelMean", resourceCulture);
            }
        }
        
        internal static string ParamOppositeDirectionAbbr {
            get {
                return ResourceManager.GetString("ParamOppositeDirectionAbbr", resourceCulture);
            }
        }
        
        internal static string ParamPerimeter {
            get {
                return ResourceManager.GetString("ParamPerimeter", resourceCulture);
            }
        }
        
        internal static string ParamPrecipitation {
            get {
                return ResourceManager.GetString("ParamPrecipitation", resourceCulture);
            }
        }
        
        internal static string ParamPrecipitationIntensity {
            get {
                return ResourceManager.GetString("ParamPrecipitationIntensity", resourceCulture);
            }
        }
        
        internal static string ParamRelativeHumidity {
            get {
                return ResourceManager.GetString("ParamRelativeHumidity", resourceCulture);
            }
        }
        
        internal static string ParamSalinity {
            get {
                return ResourceManager.GetString("ParamSalinity", resourceCulture);
            }
        }
        
        internal static string ParamSnowDensity {
            get {
                return ResourceManager.GetString("ParamSnowDensity", resourceCulture);
            }
        }
        
        internal static string ParamSnowDepth {
            get {
                return ResourceManager.GetString("ParamSnowDepth", resourceCulture);
            }
        }
        
        internal static string ParamSnowWaterEquivalent {
            get {
                return ResourceManager.GetString("ParamSnowWaterEquivalent", resourceCulture);
            }
        }
        
        internal static string ParamSurfaceTemperature {
            get {
                return ResourceManager.GetString("ParamSurfaceTemperature", resourceCulture);
            }
        }
        
        internal static string ParamThickness {
            get {
                return ResourceManager.GetString("ParamThickness", resourceCulture);
            }
        }
        
        internal static string ParamTime {
            get {
                return ResourceManager.GetString("ParamTime", resourceCulture);
            }
        }
        
        internal static string ParamTotalDischargeVolume {
            get {
                return ResourceManager.GetString("ParamTotalDischargeVolume", resourceCulture);
            }
        }
        
        internal static string ParamTotalDissolvedSolids {
            get {
                return ResourceManager.GetString("ParamTotalDissolvedSolids", resourceCulture);
            }
        }
        
        internal static string ParamTurbidity {
            get {
                return ResourceManager.GetString("ParamTurbidity", resourceCulture);
            }
        }
        
        internal static string ParamVelocities {
            get {
                return ResourceManager.GetString("ParamVelocities", resourceCulture);
            }
        }
        
        internal static string ParamVelocity {
            get {
                return ResourceManager.GetString("ParamVelocity", resourceCulture);
            }
        }
        
        internal static string ParamVelocityMean {
            get {
                return ResourceManager.GetString("ParamVelocityMean", resourceCulture);
            }
        }
        
        internal static string ParamVelocityShort {
            get {
                return ResourceManager.GetString("ParamVelocityShort", resourceCulture);
            }
        }
        
        internal static string ParamVelocitySurface {
            get {
                return ResourceManager.GetString("ParamVelocitySurface", resourceCulture);
            }
        }
        
        internal static string ParamWaterDepth {
            get {
                return ResourceManager.GetString("ParamWaterDepth", resourceCulture);
            }
        }
        
        internal static string ParamWaterDepthMean {
            get {
                return ResourceManager.GetString("ParamWaterDepthMean", resourceCulture);
            }
        }
        
        internal static string ParamWaterLevel {
            get {
                return ResourceManager.GetString("ParamWaterLevel", resourceCulture);
            }
        }
        
        internal static string ParamWaterLevelMax {
            get {
                return ResourceManager.GetString("ParamWaterLevelMax", resourceCulture);
            }
        }
        
        internal static string ParamWaterLevelMin {
            get {
                return ResourceManager.GetString("ParamWaterLevelMin", resourceCulture);
            }
        }
        
        internal static string ParamWeight {
            get {
                return ResourceManager.GetString("ParamWeight", resourceCulture);
            }
        }
        
        internal static string ParamWidth {
            get {
                return ResourceManager.GetString("ParamWidth", resourceCulture);
            }
        }
        
        internal static string ParamWidthTotal {
            get {
                return ResourceManager.GetString("ParamWidthTotal", resourceCulture);
            }
        }
        
        internal static string ParamWindDirection {
            get {
                return ResourceManager.GetString("ParamWindDirection", resourceCulture);
            }
        }
        
        internal static string ParamWindSpeed {
            get {
                return ResourceManager.GetString("ParamWindSpeed", resourceCulture);
            }
        }
        
        internal static string PermissionExternalStorage {
            get {
                return ResourceManager.GetString("PermissionExternalStorage", resourceCulture);
            }
        }
    }
}
