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
		ConstantRateOffset,
		/// <summary>
		/// Edits of the values derived from the conductivity (rating, RT, reset to zero, reset of the
		/// conductivity, coefficient); a conductivity display clears them.
		/// </summary>
		EditRating,
		EditRT,
		EditReset2Zero,
		EditResetConductivity,
		EditCoefficient
	}
}
