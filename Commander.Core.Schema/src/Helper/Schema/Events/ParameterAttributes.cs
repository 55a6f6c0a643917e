namespace Commander.Core.Schema.Helper.Schema.Events
{
    /// <summary>
    /// Attributes of combo and text items whose change must not be announced as a unit change.
    /// </summary>
    public static class ParameterAttributes
    {
        public const byte UnitsAndLanguage = 0x03;
        public const byte AlarmsAnalogOut = 0x04;
        public const byte AnalogInput = 0x05;
        public const byte ValveIrrigation = 0x08;
        public const byte UnitsIO = 0x09;
        public const byte Controller_Value = 0x0A;
    }
}
