/*
 * Turns a CommunicationJobs value into display text for MvvmCross bindings by looking up a
 * resource key through LanguageMng.Instance. Several jobs share one key, so related jobs show the
 * same label, and some jobs borrow another group's key. None, and any job without a case, yields
 * an empty string instead of a lookup. Only the forward Convert direction is defined here.
 */
using System;
using System.Globalization;
using System.Text;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Communication.Helpers.Constants;

namespace Commander.Core.Communication.Converters
{
    /// <summary>
    /// Bind it to a property of type CommunicationJobs. The parameter and culture arguments are
    /// ignored, so the output depends only on the job and on the language LanguageMng currently
    /// serves.
    /// </summary>
    public class CommunicationJobValueConverter : MvxValueConverter<CommunicationJobs, string>
    {
        /// <summary>
        /// Each case calls GetString with a fixed key on every conversion, so a language change
        /// shows on the next conversion without recreating the converter.
        /// </summary>
        protected override string Convert(CommunicationJobs value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case CommunicationJobs.Connect:
                    return LanguageMng.Instance.GetString("CommunicationJobConnect");
                case CommunicationJobs.Disconnect:
                    return LanguageMng.Instance.GetString("CommunicationJobDisconnect");
                // Both routing variants share one label.
                case CommunicationJobs.Route:
                case CommunicationJobs.RouteWithoutBeQuiet:
                    return LanguageMng.Instance.GetString("CommunicationJobRoute");
                case CommunicationJobs.Unroute:
                    return LanguageMng.Instance.GetString("CommunicationJobUnroute");
                // Normal, unsent and priority parameter loads all show the single-device load
                // text.
                case CommunicationJobs.LoadParamDevice:
                case CommunicationJobs.LoadUnsentParamDevice:
                case CommunicationJobs.LoadPriorityParamDevice:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadParamDevice");
                case CommunicationJobs.LoadParamDevices:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadParamDevices");
                // A complete send to the device and a complete send to its subdevices show the
                // same text.
                case CommunicationJobs.SendParamDeviceComplete:
                case CommunicationJobs.SendParamSubdevicesComplete:
                    return LanguageMng.Instance.GetString("CommunicationJobSendParamDeviceComplete");
                case CommunicationJobs.SendParamDeviceModified:
                case CommunicationJobs.SendParamDevicesModified:
                case CommunicationJobs.SendParamSubdevicesModified:
                    return LanguageMng.Instance.GetString("CommunicationJobSendParamDeviceModified");
                case CommunicationJobs.SetupDevice:
                    return LanguageMng.Instance.GetString("CommunicationJobSetupDevice");
                // A default-parameter load is labelled with the schema-load text, not with a
                // parameter-load text.
                case CommunicationJobs.LoadSchemaDevice:
                case CommunicationJobs.LoadDefaultParamDevice:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadSchemaDevice");
                case CommunicationJobs.PerformCommand:
                case CommunicationJobs.PerformReadCommand:
                    return LanguageMng.Instance.GetString("CommunicationJobPerformCommand");
                case CommunicationJobs.SendDateTime:
                    return LanguageMng.Instance.GetString("CommunicationJobSendDateTime");
                case CommunicationJobs.StartPolling:
                case CommunicationJobs.StartPollingStorage:
                    return LanguageMng.Instance.GetString("CommunicationJobStartPolling");
                case CommunicationJobs.StopPolling:
                    return LanguageMng.Instance.GetString("CommunicationJobStopPolling");
                case CommunicationJobs.StartSpectrumMode:
                    return LanguageMng.Instance.GetString("CommunicationJobStartSpectrumMode");
                case CommunicationJobs.StopSpectrumMode:
                    return LanguageMng.Instance.GetString("CommunicationJobStopSpectrumMode");
                // All three discharge-table sends share one label. LoadDischargeTable and
                // LoadDischargeTableToConversionTable have no case, so they reach default.
                case CommunicationJobs.SendDischargeTableWithAdopt:
                case CommunicationJobs.SendDischargeTableWithoutAdopt:
                case CommunicationJobs.SendDischargeTableToConversionTable:
                    return LanguageMng.Instance.GetString("CommunicationJobSendDischargeTable");
                case CommunicationJobs.StartLoadCameraImages:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadCameraImages");
                case CommunicationJobs.LoadDataArchive:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadDataArchive");
                case CommunicationJobs.LoadDataMaintenance:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadDataMaintenance");
                case CommunicationJobs.LoadDataDump:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadDataDump");
                case CommunicationJobs.DeleteAllDataPointers:
                    return LanguageMng.Instance.GetString("CommunicationJobDeleteAllDataPointers");
                case CommunicationJobs.ResetDataMemory:
                    return LanguageMng.Instance.GetString("CommunicationJobResetDataMemory");
                case CommunicationJobs.ScanDevices:
                case CommunicationJobs.ScanDevicesAssistant:
                    return LanguageMng.Instance.GetString("CommunicationJobScanDevices");
                case CommunicationJobs.CheckPort:
                    return LanguageMng.Instance.GetString("CommunicationJobCheckPort");
                case CommunicationJobs.CheckPorts:
                    return LanguageMng.Instance.GetString("CommunicationJobCheckPorts");
                case CommunicationJobs.CheckPortsForDevice:
                    return LanguageMng.Instance.GetString("CommunicationJobCheckPortsForDevice");
                case CommunicationJobs.CheckPortsDevices:
                    return LanguageMng.Instance.GetString("CommunicationJobCheckPortsDevices");
                case CommunicationJobs.CheckDevice:
                    return LanguageMng.Instance.GetString("CommunicationJobCheckDevice");
                case CommunicationJobs.CheckBluetooth:
                case CommunicationJobs.CheckBluetoothNoConfirm:
                    return LanguageMng.Instance.GetString("CommunicationJobCheckBluetooth");
                // GetSensorInitParam reuses the parameter-load key and SendConnectParameters
                // reuses the modified-send key, so these sensor jobs read like the device jobs.
                case CommunicationJobs.GetSensorInitParam:
                    return LanguageMng.Instance.GetString("CommunicationJobLoadParamDevice");
                case CommunicationJobs.SendConnectParameters:
                    return LanguageMng.Instance.GetString("CommunicationJobSendParamDeviceModified");
                case CommunicationJobs.DataLoadSensorMeasurementByID:
                case CommunicationJobs.DataLoadSensorMeasurementLast:
                    return LanguageMng.Instance.GetString("CommunicationJobDataLoadSensorMeasurement");
                case CommunicationJobs.DataSensorMeasurementsList:
                    return LanguageMng.Instance.GetString("CommunicationJobDataSensorMeasurementsList");
                case CommunicationJobs.DataAddSensorMeasurement:
                    return LanguageMng.Instance.GetString("CommunicationJobDataAddSensorMeasurement");
                case CommunicationJobs.None:
                    return "";
                // Jobs with no case land here: the discharge-table loads, InitSensor through
                // CalibrationStop, and the jobs from ReadMemFileMaintenance on. They return the
                // same empty string as None.
                default:
                    return "";
            }
        }
    }
}
