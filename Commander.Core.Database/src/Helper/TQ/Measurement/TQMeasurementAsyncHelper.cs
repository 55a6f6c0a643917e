/*
 * Saves, deletes and exports TQ measurements, using the shared DatabaseListModel singleton as the
 * in-memory registry and the MELVATO station tree as a second place that must stay in step with
 * it. Saving first asks the user, through IUserInteraction, whether to overwrite when the ID is
 * already registered. It then writes the measurement, reads its info back from the written file
 * and registers both in the list and the tree. Every delete path confirms with the user and shows
 * a wait indicator during removal. Results are integer codes: 0 for success, 98 when the user
 * declines, and negative values for rejected input.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MvvmCross;

using Melvato.Core.Common.Helpers;
using Melvato.Core.Common.Services;

using Commander.Core.Lng;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.Pdf;
using Commander.Core.Database.Helper.TQ.Measurement.Xml;
using Commander.Core.Database.Helper.TQ.Measurement.Csv;
using Commander.Core.Database.Helper.TQ.Measurement.Fendeza;

namespace Commander.Core.Database.Helper.TQ.Measurement
{
    /// <summary>
    /// Stateless class of static methods; all shared state lives in DatabaseListModel.Instance and
    /// in the station objects returned by MelvatoDataHelpers.
    /// </summary>
    public class TQMeasurementAsyncHelper
    {
        /// <summary>
        /// Save measurement.
        /// </summary>
        /// <returns>Result value.</returns>
        /// <param name="measurement">Measurement.</param>
        public static async Task<Int32> SaveMeasurement (TQMeasurementObject measurement)
        {
            // Returns 98 when the user cancels an overwrite; otherwise it returns whatever code
            // Save produces.
            return await CheckOverwrite (measurement);
        }

        /// <summary>
        /// Checks overwrite.
        /// </summary>
        /// <returns>Result value.</returns>
        /// <param name="measurement">Measurement.</param>
        private static async Task<Int32> CheckOverwrite (TQMeasurementObject measurement)
        {
            // Check ID exists
            if (CheckIDExists (measurement))
            {
                // Confirm overwrite
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(String.Format(LanguageMng.Instance.GetString("QstOverwriteObject"), LanguageMng.Instance.GetString("DataTypeTracerMeasurement")), LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    // The user confirmed, so the save goes ahead under the existing ID.
                    return Save (measurement);
                }

                // 98 means the user declined the prompt; nothing has been written and the registry
                // is unchanged.
                return 98;
            }

            // The ID is not registered yet, so the save runs without asking.
            return Save (measurement);
        }

        /// <summary>
        /// Checks if ID exists.
        /// </summary>
        /// <returns><c>true</c>, if ID exists was checked, <c>false</c> otherwise.</returns>
        /// <param name="measurement">Measurement.</param>
        private static Boolean CheckIDExists (TQMeasurementObject measurement)
        {
            // An ID found in either dictionary counts as existing, so a measurement registered
            // only through its info object still triggers the overwrite prompt.
            Boolean retVal = false;

            // Information list
            if (DatabaseListModel.Instance.TQMeasurementsList.MeasurementInfoObjects.ContainsKey(measurement.ID))
            {
                retVal = true;
            }
                // Measurement list
            else if (DatabaseListModel.Instance.TQMeasurementsList.MeasurementObjects.ContainsKey(measurement.ID))
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Save the specified measurement.
        /// </summary>
        /// <returns>Result value.</returns>
        /// <param name="measurement">Measurement.</param>
        private static Int32 Save (TQMeasurementObject measurement)
        {
            // Writing the file comes first. Any non-zero code from it is returned unchanged and
            // skips all registration below.
            Int32 retVal = measurement.Save();

            if (retVal == 0)
            {
                // Measurement information
                TQMeasurementInfoObject measurementInfo = new TQMeasurementInfoObject();

                // Load measurement information xml file
                retVal = XmlTQMeasurementLoad.LoadMeasurementInfoXmlFile(measurement.FileName, measurementInfo, false);

                // The info object is loaded from measurement.FileName, the file just written. The
                // list entry is therefore built from the saved content, and a load failure leaves
                // the measurement written but not registered.
                if (retVal == 0)
                {
                    // Add measurement
                    retVal = DatabaseListModel.Instance.TQMeasurementsList.AddMeasurement(measurementInfo, measurement);
                    // Add into MELVATO tree
                    MelvatoDataHelpers.Station(measurement.MeasurementSetup.Station!).UpdateTQMeasurementList(measurementInfo);
                }
            }

            // The code is the first non-zero result of writing, info loading or AddMeasurement.
            // The station tree update adds no code of its own.
            return retVal;
        }

        /// <summary>
        /// Delete the specified measurement.
        /// </summary>
        /// <returns>Result value.</returns>
        /// <param name="measurement">Measurement.</param>
        public static async Task<Int32> Delete(TQMeasurementObject measurement)
        {
            // Seems to exist in list of measurements
            if ((measurement != null) && DatabaseListModel.Instance.TQMeasurementsList.MeasurementObjects.ContainsKey(measurement.ID))
            {
                // Confirm delete
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(String.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerMeasurement")), LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    // The try/finally clears the wait indicator even if a removal throws; in that
                    // case the exception propagates and 0 is not returned.
                    try
                    {
                        // The indicator is switched on inside the try, so the finally turns it off
                        // on every exit path.
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                        // Delete measurement from database
                        DatabaseListModel.Instance.TQMeasurementsList.Delete(measurement.ID);
                        // Delete from MELVATO tree
                        MelvatoDataHelpers.Station(measurement.MeasurementSetup.Station!).DeleteTQMeasurementList(measurement);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    // 0 is reached only after both the list removal and the tree removal have
                    // returned.
                    return 0;
                }
                // The user declined; neither the list nor the tree is touched.
                return 98;
            }
            else
            {
                // Measurement object not present, but we delete the copy
                if (measurement == null)
                {
                    // Delete anyway
                    DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement = null;
                    
                    // A null argument still clears the list's CopiedMeasurement before returning
                    // -1052, so passing null drops any pending copy.
                    return -1052;
                }

                // -1051 covers a non-null measurement whose ID is absent from MeasurementObjects.
                // The info dictionary is not consulted in this overload.
                return -1051;
            }
        }

        /// <summary>
        /// Delete the specified measurement information.
        /// </summary>
        /// <returns>Result value.</returns>
        /// <param name="measurementinfo">Measurement information.</param>
        public static async Task<Int32> Delete(TQMeasurementInfoObject measurementinfo)
        {
            // Seems to exist in list of measurementinfos
            if (DatabaseListModel.Instance.TQMeasurementsList.MeasurementInfoObjects.ContainsKey(measurementinfo.ID))
            {
                // Confirm delete
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(String.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerMeasurement")), LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    // Unlike the overload for full measurements, this one skips the tree removal
                    // with ?. when the station lookup yields null, while the list deletion still
                    // runs.
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
                        // Delete measurement from database
                        DatabaseListModel.Instance.TQMeasurementsList.Delete(measurementinfo.ID);
                        // Delete from MELVATO tree
                        MelvatoDataHelpers.Station(measurementinfo.MeasurementSetupInfo.StationInfo)?.DeleteTQMeasurementList(measurementinfo);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    // Success code, matching the other delete overload.
                    return 0;
                }
                return 98;
            }
            else
            {
                // -1051 when the ID is not in MeasurementInfoObjects.
                return -1051;
            }
        }

        /// <summary>
        /// Delete the specified items.
        /// </summary>
        /// <returns>Result value.</returns>
        /// <param name="items">Items.</param>
        public static async Task<Int32> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            // Check selection
            if ((items.Count > 0) && (items[0].DataType == DataTypes.TQMeasurement))
            {
                // The plural question is the default and is replaced below only for a single
                // selection; for example, 3 items keep this text and 1 item gets the singular one.
                String msgItems = String.Format(LanguageMng.Instance.GetString("QstDeleteObjects"), LanguageMng.Instance.GetString("DataTypeTracerMeasurements"));

                // If single item, then singular text
                if (items.Count == 1)
                {
                    msgItems = String.Format(LanguageMng.Instance.GetString("QstDeleteObject"), LanguageMng.Instance.GetString("DataTypeTracerMeasurement"));
                }

                // Confirm delete
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(msgItems, LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
                {
                    // Same wait-indicator pattern as the single deletes, with one indicator span
                    // around the whole batch.
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        // List structure
                        List<TQMeasurementObject> lsMeasurements = new List<TQMeasurementObject>();
                        // Items are split by runtime type, so full measurements and info objects
                        // each get the removal calls that match their own station accessor.
                        List<TQMeasurementInfoObject> lsMeasurementInfos = new List<TQMeasurementInfoObject>();

                        // Gather items
                        foreach (DatabaseBaseObject item in items)
                        {
                            // Only the first item's DataType is checked above. A later item that
                            // is neither type matches neither pattern and is silently left in
                            // place.
                            if (item is TQMeasurementObject measurement)
                            {
                                // Full measurements are removed through MeasurementSetup.Station,
                                // the same route as Delete(TQMeasurementObject).
                                lsMeasurements.Add(measurement);
                            }
                            else if (item is TQMeasurementInfoObject measurementInfo)
                            {
                                // Info objects are removed through
                                // MeasurementSetupInfo.StationInfo, without the null-conditional
                                // used in Delete(TQMeasurementInfoObject).
                                lsMeasurementInfos.Add(measurementInfo);
                            }
                        }

                        // Remove measurement
                        foreach (TQMeasurementObject measurement in lsMeasurements)
                        {
                            // Delete measurement from list
                            DatabaseListModel.Instance.TQMeasurementsList.Delete(measurement.ID);
                            // Delete from MELVATO tree
                            MelvatoDataHelpers.Station(measurement.MeasurementSetup.Station!).DeleteTQMeasurementList(measurement);
                        }

                        // Remove measurement information
                        foreach (TQMeasurementInfoObject measurementInfo in lsMeasurementInfos)
                        {
                            // Delete measurement from list
                            DatabaseListModel.Instance.TQMeasurementsList.Delete(measurementInfo.ID);
                            // Delete from MELVATO tree
                            MelvatoDataHelpers.Station(measurementInfo.MeasurementSetupInfo.StationInfo).DeleteTQMeasurementList(measurementInfo);
                        }
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }

                    // 0 is returned once the loops finish; TQMeasurementsList.Delete results are
                    // not inspected per item.
                    return 0;
                }

                return 98;
            }
            else
            {
                // -1050 covers an empty collection or a first item whose DataType is not
                // TQMeasurement; for example, an empty selection lands here without any prompt.
                return -1050;
            }
        }

        /// <summary>
        /// Pdf report filename.
        /// </summary>
        /// <returns>The file name.</returns>
        /// <param name="measurement">Measurement.</param>
        public static String PdfReportFilename(TQMeasurementObject measurement)
        {
            // Filename
            String filename = null;

            // Returns null when the setup or its station is missing, so callers must handle a null
            // name.
            if ((measurement.MeasurementSetup != null) && (measurement.MeasurementSetup.Station != null))
            {
                // Create filename
                filename = "TQ";

                // yyyyMMdd_HHmm gives eight date digits, an underscore and four digits of 24-hour
                // time, so names sort chronologically within the same prefix.
                filename += "_" + measurement.MeasurementSetup.CreationTime.ToString("yyyyMMdd_HHmm");

                if (!String.IsNullOrEmpty(measurement.MeasurementSetup.Station.StationID))
                {
                    // Only StationID is trimmed. With StationID " S1 " and Location "Hall", the
                    // result is "TQ_<stamp>_S1_Hall.pdf".
                    filename += "_" + measurement.MeasurementSetup.Station.StationID.Trim();
                }
                // Location is appended as it stands, so any surrounding spaces in it end up in the
                // name.
                if (!String.IsNullOrEmpty(measurement.MeasurementSetup.Station.Location))
                {
                    filename += "_" + measurement.MeasurementSetup.Station.Location;
                }

                // The extension is appended, so a dot inside the location stays in the name.
                filename += ".pdf";
            }

            // Null or a name ending in ".pdf", with station parts present only when they are
            // non-empty.
            return filename;
        }

        /// <summary>
        /// Output measurement.
        /// </summary>
        /// <returns>The measurement.</returns>
        /// <param name="measurement">Measurement.</param>
        /// <param name="filename">Filename.</param>
        public static Int32 OutputMeasurementAsync(TQMeasurementObject measurement, String filename, FileTypes filetype)
        {
            // Runs synchronously despite its name and returns the chosen exporter's code directly.
            switch(filetype)
            {
                case FileTypes.Xml:
                    // This file type is written by the Fendeza XML saver, not by the Xml helper that
                    // Save reads back from.
                    return FendezaTQMeasurementSave.SaveMeasurementXmlFendezaFile(measurement, filename);

                // CSV export hands the whole measurement and the target path to the CSV saver.
                case FileTypes.Csv:
                    return CsvTQMeasurementSave.SaveMeasurementCsvFile(measurement, filename);

                // PDF export uses PdfTQCommands, separate from PdfReportFilename, which only
                // builds a name.
                case FileTypes.Pdf:
                    return PdfTQCommands.SavePdf(measurement, filename);

                default:
                    // -19 is returned for any file type without an exporter here, and no file is
                    // written.
                    return -19;
            }
        }
    }
}
