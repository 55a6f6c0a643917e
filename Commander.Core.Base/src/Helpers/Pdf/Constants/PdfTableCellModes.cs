/*
 * Four cell modes for PDF tables; Normal is the zero default.
 */
namespace Commander.Core.Base.Helpers.Pdf.Constants
{
	public enum PdfTableCellModes
	{
		Normal,
		Header, 
		Top, 
		Bottom
	}
}
