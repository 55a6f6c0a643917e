/*
 * Saves and deletes profiler measurements and builds the PDF report file name, keeping the shared
 * DatabaseListModel profiler measurement list and the owning station's list in step. Saving runs
 * SaveMeasurement, then CheckOverwrite, then CheckIDExists, which may give the measurement a fresh
 * ID. Only a remaining ID clash makes the user confirm through IUserInteraction before Save writes
 * the file and registers an info object read back from it. Each of the three delete methods checks
 * the list, asks for confirmation, then removes the entry from the list and from its station while
 * a wait indicator is shown. Results are ints: 0 after a completed delete, 98 when the user
 * declines, negative codes for rejected input.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using MvvmCross;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.Helpers.Database;
using Commander.Core.Lng;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models;

namespace Commander.Core.Database.Helper.Profiler.Measurement
{
    public class ProfilerMeasurementHelper
    {
        /// <summary>
        /// The int comes straight from CheckOverwrite. Callers see 98 when the user declines an
        /// overwrite, and otherwise the code returned by Save.
        /// </summary>
        public static async Task<int> SaveMeasurement(ProfilerMeasurementObject measurement)
        {
            return await CheckOverwrite(measurement);
        }

        /// <summary>
        /// CheckIDExists must run before anything else because it may replace measurement.ID. In
        /// that case no clash is reported and the measurement is saved as a new entry without a
        /// prompt.
        /// </summary>
        private static async Task<int> CheckOverwrite(ProfilerMeasurementObject measurement)
        {          
            // Prüfen, ob die ID des Messvorganges bereits verwendet wurde
            if (CheckIDExists(measurement))
            {           
                // Abfrage ob überschrieben werden soll
                bool overwrite = await Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(
                    LanguageMng.Instance.GetString("MsgMeasurementSaveOverwrite"),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                // Confirmed, so the measurement is saved under the ID that is already listed.
                if (overwrite)
                {
                    return Save(measurement);
                }
                else
                {
                    // Messvorgang wurde nicht gespeichert
                    return 98;                
                }
            }
            else
            {                
                // There is no clash, or the ID was just replaced, so the measurement is saved
                // without asking.
                return Save(measurement);
            }            
        }

        /// <summary>
        /// Returns true only when the ID is already a key in either the info dictionary or the
        /// measurement dictionary and the parsed version is not below 2.0. As a side effect it can
        /// overwrite measurement.ID.
        /// </summary>
        private static bool CheckIDExists(ProfilerMeasurementObject measurement)
        {
            bool idexists = false;

            // Es gibt ID als MeasurementInfowert
            if (DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementInfoObjects.ContainsKey(measurement.ID))
            {
                idexists = true;
            }
            // Es gibt ID als Messwert
            else if (DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementObjects.ContainsKey(measurement.ID))
            {
                idexists = true;
            }

            // Falls es eine alte Version gibt, dann muss eine neue ID erstellt werden
            if (idexists == true)
            {
                // Example: Version "1.5" parses to 1.5, which is below 2.0, so a new Guid is
                // assigned and false is returned. "2.0" is not below 2.0, so the ID stays and the
                // overwrite prompt follows.
                if (ValueHelper.DecimalStringToFloat(measurement.Version) < 2.0)
                {
                    idexists = false;
                    measurement.ID = Guid.NewGuid();
                }
            }

            return idexists;
        }

        /// <summary>
        /// Runs three steps, each only if the previous one returned 0: write the measurement file,
        /// read its info part from measurement.FileName into a new info object, then add both
        /// objects to the shared list. The first non-zero code is returned unchanged. The station
        /// list update never changes the result.
        /// </summary>
        private static int Save(ProfilerMeasurementObject measurement)
        {
            // Messvorgang in xml Datei speichern
            int result = measurement.Save();
            // Wenn erfolgreich in Xml Datei gespeichert, dann Verwaltungsliste erweitern
            if (result == 0)
            {
                // Messvorganginfos neu erstellen
                ProfilerMeasurementInfoObject measurementinfo = new ProfilerMeasurementInfoObject();
                // The info object is read from the file that was just written, not built from the
                // in-memory measurement, so the list entry reflects the saved file.
                result = Xml.XmlProfilerMeasurementLoad.LoadMeasurementInfoXmlFile(measurement.FileName, measurementinfo);                
                if (result == 0)
                {
                    // Eintrag erstellen
                    result = DatabaseListModel.Instance.ProfilerMeasurementsList.AddMeasurement(measurementinfo, measurement);

                    // Messvorgaginfo auch der Stationsliste hinzufügen oder ändern
                    MelvatoDataHelpers.Station(measurement.Station).UpdateProfilerMeasurementList(measurementinfo);                    
                }
            }
            return result;            
        }

        /// <summary>
        /// The measurement must be a key in MeasurementObjects; a key only in
        /// MeasurementInfoObjects is not enough. Otherwise -1051 is returned without a prompt.
        /// </summary>
        public static async Task<int> Delete(ProfilerMeasurementObject measurement)
        {           
            if ((measurement != null) && DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementObjects.ContainsKey(measurement.ID))
            {
                // Abfrage ob Nutzer wirklich will
                bool confirmed = await Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(
                    LanguageMng.Instance.GetString("MsgMeasurementDelete"),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirmed)
                {                    
                    try
                    {
                        // The wait indicator is switched on inside try, so the finally switches it
                        // off again even if a delete call throws.
                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().WaitInfo(true);
                        // Messung löschen
                        DatabaseListModel.Instance.ProfilerMeasurementsList.Delete(measurement.ID);
                        // Und auch MessungInfo der Stationsliste löschen
                        MelvatoDataHelpers.Station(measurement.Station).DeleteProfilerMeasurementList(measurement);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().WaitInfo(false);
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
                if (measurement == null)
                {
                    // A null argument also clears CopiedMeasurement on the shared list before
                    // -1052 is returned.
                    DatabaseListModel.Instance.ProfilerMeasurementsList.CopiedMeasurement = null;
                    return -1052;
                }
                else
                {
                    return -1051;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the measurement overload, but the key is checked in
        /// MeasurementInfoObjects and the station is found through StationInfo.
        /// </summary>
        public static async Task<int> Delete(ProfilerMeasurementInfoObject measurementinfo)
        {
            if (DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementInfoObjects.ContainsKey(measurementinfo.ID))
            {
                // Abfrage ob Nutzer wirklich will
                bool confirmed = await Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(
                    LanguageMng.Instance.GetString("MsgMeasurementDelete"),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirmed)
                {                    
                    try
                    {
                        // The station step below uses ?., so an info whose station cannot be
                        // resolved is still removed from the shared list.
                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().WaitInfo(true);
                        // Messvorganginfo löschen
                        DatabaseListModel.Instance.ProfilerMeasurementsList.Delete(measurementinfo.ID);
                        // Messvoraganginfo der Stationsliste löschen
                        MelvatoDataHelpers.Station(measurementinfo.StationInfo)?.DeleteProfilerMeasurementList(measurementinfo);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().WaitInfo(false);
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
        /// Only the first item's DataType is checked. An empty collection, or one whose first item
        /// has another type, returns -1050 without a prompt.
        /// </summary>
        public static async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {            
            if ((items.Count > 0) && (items[0].DataType == DataTypes.ProfilerMeasurement))
            {
                string question = LanguageMng.Instance.GetString("MsgMeasurementsDelete");
                // A selection of exactly one item switches to the singular question text.
                if (items.Count == 1)
                {
                    question = LanguageMng.Instance.GetString("MsgMeasurementDelete");
                }
                // Abfrage ob Nutzer wirklich will
                bool confirmed = await Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(
                    question,
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                if (confirmed)
                {                    
                    try
                    {
                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().WaitInfo(true);
                        // Übergebende Selectionliste muss, aufgrund Änderung, in neue Liste kopiert werden
                        // In neue Liste von Messvorgängen und von Messvorganginfos, um unterscheiden zu können
                        System.Collections.Generic.List<ProfilerMeasurementObject> items_measurement = new System.Collections.Generic.List<ProfilerMeasurementObject>();
                        System.Collections.Generic.List<ProfilerMeasurementInfoObject> items_measurementinfo = new System.Collections.Generic.List<ProfilerMeasurementInfoObject>();
                        // Items are sorted by runtime type into two lists before anything is
                        // deleted, so the deletes never run while the passed collection is being
                        // enumerated. Items of neither type are dropped.
                        foreach (DatabaseBaseObject item in items)
                        {
                            ProfilerMeasurementObject itemmeasurement = item as ProfilerMeasurementObject;
                            if (itemmeasurement != null)
                            {
                                items_measurement.Add(itemmeasurement);
                            }
                            else
                            {
                                ProfilerMeasurementInfoObject itemmeasurementinfo = item as ProfilerMeasurementInfoObject;
                                if (itemmeasurementinfo != null)
                                {
                                    items_measurementinfo.Add(itemmeasurementinfo);
                                }
                            }
                        }
                        // Full measurements are removed before info-only entries. Each one is
                        // removed from the shared list and then from its station.
                        foreach (ProfilerMeasurementObject measurement in items_measurement)
                        {
                            // Messung löschen
                            DatabaseListModel.Instance.ProfilerMeasurementsList.Delete(measurement.ID);
                            // Und auch MessungInfo der Stationsliste löschen
                            MelvatoDataHelpers.Station(measurement.Station).DeleteProfilerMeasurementList(measurement);
                        }
                        // Info entries find their station through StationInfo and skip the station
                        // step when no station is returned.
                        foreach (ProfilerMeasurementInfoObject measurementinfo in items_measurementinfo)
                        {
                            // Messvorganginfo löschen
                            DatabaseListModel.Instance.ProfilerMeasurementsList.Delete(measurementinfo.ID);
                            // Messvoraganginfo der Stationsliste löschen
                            MelvatoDataHelpers.Station(measurementinfo.StationInfo)?.DeleteProfilerMeasurementList(measurementinfo);
                        }
                    }                   
                    finally
                    {
                        Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().WaitInfo(false);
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
                return -1050;
            }            
        }

        /// <summary>
        /// Builds "RP_&lt;yyyyMMdd_HHmm&gt;_&lt;StationID&gt;_&lt;Location&gt;_&lt;Water&gt;.pdf".
        /// Each null or empty station part is left out together with its underscore. Example:
        /// StationID "S7", empty Location and Water "W1" give "RP_&lt;stamp&gt;_S7_W1.pdf". Station
        /// is dereferenced, so it must not be null.
        /// </summary>
        public static string PdfReportFilename(ProfilerMeasurementObject measurement)
        {
            string filename = "RP";
            // The stamp stops at minutes, so two measurements of one station created in the same
            // minute produce the same name.
            filename = filename + "_" + measurement.CreationTime.ToString("yyyyMMdd_HHmm");
            if (!string.IsNullOrEmpty(measurement.Station.StationID))
            {
                filename = filename + "_" + measurement.Station.StationID;
            }
            if (!string.IsNullOrEmpty(measurement.Station.Location))
            {
                filename = filename + "_" + measurement.Station.Location;
            }
            if (!string.IsNullOrEmpty(measurement.Station.Water))
            {
                filename = filename + "_" + measurement.Station.Water;
            }
            filename = filename + ".pdf";            
            return filename;
        }        
    }
}
