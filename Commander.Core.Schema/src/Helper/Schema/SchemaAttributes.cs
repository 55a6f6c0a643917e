namespace Commander.Core.Schema.Helper.Schema
{
    /// <summary>
    /// Attributes of the station items (2 station name, 34 station number).
    /// </summary>
    public static class SchemaAttributes
    {
        public const byte StationLabel = 2;
        public const byte StationNumber = 34;
    }
}
