/*
 * Defines the option sets for analog input settings that the converters turn into text. No member
 * has an explicit value, so each enum numbers from 0 in declaration order and ends with Unknown.
 */
namespace Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants
{
    /// <summary>
    /// Inserting or reordering members changes the numbers of all later members, including Unknown.
    /// </summary>
    public enum AnalogSettingsParameterADCFilters
    {
        Off,

        MinimumOf3,

        MediumOf3,

        MeanOf3,

        Unknown
    }

    public enum AnalogSettingsParameterADCRates
    {
        Frequency_2Hz,

        Frequency_3Hz,

        Frequency_5Hz,

        Frequency_8Hz,

        Frequency_25Hz,

        Frequency_62Hz,

        Frequency_125Hz,

        Frequency_250Hz,

        Unknown
    }

    /// <summary>
    /// None takes 0, so U2_5V is 1 and Unknown is 18; the analog type converter has no case for
    /// None.
    /// </summary>
    public enum AnalogSettingsParameterAnalogTypes
    {
        None,

        U2_5V,

        U0_3V,

        Rgt1k2,

        Rlt1k2,

        PT1000,

        NTC,

        Rgt2k,

        DiffU2_5V,

        DiffU1_25V,

        DiffU0_311V,

        DiffU0_032V,

        Rlt100k,

        Rlt3k,

        Rlt0k3,

        I4to20mA,

        AD592,

        PT100,

        Unknown
    }

    /// <summary>
    /// U2_5V_I0_5mA has the value 3, which its converter gives its own case and key.
    /// </summary>
    public enum AnalogSettingsParameterExtendedSupplies
    {
        Off,

        U2_5V,

        I0_5mA,

        U2_5V_I0_5mA,

        U12V,

        U14V,

        Unknown
    }

    public enum AnalogSettingsParameterSensorSupplies
    {
        Off,

        Switched,

        AlwaysOn,

        Switched_5V,

        Switched_12V,

        AlwaysOn_5V,

        AlwaysOn_12V,

        Unknown
    }

    /// <summary>
    /// Same shape as CameraSettingsParameterSwitch: Off, three switches, then Unknown.
    /// </summary>
    public enum AnalogSettingsParameterSwitchUsages
    {
        Off,

        Switch1,

        Switch2,

        Switch3,

        Unknown
    }
}
