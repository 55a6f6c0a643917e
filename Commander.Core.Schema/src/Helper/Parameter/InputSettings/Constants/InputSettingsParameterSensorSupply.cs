namespace Commander.Core.Schema.Helper.Parameter.InputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Input/Sensor Power Supply"-Parameter Values
    /// </summary>
    public enum InputSettingsParameterSensorSupply
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so insert new values only
        /// before Unknown and never reorder.
        /// </summary>
        Off,                // Off
        SupplySW2,          // Supply by SW2
        Supply12V_14V,      // Supply 12V - 14V
        Supply12V_14V_SW2,  // Supply 12V - 14V by SW2
        Unknown,            // Undefined
    }

    #endregion
}
