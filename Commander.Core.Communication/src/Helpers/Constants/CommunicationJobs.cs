/*
 * Identifies each job the communication layer can be asked to run. Values are sequential
 * identifiers, not bits, so jobs are not combined. The explicit hex values run without gaps from
 * None at 0x00 to SendConnectParameters at 0x3B. CommunicationJobValueConverter maps a job to its
 * label; several jobs share one label, and jobs it does not list get an empty string.
 */
namespace Commander.Core.Communication.Helpers.Constants
{
    public enum CommunicationJobs
    {
        None                                = 0x00,
                                            
        Connect                             = 0x01,
        Disconnect                          = 0x02,
                                            
        Route                               = 0x03,
        RouteWithoutBeQuiet                 = 0x04,
        Unroute                             = 0x05,
                                            
        LoadParamDevice                     = 0x06,
        LoadParamDevices                    = 0x07,
                                            
        SendParamDeviceComplete             = 0x08,
        SendParamDeviceModified             = 0x09,
        SendParamDevicesModified            = 0x0A,
        SendParamSubdevicesComplete         = 0x0B,
        SendParamSubdevicesModified         = 0x0C,
                                            
        SetupDevice                         = 0x0D,
        /// <summary>
        /// LoadUnsentParamDevice (0x0E) and LoadPriorityParamDevice (0x1E) are numerically apart
        /// from LoadParamDevice, yet the converter labels both as a single-device parameter load.
        /// </summary>
        LoadUnsentParamDevice               = 0x0E,
        LoadSchemaDevice                    = 0x0F,
                                            
        PerformCommand                      = 0x10,
        PerformReadCommand                  = 0x11,
                                            
        SendDateTime                        = 0x12,
                                            
        StartPolling                        = 0x13,
        StartPollingStorage                 = 0x14,
        StopPolling                         = 0x15,
                                            
        StartSpectrumMode                   = 0x16,
        StopSpectrumMode                    = 0x17,
                                            
        StartLoadCameraImages               = 0x18,

        SendDischargeTableWithAdopt         = 0x19,
        SendDischargeTableWithoutAdopt      = 0x1A,
        SendDischargeTableToConversionTable = 0x1B,
        /// <summary>
        /// The two discharge-table loads have no converter case, so they show an empty label,
        /// unlike the three sends above.
        /// </summary>
        LoadDischargeTable                  = 0x1C,
        LoadDischargeTableToConversionTable = 0x1D,
        LoadPriorityParamDevice             = 0x1E,

        LoadDefaultParamDevice              = 0x1F,

        LoadDataArchive                     = 0x20,
        LoadDataMaintenance                 = 0x21,
        LoadDataDump                        = 0x22,

        DeleteAllDataPointers               = 0x23,
        ResetDataMemory                     = 0x24,

        ScanDevices                         = 0x25,
        ScanDevicesAssistant                = 0x26,

        CheckPort                           = 0x27,
        CheckPorts                          = 0x28,
        CheckPortsForDevice                 = 0x29,
        CheckPortsDevices                   = 0x2A,
        CheckDevice                         = 0x2B,
        CheckBluetooth                      = 0x2C,
        CheckBluetoothNoConfirm             = 0x2D,

        /// <summary>
        /// The sensor, measurement and calibration jobs from InitSensor to CalibrationStop (0x2E to
        /// 0x39) also have no converter case.
        /// </summary>
        InitSensor                          = 0x2E,
        FinishSensor                        = 0x2F,
        StartMeasurement                    = 0x30,
        StopMeasurement                     = 0x31,
        SendParameters                      = 0x32,
        RequestParameters                   = 0x33,
        RequestValuesPushing                = 0x34,
        RequestValuesMeasurement            = 0x35,
        BluetoothAddress                    = 0x36,

        CalibrationStart                    = 0x37,
        CalibrationAddition                 = 0x38,
        CalibrationStop                     = 0x39,

        GetSensorInitParam                  = 0x3A,
        SendConnectParameters               = 0x3B,

        /// <summary>
        /// Values from here on are implicit and continue from 0x3B. These four are 0x3C to 0x3F,
        /// and ReadMemFileMaintenance through TestModeStart are 0x40 to 0x49. Inserting a member
        /// above them renumbers the rest, so stored values would map to other jobs.
        /// </summary>
        DataLoadSensorMeasurementByID,
        DataLoadSensorMeasurementLast,
        DataSensorMeasurementsList,
        DataAddSensorMeasurement,

        /// <summary>
        /// Jobs that the communication objects handle but that this program does not start.
        /// </summary>
        ReadMemFileMaintenance,
        ScanFirmware,
        ScanDeviceIdentify,
        DockingDevice,
        ReadRegisterFile,
        WriteRegisterFile,
        DownloadConfig,
        DownloadConstants,
        DownloadSettings,
        TestModeStart,
    }
}
