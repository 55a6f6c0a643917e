namespace Melvato.Core.Common.Helpers.Unit.Constants
{
	/// <summary>
	/// The quantity a unit list offers units for.
	/// </summary>
	public enum UnitListTypes
	{
		Angle,
		Area,
		CONDUCTIVITY,
		Concentration,
		DECIBEL,
		DENSITY,
		Discharge,
		Distance,
		Humidity,
		Mass,
		PartsPerNotation,
		Percent,
		Precipitation,
		PrecipitationIntensity,
		Pressure,
		Radiation,
		Temperature,
		Time,
		TQConcentration,
		UnitListTypeVoltage,
		Velocity,
		Volume
	}
}
