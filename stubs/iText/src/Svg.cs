// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.IO;
using iText.Kernel.Pdf;

namespace iText.Svg.Converter
{
    public static class SvgConverter
    {
        /// <summary>
        /// Neither PdfSharpCore nor MigraDocCore can read SVG, so this always throws; plots are placed
        /// as PDF pages (PdfHelpers' PDF image mode) instead.
        /// </summary>
        public static iText.Layout.Element.Image ConvertToImage(Stream svgStream, PdfDocument pdfDocument)
        {
            throw new NotSupportedException("SVG images cannot be converted: the PDF library here reads no SVG.");
        }
    }
}
