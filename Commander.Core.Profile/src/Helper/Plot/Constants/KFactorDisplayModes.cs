namespace Commander.Core.Profile.Helper.Plot.Constants
{
	/// <summary>
	/// What the K-factor display shows; Perimeter gives the profile perimeter.
	/// </summary>
	public enum KFactorDisplayModes
    {
		KFactor,					// Nur KFaktor anzeigen
		Area,						// Nur Fläche anzeigen
		Both,						// Fläche + KFaktor
		Perimeter,					// Profilumfang (für Kühlkreislauf)
	}
}
