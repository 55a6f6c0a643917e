namespace Commander.Core.Profile.Helper.Constants
{
    /// <summary>
    /// Point changes only the value at the point; All moves every W value proportionally.
    /// </summary>
    public enum ProfileManualCalibrationMode
    {
		Point,											// Wert der Kalibrierung am Punkt berechnen, Wert an der restlichen Kaibrierung konstant lassen
		All                                             // alle W-Werte proportional verschieben um den W-Wert am Punkt zu erhalten
	}
}
