using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Profiler.Helper.Pdf
{
    /// <summary>
    /// Outcome of writing a PDF report, returned as int. The error values are the file error
    /// codes that the report handler turns into its alerts.
    /// </summary>
    public enum StringFunctionEnum
    {
        Success = 0,
        ErrorPdfCreation = ErrorConstants.ERR_FILE_CREATE,
        ErrOccured = ErrorConstants.ERR_FILE_SAVE,
        FileNameInvalid = ErrorConstants.ERR_FILE_INVALID_FILENAME
    }
}
