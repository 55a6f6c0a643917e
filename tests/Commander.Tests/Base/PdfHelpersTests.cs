/*
 * Builds a small report through iText with the PdfHelpers font, table and cell helpers, then reads
 * the file back with PdfSharpCore to check that the title and cells came out as text. PdfText
 * walks the content operators of every page. Tf switches to the code-to-text map that ToUnicode
 * builds for that font, and each string of a Tj or TJ operator is decoded through that map, two
 * bytes per code. Operators and Strings flatten nested sequences, so operators inside blocks and
 * strings inside TJ arrays are both found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Commander.Core.Base.Helpers.Pdf;
using Commander.Core.Base.Model.Config;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using PdfReader = PdfSharpCore.Pdf.IO.PdfReader;
using Xunit;

namespace Commander.Tests.Base
{
	[Collection("Base")]
	public class PdfHelpersTests : IDisposable
	{
		private readonly string _root = TestEnvironment.Register(Path.Combine(Path.GetTempPath(), "Base_" + Guid.NewGuid().ToString("N")));

		public void Dispose()
		{
			TestEnvironment.Restore();
			if (Directory.Exists(_root))
				Directory.Delete(_root, true);
		}

		[Fact]
		public void ReportHoldsItsTitleAndTable()
		{
			// The shared config is replaced by one loaded from this test's temp root. Dispose puts
			// the shared one back.
			ConfigObject.Instance = null;
			ConfigObject.Instance.Init();
			Directory.CreateDirectory(_root);
			string file = Path.Combine(_root, "report.pdf");

			var pdfparams = new PdfParameterObject();
			PdfHelpers.UpdateFonts(pdfparams);
			var pdfdocument = new PdfDocument(new PdfWriter(file));
			PdfHelpers.DocumentSettings(pdfdocument);
			var document = new Document(pdfdocument);
			document.Add(new Paragraph(PdfHelpers.TextTitle("Discharge report", pdfparams)));
			Table table = PdfHelpers.Table(new float[] { 1, 2 }, pdfparams);
			table.AddCell(PdfHelpers.BoldCell("Station", pdfparams));
			table.AddCell(PdfHelpers.Cell("Brook 12", pdfparams));
			document.Add(table);
			document.Close();

			Assert.StartsWith("%PDF", File.ReadAllText(file).Substring(0, 4));
			string text = PdfText(file);
			Assert.Contains("Discharge report", text);
			Assert.Contains("Station", text);
			Assert.Contains("Brook 12", text);
		}

		/// <summary>
		/// The text of all pages, decoded through the ToUnicode maps (bfrange) of the fonts.
		/// </summary>
		internal static string PdfText(string file)
		{
			var result = new StringBuilder();
			var pdf = PdfReader.Open(file, PdfDocumentOpenMode.ReadOnly);
			foreach (var page in pdf.Pages)
			{
				var fonts = page.Resources.Elements.GetDictionary("/Font");
				// Stays null until the first Tf, so text shown before any font is selected yields
				// nothing.
				Dictionary<int, string> map = null;
				foreach (var op in Operators(ContentReader.ReadContent(page)))
				{
					if (op.OpCode.Name == "Tf")
						map = ToUnicode(fonts.Elements.GetDictionary(((CName)op.Operands[0]).Name));
					else if (op.OpCode.Name == "Tj" || op.OpCode.Name == "TJ")
						foreach (var s in Strings(op.Operands))
						{
							// Codes are two bytes, high byte first: the bytes 0x00 0x41 give code
							// 65. A code missing from the map adds nothing, and an odd last byte
							// is skipped.
							for (int i = 0; i + 1 < s.Length; i += 2)
								result.Append(map != null && map.TryGetValue(s[i] << 8 | s[i + 1], out var u) ? u : "");
							// the stand-in sets each word on its own
							result.Append(' ');
						}
				}
				result.Append('\n');
			}
			return result.ToString();
		}

		private static IEnumerable<COperator> Operators(CSequence sequence)
		{
			foreach (var item in sequence)
			{
				if (item is COperator op)
					yield return op;
				else if (item is CSequence inner)
					foreach (var innerop in Operators(inner))
						yield return innerop;
			}
		}

		private static IEnumerable<string> Strings(CSequence operands)
		{
			foreach (var item in operands)
			{
				if (item is CString s)
					yield return s.Value;
				else if (item is CSequence inner)
					foreach (var innerstring in Strings(inner))
						yield return innerstring;
			}
		}

		private static Dictionary<int, string> ToUnicode(PdfSharpCore.Pdf.PdfDictionary font)
		{
			var map = new Dictionary<int, string>();
			var cmap = font.Elements.GetDictionary("/ToUnicode");
			// With no ToUnicode map, or a stream that cannot be unfiltered, the map is empty and
			// all text in that font is dropped.
			if (cmap == null)
				return map;
			var stream = cmap.Stream;
			if (stream.TryUnfilter() == false)
				return map;
			string text = Encoding.ASCII.GetString(stream.Value);
			// Matches each three-value bfrange entry, where the target rises with the code: <0003>
			// <0005> <0041> maps code 3 to A, 4 to B and 5 to C.
			foreach (Match m in Regex.Matches(text, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>"))
			{
				int from = Convert.ToInt32(m.Groups[1].Value, 16), to = Convert.ToInt32(m.Groups[2].Value, 16), u = Convert.ToInt32(m.Groups[3].Value, 16);
				for (int code = from; code <= to; code++)
					map[code] = char.ConvertFromUtf32(u + code - from);
			}
			return map;
		}
	}
}
