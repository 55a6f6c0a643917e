using Melvato.Core.Common.Helpers.Geometry.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Melvato.Core.Common.Helpers.Geometry
{
	/// <summary>
	/// Position of values and intervals against references; equality as in ValueHelper.DoubleEqual.
	/// </summary>
	public static class GeometryComparisonHelpers
	{
		/// <summary>
		/// value against reference: Bottom when lower, Top when higher, Equal otherwise.
		/// </summary>
		public static VerticalComparison GetVerticalComparision(double value, double reference)
		{
			if (ValueHelper.DoubleEqual(value, reference))
			{
				return VerticalComparison.Equal;
			}
			return value < reference ? VerticalComparison.Bottom : VerticalComparison.Top;
		}

		/// <summary>
		/// The interval [start, end] against the range [left, right] (start &lt;= end).
		/// </summary>
		public static RangeComparison GetRangeComparison(double left, double right, double start, double end)
		{
			bool startonleft = ValueHelper.DoubleEqual(start, left);
			bool endonright = ValueHelper.DoubleEqual(end, right);
			if (ValueHelper.DoubleEqual(end, left))
			{
				return RangeComparison.BorderLeft;
			}
			if (ValueHelper.DoubleEqual(start, right))
			{
				return RangeComparison.BorderRight;
			}
			if (end < left)
			{
				return RangeComparison.OutsideLeft;
			}
			if (start > right)
			{
				return RangeComparison.OutsideRight;
			}
			if (start < left && !startonleft)
			{
				if (end > right && !endonright)
				{
					return RangeComparison.Across;
				}
				return endonright ? RangeComparison.AcrossLeftInsideRight : RangeComparison.AcrossLeft;
			}
			if (end > right && !endonright)
			{
				return startonleft ? RangeComparison.AcrossRightInsideLeft : RangeComparison.AcrossRight;
			}
			if (startonleft)
			{
				return endonright ? RangeComparison.InsideEqual : RangeComparison.InsideLeft;
			}
			return endonright ? RangeComparison.InsideRight : RangeComparison.Inside;
		}
	}
}
