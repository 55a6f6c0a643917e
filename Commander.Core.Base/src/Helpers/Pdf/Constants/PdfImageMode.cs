/*
 * Three image formats for PDF output; Png is the zero default.
 */
namespace Commander.Core.Base.Helpers.Pdf.Constants
{
	public enum PdfImageMode
	{
		Png,
		Pdf,
		Svg
	}
}
