using System;

namespace Melvato.Core.Common.Helpers.Physics
{
	/// <summary>
	/// Physical relations used by the measurements.
	/// </summary>
	public static class PhysicsHelpers
	{
		/// <summary>
		/// Temperature taken when none is known (°C).
		/// </summary>
		private const double REFERENCE_TEMPERATURE = 20.0;

		/// <summary>
		/// Speed of sound in air in m/s at the given temperature in °C: 331.3·√(1 + T/273.15),
		/// about 343 m/s at 20 °C; NaN counts as 20 °C.
		/// </summary>
		public static double TemperatureToAcousticVelocity(double temperature)
		{
			if (double.IsNaN(temperature))
			{
				temperature = REFERENCE_TEMPERATURE;
			}
			return 331.3 * Math.Sqrt(1 + temperature / 273.15);
		}
	}
}
