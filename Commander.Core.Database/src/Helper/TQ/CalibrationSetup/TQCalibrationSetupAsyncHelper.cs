/*
 * Saves and deletes TQ calibration setups in the shared
 * DatabaseListModel.Instance.TQCalibrationSetupsList. Before an overwrite or delete, each path
 * asks the user through IUserInteraction, resolved from the MvvmCross IoC container. A save goes
 * SaveCalibrationSetup → CheckOverwrite → CheckIDExists → Save: Save writes the object, reads its
 * info back from the written file, registers both in the list and refreshes the plots. Every
 * public method reports an ErrorCodes value cast to int, with Break meaning the user cancelled.
 * The delete methods show the wait indicator only around the list deletion, and turn it off in a
 * finally block.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using MvvmCross;
using Melvato.Core.Common.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Commander.Core.Database.Helper.TQ.CalibrationSetup
{
    public class TQCalibrationSetupAsyncHelper
    {
        #region CT

        public static async Task<int> SaveCalibrationSetup(TQCalibrationSetupObject calibrationsetup)
        {
            // The int result of CheckOverwrite is passed straight through, so a declined overwrite
            // yields ErrorCodes.Break and nothing is written.
            return await CheckOverwrite(calibrationsetup);
        }

        private static async Task<int> CheckOverwrite(TQCalibrationSetupObject calibrationsetup)
        {
            // A known ID asks before overwriting; a setup that is not in either list is saved
            // directly.
            if (TQCalibrationSetupAsyncHelper.CheckIDExists(calibrationsetup))
            {
                //Ask whether we want to overwrite
                var confirm = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LanguageMng.Instance.GetString("QstOverwriteObject"), LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetup")),
                                                LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                LanguageMng.Instance.GetString("ButtonOk"),
                                                LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirm == true)
                {
                    return TQCalibrationSetupAsyncHelper.Save(calibrationsetup);
                }
                else
                {
                    // Declining leaves both the stored file and the list untouched, and reports
                    // Break rather than a failure code.
                    return (int)ErrorCodes.Break;
                }
            }
            else
            {
                return TQCalibrationSetupAsyncHelper.Save(calibrationsetup);
            }
        }

        /// <summary>
        /// The ID is looked up in the info dictionary first and then in the full-object dictionary.
        /// A hit in either counts, so a setup known only by its info entry still triggers the
        /// overwrite prompt.
        /// </summary>
        public static bool CheckIDExists(TQCalibrationSetupObject calibrationsetup)
        {
            bool exists = false;
            if (DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupInfoObjects.ContainsKey(calibrationsetup.ID) == true)
            {
                exists = true;
            }
            else
            {
                if (DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupObjects.ContainsKey(calibrationsetup.ID) == true)
                {
                    exists = true;
                }
            }

            return exists;
        }

        /// <summary>
        /// Each step runs only if the previous one returned Successfull, and the first code that is
        /// not Successfull is returned unchanged. For example, a failed write returns its own code
        /// without touching the list.
        /// </summary>
        public static int Save(TQCalibrationSetupObject calibrationsetup)
        {
            int errorcode = calibrationsetup.Save();
            if (errorcode == (int)ErrorCodes.Successfull)
            {
                //Add the updated calibrationsetupinfo object to the database list
                TQCalibrationSetupInfoObject calibrationsetupinfo = new TQCalibrationSetupInfoObject();
                // The info object is filled from the file just written
                // (calibrationsetup.FileName), so the list entry is built from the saved data
                // rather than copied from the in-memory object.
                errorcode = XmlTQCalibrationSetupLoad.LoadCalibrationSetupInfoXmlFile(calibrationsetup.FileName, calibrationsetupinfo);
                if (errorcode == (int)ErrorCodes.Successfull)
                {
                    errorcode = DatabaseListModel.Instance.TQCalibrationSetupsList.AddCalibrationSetup(calibrationsetupinfo, calibrationsetup);
                    // Runs once the info file has loaded, whatever code AddCalibrationSetup
                    // returned; that code is still what the method returns.
                    calibrationsetup.UpdatePlots(true);
                }
            }

            return errorcode;
        }

        #endregion CT

        #region Delete

        /// <summary>
        /// Checks only the full-object dictionary, so a setup present only as an info entry gets
        /// CalibrationSetupNotInListToDelete here. The info overload below checks the other
        /// dictionary.
        /// </summary>
        public static async Task<int> Delete(TQCalibrationSetupObject calibrationsetup)
        {
            if (DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupObjects.ContainsKey(calibrationsetup.ID))
            {
                //Ask whether we really want to do this...
                var confirm = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetup")),
                                                LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                LanguageMng.Instance.GetString("ButtonOk"),
                                                LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirm == true)
                {
                    try
                    {
                        // Because the indicator is cleared in finally, an exception from the list
                        // deletion does not leave it showing, and the exception still propagates
                        // to the caller.
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                        DatabaseListModel.Instance.TQCalibrationSetupsList.Delete(calibrationsetup.ID);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }

                    // Success is reported without inspecting any result from the list deletion.
                    return (int)ErrorCodes.Successfull;
                }
                else
                {
                    return (int)ErrorCodes.Break;
                }
            }
            else
            {
                return (int)ErrorCodes.CalibrationSetupNotInListToDelete;
            }
        }

        /// <summary>
        /// Same flow as the object overload, except that presence is tested in the info dictionary.
        /// Both overloads end in the same Delete by ID.
        /// </summary>
        public static async Task<int> Delete(TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            if (DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupInfoObjects.ContainsKey(calibrationsetupinfo.ID))
            {
                //Ask whether we really want to do this...
                var confirm = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetup")),
                                                LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                LanguageMng.Instance.GetString("ButtonOk"),
                                                LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirm == true)
                {
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                        DatabaseListModel.Instance.TQCalibrationSetupsList.Delete(calibrationsetupinfo.ID);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }

                    return (int)ErrorCodes.Successfull;
                }
                else
                {
                    return (int)ErrorCodes.Break;
                }
            }
            else
            {
                return (int)ErrorCodes.CalibrationSetupNotInListToDelete;
            }
        }

        /// <summary>
        /// Only the first item's DataType is tested, and the whole batch is then treated as
        /// calibration setups. An empty collection fails this test and returns
        /// DatabaseItemsWrongTypeToDelete without prompting.
        /// </summary>
        public static async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            if (items.Count > 0 && items[0].DataType == DataTypes.TQCalibrationSetup)
            {
                //Ask whether we really want to do this...
                string qststring = string.Format(LanguageMng.Instance.GetString("QstDeleteObjects"), LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetups"));

                // With exactly one item, the question switches to the singular wording and type
                // name.
                if (items.Count == 1)
                {
                    qststring = string.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerCalibrationSetup"));
                }

                var confirm = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(qststring,
                                                LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                LanguageMng.Instance.GetString("ButtonOk"),
                                                LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirm == true)
                {
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        // Items are sorted into full objects and info objects before anything is
                        // deleted. An item that is neither type is skipped without any error.
                        var calibrationsetups = new List<TQCalibrationSetupObject>();
                        var calibrationsetupinfos = new List<TQCalibrationSetupInfoObject>();

                        foreach (DatabaseBaseObject item in items)
                        {
                            TQCalibrationSetupObject calibrationsetup = item as TQCalibrationSetupObject;
                            if (calibrationsetup != null)
                            {
                                calibrationsetups.Add(calibrationsetup);
                            }
                            else
                            {
                                TQCalibrationSetupInfoObject calibrationsetupinfo = item as TQCalibrationSetupInfoObject;
                                if (calibrationsetupinfo != null)
                                {
                                    calibrationsetupinfos.Add(calibrationsetupinfo);
                                }
                            }
                        }

                        // Both groups are deleted by ID through the same list method. Unlike the
                        // single-item overloads, no presence check is made first.
                        foreach (TQCalibrationSetupObject calibrationsetup in calibrationsetups)
                        {
                            DatabaseListModel.Instance.TQCalibrationSetupsList.Delete(calibrationsetup.ID);
                        }

                        foreach (TQCalibrationSetupInfoObject calibrationsetupinfo in calibrationsetupinfos)
                        {
                            DatabaseListModel.Instance.TQCalibrationSetupsList.Delete(calibrationsetupinfo.ID);
                        }
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }

                    return (int)ErrorCodes.Successfull;
                }
                else
                {
                    return (int)ErrorCodes.Break;
                }
            }
            else
            {
                return (int)ErrorCodes.DatabaseItemsWrongTypeToDelete;
            }
        }
        #endregion Delete

    }
}
