namespace Commander.Core.Schema.Helper.Measurement
{
    /// <summary>
    /// Measurement numbers of the radar values shown by the profiler; the same numbers as
    /// MeasValueID.
    /// </summary>
    public enum MeasurementItemID : byte
    {
        Velocity = MeasValueID.VEL,
        Quality = MeasValueID.QUALITY,
        OppositeDirection = MeasValueID.REVERSEDIRECTION,
        SupplyVoltage = MeasValueID.SUPPLY,
    }
}
