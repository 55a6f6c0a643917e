namespace Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml
{
    /// <summary>
    /// Results of saving and deleting calibration setups (0 = done, 98 = cancelled by the user,
    /// like the other database lists).
    /// </summary>
    public enum ErrorCodes
    {
        Successfull = 0,
        Break = 98,
        CalibrationSetupNotInListToDelete = -1051,
        DatabaseItemsWrongTypeToDelete = -1053
    }
}
