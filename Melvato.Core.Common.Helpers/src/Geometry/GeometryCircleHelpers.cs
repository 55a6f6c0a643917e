using System;
using Melvato.Core.Common.Helpers.Values;

namespace Melvato.Core.Common.Helpers.Geometry
{
	/// <summary>
	/// Circle and circular segment. A segment is cut off by a chord; its height is the distance
	/// from the chord to the arc (0 to 2r), its arc the part of the circle on that side.
	/// </summary>
	public static class GeometryCircleHelpers
	{
		public static double Area(double radius)
		{
			return Math.PI * radius * radius;
		}

		public static double Circumference(double radius)
		{
			return 2 * Math.PI * radius;
		}

		/// <summary>
		/// Chord of the segment of the given height: 2·√(h·(2r − h)).
		/// </summary>
		public static double SegmentChord(double radius, double height)
		{
			return 2 * Math.Sqrt(Math.Max(0, height * (2 * radius - height)));
		}

		/// <summary>
		/// Height of the smaller segment under the given chord: r − √(r² − c²/4).
		/// </summary>
		public static double SegmentHeight(double radius, double chord)
		{
			return radius - Math.Sqrt(Math.Max(0, radius * radius - chord * chord / 4));
		}

		/// <summary>
		/// Arc of the segment of the given height: 2r·acos((r − h) / r); h = 2r gives the full
		/// circumference.
		/// </summary>
		public static double SegmentArcLength(double radius, double height)
		{
			return 2 * radius * Math.Acos(Math.Max(-1, Math.Min(1, (radius - height) / radius)));
		}

		/// <summary>
		/// Area of the smaller segment under the given chord: r²/2·(φ − sin φ), φ the central
		/// angle 2·asin(c / 2r).
		/// </summary>
		public static double SegmentArea(double radius, double chord)
		{
			double angle = 2 * Math.Asin(Math.Max(-1, Math.Min(1, chord / (2 * radius))));
			return radius * radius / 2 * (angle - Math.Sin(angle));
		}

		/// <summary>
		/// The intersection points of two circles; both NaN when the circles do not meet (or are
		/// the same). i1 lies left of the line from centre1 to centre2, i2 right of it.
		/// </summary>
		public static void Intersections(Point2D center1, double radius1, Point2D center2, double radius2, out Point2D intersection1, out Point2D intersection2)
		{
			intersection1 = new Point2D();
			intersection2 = new Point2D();
			double dx = center2.X - center1.X;
			double dy = center2.Y - center1.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy);
			if (distance == 0 || distance > radius1 + radius2 || distance < Math.Abs(radius1 - radius2))
			{
				return;
			}
			// a: distance from centre1 to the chord through both points; h: half the chord.
			double a = (radius1 * radius1 - radius2 * radius2 + distance * distance) / (2 * distance);
			double h = Math.Sqrt(Math.Max(0, radius1 * radius1 - a * a));
			double x = center1.X + a * dx / distance;
			double y = center1.Y + a * dy / distance;
			intersection1.X = x - h * dy / distance;
			intersection1.Y = y + h * dx / distance;
			intersection2.X = x + h * dy / distance;
			intersection2.Y = y - h * dx / distance;
		}
	}
}
