/*
 * Opens and saves radio setup files through the platform file dialog and reports failures to the
 * user as alerts. Each dialog-driven entry point builds the dialog, takes its starting folder from
 * the current filename or the configured setup directory, then calls a filename overload that does
 * the file work and returns a result code. The result code picks the message text. The same code
 * is returned to the caller, with 0 for success and 98 when no filename was chosen.
 */
using Commander.Core.Base.Helpers.Error;
using System;
using System.IO;

using Commander.Core.Lng;
using Commander.Core.Radio.Helpers.Parameter;
using Commander.Core.Base.Model.Config;
using Commander.Core.Radio.Helpers.Xml;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Helpers.Device;

using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Radio.Helpers.Setup {
    internal class RadioSetupHelper {

        /// <summary>
        /// Returns 0 on success, an ErrorConstants code after showing the matching alert, or 98
        /// without any alert when the dialog yields a null or empty filename.
        /// </summary>
        internal static int OpenSetupFile(RadioSetupObject setup, RadioParameterObject parameter) {
            var fdialogs = MvvmCross.Mvx.IoCProvider.Resolve<IFileDialogs>();
            fdialogs.Clear();
            fdialogs.Title(LanguageMng.Instance.GetString("DlgTitleOpenParamFile"));
            fdialogs.DefaultExtension(".rcc");
            fdialogs.AddFilter("RCC files (*.rcc)", "*.rcc");
            fdialogs.AddFilter(LanguageMng.Instance.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            string initdir = ConfigObject.Instance.RadioSetupDirectory;
            // A previously opened file's full path replaces the configured directory as the
            // dialog's starting point.
            if (!string.IsNullOrEmpty(setup.Filename)) initdir = setup.Filename;
            string filename = fdialogs.OpenFile(initdir);
            if (!string.IsNullOrEmpty(filename)) {
                // Any code other than 0 and the three file errors shows the generic unknown-error
                // alert.
                int res = OpenSetupFile(setup, parameter, filename);
                switch (res) {
                    case 0:
                        break;
                    case ErrorConstants.ERR_FILE_OPEN:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             LanguageMng.Instance.GetString("MsgFileErrorOpen"),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             LanguageMng.Instance.GetString("MsgFileErrorUnknownFormat"),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_WRONG_DEVICE:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             LanguageMng.Instance.GetString("MsgFileErrorWrongDevice"),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    default:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             LanguageMng.Instance.GetString("MsgErrorUnknown"),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                }
                return res;
            } else return 98;
        }

        /// <summary>
        /// Checks existence, then size, then device match before storing anything. Only when all
        /// three pass are Bytes and Filename set on the setup.
        /// </summary>
        internal static int OpenSetupFile(RadioSetupObject setup, RadioParameterObject parameter, string filename) {
            // Clearing first means every failure path below leaves the setup empty rather than
            // holding the previous file.
            setup.Clear();
            if (!FileHelper.FileExists(filename)) return ErrorConstants.ERR_FILE_OPEN;
            // The size is checked before the file is read, so a 300-byte file is rejected as an
            // unknown format without loading it.
            if (MvvmCross.Mvx.IoCProvider.Resolve<IFileFunctions>().FileSize(filename) > 256) return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            else {
                byte[] bytes = FileHelper.ReadFileBytes(filename);
                if (bytes != null) {
                    // The bytes are matched against the current parameter device using the byte
                    // layout for its type. A false result rejects the file as belonging to another
                    // device, and Bytes and Filename stay cleared.
                    if (!RadioDeviceHelper.Device(parameter.Device, bytes, RadioDeviceHelper.DeviceBytes(parameter.Device.Type))) return ErrorConstants.ERR_FILE_WRONG_DEVICE;
                    setup.Bytes = bytes;
                    setup.Filename = filename;
                    return 0;
                } else return ErrorConstants.ERR_FILE_OPEN;
            }
        }

        /// <summary>
        /// Writes the parameter's current byte image to a file chosen in a save dialog, with the
        /// same result-code contract as OpenSetupFile, including 98 when no filename is chosen.
        /// </summary>
        internal static int SaveSetupFile(RadioParameterObject parameter) {
            var fdialogs = MvvmCross.Mvx.IoCProvider.Resolve<IFileDialogs>();
            fdialogs.Clear();
            fdialogs.Title(LanguageMng.Instance.GetString("DlgTitleSaveParamFile"));
            fdialogs.DefaultExtension(".rcc");
            fdialogs.AddFilter("RCC files (*.rcc)", "*.rcc");
            fdialogs.AddFilter(LanguageMng.Instance.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            string initdir = ConfigObject.Instance.RadioSetupDirectory;
            if (!string.IsNullOrEmpty(parameter.Filename)) initdir = parameter.Filename;
            string filename = fdialogs.SaveFile(initdir);
            if (!string.IsNullOrEmpty(filename)) {
                int res = SaveSetupFile(parameter, filename);
                switch (res) {
                    case 0:
                        // The parameter remembers the path only after a successful write, so a
                        // failed save leaves the earlier filename as the next starting folder.
                        parameter.Filename = filename;
                        break;
                    case ErrorConstants.ERR_FILE_SAVE:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             LanguageMng.Instance.GetString("MsgFileErrorSave"),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_INVALID_FILENAME:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             string.Format(LanguageMng.Instance.GetString("MsgFileErrorInvalidFileNameWithName"), Path.GetFileName(filename)),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    default:
                        MvvmCross.Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                             LanguageMng.Instance.GetString("MsgErrorUnknown"),
                             null,
                             LanguageMng.Instance.GetString("MsgTitleError"),
                             LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                }
                return res;
            } else return 98;
        }

        /// <summary>
        /// An invalid filename is refused before anything is written. Otherwise CreateFile's own
        /// result code is passed back unchanged.
        /// </summary>
        private static int SaveSetupFile(RadioParameterObject parameter, string filename) {
            if (!FileHelper.CheckFileName(filename)) return ErrorConstants.ERR_FILE_INVALID_FILENAME;
            return FileHelper.CreateFile(filename, parameter.Bytes);    
        }
    }
}
