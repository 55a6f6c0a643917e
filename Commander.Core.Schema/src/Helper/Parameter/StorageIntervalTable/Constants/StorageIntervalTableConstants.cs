namespace Commander.Core.Schema.Helper.Parameter.StorageIntervalTable.Constants
{
    /// <summary>
    /// 255 is the selection list key of the main interval. It lies outside the row range, so the
    /// label helper gives it the plain main label.
    /// </summary>
    public class StorageIntervalTableConstants
    {
        /// <summary>
        /// This constant defines the StorageIntervalTable Index
        /// </summary>
        public const byte STORAGEINTERVAL_ID_MAIN = 255;
    }
}
