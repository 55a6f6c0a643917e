namespace Commander.Core.Lng {
    internal partial class LanguageRes {
        
        internal static string InfoDateTime {
            get {
                return ResourceManager.GetString("InfoDateTime", resourceCulture);
            }
        }
        
        internal static string InfoDeviceTime {
            get {
                return ResourceManager.GetString("InfoDeviceTime", resourceCulture);
            }
        }
        
        internal static string InfoExportStationsFolder {
            get {
                return ResourceManager.GetString("InfoExportStationsFolder", resourceCulture);
            }
        }
        
        internal static string InfoExportStationsZip {
            get {
                return ResourceManager.GetString("InfoExportStationsZip", resourceCulture);
            }
        }
        
        internal static string InfoExternalStorageDirectory {
            get {
                return ResourceManager.GetString("InfoExternalStorageDirectory", resourceCulture);
            }
        }
        
        internal static string InfoFileSize {
            get {
                return ResourceManager.GetString("InfoFileSize", resourceCulture);
            }
        }
        
        internal static string InfoLicense {
            get {
                return ResourceManager.GetString("InfoLicense", resourceCulture);
            }
        }
        
        internal static string InfoProduct {
            get {
                return ResourceManager.GetString("InfoProduct", resourceCulture);
            }
        }
        
        internal static string InfoProfilerConnectionGeneral {
            get {
                return ResourceManager.GetString("InfoProfilerConnectionGeneral", resourceCulture);
            }
        }
        
        internal static string InfoProfilerConnectionScan {
            get {
                return ResourceManager.GetString("InfoProfilerConnectionScan", resourceCulture);
            }
        }
        
        internal static string InfoRadargunStartup {
            get {
                return ResourceManager.GetString("InfoRadargunStartup", resourceCulture);
            }
        }
        
        internal static string InfoSaveParamFileAllDevices {
            get {
                return ResourceManager.GetString("InfoSaveParamFileAllDevices", resourceCulture);
            }
        }
        
        internal static string InfoSaveParamFileSelectedDevice {
            get {
                return ResourceManager.GetString("InfoSaveParamFileSelectedDevice", resourceCulture);
            }
        }
        
        internal static string InfoSaveParamFileSelectedDeviceBundle {
            get {
                return ResourceManager.GetString("InfoSaveParamFileSelectedDeviceBundle", resourceCulture);
            }
        }
        
        internal static string InfoSchemaSource {
            get {
                return ResourceManager.GetString("InfoSchemaSource", resourceCulture);
            }
        }
        
        internal static string InfoSchemaSourceFromFile {
            get {
                return ResourceManager.GetString("InfoSchemaSourceFromFile", resourceCulture);
            }
        }
        
        internal static string InfoSchemaSourceNotSynchronized {
            get {
                return ResourceManager.GetString("InfoSchemaSourceNotSynchronized", resourceCulture);
            }
        }
        
        internal static string InfoSchemaSourceSynchronized {
            get {
                return ResourceManager.GetString("InfoSchemaSourceSynchronized", resourceCulture);
            }
        }
        
        internal static string InfoSchemaSourceSynchronizedModified {
            get {
                return ResourceManager.GetString("InfoSchemaSourceSynchronizedModified", resourceCulture);
            }
        }
        
        internal static string InfoStartPollingStorage {
            get {
                return ResourceManager.GetString("InfoStartPollingStorage", resourceCulture);
            }
        }
        
        internal static string InfoStartPollingTestmode {
            get {
                return ResourceManager.GetString("InfoStartPollingTestmode", resourceCulture);
            }
        }
        
        internal static string InfoStartPollingValues {
            get {
                return ResourceManager.GetString("InfoStartPollingValues", resourceCulture);
            }
        }
        
        internal static string InfoSystemTime {
            get {
                return ResourceManager.GetString("InfoSystemTime", resourceCulture);
            }
        }
        
        internal static string InfoTitleAndroid {
            get {
                return ResourceManager.GetString("InfoTitleAndroid", resourceCulture);
            }
        }
        
        internal static string InfoTitleApp {
            get {
                return ResourceManager.GetString("InfoTitleApp", resourceCulture);
            }
        }
        
        internal static string InfoUseSystemTime {
            get {
                return ResourceManager.GetString("InfoUseSystemTime", resourceCulture);
            }
        }
        
        internal static string MeasurementItemAdjust {
            get {
                return ResourceManager.GetString("MeasurementItemAdjust", resourceCulture);
            }
        }
        
        internal static string MeasurementItemID {
            get {
                return ResourceManager.GetString("MeasurementItemID", resourceCulture);
            }
        }
        
        internal static string MeasurementItemLabel {
            get {
                return ResourceManager.GetString("MeasurementItemLabel", resourceCulture);
            }
        }
        
        internal static string MeasurementItemUnit {
            get {
                return ResourceManager.GetString("MeasurementItemUnit", resourceCulture);
            }
        }
        
        internal static string MeasurementItemValue {
            get {
                return ResourceManager.GetString("MeasurementItemValue", resourceCulture);
            }
        }
        
        internal static string MeasurementValueAmplification {
            get {
                return ResourceManager.GetString("MeasurementValueAmplification", resourceCulture);
            }
        }
        
        internal static string MeasurementValueAmplificationRelation {
            get {
                return ResourceManager.GetString("MeasurementValueAmplificationRelation", resourceCulture);
            }
        }
        
        internal static string MeasurementValueArea {
            get {
                return ResourceManager.GetString("MeasurementValueArea", resourceCulture);
            }
        }
        
        internal static string MeasurementValueAreaOfThePeak {
            get {
                return ResourceManager.GetString("MeasurementValueAreaOfThePeak", resourceCulture);
            }
        }
        
        internal static string MeasurementValueCSR {
            get {
                return ResourceManager.GetString("MeasurementValueCSR", resourceCulture);
            }
        }
        
        internal static string MeasurementValueDirectionRelation {
            get {
                return ResourceManager.GetString("MeasurementValueDirectionRelation", resourceCulture);
            }
        }
        
        internal static string MeasurementValueDischarge {
            get {
                return ResourceManager.GetString("MeasurementValueDischarge", resourceCulture);
            }
        }
        
        internal static string MeasurementValueDischargeLearned {
            get {
                return ResourceManager.GetString("MeasurementValueDischargeLearned", resourceCulture);
            }
        }
        
        internal static string MeasurementValueDischargeSum {
            get {
                return ResourceManager.GetString("MeasurementValueDischargeSum", resourceCulture);
            }
        }
        
        internal static string MeasurementValueDischargeTotal {
            get {
                return ResourceManager.GetString("MeasurementValueDischargeTotal", resourceCulture);
            }
        }
        
        internal static string MeasurementValueErrorCode {
            get {
                return ResourceManager.GetString("MeasurementValueErrorCode", resourceCulture);
            }
        }
        
        internal static string MeasurementValueFlow {
            get {
                return ResourceManager.GetString("MeasurementValueFlow", resourceCulture);
            }
        }
        
        internal static string MeasurementValueFlowLearned {
            get {
                return ResourceManager.GetString("MeasurementValueFlowLearned", resourceCulture);
            }
        }
        
        internal static string MeasurementValueFlowSum {
            get {
                return ResourceManager.GetString("MeasurementValueFlowSum", resourceCulture);
            }
        }
        
        internal static string MeasurementValueOppositeDirection {
            get {
                return ResourceManager.GetString("MeasurementValueOppositeDirection", resourceCulture);
            }
        }
        
        internal static string MeasurementValuePeakWidth {
            get {
                return ResourceManager.GetString("MeasurementValuePeakWidth", resourceCulture);
            }
        }
        
        internal static string MeasurementValueQuality {
            get {
                return ResourceManager.GetString("MeasurementValueQuality", resourceCulture);
            }
        }
        
        internal static string MeasurementValueRMSAtThePIC {
            get {
                return ResourceManager.GetString("MeasurementValueRMSAtThePIC", resourceCulture);
            }
        }
        
        internal static string MeasurementValueSignalRelation {
            get {
                return ResourceManager.GetString("MeasurementValueSignalRelation", resourceCulture);
            }
        }
        
        internal static string MeasurementValueSupplyVoltage {
            get {
                return ResourceManager.GetString("MeasurementValueSupplyVoltage", resourceCulture);
            }
        }
        
        internal static string MeasurementValueVelocity {
            get {
                return ResourceManager.GetString("MeasurementValueVelocity", resourceCulture);
            }
        }
        
        internal static string MeasurementValueVelocityLearned {
            get {
                return ResourceManager.GetString("MeasurementValueVelocityLearned", resourceCulture);
            }
        }
        
        internal static string MeasurementValueWaterLevel {
            get {
                return ResourceManager.GetString("MeasurementValueWaterLevel", resourceCulture);
            }
        }
        
        internal static string MenuExtra {
            get {
                return ResourceManager.GetString("MenuExtra", resourceCulture);
            }
        }
        
        internal static string MenuExtraStartProgrammer {
            get {
                return ResourceManager.GetString("MenuExtraStartProgrammer", resourceCulture);
            }
        }
        
        internal static string MenuPages {
            get {
                return ResourceManager.GetString("MenuPages", resourceCulture);
            }
        }
        
        internal static string MenuStartUpPage {
            get {
                return ResourceManager.GetString("MenuStartUpPage", resourceCulture);
            }
        }
        
        internal static string MenuToolsNetworkProgrammer {
            get {
                return ResourceManager.GetString("MenuToolsNetworkProgrammer", resourceCulture);
            }
        }
        
        internal static string MenuToolsProgrammer {
            get {
                return ResourceManager.GetString("MenuToolsProgrammer", resourceCulture);
            }
        }
        
        internal static string MenuToolsRadarAssessment {
            get {
                return ResourceManager.GetString("MenuToolsRadarAssessment", resourceCulture);
            }
        }
        
        internal static string MenuToolsRadioAssistant {
            get {
                return ResourceManager.GetString("MenuToolsRadioAssistant", resourceCulture);
            }
        }
        
        internal static string MenuToolsSensorCalculation {
            get {
                return ResourceManager.GetString("MenuToolsSensorCalculation", resourceCulture);
            }
        }
        
        internal static string MsgAppendData {
            get {
                return ResourceManager.GetString("MsgAppendData", resourceCulture);
            }
        }
        
        internal static string MsgBackPressSamePage {
            get {
                return ResourceManager.GetString("MsgBackPressSamePage", resourceCulture);
            }
        }
        
        internal static string MsgBaseAdopted {
            get {
                return ResourceManager.GetString("MsgBaseAdopted", resourceCulture);
            }
        }
        
        internal static string MsgBaseContinue {
            get {
                return ResourceManager.GetString("MsgBaseContinue", resourceCulture);
            }
        }
        
        internal static string MsgBaseFileOverwrite {
            get {
                return ResourceManager.GetString("MsgBaseFileOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgBaseFileWrongFormat {
            get {
                return ResourceManager.GetString("MsgBaseFileWrongFormat", resourceCulture);
            }
        }
        
        internal static string MsgBaseJavaMissing {
            get {
                return ResourceManager.GetString("MsgBaseJavaMissing", resourceCulture);
            }
        }
        
        internal static string MsgBaseOpening {
            get {
                return ResourceManager.GetString("MsgBaseOpening", resourceCulture);
            }
        }
        
        internal static string MsgBaseParameterInvalid {
            get {
                return ResourceManager.GetString("MsgBaseParameterInvalid", resourceCulture);
            }
        }
        
        internal static string MsgCancelMeasurement {
            get {
                return ResourceManager.GetString("MsgCancelMeasurement", resourceCulture);
            }
        }
        
        internal static string MsgCancelMeasurementWithoutSaving {
            get {
                return ResourceManager.GetString("MsgCancelMeasurementWithoutSaving", resourceCulture);
            }
        }
        
        internal static string MsgCommandSchemaSourceNotDevice {
            get {
                return ResourceManager.GetString("MsgCommandSchemaSourceNotDevice", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationBackTrackRoot {
            get {
                return ResourceManager.GetString("MsgCommunicationBackTrackRoot", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationCheckBluetoothConfirmBluetooth {
            get {
                return ResourceManager.GetString("MsgCommunicationCheckBluetoothConfirmBluetooth", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationCheckPortAcceptConnectionFound {
            get {
                return ResourceManager.GetString("MsgCommunicationCheckPortAcceptConnectionFound", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationCheckPortNoConnectionFound {
            get {
                return ResourceManager.GetString("MsgCommunicationCheckPortNoConnectionFound", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationCheckPortOriginConnectionFound {
            get {
                return ResourceManager.GetString("MsgCommunicationCheckPortOriginConnectionFound", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationCheckMelvatoID {
            get {
                return ResourceManager.GetString("MsgCommunicationCheckMelvatoID", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationCheckStationID {
            get {
                return ResourceManager.GetString("MsgCommunicationCheckStationID", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationConfirmCloseConnection {
            get {
                return ResourceManager.GetString("MsgCommunicationConfirmCloseConnection", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationError {
            get {
                return ResourceManager.GetString("MsgCommunicationError", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorAppending {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorAppending", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorBundleInvalid {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorBundleInvalid", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorCodeFromDevice {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorCodeFromDevice", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorCommand {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorCommand", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorCompareDevice {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorCompareDevice", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorConfirmationTimedOut {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorConfirmationTimedOut", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDataFileAccess {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDataFileAccess", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDeleteConnectionDeviceList {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDeleteConnectionDeviceList", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDeviceError {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDeviceError", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDeviceHasNoTimeSetting {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDeviceHasNoTimeSetting", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDeviceInfo {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDeviceInfo", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDeviceNoLogger {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDeviceNoLogger", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorDevicesDoNotMatch {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorDevicesDoNotMatch", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorEmptyCommandList {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorEmptyCommandList", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorFileSaving {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorFileSaving", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorFromDevice {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorFromDevice", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorFromGapMessage {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorFromGapMessage", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorGenerateSchema {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorGenerateSchema", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorMissingPermission {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorMissingPermission", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorParameterTrigger {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorParameterTrigger", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorProgramSessionInvalid {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorProgramSessionInvalid", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorRequestException {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorRequestException", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorRequestInvalid {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorRequestInvalid", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorResponseCommandNotAvailable {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorResponseCommandNotAvailable", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorResponseContentWrong {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorResponseContentWrong", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorResponseCRC16 {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorResponseCRC16", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorResponseFrameWrong {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorResponseFrameWrong", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorResponseTimedOut {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorResponseTimedOut", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorRouting {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorRouting", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorScanDoubleProtocolAddress {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorScanDoubleProtocolAddress", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorSetupFileAccess {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorSetupFileAccess", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorStreamWriting {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorStreamWriting", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorUnknow {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorUnknow", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorUnknownJob {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorUnknownJob", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationErrorUnrouting {
            get {
                return ResourceManager.GetString("MsgCommunicationErrorUnrouting", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessage {
            get {
                return ResourceManager.GetString("MsgCommunicationMessage", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageNoBluetoothAvailable {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageNoBluetoothAvailable", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageNoBluetoothDevicesFound {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageNoBluetoothDevicesFound", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageNoDeviceSelected {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageNoDeviceSelected", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessagePerformScan {
            get {
                return ResourceManager.GetString("MsgCommunicationMessagePerformScan", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageProtocolAddressInvalid {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageProtocolAddressInvalid", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageSaveConnection {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageSaveConnection", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageSaveStation {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageSaveStation", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationMessageUnknow {
            get {
                return ResourceManager.GetString("MsgCommunicationMessageUnknow", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWait {
            get {
                return ResourceManager.GetString("MsgCommunicationWait", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarning {
            get {
                return ResourceManager.GetString("MsgCommunicationWarning", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningBluetoothNotEnabled {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningBluetoothNotEnabled", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningBluetoothNotFound {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningBluetoothNotFound", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningCommandListSentIncomplete {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningCommandListSentIncomplete", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningDeviceObsolete {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningDeviceObsolete", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningImageIncomplete {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningImageIncomplete", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningImageMissing {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningImageMissing", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningLogfile {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningLogfile", resourceCulture);
            }
        }
        
        internal static string MsgCommunicationWarningUnknow {
            get {
                return ResourceManager.GetString("MsgCommunicationWarningUnknow", resourceCulture);
            }
        }
        
        internal static string MsgConfirmAPN {
            get {
                return ResourceManager.GetString("MsgConfirmAPN", resourceCulture);
            }
        }
        
        internal static string MsgConfirmDataDateTimeFromFile {
            get {
                return ResourceManager.GetString("MsgConfirmDataDateTimeFromFile", resourceCulture);
            }
        }
        
        internal static string MsgConnectionDeleteConnection {
            get {
                return ResourceManager.GetString("MsgConnectionDeleteConnection", resourceCulture);
            }
        }
        
        internal static string MsgConnectionError {
            get {
                return ResourceManager.GetString("MsgConnectionError", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorBluetoothAddressNotValid {
            get {
                return ResourceManager.GetString("MsgConnectionErrorBluetoothAddressNotValid", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorConnectionLost {
            get {
                return ResourceManager.GetString("MsgConnectionErrorConnectionLost", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorIMSINotValid {
            get {
                return ResourceManager.GetString("MsgConnectionErrorIMSINotValid", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorModemNumberNotValid {
            get {
                return ResourceManager.GetString("MsgConnectionErrorModemNumberNotValid", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorNoBluetoothSelected {
            get {
                return ResourceManager.GetString("MsgConnectionErrorNoBluetoothSelected", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorOnlyStationConnection {
            get {
                return ResourceManager.GetString("MsgConnectionErrorOnlyStationConnection", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorOpenConnection {
            get {
                return ResourceManager.GetString("MsgConnectionErrorOpenConnection", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorOpenConnectionSerial {
            get {
                return ResourceManager.GetString("MsgConnectionErrorOpenConnectionSerial", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorParam {
            get {
                return ResourceManager.GetString("MsgConnectionErrorParam", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorSocketAddressNotValid {
            get {
                return ResourceManager.GetString("MsgConnectionErrorSocketAddressNotValid", resourceCulture);
            }
        }
        
        internal static string MsgConnectionErrorStationNumberNotValid {
            get {
                return ResourceManager.GetString("MsgConnectionErrorStationNumberNotValid", resourceCulture);
            }
        }
        
        internal static string MsgConnectionExistsNoSaving {
            get {
                return ResourceManager.GetString("MsgConnectionExistsNoSaving", resourceCulture);
            }
        }
        
        internal static string MsgConnectionExistsOverwrite {
            get {
                return ResourceManager.GetString("MsgConnectionExistsOverwrite", resourceCulture);
            }
        }
        
        internal static string MsgConnectionExistsOverwriteOrNew {
            get {
                return ResourceManager.GetString("MsgConnectionExistsOverwriteOrNew", resourceCulture);
            }
        }
        
        internal static string MsgConnectionFinishPolling {
            get {
                return ResourceManager.GetString("MsgConnectionFinishPolling", resourceCulture);
            }
        }
        
        internal static string MsgConnectionFinishSpectrumMode {
            get {
                return ResourceManager.GetString("MsgConnectionFinishSpectrumMode", resourceCulture);
            }
        }
        
        internal static string MsgConnectionIsConnected {
            get {
                return ResourceManager.GetString("MsgConnectionIsConnected", resourceCulture);
            }
        }
        
        internal static string MsgConnectionSaveChanges {
            get {
                return ResourceManager.GetString("MsgConnectionSaveChanges", resourceCulture);
            }
        }
        
        internal static string MsgConnectionSaved {
            get {
                return ResourceManager.GetString("MsgConnectionSaved", resourceCulture);
            }
        }
        
        internal static string MsgConnectionSelect {
            get {
                return ResourceManager.GetString("MsgConnectionSelect", resourceCulture);
            }
        }
        
        internal static string MsgConnectionStationConnection {
            get {
                return ResourceManager.GetString("MsgConnectionStationConnection", resourceCulture);
            }
        }
        
        internal static string MsgDataDeleteAllDataPointers {
            get {
                return ResourceManager.GetString("MsgDataDeleteAllDataPointers", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessageCodeError {
            get {
                return ResourceManager.GetString("MsgDataGapMessageCodeError", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessageMismatch {
            get {
                return ResourceManager.GetString("MsgDataGapMessageMismatch", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessageNoActivePlace {
            get {
                return ResourceManager.GetString("MsgDataGapMessageNoActivePlace", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessageNoActivePlaceInfo {
            get {
                return ResourceManager.GetString("MsgDataGapMessageNoActivePlaceInfo", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessageOverwritten {
            get {
                return ResourceManager.GetString("MsgDataGapMessageOverwritten", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessagePointerOverwritten1 {
            get {
                return ResourceManager.GetString("MsgDataGapMessagePointerOverwritten1", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessagePointerOverwritten2 {
            get {
                return ResourceManager.GetString("MsgDataGapMessagePointerOverwritten2", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessagePointerOverwritten2Info {
            get {
                return ResourceManager.GetString("MsgDataGapMessagePointerOverwritten2Info", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessagePointerOverwritten3 {
            get {
                return ResourceManager.GetString("MsgDataGapMessagePointerOverwritten3", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessageUnknown {
            get {
                return ResourceManager.GetString("MsgDataGapMessageUnknown", resourceCulture);
            }
        }
        
        internal static string MsgDataGapMessagRejectToStartPosition {
            get {
                return ResourceManager.GetString("MsgDataGapMessagRejectToStartPosition", resourceCulture);
            }
        }
        
        internal static string MsgDataNoStationFound {
            get {
                return ResourceManager.GetString("MsgDataNoStationFound", resourceCulture);
            }
        }
        
        internal static string MsgDataNoStationFoundCreate {
            get {
                return ResourceManager.GetString("MsgDataNoStationFoundCreate", resourceCulture);
            }
        }
        
        internal static string MsgDataResetDataMemory {
            get {
                return ResourceManager.GetString("MsgDataResetDataMemory", resourceCulture);
            }
        }
        
        internal static string MsgDeviceDelete {
            get {
                return ResourceManager.GetString("MsgDeviceDelete", resourceCulture);
            }
        }
        
        internal static string MsgDeviceListErrorAssignment {
            get {
                return ResourceManager.GetString("MsgDeviceListErrorAssignment", resourceCulture);
            }
        }
        
        internal static string MsgDeviceNoDeviceFound {
            get {
                return ResourceManager.GetString("MsgDeviceNoDeviceFound", resourceCulture);
            }
        }
        
        internal static string MsgDeviceNotFound {
            get {
                return ResourceManager.GetString("MsgDeviceNotFound", resourceCulture);
            }
        }
        
        internal static string MsgDeviceSensorTypeWrong {
            get {
                return ResourceManager.GetString("MsgDeviceSensorTypeWrong", resourceCulture);
            }
        }
        
        internal static string MsgDeviceWrong {
            get {
                return ResourceManager.GetString("MsgDeviceWrong", resourceCulture);
            }
        }
        
        internal static string MsgDischargeTableNoDischargeTable {
            get {
                return ResourceManager.GetString("MsgDischargeTableNoDischargeTable", resourceCulture);
            }
        }
        
        internal static string MsgDischargeTableNoRQ30 {
            get {
                return ResourceManager.GetString("MsgDischargeTableNoRQ30", resourceCulture);
            }
        }
        
        internal static string MsgDischargeTableToLessActiveLines {
            get {
                return ResourceManager.GetString("MsgDischargeTableToLessActiveLines", resourceCulture);
            }
        }
        
        internal static string MsgDischargeTableToManyActiveLines {
            get {
                return ResourceManager.GetString("MsgDischargeTableToManyActiveLines", resourceCulture);
            }
        }
        
        internal static string MsgErrorRadioConnectionOpen {
            get {
                return ResourceManager.GetString("MsgErrorRadioConnectionOpen", resourceCulture);
            }
        }
        
        internal static string MsgFileErrorInvalidFileNameWithName {
            get {
                return ResourceManager.GetString("MsgFileErrorInvalidFileNameWithName", resourceCulture);
            }
        }
        
        internal static string MsgFileErrorOpen {
            get {
                return ResourceManager.GetString("MsgFileErrorOpen", resourceCulture);
            }
        }
    }
}
