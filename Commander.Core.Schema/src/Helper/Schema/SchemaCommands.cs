/*
 * Static command handlers for schema actions: saving parameter files, stepping through and
 * managing a schema's spectrum list, and adopting a discharge table. SaveParamFile checks the
 * station device list against the schema objects, which are keyed by device ID, to decide whether
 * bundled saves are possible. It then either saves the selected device at once or offers a dialog,
 * and the id the user picks chooses one of three save calls on the shared SchemaListObject
 * singleton. The spectrum methods move SelectedIndex within the bounds of SpectrumItems and then
 * pass the newly selected spectrum to the measurement list, so the two stay in step.
 */
using Commander.Core.Connections.Helper;
using Commander.Core.Lng;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Services;
using System;
using System.Text;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Schema
{
    public class SchemaCommands
    {
        /// <summary>
        /// Being async void, callers cannot await it and the chosen save runs only after the dialog
        /// returns. When checkmultidevices is false both flags stay false, so the selected device
        /// is saved directly with no dialog.
        /// </summary>
        public static async void SaveParamFile(IMvxNavigationService navigationservice, bool checkmultidevices)
        {
            var bundle = false;
            var bundlesub = false;

            if (checkmultidevices)
            {
                StationDeviceList devicelist = StationDeviceHelper.StationDeviceList();
                // The all-devices bundle starts as allowed and is cleared by any flattened device
                // that has no schema object or whose schema has no MainMenu. For example, with two
                // devices where one has no entry, bundle ends false. Nothing later sets it back to
                // true, so one failing device is enough.
                if (devicelist.CountComplete > 1)
                {
                    bundle = true;
                    // wenn ein device kein Hauptmenü hat, dann geht es nicht
                    foreach (var device in devicelist.FlattenDevices)
                    {
                        if (SchemaListObject.Instance.SchemaObjects.ContainsKey(device.ID))
                        {
                            if (SchemaListObject.Instance.SchemaObjects[device.ID].MainMenu == null)
                            {
                                bundle = false;
                            }
                        }
                        else
                        {
                            bundle = false;
                        }
                    }
                }
                // The sub-device bundle needs subdevices in the selected schema's overlay and a
                // MainMenu on the selected schema itself. It then applies the same per-device
                // check to the selected station device's own flattened device list.
                if (SchemaHelper.OverlayHasSubdevices(SchemaListObject.Instance.SelectedSchema, false))
                {
                    if (SchemaListObject.Instance.SelectedSchema.MainMenu != null)
                    {
                        bundlesub = true;
                        // wenn ein subdevice kein Hauptmenü hat, dann geht es nicht
                        foreach (var device in StationDeviceHelper.SelectedStationDevice().DeviceList.FlattenDevices)
                        {
                            if (SchemaListObject.Instance.SchemaObjects.ContainsKey(device.ID))
                            {
                                if (SchemaListObject.Instance.SchemaObjects[device.ID].MainMenu == null)
                                {
                                    bundlesub = false;
                                }
                            }
                            else
                            {
                                bundlesub = false;
                            }
                        }
                    }
                }
            }
            if (bundle || bundlesub)
                {
                    // Item 0, saving only the selected device, is added to every dialog shown;
                    // items 1 and 2 are added only when their flag is set.
                    var listitems = new DialogListObject();
                    listitems.Header = LanguageMng.Instance.GetString("ButtonSaveParamFile");
                    listitems.AddItem(new DialogListItem(0)
                    {
                        Label = LanguageMng.Instance.GetString("ButtonSaveParamFileSelectedDevice"),
                        Info = LanguageMng.Instance.GetString("InfoSaveParamFileSelectedDevice")
                    });
                    if (bundlesub)
                    {
                        listitems.AddItem(new DialogListItem(1)
                        {
                            Label = LanguageMng.Instance.GetString("ButtonSaveParamFileSelectedDeviceBundle"),
                            Info = LanguageMng.Instance.GetString("InfoSaveParamFileSelectedDeviceBundle")
                        });
                    }

                    if (bundle)
                    {
                        listitems.AddItem(new DialogListItem(2)
                        {
                            Label = LanguageMng.Instance.GetString("ButtonSaveParamFileAllDevices"),
                            Info = LanguageMng.Instance.GetString("InfoSaveParamFileAllDevices")
                        });
                    }
                    // The dialog result is awaited without blocking the calling thread. The ids 0, 1 and
                    // 2 given to the items must match the switch cases below.
                    var result = await navigationservice
                        .Navigate<DialogButtonListViewModel, DialogListObject, ValueReference<int>>(listitems);
                    // A value that matches none of the cases leaves everything unsaved.
                    switch (result.Value)
                    {
                        case 0:
                            SchemaListObject.Instance.SaveParamFile();
                            break;
                        case 1:
                            // The selected schema's ID is passed as the device id whose subdevices
                            // are saved.
                            SchemaListObject.Instance.SaveParamSubdevicesFile(SchemaListObject.Instance.SelectedSchema.ID);
                            break;
                        case 2:
                            SchemaListObject.Instance.SaveParamDevicesFile();
                            break;
                    }
                }
                else
                {
                    SchemaListObject.Instance.SaveParamFile();
                }
        }

        /// <summary>
        /// Thin wrapper that forwards to the singleton, for callers that already know the device id
        /// and need no dialog.
        /// </summary>
        public static void SaveParamSubdevicesFile(Guid deviceid)
        {
            SchemaListObject.Instance.SaveParamSubdevicesFile(deviceid);
        }

        public static void SaveParamDevicesFile()
        {
            SchemaListObject.Instance.SaveParamDevicesFile();
        }

        public static void OpenSpectrum(SchemaObject schema)
        {
            // The null-conditional only skips the call when schema is null; it does not guard
            // SpectrumList.
            schema?.SpectrumList.LoadFile();
        }

        public static void SaveSpectrum(SchemaObject schema)
        {
            schema?.SpectrumList.SaveFile();
        }

        public static void ClearSpectrums(SchemaObject schema)
        {
            if (schema != null)
            {
                // Both the spectrum items and the plot model are cleared, so the list and the plot
                // are emptied together.
                schema.SpectrumList.Clear();
                schema.SpectrumList.PlotModel.Clear();
            }
        }

        public static void PdfSpectrum(SchemaObject schema)
        {
            schema?.SpectrumList.PdfFile();
        }

        public static void SpectrumBackward(SchemaObject schema)
        {
            if (schema != null)
            {
                // frameindex verringern
                if ((schema.SpectrumList.SpectrumItems.Count > 0) && (schema.SpectrumList.SelectedIndex > 0))
                {
                    schema.SpectrumList.SelectedIndex--;
                    // The measurement list is updated only after the index moves, so it receives
                    // the spectrum at the new position.
                    schema.MeasurementList.SelectSpectrum(schema.SpectrumList.SelectedSpectrum);
                }
            }
        }

        public static void SpectrumForward(SchemaObject schema)
        {
            if (schema != null)
            {
                // frameindex erhöhen
                if ((schema.SpectrumList.SpectrumItems.Count > 0) &&
                    (schema.SpectrumList.SelectedIndex < schema.SpectrumList.SpectrumItems.Count - 1))
                {
                    schema.SpectrumList.SelectedIndex++;
                    schema.MeasurementList.SelectSpectrum(schema.SpectrumList.SelectedSpectrum);
                }
            }
        }

        public static void SpectrumSkipBackward(SchemaObject schema)
        {
            if (schema != null)
            {
                // frameindex auf 0 setzen
                if (schema.SpectrumList.SpectrumItems.Count > 0)
                {
                    schema.SpectrumList.SelectedIndex = 0;
                    schema.MeasurementList.SelectSpectrum(schema.SpectrumList.SelectedSpectrum);
                }
            }
        }

        public static void SpectrumSkipForward(SchemaObject schema)
        {
            if (schema != null)
            {
                // frameindex auf das letzte Spektrum setzen
                if (schema.SpectrumList.SpectrumItems.Count > 0)
                {
                    // With 5 items this jumps to index 4, the last spectrum.
                    schema.SpectrumList.SelectedIndex = schema.SpectrumList.SpectrumItems.Count - 1;
                    schema.MeasurementList.SelectSpectrum(schema.SpectrumList.SelectedSpectrum);
                }
            }
        }

        /// <summary>
        /// Returns the selected schema's own result when the user confirms and a schema is
        /// selected, -37 when confirmed with no schema selected, and 98 when the user declines.
        /// </summary>
        public static async Task<int> AdoptDischargeTable()
        {
            // Frage ob die Tabelle übernommen werden soll
            if (
                await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                    LanguageMng.Instance.GetString("MsgSchemaAdoptDischargeTable"),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))

            {
                // The null check runs only after the confirmation, so the user is asked even when
                // no schema is selected.
                return SchemaListObject.Instance.SelectedSchema != null
                    ? await SchemaListObject.Instance.SelectedSchema.AdoptDischargeTable()
                    : -37;
            }

            // Bestätigung fehlt, nichts tun..., 98
            return 98;
        }
    }
}
