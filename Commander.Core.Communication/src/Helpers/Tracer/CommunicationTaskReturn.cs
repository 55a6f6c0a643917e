namespace Commander.Core.Communication.Helpers.Tracer
{
    /// <summary>
    /// Outcome of a tracer task run, returned as int by RunTasks. Success is 0, which the callers
    /// test for; Cancel is the code the communication dialog reports for a cancelled job, and Error
    /// the code PerformJob returns when a job fails.
    /// </summary>
    public enum CommunicationTaskReturn
    {
        Success = 0,
        Cancel = 98,
        Error = 99
    }
}
