namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    /// Results of the database tasks (DatabaseListModel.CheckModified ...), returned as int.
    /// </summary>
    public static class DatabaseTaskErrorCodes
    {
        public const int SUCCESS = 0;
    }
}
