namespace Commander.Core.Database.Helper.Profiler.Measurement.Xml
{
    /// <summary>
    /// Results of reading and writing a profiler measurement file, with the codes the profile
    /// readers use (0 = OK, -10 = not written, -13 = not readable, -14 = no file).
    /// </summary>
    public enum ProfilerMeasurementError
    {
        PROFILER_MEASUREMENT_SUCCESS_NONE = 0,
        ERROR_PROFILER_MEASUREMENT_FILE_SAVE = -10,
        ERROR_PROFILER_MEASUREMENT_FILE_LOAD = -13,
        ERROR_PROFILER_MEASUREMENT_FILE_NOT_EXIST = -14
    }
}
