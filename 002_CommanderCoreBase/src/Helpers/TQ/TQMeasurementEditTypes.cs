namespace Commander.Core.Base.Helpers.TQ
{
	/// <summary>
	/// None is 0 and means that no edit is active.
	/// </summary>
	public enum TQMeasurementEditTypes
	{
		None,
		CalculationStart,
		CalculationEnd,
		BaseValueShift,
		BaseValueSlope,
		ValuePoint,
		ValueTriangle,
		ValueRemovePoint,
		BackgroundTimeShift,
		BackgroundValueOffset,
		ConstantRateOffset
	}
}
