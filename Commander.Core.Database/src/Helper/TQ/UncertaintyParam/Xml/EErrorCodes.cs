namespace Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml
{
    /// <summary>
    /// Result of writing a tracer XML part; 0 means written without error.
    /// </summary>
    public enum EErrorCodes
    {
        ECErrorNone = 0
    }
}
