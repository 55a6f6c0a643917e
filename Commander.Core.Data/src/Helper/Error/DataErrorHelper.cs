/*
 * Maps a data or file result code to a localized message from LanguageMng and shows it in an error
 * alert. The alert goes through the IUserInteraction service resolved from the MvvmCross IoC
 * container at call time. Several codes share one message, and only the setup-file-access and
 * appending messages have the code passed to them for formatting.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Lng;
using Melvato.Core.Common.Services;
using MvvmCross;

namespace Commander.Core.Data.Helper.Error
{
    /// <summary>
    /// Shows the message for a result of the data import and append (ErrorManager and the data
    /// and file codes of ErrorConstants).
    /// </summary>
    public static class DataErrorHelper
    {
        /// <summary>
        /// 	Zeigt die Meldung zum Ergebnis; 0 (kein Fehler) zeigt nichts
        /// </summary>
        public static void ShowErrorMessage(int result)
        {
            // Nothing is shown for ERR_OK, so a caller can pass any result through unchecked.
            if (result == ErrorConstants.ERR_OK)
            {
                return;
            }
            LanguageMng lngmng = LanguageMng.Instance;
            string message;
            // No data found and an empty file give the same message, and so do an invalid setup
            // and a missing setup.
            switch (result)
            {
                case ErrorConstants.ERR_DATA_NOSTATIONFOUND:
                    message = lngmng.GetString("MsgDataNoStationFound");
                    break;
                case ErrorConstants.ERR_DATA_NODATAFOUND:
                case ErrorConstants.ERR_FILE_EMPTY:
                    message = lngmng.GetString("MsgFileErrorEmpty");
                    break;
                case ErrorConstants.ERR_DATA_INVALIDSETUP:
                case ErrorConstants.ERR_DATA_MISSINGSETUP:
                    message = lngmng.GetString("MsgFileErrorContent");
                    break;
                case ErrorConstants.ERR_DATA_SETUPFILEACCESS:
                    // The numeric code is passed as a format argument to the localized text.
                    message = string.Format(lngmng.GetString("MsgCommunicationErrorSetupFileAccess"), result);
                    break;
                case ErrorConstants.ERR_DATA_APPENDING:
                    message = string.Format(lngmng.GetString("MsgCommunicationErrorAppending"), result);
                    break;
                case ErrorConstants.ERR_FILE_NOT_FOUND:
                case ErrorConstants.ERR_FOLDER_NOT_FOUND:
                    message = lngmng.GetString("MsgFileErrorNotFound");
                    break;
                case ErrorConstants.ERR_FILE_OPEN:
                    message = lngmng.GetString("MsgFileErrorOpen");
                    break;
                // Any code not listed above gets the unknown-error message.
                default:
                    message = lngmng.GetString("MsgFileErrorUnknown");
                    break;
            }
            // The title and button text are localized too. The null argument passes no callback.
            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(message, null, lngmng.GetString("MsgTitleError"), lngmng.GetString("ButtonOk"));
        }
    }
}
