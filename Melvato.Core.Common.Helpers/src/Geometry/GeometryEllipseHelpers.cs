using System;

namespace Melvato.Core.Common.Helpers.Geometry
{
	/// <summary>
	/// Ellipse with the horizontal semi-axis a and the vertical semi-axis b, and its segments
	/// cut off by a horizontal line at a height h above the lowest point (0 to 2b).
	/// </summary>
	public static class GeometryEllipseHelpers
	{
		/// <summary>
		/// Steps of the numeric arc integration.
		/// </summary>
		private const int ARC_STEPS = 1000;

		public static double Area(double a, double b)
		{
			return Math.PI * a * b;
		}

		/// <summary>
		/// Ramanujan's second approximation: π(a+b)(1 + 3λ²/(10 + √(4 − 3λ²))), λ = (a−b)/(a+b).
		/// </summary>
		public static double Circumference(double a, double b)
		{
			if (a + b == 0)
			{
				return 0;
			}
			double lambda = (a - b) / (a + b);
			double l2 = 3 * lambda * lambda;
			return Math.PI * (a + b) * (1 + l2 / (10 + Math.Sqrt(4 - l2)));
		}

		/// <summary>
		/// Area below the line at height h: the unit circle segment of height h/b, stretched by a·b.
		/// </summary>
		public static double SegmentArea(double a, double b, double height)
		{
			double t = Math.Max(-1, Math.Min(1, 1 - height / b));
			return a * b * (Math.Acos(t) - t * Math.Sqrt(1 - t * t));
		}

		/// <summary>
		/// Arc below the line at height h, both sides: 2·∫ √(a² sin²θ + b² cos²θ) dθ from the lowest
		/// point (θ = −π/2) to the line (θ = asin(h/b − 1)), by Simpson's rule.
		/// </summary>
		public static double SegmentArcLength(double a, double b, double height)
		{
			double start = -Math.PI / 2;
			double end = Math.Asin(Math.Max(-1, Math.Min(1, height / b - 1)));
			double step = (end - start) / ARC_STEPS;
			if (step <= 0)
			{
				return 0;
			}
			Func<double, double> f = theta => Math.Sqrt(a * a * Math.Sin(theta) * Math.Sin(theta) + b * b * Math.Cos(theta) * Math.Cos(theta));
			double sum = f(start) + f(end);
			for (int i = 1; i < ARC_STEPS; i++)
			{
				sum += f(start + i * step) * (i % 2 == 0 ? 2 : 4);
			}
			return 2 * sum * step / 3;
		}
	}
}
