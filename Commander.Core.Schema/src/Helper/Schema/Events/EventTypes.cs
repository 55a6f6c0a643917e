namespace Commander.Core.Schema.Helper.Schema.Events
{
    #region Enumerators

    /// <summary>
    /// Notifications raised between schema views; the scope notes say which tables react.
    /// </summary>
    public enum EventTypes
    {
        LanguageChanged,            // Language changed
        UnitChanged,                // Engineering Unit Changed (Radar)
        DisplayedRowsChanged,       // Displayed Rows Changed (Radar)
        TechnicsRowsChanged,        // Technics Rows Changed
        DisplayChanged,             // Display Settings Changed (Measurement Items Table (Radar, Logger))
        CheckedChanged,             // Checked Changed (Measurement Items Table (Logger))
        CheckDisplayVisible,        // CheckDisplayVisible Changed (Measurement Items Table (Radar, Logger))
        CheckDisplayEnabled,        // CheckDisplayEnabled Changed (Measurement Items Table (Radar, Logger))
        CheckCheckBoxGroupVisible,  // CheckBoxGroupDisplayVisible Changed (Measurement Items Table (Radar, Logger))
    }

    #endregion
}
