// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using PdfSharp.WPFonts;
using PdfSharpCore.Fonts;

namespace iText.StandIn
{
    /// <summary>
    /// Supplies the glyphs for every font family the layout names (Helvetica, Times, Courier...):
    /// the Segoe WP faces shipped in the PDFsharp NuGet package, regular or bold, italic being
    /// slanted by PdfSharpCore. So reports render the same on any machine, fonts installed or not.
    /// </summary>
    internal sealed class StandInFontResolver : IFontResolver
    {
        private const string RegularFace = "SegoeWP";
        private const string BoldFace = "SegoeWP-Bold";

        private static readonly object Sync = new object();
        private static bool _installed;
        private static byte[] _regular, _bold;

        public string DefaultFontName { get { return "Helvetica"; } }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? BoldFace : RegularFace, false, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            lock (Sync)
            {
                if (faceName == BoldFace)
                {
                    return _bold ?? (_bold = FontDataHelper.SegoeWPBold);
                }
                return _regular ?? (_regular = FontDataHelper.SegoeWP);
            }
        }

        /// <summary>
        /// Makes this the font resolver of PdfSharpCore before the first text is drawn. If the
        /// program has already drawn text with a resolver of its own, that one stays.
        /// </summary>
        internal static void Install()
        {
            lock (Sync)
            {
                if (_installed)
                {
                    return;
                }
                _installed = true;
                try
                {
                    GlobalFontSettings.FontResolver = new StandInFontResolver();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
