namespace Commander.Core.Profile.Helper.Constants
{
	/// <summary>
	/// How heights are entered: as height, as sea level, or as distance to the ground or reference
	/// plane.
	/// </summary>
	public enum ProfileInputTypes                   // Eingabemodus
    {
		Height,										// Höhe
		Sealevel,									// Meereshöhe
		DistanceToGround							// Abstand Boden/Bezugsebene
	}
}
