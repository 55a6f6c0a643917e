namespace Commander.Core.Base.Helpers.TQ
{
	/// <summary>
	/// None is 0 and means that no measurement mode is set.
	/// </summary>
	public enum TQMeasurementModes
	{
		None,
		Conductivity,
		Fluorescence,
		/// <summary>
		/// Desalination measurement; it shares the conductivity defaults.
		/// </summary>
		Desalination,
		Tracer,
		/// <summary>
		/// Photosynthesis measurement; like fluorescence, a sensor is listed only with exactly this mode.
		/// </summary>
		Photosynthesis
	}
}
