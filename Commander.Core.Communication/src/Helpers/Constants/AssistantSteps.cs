/*
 * Enumerates the screens or stages an assistant can show, grouped by workflow. The groups are
 * finishing, messages, connection setup, radar parameters and measurement, data import and upload,
 * radio, radar assessment, schema, calibration and parameter files. Values are implicit and count
 * up from None at 0 in declaration order; the trailing comments record those numbers. Inserting or
 * reordering a member shifts every later value, so stored integers and the trailing comments would
 * stop matching.
 */
namespace Commander.Core.Communication.Helpers.Constants
{
    public enum AssistantSteps
    {
        None,                               // 0

        /// <summary>
        /// There are two ways to end: completed, or finishing with a back option.
        /// </summary>
        FinishCompleted,                    // 1
        FinishWithBack,                     // 2

        MessageLoadParameter,               // 3
        MessageRadarParameter,              // 4

        ConnectionTargetDevice,             // 5

        /// <summary>
        /// A connection-type choice comes first. Then there is an init step for each transport:
        /// serial, serial port, Bluetooth, IP call, socket, modem and radio. Parameter steps follow
        /// for IP call, socket and modem only.
        /// </summary>
        ConnectionConnectionType,           // 6
        ConnectionConnectionInitSerial,     // 7
        ConnectionConnectionInitSerialPort, // 8
        ConnectionConnectionInitBluetooth,  // 9
        ConnectionConnectionInitIPCall,     //10
        ConnectionConnectionInitSocket,     //11
        ConnectionConnectionInitModem,      //12
        ConnectionConnectionInitRadio,      //13
        ConnectionConnectionParameterIPCall,//14
        ConnectionConnectionParameterSocket,//15
        ConnectionConnectionParameterModem, //16

        ConnectionCheckDevice,              //17
        ConnectionCheckPort,                //18

        ConnectionScanPorts,                //19
        ConnectionScanBluetooth,            //20
        ConnectionBluetoothScanType,        //21
        ConnectionMessageDeviceSwitchOn,    //22
        ConnectionMessageBluetoothSwitchOn, //23

        /// <summary>
        /// Creating a new connection has one step per transport, with no serial-port variant.
        /// </summary>
        ConnectionNewConnectionExists,      //24
        ConnectionNewConnectionCreateSerial,//25
        ConnectionNewConnectionCreateBluetooth,//26
        ConnectionNewConnectionCreateIPCall,//27
        ConnectionNewConnectionCreateSocket,//28
        ConnectionNewConnectionCreateModem, //29
        ConnectionNewConnectionCreateRadio, //30

        ConnectionSelectBluetoothDevice,    //31
        ConnectionScanDevices,              //32

        /// <summary>
        /// Station checks separate a new station, an existing one and an identical one.
        /// </summary>
        ConnectionStationCheckNew,          //33
        ConnectionStationCheckExisting,     //34
        ConnectionStationCheckIdentical,    //35

        ConnectionLoadSchema,               //36
        ConnectionSendStationNumber,        //37

        RadarParameterCommon,               //38
        RadarParameterUnits,                //39
        RadarParameterVelocity,             //40
        RadarParameterProfiler,             //41

        MakeMeasurement,                    //42
        RadarMeasurementWait,               //43
        RadarMeasurementResults,            //44

        LoadParameter,                      //45
        SendParameter,                      //46

        Connect,                            //47
        Disconnect,                         //48

        DataImportFolder,                   //49
        DataImportFiles,                    //50
        DataImportImport,                   //51
        DataImportNewStation,               //52

        DataUploadFile,                     //53
        DataUploadItems,                    //54
        DataUploadItemNew,                  //55
        DataUploadItemWebserver,            //56
        DataUploadItemFtp,                  //57
        DataUploadUpload,                   //58

        RadioStartup,                       //59
        RadioConnection,                    //60
        RadioRegion,                        //61
        RadioPower,                         //62
        RadioFrequency,                     //63
        RadioAddressing,                    //64
        RadioStick,                         //65
        RadioMelvatoChannel,                 //66
        RadioSend,                          //67
        RadioCommands,                      //68
        RadioReceive,                       //69
        RadioAnalysis,                      //70
        RadioSetup,                         //71

        /// <summary>
        /// Radar assessment steps are declared in this order: send assessment parameters, start
        /// spectrum mode, perform, stop spectrum mode, send the original parameters, and show the
        /// result.
        /// </summary>
        RadarAssessmentStartup,             //72
        RadarAssessmentLoadParameter,       //73
        RadarAssessmentParameter,           //74
        RadarAssessmentSettings,            //75
        RadarAssessmentSendParameterAssessment,//76
        RadarAssessmentStartSpectrumMode,   //77
        RadarAssessmentPerform,             //78
        RadarAssessmentStopSpectrumMode,    //79
        RadarAssessmentSendParameterOriginal,//80
        RadarAssessmentResult,              //81


        /// <summary>
        /// The blank lines above reserve no numbers, so SchemaExternalProtocol follows
        /// RadarAssessmentResult (81) as 82.
        /// </summary>
        SchemaExternalProtocol,             //82

        /// <summary>
        /// Calibration steps 83 to 90 are declared in this order: preparation, volume, probe
        /// insertion, first measurement, addition, confirmation, summary, and after-works.
        /// </summary>
        CalibrationPreparation,             //83
        CalibrationCalibrationVolume,       //84
        CalibrationProbeInsertion,          //85
        CalibrationFirstMeasurement,        //86
        CalibrationAddition,                //87
        CalibrationAdditionConfirmed,       //88
        CalibrationAdditionSummary,         //89
        CalibrationAfterWorks,              //90

        /// <summary>
        /// Bluetooth and scan result steps that stepping back passes over.
        /// </summary>
        ConnectionBluetoothOff,             //91
        ConnectionBluetoothScreenOff,       //92
        ConnectionScanDevicesNotFound,      //93

        /// <summary>
        /// Radio parameter steps: parameter file chosen and loaded, basic parameters edited,
        /// parameters saved.
        /// </summary>
        SelectAndLoadParameterFile,         //94
        EditParameterBasic,                 //95
        Save,                               //96
    }
}
