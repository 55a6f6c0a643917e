namespace Commander.Core.Profile.Helper.Constants
{
	/// <summary>
	/// Current editing mode; None means no drawing is open.
	/// </summary>
	public enum ProfileModes
    {
		None,							// Keine Zeichnung geöffnet
		Points,							// Punkte Modus
		Shape,							// Shape Modus
		Form,							// Form Modus
        AreaRed,                        // Gerinnenquerschnitt für Sedimentberechnung
        Start,
        Stop,
        View,
        NoAutomatic
    }
}
