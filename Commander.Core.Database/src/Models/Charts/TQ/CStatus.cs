namespace Commander.Core.Database.Models.Charts.TQ
{
    /// <summary>
    /// Result of reading a tracer file of the older BIBERTRACE format; the values are those of
    /// the XML readers (0 = OK, -13 = not readable XML, -14 = no file).
    /// </summary>
    public enum CStatus
    {
        StatusOk = 0,
        StatusErrorXML = -13,
        StatusErrorFileNotFound = -14
    }
}
