using Commander.Core.Schema.Helper.Schema.Constants;

namespace Commander.Core.Schema.Models.Items
{
    /// <summary>
    /// Names for item types, command codes, attributes and keys that the schema items and the
    /// setup assistant look for.
    /// </summary>
    public static class SchemaItemHelper
    {
        /// <summary>
        /// Item type codes under the names of the item classes they create. The codes are those
        /// of ItemTypeConstants.
        /// </summary>
        public static class SchemaItemType
        {
            public const byte SchemaItemInteger = ItemTypeConstants.INTEGER;
            public const byte SchemaItemIntegerStatic = ItemTypeConstants.BYTE;
            public const byte SchemaItemIntegerCounter = ItemTypeConstants.BYTE_SIGNED;
            public const byte SchemaItemFloat = ItemTypeConstants.FLOAT;
            public const byte SchemaItemFloatCounter = ItemTypeConstants.FLOAT_SELECT;
            public const byte SchemaItemFloatConstant = ItemTypeConstants.FLOAT_EMPTY;
            public const byte SchemaItemCombo = ItemTypeConstants.COMBO_2;
            public const byte SchemaItemComboDisplaySelect = ItemTypeConstants.COMBO_4;
            public const byte SchemaItemComboNoConfig = ItemTypeConstants.COMBO_8;
            public const byte SchemaItemComboSensorType = ItemTypeConstants.COMBO_8_MULT;
            public const byte SchemaItemComboReference = ItemTypeConstants.COMBO_REF_8;
            public const byte SchemaItemComboSensorTypeUnit = ItemTypeConstants.COMBO_X;
            public const byte SchemaItemComboSensorTypeUnitSatellite = ItemTypeConstants.COMBO_REF_X;
            public const byte SchemaItemIntegerCombo = ItemTypeConstants.INTEGER_COMBO;
            public const byte SchemaItemText = ItemTypeConstants.TEXT;
            public const byte SchemaItemTextNoList = ItemTypeConstants.TEXT_HEX;
            public const byte SchemaItemCommand = ItemTypeConstants.COMMAND;
            public const byte SchemaItemTime = ItemTypeConstants.TIME;
            /// <summary>
            /// A time that may hold the empty value "24:00:01".
            /// </summary>
            public const byte SchemaItemTimeDynamicMax = ItemTypeConstants.TIME_EMPTY;
            public const byte SchemaItemDate = ItemTypeConstants.DATE;
            public const byte SchemaItemCheckBoxGroup = ItemTypeConstants.CHECKBOXGROUP;
            public const byte ItemMain = ItemTypeConstants.MENU;
            /// <summary>
            /// Table whose shown and technics rows follow referenced items.
            /// </summary>
            public const byte ItemTableDynamic = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE;
            /// <summary>
            /// Table whose shown rows are looked up from the DynamicRows list.
            /// </summary>
            public const byte ItemTableWithDynamicMax = ItemTypeConstants.ADVANCED_MEASUREMENT_TABLE_STATIC;
        }

        #region Test-mode commands
        public const byte ANALOG_ADJUSTMENT_ATTRIBUTE = AttributeConstants.TESTMODE_RADAR_ADJUST_AUX;
        public const byte LEVEL_ADJUSTMENT_COMMAND = AttributeConstants.TESTMODE_RADAR_ADJUST_WATERLEVEL;
        public const byte LOGDATATEST_ATTRIBUTE = AttributeConstants.TESTMODE_F2;
        public const byte ALARMTEST_ATTRIBUTE = AttributeConstants.TESTMODE_F3;
        public const byte BUTTON_ATTRIBUTE = AttributeConstants.TESTMODE_F4;
        public const byte DISPLAY_ATTRIBUTE = AttributeConstants.TESTMODE_F5;
        public const byte DIGITALINP_ATTRIBUTE = AttributeConstants.TESTMODE_F6;
        public const byte MODBUS_MASTER_ATTRIBUTE = AttributeConstants.TESTMODE_F7;
        public const byte PROTOCOL_SCRIPT_ATTRIBUTE = AttributeConstants.TESTMODE_F8;
        public const byte MODBUS_RTU_ATTRIBUTE = AttributeConstants.TESTMODE_F9;
        public const byte MODBUS_TCP_ATTRIBUTE = AttributeConstants.TESTMODE_FA;
        #endregion

        #region Attributes
        public const byte CONFIG_APNADDRESS_ATTRIBUTE = AttributeConstants.APN_CONNECTION;
        public const byte CONFIG_APNUSERNAME_ATTRIBUTE = AttributeConstants.APN_USER;
        public const byte CONFIG_APNPASSWORD_ATTRIBUTE = AttributeConstants.APN_PASSWORD;
        #endregion

        #region Index keys
        /// <summary>
        /// Keys (see IndexHelpers) of the test and adjustment columns of the measurement table.
        /// </summary>
        public const string MEAURIGNTABLE_TEST_INDEX = "generic-measurement-table-test";
        public const string MEAURIGNTABLE_ADJUST_INDEX = "generic-measurement-table-adjustment";
        #endregion
    }
}
