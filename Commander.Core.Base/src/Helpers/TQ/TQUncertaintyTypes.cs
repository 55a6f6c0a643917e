/*
 * Names thirteen uncertainty sources for a TQ result, numbered 0 to 12 in declared order.
 */
using System;

namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQUncertaintyTypes
	{
		ResidualErrors,
		Mass,
		Mixing,
		TracerLoss,
		FlowSteadiness,
		CalibrationFactor,
		Range,
		Base,
		Limits,
		Time,
		Temperature,
		SignalToNoise,
		Sampling
	}
}
