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
		Tracer = 10,
		/// <summary>
		/// Amplifier families of the tracer measurement: TQ700 and TQCond send values without a
		/// start command, TQ853 and TQCTD are started and stopped by command, TQ9005EP takes the
		/// measurement parameters.
		/// </summary>
		TQ700,
		TQ853,
		TQ9005EP,
		TQCTD,
		TQCond
	}
}
