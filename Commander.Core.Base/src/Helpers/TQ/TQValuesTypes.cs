namespace Commander.Core.Base.Helpers.TQ
{
	/// <summary>
	/// None is 0, and the other values follow in declaration order.
	/// </summary>
	public enum TQValuesTypes
	{
		None,
		Measurement,
		Pushing,
		Header,
		Info,
		Calibration,
		Addition,
		Ok,
		Error,
		MeasurementMode,
		FluorescenceType,
		/// <summary>
		/// Base value reported by a sensor at the measurement start.
		/// </summary>
		Base,
		/// <summary>
		/// Value from before the start; it only fills the offset window of a constant rate.
		/// </summary>
		Before
	}
}
