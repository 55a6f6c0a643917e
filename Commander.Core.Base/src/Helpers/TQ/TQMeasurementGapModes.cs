/*
 * Four gap modes: None as zero, then Fill, Grayed and Blank.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQMeasurementGapModes
	{
		None,
		Fill,
		Grayed,
		Blank
	}
}
