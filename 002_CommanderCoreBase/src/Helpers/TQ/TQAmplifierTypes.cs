namespace Commander.Core.Base.Helpers.TQ
{
	/// <summary>
	/// Both is 9, not the sum of the two other flags, so it cannot be tested with bitwise checks.
	/// </summary>
	public enum TQAmplifierTypes
	{
		None = 0,
		TQAmpClassic = 1,
		TQAmpV2 = 2,
		Both = 9,
		Tracer = 10
	}
}
