using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Data.Helper.File
{
    /// <summary>
    /// Results of the data import and append, with the values of the data and folder codes in
    /// ErrorConstants.
    /// </summary>
    public enum ErrorManager
    {
        NoError = ErrorConstants.ERR_OK,

        StationNotExists = ErrorConstants.ERR_DATA_NOSTATIONFOUND,

        SetupFileNotCreated = ErrorConstants.ERR_DATA_SETUPFILEACCESS,

        AppendDataFileError = ErrorConstants.ERR_DATA_APPENDING,

        DirectoryNotExists = ErrorConstants.ERR_FOLDER_NOT_FOUND,
    }
}
