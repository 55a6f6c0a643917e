using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Helper.Schema
{
    /// <summary>
    /// Attributes looked up by the spectrum loader.
    /// </summary>
    public static class SchemaAttr
    {
        /// <summary>
        /// Analog input mode of radar devices, the same attribute the measurement index correction
        /// reads.
        /// </summary>
        public const byte AnalogInputMode = SchemaItemAttributes.PROPERTY_CODE_5;
    }
}
