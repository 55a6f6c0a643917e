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
		FluorescenceType
	}
}
