/*
 * Turns the result flags and codes of a communication run into localized text and shows it to the
 * user, either as a plain alert or as a structured error dialog. ShowErrorMessage acts only when
 * the device error mask, the gap message code or the info flags call for it. It builds a device
 * section from the selected schema's error list, the error codes and the parameter triggers, then
 * a gap section, then the error, message and warning sections through the private helpers. Each
 * helper writes to a flat string and to the shared ErrorDialogObject lists at the same time. The
 * sections are joined in a fixed priority under an error or warning title and shown according to
 * the platform. Afterwards, a station ID mismatch in connection mode asks whether the saved schema
 * list should be cleared.
 */
using System;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Helper.Constants;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;

namespace Commander.Core.Communication.Helpers.Error
{
    /// <summary>
    /// Holds only static members and keeps no state of its own; everything it needs comes from the
    /// passed object and from the language, schema list, config and connection singletons.
    /// </summary>
    public class CommunicationErrorHelper
    {
        #region Public Methods

        /// <summary>
        /// The caller must pass a non-null communication object, because its properties are read
        /// straight away. The navigation service is used only off Windows, and only when the dialog
        /// object reports itself visible.
        /// </summary>
        public static void ShowErrorMessage(CommunicationBaseObject communicationobject, IMvxNavigationService navigationservice)
        {
            var communicationInfos = communicationobject.Infos;
            var communicationErrors = communicationobject.Errors;
            var communicationMessages = communicationobject.Messages;
            var communicationWarnings = communicationobject.Warnings;
            var deviceError = communicationobject.DeviceError;
            var errorCode = communicationobject.CodeError;
            var gapMessage = communicationobject.GapMessage;

            // Nothing at all is shown unless a device error bit is set, a gap message is present,
            // or an info flag other than ManualCancel is set. For example, Infos equal to
            // ManualCancel alone, with deviceError and gapMessage both zero, produces no output.
            // When ManualCancel is set, the info-based sections are skipped, but device and gap
            // text still appear if they are nonzero.
            if (deviceError != 0 || ( communicationInfos != CommunicationInfos.None && !communicationInfos.HasFlag(CommunicationInfos.ManualCancel)) || gapMessage != 0)
            {
                // The dialog object gathers the separate lists that the non-Windows dialog uses,
                // while the strings below form the single text shown by the Windows alert.
                ErrorDialogObject errorObject = new ErrorDialogObject();
                LanguageMng language = LanguageMng.Instance;

                // All section strings start empty, and later tests for emptiness decide which
                // sections are joined and which title is chosen.
                string errorString = "";
                string deviceString = "";
                string gapString = "";
                string errorMessage = "";
                string warningMessage = "";
                // Counts how many error-list entries matched the device error mask. The
                // parameter-trigger step later uses it to decide whether a lone code is appended.
                int errorMessageCount = 0;

                if (deviceError != 0)
                {
                    // The error list is loaded from its XML file only when it is empty. If loading
                    // leaves it empty, the load is attempted again on the next call.
                    if (SchemaListObject.Instance.SelectedSchema.ErrorList.Count == 0)
                    {
                        XmlSchemaLoad.LoadErrorListXmlFile(SchemaListObject.Instance.SelectedSchema);
                    }

                    // Each key is tested as a bit mask against deviceError, so several entries can
                    // match, and a key with several bits matches if any one of them overlaps. For
                    // example, deviceError 0x0005 with keys 0x0001 and 0x0004 gives two lines, "-
                    // label (0001)" and "- label (0004)", and a count of 2.
                    foreach (var item in SchemaListObject.Instance.SelectedSchema.ErrorList)
                    {
                        if ((deviceError & item.Key) != 0)
                        {
                            // The label is taken in the schema's language, and the key is written
                            // as four uppercase hex digits.
                            errorString = $"{item.Value.Label(SchemaListObject.Instance.SelectedSchema.LanguageID)} ({item.Key.ToString("X4")})";

                            // The section heading is added once, just before the first matched
                            // entry.
                            if (deviceString == "")
                            {
                                deviceString = $"{language.GetString("MsgCommunicationErrorFromDevice")}:";
                            }

                            deviceString += System.Environment.NewLine;
                            deviceString += "- " + errorString;
                            errorMessageCount++;

                            // The filter affects only the dialog's DeviceMessages list; the alert
                            // text above already includes the entry either way.
                            if (CheckDeviceMessage(item.Key, communicationobject.Job, SchemaListObject.Instance.SelectedSchema.DeviceTypeID))
                            {
                                errorObject.DeviceMessages.Add(errorString);
                            }
                        }
                    }

                    // If no list entry matched any bit, a single fallback line carries the raw
                    // device error value in four hex digits.
                    if (string.IsNullOrEmpty(deviceString))
                    {
                        deviceString = $"{language.GetString("MsgCommunicationErrorFromDevice")}: -80 {deviceError:X4}";
                    }

                    // Codes are listed only inside the device error branch, so a nonzero errorCode
                    // with deviceError zero is never shown. Each value from UShorttoUShortList
                    // becomes its own line and its own DeviceCodes entry.
                    if (errorCode > 0)
                    {
                        deviceString += System.Environment.NewLine;
                        deviceString += $"{language.GetString("MsgCommunicationErrorCodeFromDevice")}:";

                        foreach (var code in errorCode.UShorttoUShortList())
                        {
                            errorString = $"{code.ToString("X4")}";
                            deviceString += System.Environment.NewLine;
                            deviceString += "- " + errorString;
                            errorObject.DeviceCodes.Add(errorString);
                        }
                    }

                    // Parameter triggers apply only to schema communication objects that have a
                    // non-empty ErrorCommandList. Each key is a menu path that is resolved against
                    // that object's own schema.
                    if (communicationobject is CommunicationSchemaObject && ((communicationobject as CommunicationSchemaObject).ErrorCommandList.Count > 0))
                    {
                        deviceString += System.Environment.NewLine;
                        deviceString += $"{language.GetString("MsgCommunicationErrorParameterTrigger")}:";

                        foreach (var cmd in (communicationobject as CommunicationSchemaObject).ErrorCommandList)
                        {
                            var param = SchemaHelper.ItemOfPath((communicationobject as CommunicationSchemaObject).Schema.MainMenu, cmd.Key);
                            // A path that no longer resolves to a schema item is skipped without
                            // any output.
                            if (param != null)
                            {
                                errorString = $"{param.Path}: {param.Label}";

                                // The code suffix depends on the two tuple values and on the match
                                // count. With Item1 0x0010 and Item2 0x0020 the line ends "
                                // (0010-0020)". With Item1 0x0010, Item2 0 and errorMessageCount 2
                                // it ends " (0010)". With a count of 1 it gets no suffix, and with
                                // Item1 0 it never gets one.
                                if (cmd.Value.Item1 > 0)
                                {
                                    if (cmd.Value.Item2 > 0)
                                    {
                                        errorString += string.Format(" ({0}-{1})", cmd.Value.Item1.ToString("X4"), cmd.Value.Item2.ToString("X4"));
                                    }
                                    else if (errorMessageCount > 1)
                                    {
                                        errorString += string.Format(" ({0})", cmd.Value.Item1.ToString("X4"));
                                    }
                                }

                                deviceString += System.Environment.NewLine;
                                deviceString += "- " + errorString;

                                // Item1 is used as the message id for the same dialog filter that
                                // device messages go through.
                                if (CheckDeviceMessage(cmd.Value.Item1, communicationobject.Job, SchemaListObject.Instance.SelectedSchema.DeviceTypeID))
                                {
                                    errorObject.ParameterTriggers.Add(errorString);
                                }
                            }
                        }
                    }
                }

                // A gap code of 10 or more carries an extra "reject to start position" line, and
                // 10 is subtracted once before the remainder selects the main text. For example,
                // 12 gives the reject line and then the mismatch line (2), while 25 gives the
                // reject line and then the unknown line (15).
                if (gapMessage != 0)
                {
                    gapString = language.GetString("MsgCommunicationErrorFromGapMessage");

                    if (gapMessage >= 10)
                    {
                        errorString = language.GetString("MsgDataGapMessagRejectToStartPosition") + " (10)";
                        gapString += System.Environment.NewLine;
                        gapString += "- " + errorString;
                        errorObject.GapMessages.Add(errorString);
                        gapMessage -= 10;
                    }

                    // Remainders 1 to 7 map to fixed texts, and any other remainder goes to the
                    // unknown text with the number in parentheses. Every case appends a line to
                    // gapString and also adds it to GapMessages.
                    switch (gapMessage)
                    {
                        case 1:
                            errorString = language.GetString("MsgDataGapMessageCodeError") + " " + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        case 2:
                            errorString = language.GetString("MsgDataGapMessageMismatch") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        case 3:
                            errorString = language.GetString("MsgDataGapMessageOverwritten") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        case 4:
                            errorString = language.GetString("MsgDataGapMessagePointerOverwritten1") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        case 5:
                            errorString = language.GetString("MsgDataGapMessagePointerOverwritten2") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        case 6:
                            errorString = language.GetString("MsgDataGapMessagePointerOverwritten3") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        case 7:
                            errorString = language.GetString("MsgDataGapMessageNoActivePlace") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;

                        default:
                            errorString = language.GetString("MsgDataGapMessageUnknown") + " (" + gapMessage.ToString() + ")";
                            gapString += System.Environment.NewLine;
                            gapString += "- " + errorString;
                            errorObject.GapMessages.Add(errorString);
                            break;
                    }
                }

                // The info flags are checked again here because the outer condition may have been
                // met by the device error or gap code alone.
                if (communicationInfos != CommunicationInfos.None && !communicationInfos.HasFlag(CommunicationInfos.ManualCancel))
                {
                    // Errors and messages share errorMessage, with messages following after a
                    // blank line. Warnings are kept apart so that they can decide the title when
                    // no error text exists.
                    if (communicationInfos.HasFlag(CommunicationInfos.Error))
                    {
                        // The result can be empty when no error flag matched and the object
                        // carries the Device info or a Bluetooth-related message or warning. In
                        // that case the blank-line separator below is not added.
                        errorMessage = ErrorMessage(communicationobject, errorObject);
                    }

                    if (communicationInfos.HasFlag(CommunicationInfos.Message))
                    {
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage += System.Environment.NewLine + System.Environment.NewLine;
                        }

                        errorMessage += MessageMessage(communicationobject, errorObject);
                    }

                    if (communicationInfos.HasFlag(CommunicationInfos.Warning))
                    {
                        warningMessage = WarningMessage(communicationobject, errorObject);
                    }
                }

                // The title starts as the error title and changes to the warning title only when
                // errorMessage is empty. Sections are always joined in the order error, warning,
                // device, gap, with one blank line between them, and empty sections are left out.
                string allString = "";
                string allHeader = language.GetString("MsgTitleError");

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    allString = errorMessage;

                    if (!string.IsNullOrEmpty(warningMessage))
                    {
                        allString += System.Environment.NewLine + System.Environment.NewLine + warningMessage;
                    }

                    if (!string.IsNullOrEmpty(deviceString))
                    {
                        allString += System.Environment.NewLine + System.Environment.NewLine + deviceString;
                    }

                    if (!string.IsNullOrEmpty(gapString))
                    {
                        allString += System.Environment.NewLine + System.Environment.NewLine + gapString;
                    }
                }
                else if (!string.IsNullOrEmpty(warningMessage))
                {
                    allHeader = language.GetString("MsgTitleWarning");

                    allString = warningMessage;

                    if (!string.IsNullOrEmpty(deviceString))
                    {
                        allString += System.Environment.NewLine + System.Environment.NewLine + deviceString;
                    }

                    if (!string.IsNullOrEmpty(gapString))
                    {
                        allString += System.Environment.NewLine + System.Environment.NewLine + gapString;
                    }
                }
                else if (!string.IsNullOrEmpty(deviceString))
                {
                    allHeader = language.GetString("MsgTitleWarning");
                    allString = deviceString;

                    if (!string.IsNullOrEmpty(gapString))
                    {
                        allString += System.Environment.NewLine + System.Environment.NewLine + gapString;
                    }
                }
                else if (!string.IsNullOrEmpty(gapString))
                {
                    allHeader = language.GetString("MsgTitleWarning");
                    allString = gapString;
                }

                // Windows shows one plain-text alert, while other platforms navigate to the error
                // dialog with the structured lists. The Windows path never reads errorObject.
                switch (ConfigObject.Instance.ProgramPlatform)
                {
                    case ProgramPlatform.Windows:
                        if (!string.IsNullOrEmpty(allString) || !string.IsNullOrEmpty(allHeader))
                        {
                            try
                            {
                                // The interaction service is resolved from the MvvmCross IoC
                                // container at the moment of the call. Any exception from
                                // resolving it or from the alert is swallowed, so the station ID
                                // step below still runs.
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(allString, null, allHeader, language.GetString("ButtonOk"));
                            }
                            catch
                            {
                                // do nothing
                            }
                        }
                        break;
                    default:
                        // The header is written into the dialog object only here, just before
                        // navigation, and the dialog is shown only when the object reports itself
                        // visible.
                        if (errorObject.IsVisible)
                        {
                            errorObject.Header = allHeader;
                            navigationservice.Navigate<DialogErrorViewModel, ErrorDialogObject>(errorObject);
                        }
                        break;
                }

                // This runs after the report has been displayed, and only in Connection mode when
                // the station ID check error flag is set.
                if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection && communicationErrors.HasFlag(CommunicationErrors.ErrorCheckStationID))
                {
                    // The list is cleared only inside the callback, once the user has agreed.
                    bool _cancel = false;
                    // Confirm takes a callback, so this method does not wait for the answer. The
                    // local flag records whether the user refused, and it is read only inside that
                    // callback.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(
                            language.GetString("MsgCommunicationErrorDeleteConnectionDeviceList"),
                            (result) =>
                            {
                                _cancel = !result;

                                if (!_cancel)
                                {
                                    SchemaListHelper.ClearSchemaList();
                                }
                            },
                            language.GetString("MsgTitleConfirmation"),
                            language.GetString("ButtonOk"),
                            language.GetString("ButtonCancel"));
                }
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Builds a single bullet line: a newline, "- ", and the message with each literal
        /// "\newline" token replaced by the platform newline. For example, "A\newlineB" becomes
        /// NewLine + "- A" + NewLine + "B". List entries added next to it keep the raw token, and
        /// the message must not be null.
        /// </summary>
        private static string AddMessage(string message)
        {
            return System.Environment.NewLine + "- " + message.Replace(@"\newline", System.Environment.NewLine);
        }

        /// <summary>
        /// Starts from the error heading and checks each CommunicationErrors flag on its own, in a
        /// fixed order. Every flag that is set adds a formatted line, a dialog entry and a log
        /// record carrying its negative ID. If no flag produces text, the heading-only result
        /// becomes either empty or a single unknown-error line.
        /// </summary>
        private static string ErrorMessage(CommunicationBaseObject communicationobject, ErrorDialogObject errorobject)
        {
            var communicationErrors = communicationobject.Errors;
            var language = LanguageMng.Instance;
            string error;

            string allMessage = language.GetString("MsgCommunicationError");

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorUnknowJob))
            {
                // The negative ID is passed as format argument {0}, so the localized template
                // decides where it appears.
                error = string.Format(language.GetString("MsgCommunicationErrorUnknownJob"), -40);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                // Error IDs are logged only in this method; the message and warning helpers do not
                // write to the log.
                Logger.ClassedError("Communication", "Error ID: -40");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorEmptyCommandList))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorEmptyCommandList"), -41);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -41");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorResponseTimedOut))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorResponseTimedOut"), -42);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -42");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorCheckVersions))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorDeviceInfo"), -43);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -43");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorResponseCRC16))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorResponseCRC16"), -44);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -44");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorRequestInvalid))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorRequestInvalid"), -45);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -45");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorResponseFrameWrong))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorResponseFrameWrong"), -46);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -46");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorResponseContentWrong))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorResponseContentWrong"), -47);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -47");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorResponseCommandNotAvailable))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorResponseCommandNotAvailable"), -48);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -48");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorGenerateSchema))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorGenerateSchema"), -49);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -49");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorCheckCommand))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorCommand"), -50);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -50");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorConnectionOpen))
            {
                // The open-connection text depends on the connection type: serial and Bluetooth
                // share one template, and every other type, like a missing connection, uses the
                // generic one. All of them carry ID -81.
                if (communicationobject._connection != null)
                {
                    switch ((communicationobject._connection).Type)
                    {
                        case ConnectionType.Serial:
                        case ConnectionType.Bluetooth:
                            error = string.Format(language.GetString("MsgConnectionErrorOpenConnectionSerial"), -81);
                            break;

                        default:
                            error = string.Format(language.GetString("MsgConnectionErrorOpenConnection"), -81);
                            break;
                    }
                }
                else
                {
                    error = string.Format(language.GetString("MsgConnectionErrorOpenConnection"), -81);
                }
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -81");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorConnectionLost))
            {
                error = string.Format(language.GetString("MsgConnectionErrorConnectionLost"), -83);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -83");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorConnection))
            {
                error = string.Format(language.GetString("MsgConnectionError"), -80);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -80");
            }

            // For port-check and Bluetooth jobs a fixed localized text is used. Every other job
            // shows the object's own ErrorMessage followed by " (-82)", and a null ErrorMessage
            // leaves only " (-82)".
            if (communicationErrors.HasFlag(CommunicationErrors.ErrorConnectionParam))
            {
                switch (communicationobject.Job)
                {
                    case CommunicationJobs.CheckPortsForDevice:
                    case CommunicationJobs.CheckBluetooth:
                        error = $"{language.GetString("MsgConnectionErrorParam")} (-82)";
                        break;

                    default:
                        error = $"{communicationobject.ErrorMessage} (-82)";
                        break;
                }

                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -82");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorFileSaving))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorFileSaving"), -12);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -12");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorCheckStationID))
            {
                // The station ID text depends on what is known. A logger station compares
                // station number and ID with the stored station. Other stations compare only the
                // ID with the selected device. Without a station, the selected device from the
                // device list is used. An unknown side is shown as "XXXXXXXX".
                if (communicationobject._station != null)
                {
                    // A logger station fills a seven-argument template: {0} is -52, {1} and {2}
                    // are the labels, {3} and {4} are the received number and ID, and {5} and {6}
                    // are the stored number and ID. IDs are padded to eight digits, so 1234 prints
                    // as "00001234".
                    if (communicationobject._station.Type == StationType.Logger)
                    {
                        error = string.Format(
                            language.GetString("MsgCommunicationCheckStationID"),
                            -52, language.GetString("StationNumber"), language.GetString("StationMelvatoID"),
                            communicationobject.StationNumber, communicationobject.MelvatoID.ToString("D8"),
                            communicationobject._station.StationNumber.ToUpper(), communicationobject._station.MelvatoID.ToString("D8"));
                    }
                    else if (communicationobject._station.DeviceList.SelectedDevice != null)
                    {
                        // D8 pads to at least eight digits, and an ID above 99999999 would print
                        // longer, so SerialNumber is shown in its place for the received side.
                        if (communicationobject.MelvatoID > 99999999)
                        {
                            error = string.Format(
                            language.GetString("MsgCommunicationCheckMelvatoID"),
                                -52, language.GetString("StationMelvatoID"),
                                communicationobject.SerialNumber,
                                communicationobject._station.DeviceList.SelectedDevice.MelvatoID.ToString("D8"));
                        }
                        else
                        {
                            error = string.Format(
                                language.GetString("MsgCommunicationCheckMelvatoID"),
                                -52, language.GetString("StationMelvatoID"),
                                communicationobject.MelvatoID.ToString("D8"),
                                communicationobject._station.DeviceList.SelectedDevice.MelvatoID.ToString("D8"));
                        }
                    }
                    else
                    {
                        if (communicationobject.MelvatoID > 99999999)
                        {
                            error = string.Format(
                           language.GetString("MsgCommunicationCheckMelvatoID"),
                               -52, language.GetString("StationMelvatoID"),
                               communicationobject.SerialNumber,
                               "XXXXXXXX");
                        }
                        else
                        {
                            error = string.Format(
                                language.GetString("MsgCommunicationCheckMelvatoID"),
                                -52, language.GetString("StationMelvatoID"),
                                communicationobject.MelvatoID.ToString("D8"),
                                "XXXXXXXX");
                        }
                    }
                }
                else
                {
                    // Without a station, the object's own device list must be non-null, because
                    // its SelectedDevice is read here.
                    if (communicationobject._devicelist.SelectedDevice != null)
                    {
                        error = string.Format(
                            language.GetString("MsgCommunicationCheckStationID"),
                            -52, language.GetString("StationNumber"), language.GetString("StationMelvatoID"),
                        communicationobject.StationNumber.ToUpper(), communicationobject.MelvatoID.ToString("D8"),
                        communicationobject._devicelist.SelectedDevice.StationNumber.ToUpper(), communicationobject._devicelist.SelectedDevice.MelvatoID.ToString("D8"));
                    }
                    else
                    {
                        error = string.Format(
                            language.GetString("MsgCommunicationCheckStationID"),
                            -52, language.GetString("StationNumber"), language.GetString("StationMelvatoID"),
                            communicationobject.StationNumber.ToUpper(), communicationobject.MelvatoID.ToString("D8"),
                            "XXXXXXXX", "XXXXXXXX");
                    }
                }
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -52");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorDeviceNoLogger))
            {
                // The same flag gives a time-setting text for SendDateTime jobs and a no-logger
                // text for every other job, and both carry ID -53.
                if (communicationobject.Job == CommunicationJobs.SendDateTime)
                {
                    error = string.Format(language.GetString("MsgCommunicationErrorDeviceHasNoTimeSetting"), -53);
                }
                else
                {
                    error = string.Format(language.GetString("MsgCommunicationErrorDeviceNoLogger"), -53);
                }

                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -53");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ErrorConfirmationTimedOut))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorConfirmationTimedOut"), -54);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -54");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.DataFileAccess))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorDataFileAccess"), -93);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -93");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.SetupFileAccess))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorSetupFileAccess"), -94);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -94");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.DataAppending))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorAppending"), -95);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -95");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.Routing))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorRouting"), -55);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -55");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.Unrouting))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorUnrouting"), -60);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -60");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ScanDoubleProtocolAddress))
            {
                // The template receives the protocol address as argument {1}, after the ID.
                error = string.Format(language.GetString("MsgCommunicationErrorScanDoubleProtocolAddress"), -56, communicationobject.ProtocolAddress);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -56");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.StreamWriting))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorStreamWriting"), -57);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -57");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.CompareDevice))
            {
                // In a QuickCheck session the text has no ID argument, yet the log still records
                // -58.
                if (ConfigObject.Instance.ProgramSession == ProgramSession.QuickCheck)
                {
                    error = language.GetString("MsgCommunicationErrorDevicesDoNotMatch");
                }
                else
                {
                    error = string.Format(language.GetString("MsgCommunicationErrorCompareDevice"), -58);
                }

                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -58");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.RequestException))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorRequestException"), -59);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -59");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.MissingPermission))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorMissingPermission"), -61);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -61");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.ProgramSessionInvalid))
            {
                // In QuickCheck the schema template receives only the program name. Otherwise the
                // communication template receives -62 and then the name.
                if (ConfigObject.Instance.ProgramSession == ProgramSession.QuickCheck)
                {
                    error = string.Format(language.GetString("MsgSchemaErrorProgramSessionInvalid"), ConfigObject.Instance.ProgramName);
                }
                else
                {
                    error = string.Format(language.GetString("MsgCommunicationErrorProgramSessionInvalid"), -62, ConfigObject.Instance.ProgramName);
                }

                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -62");
            }

            if (communicationErrors.HasFlag(CommunicationErrors.BundleInvalid))
            {
                error = string.Format(language.GetString("MsgCommunicationErrorBundleInvalid"), -63, ConfigObject.Instance.ProgramName);
                allMessage += AddMessage(error);
                errorobject.Errors.Add(error);
                Logger.ClassedError("Communication", "Error ID: -63");
            }

            // Comparing with the bare heading shows whether any flag above added text. If none
            // did, the Device info flag or a Bluetooth-related message or warning suppresses the
            // section completely. Otherwise an unknown line gives the raw flag value in eight hex
            // digits, for example 4096 as "00001000".
            if (allMessage == language.GetString("MsgCommunicationError"))
            {
                if (communicationobject.Infos.HasFlag(CommunicationInfos.Device))
                {
                    allMessage = "";
                }
                else if (communicationobject.Messages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound) || communicationobject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotFound) || communicationobject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotEnabled))
                {
                    allMessage = "";
                }
                else
                {
                    error = string.Format(language.GetString("MsgCommunicationErrorUnknow"), Convert.ToUInt32(communicationErrors).ToString("X8"));
                    allMessage += AddMessage(error);
                    errorobject.Errors.Add(error);
                    Logger.ClassedError("Communication", $"Unknown error: {Convert.ToUInt32(communicationErrors).ToString("X8")}");
                }
            }

            return allMessage;
        }

        /// <summary>
        /// Works like the error helper for the message flags, but it does not log, and it adds its
        /// entries to the dialog's Errors list. It has no empty-result path: when no flag matches,
        /// an unknown-message line with the raw value in eight hex digits is added.
        /// </summary>
        private static string MessageMessage(CommunicationBaseObject communicationobject, ErrorDialogObject errorobject)
        {
            var communicationMessages = communicationobject.Messages;
            var language = LanguageMng.Instance;
            string message;
            string allMessage = language.GetString("MsgCommunicationMessage");

            if (communicationMessages.HasFlag(CommunicationMessages.SaveConnection))
            {
                message = language.GetString("MsgCommunicationMessageSaveConnection");
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            if (communicationMessages.HasFlag(CommunicationMessages.SaveStation))
            {
                message = language.GetString("MsgCommunicationMessageSaveStation");
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            if (communicationMessages.HasFlag(CommunicationMessages.ProtocolAddressInvalid))
            {
                // Arguments are the address label, the address from the communication object, and
                // the selected device's address, or a single space when no device is selected. The
                // device list must be non-null.
                if (communicationobject._devicelist.SelectedDevice != null)
                {
                    message = string.Format(language.GetString("MsgCommunicationMessageProtocolAddressInvalid"), language.GetString("BaseProtocolAddress"), communicationobject.ProtocolAddress, communicationobject._devicelist.SelectedDevice.ProtocolAddress);
                }
                else
                {
                    message = string.Format(language.GetString("MsgCommunicationMessageProtocolAddressInvalid"), language.GetString("BaseProtocolAddress"), communicationobject.ProtocolAddress, " ");
                }
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            if (communicationMessages.HasFlag(CommunicationMessages.NoDeviceSelected))
            {
                // Joins two localized texts with one space into a single bullet line.
                message = language.GetString("MsgCommunicationMessageNoDeviceSelected") + ' ' + language.GetString("MsgCommunicationMessagePerformScan");
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            if (communicationMessages.HasFlag(CommunicationMessages.NoBluetoothDevicesFound))
            {
                message = language.GetString("MsgCommunicationMessageNoBluetoothDevicesFound");
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            if (communicationMessages.HasFlag(CommunicationMessages.PerformScan))
            {
                message = language.GetString("MsgCommunicationMessagePerformScan");
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            if (communicationMessages.HasFlag(CommunicationMessages.NoDeviceFound))
            {
                message = language.GetString("MsgDeviceNoDeviceFound");
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }

            // Detects the case where no flag matched by comparing against the unchanged heading.
            if (allMessage == language.GetString("MsgCommunicationMessage"))
            {
                message = string.Format(language.GetString("MsgCommunicationMessageUnknow"), Convert.ToUInt32(communicationMessages).ToString("X8"));
                allMessage += AddMessage(message);
                errorobject.Errors.Add(message);
            }
            return allMessage;
        }

        /// <summary>
        /// Works like the message helper for warning flags, but its entries go to the dialog's
        /// Warnings list. When no flag matches, the raw value is written as eight decimal digits,
        /// so 5 becomes "00000005".
        /// </summary>
        private static string WarningMessage(CommunicationBaseObject communicationobject, ErrorDialogObject errorobject)
        {
            var communicationWarnings = communicationobject.Warnings;
            var language = LanguageMng.Instance;
            string message;
            string allMessage = language.GetString("MsgCommunicationWarning");

            if (communicationWarnings.HasFlag(CommunicationWarnings.WarningCommandListSentIncomplete))
            {
                message = language.GetString("MsgCommunicationWarningCommandListSentIncomplete");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            if (communicationWarnings.HasFlag(CommunicationWarnings.WarningDeviceObsolete))
            {
                message = language.GetString("MsgCommunicationWarningDeviceObsolete");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            if (communicationWarnings.HasFlag(CommunicationWarnings.ImageMissing))
            {
                message = language.GetString("MsgCommunicationWarningImageMissing");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            if (communicationWarnings.HasFlag(CommunicationWarnings.ImageIncomplete))
            {
                message = language.GetString("MsgCommunicationWarningImageIncomplete");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            if (communicationWarnings.HasFlag(CommunicationWarnings.LogFile))
            {
                message = language.GetString("MsgCommunicationWarningLogfile");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            if (communicationWarnings.HasFlag(CommunicationWarnings.BluetoothNotFound))
            {
                message = language.GetString("MsgCommunicationWarningBluetoothNotFound");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            if (communicationWarnings.HasFlag(CommunicationWarnings.BluetoothNotEnabled))
            {
                message = language.GetString("MsgCommunicationWarningBluetoothNotEnabled");
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }

            // The fallback line is added only when none of the seven warning flags produced text.
            if (allMessage == language.GetString("MsgCommunicationWarning"))
            {
                message = string.Format(language.GetString("MsgCommunicationWarningUnknow"), Convert.ToUInt32(communicationWarnings).ToString("D8"));
                allMessage += AddMessage(message);
                errorobject.Warnings.Add(message);
            }
            return allMessage;
        }

        /// <summary>
        /// Returns false only when all three hold: the job is SetupDevice, the device type byte
        /// lies between DEV_BYTE_MRL6 and DEV_BYTE_MRL8 inclusive, and the id equals 1024 (0400 in
        /// the hex form used on screen). A false result keeps the entry out of the dialog lists
        /// only, never out of the alert text.
        /// </summary>
        private static bool CheckDeviceMessage(ushort messageid, CommunicationJobs job, byte devicetype)
        {
            if (job == CommunicationJobs.SetupDevice && devicetype >= DeviceConstants.DEV_BYTE_MRL6 && devicetype <= DeviceConstants.DEV_BYTE_MRL8 && messageid == 1024)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion Private Methods
    }
}
