/*
 * Holds compile-time defaults for the radar device's digital output, analog output and Modbus
 * address parameters, plus minimum and maximum bounds for the numeric ones. Enum-typed entries
 * give the default option of each selectable setting. Numeric entries come in _DEFAULT, _MINIMUM
 * and _MAXIMUM groups, and each default lies within its own bounds, e.g. the aux value default
 * -20.0 sits between -99999.99 and 999999.99.
 */
using System;

using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;

namespace Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants
{
	/// <summary>
	/// Because these fields are const, their values are copied into calling assemblies at compile
	/// time, so changing one means rebuilding every assembly that reads it.
	/// </summary>
	public class RadarOutputConstants													// Category: Output
	{
		public const RadarOutputParameterDigitalOutputFunction DIGITALOUTPUTFUNCTION_DEFAULT = RadarOutputParameterDigitalOutputFunction.ImpulseOutput;
		public const RadarOutputParameterDigitalOutputImpulseVolume DIGITALOUTPUTIMPULSEVOLUME_DEFAULT = RadarOutputParameterDigitalOutputImpulseVolume.Impulse10;
		public const RadarOutputParameterDigitalOutputImpulseWidth DIGITALOUTPUTIMPULSEWIDTH_DEFAULT = RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
		public const RadarOutputParameterDigitalOutputLimitTrigger DIGITALOUTPUTLIMITTRIGGER_DEFAULT = RadarOutputParameterDigitalOutputLimitTrigger.Off;
		public const RadarOutputParameterDigitalOutputLimitType DIGITALOUTPUTLIMITTYPE_DEFAULT = RadarOutputParameterDigitalOutputLimitType.Overrun;
		public const double DIGITALOUTPUTLIMITVALUE_DEFAULT = 0.0;
		/// <summary>
		/// The negative bound has one integer digit fewer than the positive one, so -99999.99 and
		/// 999999.99 are both nine characters long as text.
		/// </summary>
		public const double DIGITALOUTPUTLIMITVALUE_MINIMUM = -99999.99;
		public const double DIGITALOUTPUTLIMITVALUE_MAXIMUM = 999999.99;
		public const double DIGITALOUTPUTLIMITHYSTERESIS_DEFAULT = 0.0;
		/// <summary>
		/// Hysteresis cannot go below zero, unlike the limit value it applies to.
		/// </summary>
		public const double DIGITALOUTPUTLIMITHYSTERESIS_MINIMUM = 0.0;
		public const double DIGITALOUTPUTLIMITHYSTERESIS_MAXIMUM = 999999.99;
		public const RadarOutputParameterAnalogOutputStatus ANALOGOUTPUTSTATUS_DEFAULT = RadarOutputParameterAnalogOutputStatus.AlwaysOn;
		public const Double ANALOGOUTPUTAUXSPAN_DEFAULT = 100.0;
		public const Double ANALOGOUTPUTAUXSPAN_MINIMUM = -99999.99;
		public const Double ANALOGOUTPUTAUXSPAN_MAXIMUM = 999999.99;
		public const Double ANALOGOUTPUTAUXVALUE_DEFAULT = -20.0;
		public const Double ANALOGOUTPUTAUXVALUE_MINIMUM = -99999.99;
		public const Double ANALOGOUTPUTAUXVALUE_MAXIMUM = 999999.99;
		public const Double ANALOGOUTPUTLEVELSPAN_DEFAULT = 35.0;
		/// <summary>
		/// Level span and value use whole-number bounds with two more integer digits than the aux
		/// settings, e.g. 99999999.0 against 999999.99.
		/// </summary>
		public const Double ANALOGOUTPUTLEVELSPAN_MINIMUM = -9999999.0;
		public const Double ANALOGOUTPUTLEVELSPAN_MAXIMUM = 99999999.0;
		public const Double ANALOGOUTPUTLEVELVALUE_DEFAULT = 0.0;
		public const Double ANALOGOUTPUTLEVELVALUE_MINIMUM = -9999999.0;
		public const Double ANALOGOUTPUTLEVELVALUE_MAXIMUM = 99999999.0;
		public const RadarOutputParameterAnalogOutputOutputValue ANALOGOUTPUTOUTPUTVALUE_DEFAULT = RadarOutputParameterAnalogOutputOutputValue.Discharge;
		public const Double ANALOGOUTPUTVELOCITYMAXIMUM_DEFAULT = 10.0;
		public const Double ANALOGOUTPUTVELOCITYMAXIMUM_MINIMUM = -9999.999;
		public const Double ANALOGOUTPUTVELOCITYMAXIMUM_MAXIMUM = 99999.999;
		public const Double ANALOGOUTPUTDISCHARGEMAXIMUM_DEFAULT = 100.0;
		public const Double ANALOGOUTPUTDISCHARGEMAXIMUM_MINIMUM = -99999.99;
		public const Double ANALOGOUTPUTDISCHARGEMAXIMUM_MAXIMUM = 999999.99;
		public const int MODBUSDEVICEADDRESS_DEFAULT = 35;
		public const int MODBUSDEVICEADDRESS_MINIMUM = 1;
		/// <summary>
		/// 1 to 247 is the Modbus range of individual device addresses; the max length of 3 matches
		/// the three digits of 247.
		/// </summary>
		public const int MODBUSDEVICEADDRESS_MAXIMUM = 247;
		public const int MODBUSDEVICEADDRESS_MAXLENGTH = 3;
	}
}
