// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.Collections.Generic;

namespace iText.Kernel.Font
{
    /// <summary>
    /// A font as the layout names it: a family (Helvetica, Times, Courier) and its style. The
    /// glyphs are drawn with the font file the stand-in's font resolver supplies.
    /// </summary>
    public class PdfFont
    {
        internal string Family { get; }
        internal bool Bold { get; }
        internal bool Italic { get; }

        internal PdfFont(string family, bool bold, bool italic)
        {
            Family = family;
            Bold = bold;
            Italic = italic;
        }
    }

    public static class PdfFontFactory
    {
        // The standard 14 PDF font names, as family, bold, italic.
        private static readonly Dictionary<string, (string Family, bool Bold, bool Italic)> StandardFonts =
            new Dictionary<string, (string, bool, bool)>(StringComparer.OrdinalIgnoreCase)
            {
                { "Helvetica", ("Helvetica", false, false) },
                { "Helvetica-Bold", ("Helvetica", true, false) },
                { "Helvetica-Oblique", ("Helvetica", false, true) },
                { "Helvetica-BoldOblique", ("Helvetica", true, true) },
                { "Times-Roman", ("Times", false, false) },
                { "Times-Bold", ("Times", true, false) },
                { "Times-Italic", ("Times", false, true) },
                { "Times-BoldItalic", ("Times", true, true) },
                { "Courier", ("Courier", false, false) },
                { "Courier-Bold", ("Courier", true, false) },
                { "Courier-Oblique", ("Courier", false, true) },
                { "Courier-BoldOblique", ("Courier", true, true) },
                { "Symbol", ("Symbol", false, false) },
                { "ZapfDingbats", ("ZapfDingbats", false, false) },
            };

        /// <summary>The default font, Helvetica.</summary>
        public static PdfFont CreateFont()
        {
            return CreateFont("Helvetica");
        }

        /// <summary>
        /// Creates one of the standard 14 fonts by name; any other name throws, as iText does for a
        /// font program it cannot find.
        /// </summary>
        public static PdfFont CreateFont(string fontProgram)
        {
            if (fontProgram != null && StandardFonts.TryGetValue(fontProgram, out var font))
            {
                return new PdfFont(font.Family, font.Bold, font.Italic);
            }
            throw new System.IO.IOException(string.Format("Font \"{0}\" is not a standard PDF font.", fontProgram));
        }
    }
}
