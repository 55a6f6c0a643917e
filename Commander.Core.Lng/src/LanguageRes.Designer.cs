namespace Commander.Core.Lng {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class LanguageRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LanguageRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Commander.Core.Lng.LanguageRes", typeof(LanguageRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string BaseDevices {
            get {
                return ResourceManager.GetString("BaseDevices", resourceCulture);
            }
        }
        
        internal static string BaseDeviceType {
            get {
                return ResourceManager.GetString("BaseDeviceType", resourceCulture);
            }
        }
        
        internal static string BaseDirectory {
            get {
                return ResourceManager.GetString("BaseDirectory", resourceCulture);
            }
        }
        
        internal static string BaseDistribution {
            get {
                return ResourceManager.GetString("BaseDistribution", resourceCulture);
            }
        }
        
        internal static string BaseEthernet {
            get {
                return ResourceManager.GetString("BaseEthernet", resourceCulture);
            }
        }
        
        internal static string BaseFile {
            get {
                return ResourceManager.GetString("BaseFile", resourceCulture);
            }
        }
        
        internal static string BaseFilter {
            get {
                return ResourceManager.GetString("BaseFilter", resourceCulture);
            }
        }
        
        internal static string BaseFirmwareVersions {
            get {
                return ResourceManager.GetString("BaseFirmwareVersions", resourceCulture);
            }
        }
        
        internal static string BaseLastDateTime {
            get {
                return ResourceManager.GetString("BaseLastDateTime", resourceCulture);
            }
        }
        
        internal static string BaseLogger {
            get {
                return ResourceManager.GetString("BaseLogger", resourceCulture);
            }
        }
        
        internal static string BaseLogging {
            get {
                return ResourceManager.GetString("BaseLogging", resourceCulture);
            }
        }
        
        internal static string BaseLowestPoint {
            get {
                return ResourceManager.GetString("BaseLowestPoint", resourceCulture);
            }
        }
        
        internal static string BaseMathExponent {
            get {
                return ResourceManager.GetString("BaseMathExponent", resourceCulture);
            }
        }
        
        internal static string BaseMCC {
            get {
                return ResourceManager.GetString("BaseMCC", resourceCulture);
            }
        }
        
        internal static string BaseMeasurementFile {
            get {
                return ResourceManager.GetString("BaseMeasurementFile", resourceCulture);
            }
        }
        
        internal static string BaseMeasurementRange {
            get {
                return ResourceManager.GetString("BaseMeasurementRange", resourceCulture);
            }
        }
        
        internal static string BaseMeasurementValue {
            get {
                return ResourceManager.GetString("BaseMeasurementValue", resourceCulture);
            }
        }
        
        internal static string BaseModbus {
            get {
                return ResourceManager.GetString("BaseModbus", resourceCulture);
            }
        }
        
        internal static string BaseModem {
            get {
                return ResourceManager.GetString("BaseModem", resourceCulture);
            }
        }
        
        internal static string BaseOverview {
            get {
                return ResourceManager.GetString("BaseOverview", resourceCulture);
            }
        }
        
        internal static string BaseParamDevicesFile {
            get {
                return ResourceManager.GetString("BaseParamDevicesFile", resourceCulture);
            }
        }
        
        internal static string BaseParameter {
            get {
                return ResourceManager.GetString("BaseParameter", resourceCulture);
            }
        }
        
        internal static string BaseParameters {
            get {
                return ResourceManager.GetString("BaseParameters", resourceCulture);
            }
        }
        
        internal static string BaseParamFile {
            get {
                return ResourceManager.GetString("BaseParamFile", resourceCulture);
            }
        }
        
        internal static string BasePoint {
            get {
                return ResourceManager.GetString("BasePoint", resourceCulture);
            }
        }
        
        internal static string BasePoints {
            get {
                return ResourceManager.GetString("BasePoints", resourceCulture);
            }
        }
        
        internal static string BaseProfile {
            get {
                return ResourceManager.GetString("BaseProfile", resourceCulture);
            }
        }
        
        internal static string BaseProfileFile {
            get {
                return ResourceManager.GetString("BaseProfileFile", resourceCulture);
            }
        }
        
        internal static string BaseProfileParameters {
            get {
                return ResourceManager.GetString("BaseProfileParameters", resourceCulture);
            }
        }
        
        internal static string BaseProtocol {
            get {
                return ResourceManager.GetString("BaseProtocol", resourceCulture);
            }
        }
        
        internal static string BaseProtocolAddress {
            get {
                return ResourceManager.GetString("BaseProtocolAddress", resourceCulture);
            }
        }
        
        internal static string BaseProtocolCheck {
            get {
                return ResourceManager.GetString("BaseProtocolCheck", resourceCulture);
            }
        }
        
        internal static string BaseProtocolSettings {
            get {
                return ResourceManager.GetString("BaseProtocolSettings", resourceCulture);
            }
        }
        
        internal static string BaseRadarGun {
            get {
                return ResourceManager.GetString("BaseRadarGun", resourceCulture);
            }
        }
        
        internal static string BaseRatingCurve {
            get {
                return ResourceManager.GetString("BaseRatingCurve", resourceCulture);
            }
        }
        
        internal static string BaseRS485 {
            get {
                return ResourceManager.GetString("BaseRS485", resourceCulture);
            }
        }
        
        internal static string BaseRS485Port {
            get {
                return ResourceManager.GetString("BaseRS485Port", resourceCulture);
            }
        }
        
        internal static string BaseRS485Protocol {
            get {
                return ResourceManager.GetString("BaseRS485Protocol", resourceCulture);
            }
        }
        
        internal static string BaseRS485Trigger {
            get {
                return ResourceManager.GetString("BaseRS485Trigger", resourceCulture);
            }
        }
        
        internal static string BaseSDI12 {
            get {
                return ResourceManager.GetString("BaseSDI12", resourceCulture);
            }
        }
        
        internal static string BaseSelfCheck {
            get {
                return ResourceManager.GetString("BaseSelfCheck", resourceCulture);
            }
        }
        
        internal static string BaseSensor {
            get {
                return ResourceManager.GetString("BaseSensor", resourceCulture);
            }
        }
        
        internal static string BaseSensors {
            get {
                return ResourceManager.GetString("BaseSensors", resourceCulture);
            }
        }
        
        internal static string BaseSensorType {
            get {
                return ResourceManager.GetString("BaseSensorType", resourceCulture);
            }
        }
        
        internal static string BaseShunt {
            get {
                return ResourceManager.GetString("BaseShunt", resourceCulture);
            }
        }
        
        internal static string BaseSmartSensor {
            get {
                return ResourceManager.GetString("BaseSmartSensor", resourceCulture);
            }
        }
        
        internal static string BaseSnowIce {
            get {
                return ResourceManager.GetString("BaseSnowIce", resourceCulture);
            }
        }
        
        internal static string BaseSocketAddress {
            get {
                return ResourceManager.GetString("BaseSocketAddress", resourceCulture);
            }
        }
        
        internal static string BaseSocketPort {
            get {
                return ResourceManager.GetString("BaseSocketPort", resourceCulture);
            }
        }
        
        internal static string BaseSpectra {
            get {
                return ResourceManager.GetString("BaseSpectra", resourceCulture);
            }
        }
        
        internal static string BaseSpectrum {
            get {
                return ResourceManager.GetString("BaseSpectrum", resourceCulture);
            }
        }
        
        internal static string BaseSpectrumFile {
            get {
                return ResourceManager.GetString("BaseSpectrumFile", resourceCulture);
            }
        }
        
        internal static string BaseStartUpTypeStartUp {
            get {
                return ResourceManager.GetString("BaseStartUpTypeStartUp", resourceCulture);
            }
        }
        
        internal static string BaseStation {
            get {
                return ResourceManager.GetString("BaseStation", resourceCulture);
            }
        }
        
        internal static string BaseStations {
            get {
                return ResourceManager.GetString("BaseStations", resourceCulture);
            }
        }
        
        internal static string BaseSwitch {
            get {
                return ResourceManager.GetString("BaseSwitch", resourceCulture);
            }
        }
        
        internal static string BaseSwitches {
            get {
                return ResourceManager.GetString("BaseSwitches", resourceCulture);
            }
        }
        
        internal static string BaseSwitchFormat {
            get {
                return ResourceManager.GetString("BaseSwitchFormat", resourceCulture);
            }
        }
        
        internal static string BaseSynchronizationTime {
            get {
                return ResourceManager.GetString("BaseSynchronizationTime", resourceCulture);
            }
        }
        
        internal static string BaseTargetValue {
            get {
                return ResourceManager.GetString("BaseTargetValue", resourceCulture);
            }
        }
        
        internal static string BaseTemperatureHumidity {
            get {
                return ResourceManager.GetString("BaseTemperatureHumidity", resourceCulture);
            }
        }
        
        internal static string BaseTimeEnd {
            get {
                return ResourceManager.GetString("BaseTimeEnd", resourceCulture);
            }
        }
        
        internal static string BaseTimeStart {
            get {
                return ResourceManager.GetString("BaseTimeStart", resourceCulture);
            }
        }
        
        internal static string BaseUser {
            get {
                return ResourceManager.GetString("BaseUser", resourceCulture);
            }
        }
        
        internal static string BaseWaterQuality {
            get {
                return ResourceManager.GetString("BaseWaterQuality", resourceCulture);
            }
        }
        
        internal static string BaseWind {
            get {
                return ResourceManager.GetString("BaseWind", resourceCulture);
            }
        }
        
        internal static string ButtonAddSubsensor {
            get {
                return ResourceManager.GetString("ButtonAddSubsensor", resourceCulture);
            }
        }
        
        internal static string ButtonAdoptDischargeTable {
            get {
                return ResourceManager.GetString("ButtonAdoptDischargeTable", resourceCulture);
            }
        }
        
        internal static string ButtonAPN {
            get {
                return ResourceManager.GetString("ButtonAPN", resourceCulture);
            }
        }
        
        internal static string ButtonAppend {
            get {
                return ResourceManager.GetString("ButtonAppend", resourceCulture);
            }
        }
        
        internal static string ButtonAssistant {
            get {
                return ResourceManager.GetString("ButtonAssistant", resourceCulture);
            }
        }
        
        internal static string ButtonAssistantConnection {
            get {
                return ResourceManager.GetString("ButtonAssistantConnection", resourceCulture);
            }
        }
        
        internal static string ButtonAssistantDataImport {
            get {
                return ResourceManager.GetString("ButtonAssistantDataImport", resourceCulture);
            }
        }
        
        internal static string ButtonAssistantDataUpload {
            get {
                return ResourceManager.GetString("ButtonAssistantDataUpload", resourceCulture);
            }
        }
        
        internal static string ButtonAssistantRadar {
            get {
                return ResourceManager.GetString("ButtonAssistantRadar", resourceCulture);
            }
        }
        
        internal static string ButtonCalculate {
            get {
                return ResourceManager.GetString("ButtonCalculate", resourceCulture);
            }
        }
        
        internal static string ButtonCancelMeasurement {
            get {
                return ResourceManager.GetString("ButtonCancelMeasurement", resourceCulture);
            }
        }
        
        internal static string ButtonCheckPort {
            get {
                return ResourceManager.GetString("ButtonCheckPort", resourceCulture);
            }
        }
        
        internal static string ButtonCheckPorts {
            get {
                return ResourceManager.GetString("ButtonCheckPorts", resourceCulture);
            }
        }
        
        internal static string ButtonClear {
            get {
                return ResourceManager.GetString("ButtonClear", resourceCulture);
            }
        }
        
        internal static string ButtonClearSpectrums {
            get {
                return ResourceManager.GetString("ButtonClearSpectrums", resourceCulture);
            }
        }
        
        internal static string ButtonCloseParam {
            get {
                return ResourceManager.GetString("ButtonCloseParam", resourceCulture);
            }
        }
        
        internal static string ButtonCollapseAll {
            get {
                return ResourceManager.GetString("ButtonCollapseAll", resourceCulture);
            }
        }
        
        internal static string ButtonCommanderProfile {
            get {
                return ResourceManager.GetString("ButtonCommanderProfile", resourceCulture);
            }
        }
        
        internal static string ButtonCommunication {
            get {
                return ResourceManager.GetString("ButtonCommunication", resourceCulture);
            }
        }
        
        internal static string ButtonConnect {
            get {
                return ResourceManager.GetString("ButtonConnect", resourceCulture);
            }
        }
        
        internal static string ButtonContinue {
            get {
                return ResourceManager.GetString("ButtonContinue", resourceCulture);
            }
        }
        
        internal static string ButtonCopy {
            get {
                return ResourceManager.GetString("ButtonCopy", resourceCulture);
            }
        }
        
        internal static string ButtonCreateSections {
            get {
                return ResourceManager.GetString("ButtonCreateSections", resourceCulture);
            }
        }
        
        internal static string ButtonCreateStation {
            get {
                return ResourceManager.GetString("ButtonCreateStation", resourceCulture);
            }
        }
        
        internal static string ButtonDataDateTimeFromFile {
            get {
                return ResourceManager.GetString("ButtonDataDateTimeFromFile", resourceCulture);
            }
        }
        
        internal static string ButtonDataStationExpanded {
            get {
                return ResourceManager.GetString("ButtonDataStationExpanded", resourceCulture);
            }
        }
        
        internal static string ButtonDataUpload {
            get {
                return ResourceManager.GetString("ButtonDataUpload", resourceCulture);
            }
        }
        
        internal static string ButtonDeleteAllDataPointers {
            get {
                return ResourceManager.GetString("ButtonDeleteAllDataPointers", resourceCulture);
            }
        }
        
        internal static string ButtonDeleteConnection {
            get {
                return ResourceManager.GetString("ButtonDeleteConnection", resourceCulture);
            }
        }
        
        internal static string ButtonDeleteDevices {
            get {
                return ResourceManager.GetString("ButtonDeleteDevices", resourceCulture);
            }
        }
        
        internal static string ButtonDeleteStation {
            get {
                return ResourceManager.GetString("ButtonDeleteStation", resourceCulture);
            }
        }
        
        internal static string ButtonDeselectAll {
            get {
                return ResourceManager.GetString("ButtonDeselectAll", resourceCulture);
            }
        }
        
        internal static string ButtonDiscard {
            get {
                return ResourceManager.GetString("ButtonDiscard", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemAdd {
            get {
                return ResourceManager.GetString("ButtonDischargeItemAdd", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemInsert {
            get {
                return ResourceManager.GetString("ButtonDischargeItemInsert", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemRemove {
            get {
                return ResourceManager.GetString("ButtonDischargeItemRemove", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsActivateAll {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsActivateAll", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsActiveOnly {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsActiveOnly", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsDeactivateAll {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsDeactivateAll", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsDistributeAll {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsDistributeAll", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsDistributeAutomatic {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsDistributeAutomatic", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemSetAutomatic {
            get {
                return ResourceManager.GetString("ButtonDischargeItemSetAutomatic", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsKFactorToAutoAll {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsKFactorToAutoAll", resourceCulture);
            }
        }
        
        internal static string ButtonDischargeItemsReverse {
            get {
                return ResourceManager.GetString("ButtonDischargeItemsReverse", resourceCulture);
            }
        }
        
        internal static string ButtonDisconnect {
            get {
                return ResourceManager.GetString("ButtonDisconnect", resourceCulture);
            }
        }
        
        internal static string ButtonDisplayArea {
            get {
                return ResourceManager.GetString("ButtonDisplayArea", resourceCulture);
            }
        }
        
        internal static string ButtonEditProfile {
            get {
                return ResourceManager.GetString("ButtonEditProfile", resourceCulture);
            }
        }
        
        internal static string ButtonEscape {
            get {
                return ResourceManager.GetString("ButtonEscape", resourceCulture);
            }
        }
        
        internal static string ButtonExpandAll {
            get {
                return ResourceManager.GetString("ButtonExpandAll", resourceCulture);
            }
        }
        
        internal static string ButtonExportStations {
            get {
                return ResourceManager.GetString("ButtonExportStations", resourceCulture);
            }
        }
        
        internal static string ButtonExportStationsFolder {
            get {
                return ResourceManager.GetString("ButtonExportStationsFolder", resourceCulture);
            }
        }
        
        internal static string ButtonExportStationsZip {
            get {
                return ResourceManager.GetString("ButtonExportStationsZip", resourceCulture);
            }
        }
        
        internal static string ButtonExternalStorage {
            get {
                return ResourceManager.GetString("ButtonExternalStorage", resourceCulture);
            }
        }
        
        internal static string ButtonHome {
            get {
                return ResourceManager.GetString("ButtonHome", resourceCulture);
            }
        }
        
        internal static string ButtonImportCommanderProfile {
            get {
                return ResourceManager.GetString("ButtonImportCommanderProfile", resourceCulture);
            }
        }
        
        internal static string ButtonImportCsvFile {
            get {
                return ResourceManager.GetString("ButtonImportCsvFile", resourceCulture);
            }
        }
        
        internal static string ButtonImportDataFile {
            get {
                return ResourceManager.GetString("ButtonImportDataFile", resourceCulture);
            }
        }
        
        internal static string ButtonImportDataFolder {
            get {
                return ResourceManager.GetString("ButtonImportDataFolder", resourceCulture);
            }
        }
        
        internal static string ButtonImportProfile {
            get {
                return ResourceManager.GetString("ButtonImportProfile", resourceCulture);
            }
        }
        
        internal static string ButtonImportStations {
            get {
                return ResourceManager.GetString("ButtonImportStations", resourceCulture);
            }
        }
        
        internal static string ButtonInitLists {
            get {
                return ResourceManager.GetString("ButtonInitLists", resourceCulture);
            }
        }
        
        internal static string ButtonInternalStorage {
            get {
                return ResourceManager.GetString("ButtonInternalStorage", resourceCulture);
            }
        }
        
        internal static string ButtonKeep {
            get {
                return ResourceManager.GetString("ButtonKeep", resourceCulture);
            }
        }
        
        internal static string ButtonLoadCameraImages {
            get {
                return ResourceManager.GetString("ButtonLoadCameraImages", resourceCulture);
            }
        }
        
        internal static string ButtonLoadDataArchive {
            get {
                return ResourceManager.GetString("ButtonLoadDataArchive", resourceCulture);
            }
        }
        
        internal static string ButtonLoadDataDump {
            get {
                return ResourceManager.GetString("ButtonLoadDataDump", resourceCulture);
            }
        }
        
        internal static string ButtonLoadDataMaintenance {
            get {
                return ResourceManager.GetString("ButtonLoadDataMaintenance", resourceCulture);
            }
        }
        
        internal static string ButtonLoadParamDevice {
            get {
                return ResourceManager.GetString("ButtonLoadParamDevice", resourceCulture);
            }
        }
        
        internal static string ButtonLoadParamDevices {
            get {
                return ResourceManager.GetString("ButtonLoadParamDevices", resourceCulture);
            }
        }
        
        internal static string ButtonLoadParamDeviceSynchronize {
            get {
                return ResourceManager.GetString("ButtonLoadParamDeviceSynchronize", resourceCulture);
            }
        }
        
        internal static string ButtonMeasurementDataClear {
            get {
                return ResourceManager.GetString("ButtonMeasurementDataClear", resourceCulture);
            }
        }
        
        internal static string ButtonModeConnections {
            get {
                return ResourceManager.GetString("ButtonModeConnections", resourceCulture);
            }
        }
        
        internal static string ButtonModeData {
            get {
                return ResourceManager.GetString("ButtonModeData", resourceCulture);
            }
        }
        
        internal static string ButtonModeHome {
            get {
                return ResourceManager.GetString("ButtonModeHome", resourceCulture);
            }
        }
        
        internal static string ButtonModeMeasurement {
            get {
                return ResourceManager.GetString("ButtonModeMeasurement", resourceCulture);
            }
        }
        
        internal static string ButtonModeOverlay {
            get {
                return ResourceManager.GetString("ButtonModeOverlay", resourceCulture);
            }
        }
        
        internal static string ButtonModeProfile {
            get {
                return ResourceManager.GetString("ButtonModeProfile", resourceCulture);
            }
        }
        
        internal static string ButtonModeProfiler {
            get {
                return ResourceManager.GetString("ButtonModeProfiler", resourceCulture);
            }
        }
        
        internal static string ButtonModeSchema {
            get {
                return ResourceManager.GetString("ButtonModeSchema", resourceCulture);
            }
        }
        
        internal static string ButtonModeSensorDatabase {
            get {
                return ResourceManager.GetString("ButtonModeSensorDatabase", resourceCulture);
            }
        }
        
        internal static string ButtonModeSpectrum {
            get {
                return ResourceManager.GetString("ButtonModeSpectrum", resourceCulture);
            }
        }
        
        internal static string ButtonModeStations {
            get {
                return ResourceManager.GetString("ButtonModeStations", resourceCulture);
            }
        }
        
        internal static string ButtonModeTerminal {
            get {
                return ResourceManager.GetString("ButtonModeTerminal", resourceCulture);
            }
        }
        
        internal static string ButtonMultipleAxes {
            get {
                return ResourceManager.GetString("ButtonMultipleAxes", resourceCulture);
            }
        }
        
        internal static string ButtonNewConnection {
            get {
                return ResourceManager.GetString("ButtonNewConnection", resourceCulture);
            }
        }
        
        internal static string ButtonNewProfile {
            get {
                return ResourceManager.GetString("ButtonNewProfile", resourceCulture);
            }
        }
        
        internal static string ButtonNewStation {
            get {
                return ResourceManager.GetString("ButtonNewStation", resourceCulture);
            }
        }
        
        internal static string ButtonOpenDataDirectory {
            get {
                return ResourceManager.GetString("ButtonOpenDataDirectory", resourceCulture);
            }
        }
        
        internal static string ButtonOpenDataFile {
            get {
                return ResourceManager.GetString("ButtonOpenDataFile", resourceCulture);
            }
        }
        
        internal static string ButtonOpenDialog {
            get {
                return ResourceManager.GetString("ButtonOpenDialog", resourceCulture);
            }
        }
        
        internal static string ButtonOpenLocal {
            get {
                return ResourceManager.GetString("ButtonOpenLocal", resourceCulture);
            }
        }
        
        internal static string ButtonOpenParamDevicesFile {
            get {
                return ResourceManager.GetString("ButtonOpenParamDevicesFile", resourceCulture);
            }
        }
        
        internal static string ButtonOpenParamFile {
            get {
                return ResourceManager.GetString("ButtonOpenParamFile", resourceCulture);
            }
        }
        
        internal static string ButtonOpenProfileFile {
            get {
                return ResourceManager.GetString("ButtonOpenProfileFile", resourceCulture);
            }
        }
        
        internal static string ButtonOpenProfilerFile {
            get {
                return ResourceManager.GetString("ButtonOpenProfilerFile", resourceCulture);
            }
        }
        
        internal static string ButtonOpenShared {
            get {
                return ResourceManager.GetString("ButtonOpenShared", resourceCulture);
            }
        }
        
        internal static string ButtonOpenSpectrum {
            get {
                return ResourceManager.GetString("ButtonOpenSpectrum", resourceCulture);
            }
        }
        
        internal static string ButtonOverwrite {
            get {
                return ResourceManager.GetString("ButtonOverwrite", resourceCulture);
            }
        }
        
        internal static string ButtonPaste {
            get {
                return ResourceManager.GetString("ButtonPaste", resourceCulture);
            }
        }
        
        internal static string ButtonPdf {
            get {
                return ResourceManager.GetString("ButtonPdf", resourceCulture);
            }
        }
        
        internal static string ButtonPerformMeasurement {
            get {
                return ResourceManager.GetString("ButtonPerformMeasurement", resourceCulture);
            }
        }
        
        internal static string ButtonPlotData {
            get {
                return ResourceManager.GetString("ButtonPlotData", resourceCulture);
            }
        }
        
        internal static string ButtonPlotProfile {
            get {
                return ResourceManager.GetString("ButtonPlotProfile", resourceCulture);
            }
        }
        
        internal static string ButtonPlotSpectrum {
            get {
                return ResourceManager.GetString("ButtonPlotSpectrum", resourceCulture);
            }
        }
        
        internal static string ButtonPolling {
            get {
                return ResourceManager.GetString("ButtonPolling", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsAddCircle {
            get {
                return ResourceManager.GetString("ButtonProfileItemsAddCircle", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsAddPoint {
            get {
                return ResourceManager.GetString("ButtonProfileItemsAddPoint", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsAddRectangle {
            get {
                return ResourceManager.GetString("ButtonProfileItemsAddRectangle", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsAddTrapeze {
            get {
                return ResourceManager.GetString("ButtonProfileItemsAddTrapeze", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsCompositeShapes {
            get {
                return ResourceManager.GetString("ButtonProfileItemsCompositeShapes", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsInsertCircle {
            get {
                return ResourceManager.GetString("ButtonProfileItemsInsertCircle", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsInsertPoint {
            get {
                return ResourceManager.GetString("ButtonProfileItemsInsertPoint", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsInsertRectangle {
            get {
                return ResourceManager.GetString("ButtonProfileItemsInsertRectangle", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsInsertTrapeze {
            get {
                return ResourceManager.GetString("ButtonProfileItemsInsertTrapeze", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsRemove {
            get {
                return ResourceManager.GetString("ButtonProfileItemsRemove", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsRemoveAll {
            get {
                return ResourceManager.GetString("ButtonProfileItemsRemoveAll", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsRemoveAllPoints {
            get {
                return ResourceManager.GetString("ButtonProfileItemsRemoveAllPoints", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsRemovePoint {
            get {
                return ResourceManager.GetString("ButtonProfileItemsRemovePoint", resourceCulture);
            }
        }
        
        internal static string ButtonProfileItemsSimpleShapes {
            get {
                return ResourceManager.GetString("ButtonProfileItemsSimpleShapes", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerMeasurement {
            get {
                return ResourceManager.GetString("ButtonProfilerMeasurement", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerMeasurementAdd {
            get {
                return ResourceManager.GetString("ButtonProfilerMeasurementAdd", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerMeasurementRemove {
            get {
                return ResourceManager.GetString("ButtonProfilerMeasurementRemove", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerPassageNew {
            get {
                return ResourceManager.GetString("ButtonProfilerPassageNew", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionActivateAll {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionActivateAll", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionAdd {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionAdd", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionAddMultiple {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionAddMultiple", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionBack {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionBack", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionDeactivateAll {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionDeactivateAll", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionForward {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionForward", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionInsert {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionInsert", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionLeft {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionLeft", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionRemove {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionRemove", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionRemoveAll {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionRemoveAll", resourceCulture);
            }
        }
        
        internal static string ButtonProfilerSectionRight {
            get {
                return ResourceManager.GetString("ButtonProfilerSectionRight", resourceCulture);
            }
        }
        
        internal static string ButtonProfileToPdf {
            get {
                return ResourceManager.GetString("ButtonProfileToPdf", resourceCulture);
            }
        }
        
        internal static string ButtonReceive {
            get {
                return ResourceManager.GetString("ButtonReceive", resourceCulture);
            }
        }
        
        internal static string ButtonReceiveText {
            get {
                return ResourceManager.GetString("ButtonReceiveText", resourceCulture);
            }
        }
        
        internal static string ButtonReferenceItemAdd {
            get {
                return ResourceManager.GetString("ButtonReferenceItemAdd", resourceCulture);
            }
        }
        
        internal static string ButtonReferenceItemInsert {
            get {
                return ResourceManager.GetString("ButtonReferenceItemInsert", resourceCulture);
            }
        }
        
        internal static string ButtonReferenceItemRemove {
            get {
                return ResourceManager.GetString("ButtonReferenceItemRemove", resourceCulture);
            }
        }
        
        internal static string ButtonRenameStation {
            get {
                return ResourceManager.GetString("ButtonRenameStation", resourceCulture);
            }
        }
        
        internal static string ButtonRepeat {
            get {
                return ResourceManager.GetString("ButtonRepeat", resourceCulture);
            }
        }
        
        internal static string ButtonRequestValues {
            get {
                return ResourceManager.GetString("ButtonRequestValues", resourceCulture);
            }
        }
        
        internal static string ButtonResetDataMemory {
            get {
                return ResourceManager.GetString("ButtonResetDataMemory", resourceCulture);
            }
        }
        
        internal static string ButtonResetSchemas {
            get {
                return ResourceManager.GetString("ButtonResetSchemas", resourceCulture);
            }
        }
        
        internal static string ButtonRestore {
            get {
                return ResourceManager.GetString("ButtonRestore", resourceCulture);
            }
        }
        
        internal static string ButtonReturn {
            get {
                return ResourceManager.GetString("ButtonReturn", resourceCulture);
            }
        }
        
        internal static string ButtonRoughnessItemAdd {
            get {
                return ResourceManager.GetString("ButtonRoughnessItemAdd", resourceCulture);
            }
        }
        
        internal static string ButtonRoughnessItemInsert {
            get {
                return ResourceManager.GetString("ButtonRoughnessItemInsert", resourceCulture);
            }
        }
        
        internal static string ButtonRoughnessItemRemove {
            get {
                return ResourceManager.GetString("ButtonRoughnessItemRemove", resourceCulture);
            }
        }
        
        internal static string ButtonRoute {
            get {
                return ResourceManager.GetString("ButtonRoute", resourceCulture);
            }
        }
        
        internal static string ButtonRSSIGet {
            get {
                return ResourceManager.GetString("ButtonRSSIGet", resourceCulture);
            }
        }
        
        internal static string ButtonRSSISet {
            get {
                return ResourceManager.GetString("ButtonRSSISet", resourceCulture);
            }
        }
    }
}
