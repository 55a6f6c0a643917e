using System;

namespace Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Digital-Output - Function"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterDigitalOutputFunction
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Off,                // Off
        LimitMonitor,       // Limit-Monitor
        ImpulseOutput,      // Impulse Output
        Unknown,            // Undefined
    }

    /// <summary>
    /// Radar "Digital-Output - Impulse Volume"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterDigitalOutputImpulseVolume
    {
        /// <summary>
        /// The member name is ten times the volume in its comment, for example Impulse1 is 0.1 m³;
        /// go by the comment, not the name.
        /// </summary>
        Impulse001,     // 0.001 m³
        Impulse01,      // 0.01 m³
        Impulse1,       // 0.1 m³
        Impulse10,      // 1 m³
        Impulse100,     // 10 m³
        Impulse1000,    // 100 m³
        Unknown,        // Undefined
    }

    /// <summary>
    /// Radar "Digital-Output - Impulse Width"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterDigitalOutputImpulseWidth
    {
        /// <summary>
        /// Widths are listed from longest to shortest; the value is the position, not the duration.
        /// </summary>
        Width500ms,     // 500 ms
        Width100ms,     // 100 ms
        Width30ms,      // 30 ms
        Unknown,        // Undefined
    }

    /// <summary>
    /// Radar "Digital-Output - Limit Trigger"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterDigitalOutputLimitTrigger
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Off,                    // Off
        Discharge,              // Discharge
        MultiPointDischarge,    // Multi-Point-Discharge
        Level,                  // Level
        Velocity,               // Velocity
        Aux,                    // Aux
        Unknown,                // Undefined
    }
    /// <summary>
    /// Radar "Digital-Output - Limit Type"-Parameter Values
    /// </summary>
    public enum RadarOutputParameterDigitalOutputLimitType
    {
        /// <summary>
        /// Implicit values from 0; Unknown stays last.
        /// </summary>
        Overrun,    // Overrun
        Underrun,   // Underrun
        Unknown,    // Undefined
    }

    #endregion
}
