/*
 * Runs the user-facing save and delete steps for TQ sensor calibrations against the shared
 * calibration list in DatabaseListModel. A save first checks whether the calibration's ID is
 * already known and, if so, asks the user to confirm an overwrite. The calibration is then
 * written, its info is read back from that file, and both are registered in the list. Each delete
 * asks for confirmation and shows a wait indicator while the list removes the entries. All methods
 * return an int code: 0 for success, 98 when the user cancels, negative codes when nothing
 * suitable is found, and codes from the save chain passed through.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Melvato.Core.Common.Services;
using MvvmCross;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Services;

namespace Commander.Core.Database.Helper.TQ.SensorCalibration
{
    public class TQSensorCalibrationAsyncHelper
    {
        public static async Task<int> SaveSensorCalibration(TQSensorCalibrationObject sensorcalibration)
        {
            // Callers go through this entry point so the overwrite prompt always comes before the
            // write.
            return await CheckOverwrite(sensorcalibration);
        }

        private static async Task<int> CheckOverwrite(TQSensorCalibrationObject sensorcalibration)
        {
            // An existing ID only triggers a prompt; the same Save path runs whether or not the ID
            // is new.
            if (CheckIDExists(sensorcalibration) == true)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                    string.Format(LanguageMng.Instance.GetString("QstOverwriteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensorCalibration")),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel")) == true)
                {
                    return Save(sensorcalibration);
                }
                else
                {
                    // Returns 98 when the user declines; nothing is written and the list is
                    // unchanged.
                    return 98;
                }
            }
            else
            {
                return Save(sensorcalibration);
            }
        }

        /// <summary>
        /// The ID is looked up in both dictionaries because a calibration may be held only as an
        /// info entry or only as a full object.
        /// </summary>
        private static bool CheckIDExists(TQSensorCalibrationObject sensorcalibration)
        {
            var exists = false;

            if (DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationInfoObjects.ContainsKey(sensorcalibration.ID))
            {
                exists = true;
            }
            else if (DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationObjects.ContainsKey(sensorcalibration.ID))
            {
                exists = true;
            }

            return exists;
        }

        /// <summary>
        /// Three steps run in order and stop at the first non-zero code: write the object, load a
        /// fresh info object from the file named by its FileName, then add both to the list. With a
        /// failed write, for example, that write's code is returned and the list is not touched.
        /// </summary>
        private static int Save(TQSensorCalibrationObject sensorcalibration)
        {
            int ret;

            ret = sensorcalibration.Save();
            if (ret == 0)
            {
                TQSensorCalibrationInfoObject sensorcalibrationinfo;

                sensorcalibrationinfo = new TQSensorCalibrationInfoObject();
                ret = XmlTQSensorCalibrationLoad.LoadSensorCalibrationInfoXmlFile(sensorcalibration.FileName, sensorcalibrationinfo);
                if(ret == 0)
                {
                    ret = DatabaseListModel.Instance.TQSensorCalibrationsList.AddSensorCalibration(sensorcalibrationinfo, sensorcalibration);
                }
            }

            return ret;
        }

        /// <summary>
        /// Only the full-object dictionary is checked here; an ID held only as an info entry gives
        /// -1051.
        /// </summary>
        public static async Task<int> Delete(TQSensorCalibrationObject sensorcalibration)
        {
            if (DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationObjects.ContainsKey(sensorcalibration.ID))
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                    string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensorCalibration")),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel")) == true)
                {
                    try
                    {
                        // The wait indicator is turned off in finally, so it is cleared even if
                        // the list delete throws; the exception then still reaches the caller.
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        DatabaseListModel.Instance.TQSensorCalibrationsList.Delete(sensorcalibration.ID);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }

                    // Returns 0 once the list delete has been called; that call gives no result to
                    // check here.
                    return 0;
                }
                else
                {
                    return 98;
                }

            }
            else
            {
                return -1051;
            }
        }

        /// <summary>
        /// Same flow as the object overload, but the ID is looked up in the info dictionary.
        /// </summary>
        public static async Task<int> Delete(TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            if (DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationInfoObjects.ContainsKey(sensorcalibrationinfo.ID))
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                    string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensorCalibration")),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel")) == true)
                {
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        DatabaseListModel.Instance.TQSensorCalibrationsList.Delete(sensorcalibrationinfo.ID);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }

                    return 0;
                }
                else
                {
                    return 98;
                }

            }
            else
            {
                return -1051;
            }
        }

        /// <summary>
        /// Only the first item's DataType decides whether the batch is treated as calibrations. An
        /// empty collection, or a first item of another type, returns -1050 without asking the
        /// user.
        /// </summary>
        public static async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            if (items.Count > 0)
            {
                if (items[0].DataType == DataTypes.TQSensorCalibration)
                {
                    string msg;

                    msg = string.Format(LanguageMng.Instance.GetString("QstDeleteObjects"), LanguageMng.Instance.GetString("DataTypeTracerSensorCalibrations"));
                    // With exactly one item the singular question is shown; otherwise the plural
                    // one is.
                    if (items.Count == 1)
                    {
                        msg = string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerSensorCalibration"));
                    }
                    
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                        msg,
                        LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                        LanguageMng.Instance.GetString("ButtonOk"),
                        LanguageMng.Instance.GetString("ButtonCancel")) == true)
                    {
                        try
                        {
                            Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                            List<TQSensorCalibrationObject> TQSensorCalibrations;
                            List<TQSensorCalibrationInfoObject> TQSensorCalibrationInfos;

                            TQSensorCalibrations = new List<TQSensorCalibrationObject>();
                            TQSensorCalibrationInfos = new List<TQSensorCalibrationInfoObject>();

                            // Items are sorted by runtime type; anything that is neither a
                            // calibration object nor an info object is skipped without error.
                            foreach (DatabaseBaseObject item in items)
                            {
                                if (item is TQSensorCalibrationObject sensorcalibration)
                                {
                                    TQSensorCalibrations.Add(sensorcalibration);
                                }
                                else if (item is TQSensorCalibrationInfoObject sensorcalibrationinfo)
                                {
                                    TQSensorCalibrationInfos.Add(sensorcalibrationinfo);
                                }
                            }

                            

                            // Full objects are deleted first, then info entries, each by ID
                            // through the same list Delete.
                            foreach(TQSensorCalibrationObject sensorcalibration in TQSensorCalibrations)
                            {
                                DatabaseListModel.Instance.TQSensorCalibrationsList.Delete(sensorcalibration.ID);
                            }
                            foreach(TQSensorCalibrationInfoObject sensorcalibrationinfo in TQSensorCalibrationInfos)
                            {
                                DatabaseListModel.Instance.TQSensorCalibrationsList.Delete(sensorcalibrationinfo.ID);
                            }
                        }
                        finally
                        {
                            Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                        }

                        return 0;
                    }
                    else
                    {
                        return 98;
                    }
                }
            }

            return -1050;
        }
    }
}
