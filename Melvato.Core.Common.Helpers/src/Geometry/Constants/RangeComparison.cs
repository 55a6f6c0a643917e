namespace Melvato.Core.Common.Helpers.Geometry.Constants
{
	/// <summary>
	/// Where an interval [a, b] lies against a range [left, right]. Inside*: within the range
	/// (InsideLeft starts at left, InsideRight ends at right, InsideEqual is the range itself).
	/// Across*: sticks out of the range (AcrossLeft over left, AcrossRight over right, Across over
	/// both; ...InsideLeft/...InsideRight: the other end lies on the border). Outside*: no common
	/// part; Border*: only the border point in common.
	/// </summary>
	public enum RangeComparison
	{
		Inside,
		InsideLeft,
		InsideRight,
		InsideEqual,
		AcrossLeft,
		AcrossLeftInsideRight,
		AcrossRight,
		AcrossRightInsideLeft,
		Across,
		OutsideLeft,
		BorderLeft,
		OutsideRight,
		BorderRight
	}
}
