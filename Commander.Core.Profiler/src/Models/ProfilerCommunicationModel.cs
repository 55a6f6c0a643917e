/*
 * Saves a profiler measurement's PDF report when a report request arrives through the mediator,
 * and gives the user the result. The lazily created single instance has to have Init called before
 * any request is handled. SavePdfReport passes the measurement and target file to
 * PdfProfilerCommands.SavePdf and branches on the returned code. On success it records the file on
 * the measurement, remembers its folder in the configuration and opens the PDF. Each known error
 * code shows a localized alert instead.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Connection;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Database.Helper.Profiler.Pdf;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Commander.Core.Profiler.Helper.Pdf;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using MvvmCross;

namespace Commander.Core.Profiler.Models
{
    public class ProfilerCommunicationModel
    {
        /// <summary>
        /// Created on first access to Instance; the private constructor keeps it the only instance.
        /// </summary>
        private static ProfilerCommunicationModel _instance;

        public static ProfilerCommunicationModel Instance
        {
            get
            {
                if (_instance is null)
                {
                    _instance = new ProfilerCommunicationModel();
                }
                return _instance;
            }
        }

        private ProfilerCommunicationModel()
        {
        }

        /// <summary>
        /// Until this runs, report requests sent through the mediator have no handler in this
        /// class.
        /// </summary>
        public void Init()
        {
            // Register messages in Mediator
            Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_PDF_REPORT, SavePdfReport);
        }

        /// <summary>
        /// Save the PDF report.
        /// </summary>
        /// <param name="args">PDF report parameter (measurement and file name).</param>
        private void SavePdfReport(object args)
        {
            // A payload of any other type gives null here, so the request is dropped without
            // feedback.
            PdfProfilerNestedParameter parameter = args as PdfProfilerNestedParameter;
            if (parameter is object)
            {
                // SavePdf returns 0 on success, or one of the ErrorConstants codes handled below.
                int retval = PdfProfilerCommands.SavePdf(parameter.Measurement, parameter.Filename);
                switch (retval)
                {
                    case 0:
                        // The measurement keeps the saved report's path, and the config keeps its
                        // folder as the next default output directory; for example
                        // "C:\Reports\run.pdf" stores "C:\Reports".
                        parameter.Measurement.PdfFileName = parameter.Filename;
                        ConfigObject.Instance.OutputReportDirectory = System.IO.Path.GetDirectoryName(parameter.Filename);
                        Mvx.IoCProvider.Resolve<IPdf>().ShowPdf(parameter.Filename);
                        break;
                    case ErrorConstants.ERR_FILE_CREATE:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFileErrorCreate"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_SAVE:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFileErrorSave"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_INVALID_FILENAME:
                        // The message names only the file part of the path, for example "run.pdf"
                        // from "C:\Reports\run.pdf".
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LanguageMng.Instance.GetString("MsgFileErrorInvalidFileNameWithName"), System.IO.Path.GetFileName(parameter.Filename)), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_USEDINOTHERPROCESS:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFileErrorUsedInOtherProcess"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FOLDER_NOT_ALLOWED:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgFolderErrorNotAllowed"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                    // Any other return code gives the user no message.
                    default:
                        break;
                }
            }
        }
    }
}
