/*
 * Version string written into the Info element of saved uncertainty parameters.
 */
namespace Commander.Core.Database.Helper.TQ.UncertaintyParam.Constants
{
    internal class TQUncertaintyParamConstants
    {
        #region Fields

        internal const string UNCERTAINTYPARAM_VERSION = "1.0.0";

        #endregion Fields
    }
}
