namespace Commander.Core.Schema.Helper.Measurement
{
    /// <summary>
    /// Measurement numbers of radar devices (auxiliary 1, water level 2, velocity 3 ...). Older
    /// systems count from one lower, see the measurement index correction.
    /// </summary>
    public enum MeasValueID : byte
    {
        NONE = 0,
        AUX1 = 1,
        WLEVEL = 2,
        VEL = 3,
        QUALITY = 4,
        FLOW = 5,
        SUM1 = 6,
        VELLEARN = 7,
        FLOWLEARN = 8,
        REVERSEDIRECTION = 9,
        SUPPLY = 10,
    }
}
