namespace Commander.Core.Schema.Helper.Schema.Items
{
    /// <summary>
    /// Attribute and editor-mode codes by which the schema list views pick an item's row.
    /// The editor modes follow SchemaItemIntegerCombo: mode 2 is the one whose table cells are
    /// hidden (the filter control, shown blank), mode 3 the combo box editor, mode 4 the count
    /// editor it starts in (an edit box showing the value). Nothing in the project tells the
    /// attribute codes, and none is the meaning of an AttributeConstants code: they take distinct
    /// codes of the free 0xB0 block.
    /// </summary>
    public static class Constants
    {
        public const byte ATTR_IP_ADDRESS = 0xB0;
        public const byte ATTR_TIME_SEQUENCE_SAMPLING = 0xB1;
        public const byte ATTR_TIME_SEQUENCE_MEASURE = 0xB2;
        public const byte ATTR_DISCHARGE_TABLE = 0xB3;
        public const byte ATTR_GROUND_TYPE = 0xB4;
        public const byte ATTR_CHAIN_CONFIG = 0xB5;

        public const byte EDITOR_INTEGER_COMBO_FILTER_CONTROL = 2;
        public const byte EDITOR_INTEGER_COMBO_NO_FILTER_COMBOBOX = 3;
        public const byte EDITOR_INTEGER_COMBO_NO_FILTER_EDITBOX = 4;
    }
}
