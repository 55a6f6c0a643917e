namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Attribute codes the schema helper checks for rights, device address and test modes. Where
    /// AttributeConstants has the code, it is taken from there; the read-only value, property code
    /// and mode attributes take free codes of the 0x30 block.
    /// </summary>
    public static class SchemaItemAttributes
    {
        public const byte DEVICE_INTERN_ADDRESS = AttributeConstants.CHANGE_COMPLEXEKEY;
        public const byte MAINTENANCE = AttributeConstants.MAINTENANCE;
        public const byte MEASUREMENT_TABLE = AttributeConstants.MEASUREMENT_TABLE;
        public const byte GENERIC_MEASUREMENT_TABLE = AttributeConstants.MEASUREMENT_TABLE_STATIC;
        public const byte MEASUREMENT_WERTBEZEICHNUNG = AttributeConstants.MEASUREMENT_TABLE_LABEL;
        public const byte MEASUREMENT_EINHEIT = AttributeConstants.MEASUREMENT_TABLE_UNIT;
        public const byte DEVICE_NUMBER = AttributeConstants.CHANGE_DEVICENUMBER;
        public const byte GSM_APN_1 = AttributeConstants.APN_CONNECTION;
        public const byte GSM_APN_2 = AttributeConstants.APN_USER;
        public const byte GSM_APN_3 = AttributeConstants.APN_PASSWORD;

        public const byte SOFTWARE_VERSION = 0x30;
        public const byte PROPERTY_CODE_1 = 0x31;
        public const byte PROPERTY_CODE_2 = 0x32;
        /// <summary>
        /// Analog input mode of radar devices; it decides the measurement index correction.
        /// </summary>
        public const byte PROPERTY_CODE_5 = 0x36;
        public const byte ENH_MODE_WAV = 0x37;
        public const byte FORM_MODE = 0x38;
        public const byte PROVIDER_INFORMATION_VALUE = 0x39;
        public const byte PROVIDER_SERIAL_NUMBER = 0x3A;
        public const byte CALIBRATION_VALUE = 0x3B;
        public const byte TOTAL_STAT_VALUE = 0x3C;
        public const byte LAST_STORE_VALUE = 0x3D;

        // Test mode
        public const byte ADJUST_TEST_AUX = AttributeConstants.TESTMODE_RADAR_ADJUST_AUX;
        public const byte ADJUST_TEST_MW1 = AttributeConstants.TESTMODE_RADAR_ADJUST_WATERLEVEL;
        public const byte MESSWERT_AUX_TEST = AttributeConstants.TESTMODE_RADAR_TEST_AUX;
        public const byte MESSWERT_MW1_TEST = AttributeConstants.TESTMODE_RADAR_TEST_WATERLEVEL;
    }
}
