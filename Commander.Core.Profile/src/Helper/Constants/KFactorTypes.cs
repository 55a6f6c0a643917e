namespace Commander.Core.Profile.Helper.Constants
{
	/// <summary>
	/// Picks whose K-factor is shown: the whole profile or the edited form or shape.
	/// </summary>
	public enum KFactorTypes
    {
		Model,                                  // K-Faktor des Profils anzeigen
		Edit                                    // K-Faktor der editierten Form/Shape anzeigen
    }
}
