/*
 * Validates, saves and deletes tracer sensor records, using the resolved IUserInteraction service
 * for alerts and confirmations and returning integer status codes. SaveSensor runs CheckParameters
 * and then CheckOverwrite. CheckOverwrite calls CheckIDExists and, after an optional confirmation,
 * Save, which writes the sensor and then adds it to the shared
 * DatabaseListModel.Instance.TQSensorsList. Delete and DeleteItems remove entries from that same
 * list while a wait indicator is shown. All user-facing texts are fetched from
 * LanguageMng.Instance by key.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Commander.Core.Database.Helper.Database;
using Commander.Core.Base.Helpers.Database;
using MvvmCross;
using Melvato.Core.Common.Services;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Base.Helpers.TQ;

namespace Commander.Core.Database.Helper.TQ.Sensor
{
    public class TQSensorAsyncHelper
    {
        #region Methods

        #region Public

        /// <summary>
        /// Returns -1060 when validation fails, with no further prompt. Otherwise it returns the
        /// result of CheckOverwrite: 98 when the user declines an overwrite, or else whatever Save
        /// returns.
        /// </summary>
        public static async Task<int> SaveSensor(TQSensorObject sensor, TQSensorObject selectedsensor)
        {
            if (CheckParameters(sensor))
            {
                return await CheckOverwrite(sensor, selectedsensor);
            }
            return -1060;
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Checks the fields in order and stops at the first failure, so only one alert is raised.
        /// A Bluetooth sensor needs a non-empty address, and every sensor needs a non-empty label.
        /// </summary>
        static bool CheckParameters(TQSensorObject sensor)
        {
            if (sensor.ModuleType == TQModuleTypes.Bluetooth && string.IsNullOrEmpty(sensor.BluetoothAddress))
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), LanguageMng.Instance.GetString("BaseBluetoothAddress")), null,
                       LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                return false;
            }

            if (string.IsNullOrEmpty(sensor.Label))
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), LanguageMng.Instance.GetString("SensorLabel")), null,
                       LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks for confirmation only when CheckIDExists reports a clash; without one the sensor is
        /// saved straight away. Declining returns 98 and leaves both the stored sensor and the list
        /// unchanged.
        /// </summary>
        static async Task<int> CheckOverwrite(TQSensorObject sensor, TQSensorObject selectedsensor)
        {
            var exists = CheckIDExists(sensor, selectedsensor);
            if (exists)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LanguageMng.Instance.GetString("QstOverwriteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensor")),
                       LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    return Save(sensor);
                }
                return 98;
            }
            return Save(sensor);
        }

        /// <summary>
        /// Either of two cases is enough for true: the sensor's ID differs from the selected
        /// sensor's ID, or the ID is already a key in the sensor list. Example: both IDs "A" with
        /// "A" already listed gives true, while both "A" and not listed gives false.
        /// </summary>
        static bool CheckIDExists(TQSensorObject sensor, TQSensorObject selectedsensor)
        {
            var result = false;
            if (sensor.SensorID != selectedsensor.SensorID)
            {
                result = true;
            }
            if (DatabaseListModel.Instance.TQSensorsList.SensorObjects.ContainsKey(sensor.SensorID))
            {
                result = true;
            }

            return result;
        }

        static int Save(TQSensorObject sensor)
        {
            // Only a result of 0 adds the sensor to the list; any other result is returned
            // unchanged and the list is left as it was.
            var result = sensor.Save();
            if (result == 0)
            {
                DatabaseListModel.Instance.TQSensorsList.AddSensor(sensor);
            }
            return result;
        }

        #endregion Private 

        #region Deletion

        /// <summary>
        /// Returns -1051 without prompting when the sensor's ID is not in the list, 98 when the
        /// user cancels, and 0 after deletion.
        /// </summary>
        public static async Task<int> Delete(TQSensorObject sensor)
        {
            if (DatabaseListModel.Instance.TQSensorsList.SensorObjects.ContainsKey(sensor.SensorID))
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensor")),
                               LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    // The finally block turns the wait indicator off even if Delete throws; the
                    // exception still propagates and 0 is not returned.
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                        DatabaseListModel.Instance.TQSensorsList.Delete(sensor.SensorID);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    return 0;
                }
                return 98;
            }
            return -1051;
        }

        public static async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            // Only the first item's DataType is checked. An empty collection, or one whose first
            // item has another type, returns -1050 without prompting.
            if (items.Count > 0 && items[0].DataType == DataTypes.TQSensor)
            {
                var message = string.Format(LanguageMng.Instance.GetString("QstDeleteObjects"), LanguageMng.Instance.GetString("DataTypeTracerSensors"));
                // A single item switches the question to the singular wording.
                if (items.Count == 1)
                {
                    message = string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensor"));
                }
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(message,
                       LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                        // IDs are gathered first and deleted in a second loop, so the deletion
                        // pass does not walk the items collection itself. Items that are not
                        // TQSensorObject are skipped.
                        var gelist = new ObservableCollection<string>();
                        foreach (var o in items)
                        {
                            if (o is TQSensorObject)
                            {
                                gelist.Add((o as TQSensorObject).SensorID);
                            }
                        }
                        foreach (var id in gelist)
                        {
                            DatabaseListModel.Instance.TQSensorsList.Delete(id);
                        }
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    return 0;
                }
                return 98;
            }
            return -1050;
        }

        #endregion Deletion

        #endregion Methods
    }
}
