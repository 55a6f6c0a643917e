// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System.Collections.Generic;
using System.IO;
using iText.Kernel.Pdf.Xobject;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Advanced;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfFormXObject = iText.Kernel.Pdf.Xobject.PdfFormXObject;

namespace iText.StandIn
{
    /// <summary>
    /// The vector images of one document: each gets a placeholder for the layout, and after
    /// rendering it is drawn as a PDF form where its placeholder was painted.
    /// </summary>
    internal sealed class FormRegistry
    {
        private readonly List<PdfFormXObject> _forms = new List<PdfFormXObject>();

        /// <summary>
        /// A vector image is laid out as a one-pixel white placeholder and drawn as a PDF form only
        /// after rendering, by DrawOnPage, over wherever that placeholder was painted; iText
        /// instead puts the form XObject itself into the page content where the image is laid out.
        /// </summary>
        internal ImageSource.IImageSource Register(PdfFormXObject form)
        {
            _forms.Add(form);
            return new PlaceholderImageSource(_forms.Count - 1);
        }

        /// <summary>Draws the vector images over the placeholders painted on the page.</summary>
        internal void DrawOnPage(PdfPage page)
        {
            if (_forms.Count == 0)
            {
                return;
            }
            PdfDictionary xobjects = page.Resources.Elements.GetDictionary("/XObject");
            if (xobjects == null)
            {
                return;
            }
            var placeholders = new Dictionary<string, PdfFormXObject>();
            foreach (string key in xobjects.Elements.Keys)
            {
                PdfItem item = xobjects.Elements[key];
                PdfDictionary image = (item is PdfReference reference ? reference.Value : item) as PdfDictionary;
                if (image == null || image.Stream == null || image.Elements.GetName("/Subtype") != "/Image")
                {
                    continue;
                }
                int id = PlaceholderImageSource.FindId(image.Stream.Value);
                if (id >= 0 && id < _forms.Count)
                {
                    placeholders[key] = _forms[id];
                }
            }
            if (placeholders.Count == 0)
            {
                return;
            }

            var places = new List<KeyValuePair<PdfFormXObject, XRect>>();
            var stack = new Stack<double[]>();
            double[] ctm = { 1, 0, 0, 1, 0, 0 };
            foreach (CObject obj in ContentReader.ReadContent(page))
            {
                if (!(obj is COperator op))
                {
                    continue;
                }
                switch (op.Name)
                {
                    case "q":
                        stack.Push(ctm);
                        break;
                    case "Q":
                        if (stack.Count > 0)
                        {
                            ctm = stack.Pop();
                        }
                        break;
                    case "cm":
                        if (op.Operands.Count == 6)
                        {
                            double[] m = new double[6];
                            for (int i = 0; i < 6; i++)
                            {
                                m[i] = Number(op.Operands[i]);
                            }
                            ctm = Multiply(m, ctm);
                        }
                        break;
                    case "Do":
                        if (op.Operands.Count == 1 && op.Operands[0] is CName name && placeholders.TryGetValue(name.Name, out var form))
                        {
                            places.Add(new KeyValuePair<PdfFormXObject, XRect>(form, UnitSquare(ctm, page.Height.Point)));
                        }
                        break;
                }
            }
            if (places.Count == 0)
            {
                return;
            }
            using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
            {
                foreach (var place in places)
                {
                    XPdfForm pdfForm = XPdfForm.FromStream(new MemoryStream(place.Key.Content));
                    pdfForm.PageNumber = place.Key.PageNumber;
                    gfx.DrawImage(pdfForm, place.Value);
                }
            }
        }

        private static double Number(CObject value)
        {
            if (value is CReal real)
            {
                return real.Value;
            }
            if (value is CInteger integer)
            {
                return integer.Value;
            }
            return 0;
        }

        /// <summary>m applied first, then n (row vectors, as PDF matrices).</summary>
        private static double[] Multiply(double[] m, double[] n)
        {
            return new[]
            {
                m[0] * n[0] + m[1] * n[2], m[0] * n[1] + m[1] * n[3],
                m[2] * n[0] + m[3] * n[2], m[2] * n[1] + m[3] * n[3],
                m[4] * n[0] + m[5] * n[2] + n[4], m[4] * n[1] + m[5] * n[3] + n[5],
            };
        }

        /// <summary>Where the unit square (an image) lands, with y measured down from the page top.</summary>
        private static XRect UnitSquare(double[] m, double pageHeight)
        {
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (var (x, y) in new[] { (0d, 0d), (1d, 0d), (0d, 1d), (1d, 1d) })
            {
                double px = x * m[0] + y * m[2] + m[4];
                double py = x * m[1] + y * m[3] + m[5];
                minX = System.Math.Min(minX, px);
                maxX = System.Math.Max(maxX, px);
                minY = System.Math.Min(minY, py);
                maxY = System.Math.Max(maxY, py);
            }
            return new XRect(minX, pageHeight - maxY, maxX - minX, maxY - minY);
        }
    }
}
