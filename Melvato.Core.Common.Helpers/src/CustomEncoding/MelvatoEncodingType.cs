namespace Melvato.Core.Common.Helpers.CustomEncoding
{
	/// <summary>
	/// Character set of the 8-bit wire text: Melvato is the devices' text (Windows ANSI),
	/// Plain passes every byte through as the character of the same code (ISO 8859-1).
	/// </summary>
	public enum MelvatoEncodingType
	{
		Melvato,
		Plain
	}
}
