using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Data.Helper
{
    /// <summary>
    /// Results of the data operations.
    /// </summary>
    public class DataHelper
    {
        public enum DataResult
        {
            OK = ErrorConstants.ERR_OK,

            /// <summary>
            /// 	Die Daten passen nicht (z.B. Schemas mit anderem Gerätetyp, Setup oder Config)
            /// </summary>
            DataNotValid = ErrorConstants.ERR_DATA_INVALIDSETUP,
        }
    }
}
