// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;
using System.Collections.Generic;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using MD = MigraDocCore.DocumentObjectModel;
using MDTables = MigraDocCore.DocumentObjectModel.Tables;
using MDShapes = MigraDocCore.DocumentObjectModel.Shapes;
using Border = iText.Layout.Borders.Border;
using Paragraph = iText.Layout.Element.Paragraph;
using Text = iText.Layout.Element.Text;

namespace iText.StandIn
{
    /// <summary>
    /// Turns the iText element tree into a MigraDoc document and renders it with PdfSharpCore:
    /// paragraphs and text runs, tables with spans, borders, paddings and alignment, raster and
    /// vector images, page breaks.
    /// </summary>
    internal sealed class LayoutWriter
    {
        private const string DefaultFamily = "Helvetica";
        private const float DefaultFontSize = 12f;
        private const float DefaultCellBorder = 0.5f;

        private readonly FormRegistry _forms;
        private readonly Dictionary<MDTables.Table, Table> _kept = new Dictionary<MDTables.Table, Table>();
        private HashSet<Table> _notKept = new HashSet<Table>();
        private readonly double _maxImageHeight;

        private LayoutWriter(FormRegistry forms, double maxImageHeight)
        {
            _forms = forms;
            _maxImageHeight = maxImageHeight;
        }

        #region Entry points

        /// <summary>Lays out the document's elements and renders them into a new PdfSharpCore document.</summary>
        internal static PdfDocument RenderDocument(iText.Kernel.Pdf.PdfDocument pdf, List<IElement> elements, float margin)
        {
            StandInFontResolver.Install();
            var size = pdf.GetDefaultPageSize();
            double bodyWidth = size.GetWidth() - 2 * margin;
            // A table kept together that is taller than a page is split after all, as in iText:
            // its keep-together is dropped and the document laid out again. MigraDoc reports such
            // a table as filling the page to its bottom exactly.
            double bodyBottom = size.GetHeight() - margin - 0.5;
            var notKept = new HashSet<Table>();
            while (true)
            {
                MD.Document document = NewDocument();
                Section section = document.AddSection();
                SetupPage(section, size.GetWidth(), size.GetHeight(), margin);
                var writer = new LayoutWriter(pdf.Forms, size.GetHeight() - 2 * margin - 24);
                writer._notKept = notKept;
                foreach (IElement element in elements)
                {
                    if (element is AreaBreak)
                    {
                        section.AddPageBreak();
                    }
                    else if (element is Table table)
                    {
                        writer.AddTable(section, table, bodyWidth);
                    }
                    else if (element is Paragraph paragraph)
                    {
                        section.Add(writer.ToParagraph(paragraph, bodyWidth, null, 0, 0, 0, 0));
                    }
                    else if (element is Cell cell)
                    {
                        section.Add(writer.Flatten(cell, bodyWidth));
                    }
                }

                var target = new PdfDocument();
                target.Options.UseFlateDecoderForJpegImages = PdfUseFlateDecoderForJpegImages.Never;
                var renderer = new PdfDocumentRenderer(true) { Document = document, PdfDocument = target };
                renderer.PrepareRenderPages();
                if (!writer.DropOverflowingKeepTogether(renderer.DocumentRenderer, bodyBottom))
                {
                    renderer.RenderPages(1, renderer.DocumentRenderer.FormattedDocument.PageCount);
                    return renderer.PdfDocument;
                }
            }
        }

        /// <summary>Drops the keep-together of tables that reach the page bottom; true if any did.</summary>
        private bool DropOverflowingKeepTogether(DocumentRenderer renderer, double bodyBottom)
        {
            bool dropped = false;
            for (int page = 1; page <= renderer.FormattedDocument.PageCount; page++)
            {
                foreach (RenderInfo info in renderer.GetRenderInfoFromPage(page))
                {
                    if (info.DocumentObject is MDTables.Table table && table.Rows.Count > 0 && table.Rows[0].KeepWith > 0)
                    {
                        Area area = info.LayoutInfo.ContentArea;
                        if (area.Y.Point + area.Height.Point > bodyBottom)
                        {
                            dropped |= _notKept.Add(_kept[table]);
                        }
                    }
                }
            }
            return dropped;
        }

        /// <summary>Draws an element in a rectangle of a page canvas, starting at the rectangle's top.</summary>
        internal static void RenderInArea(PdfCanvas canvas, iText.Kernel.Geom.Rectangle area, IBlockElement element)
        {
            StandInFontResolver.Install();
            PdfPage page = canvas.Page.SharpPage;
            MD.Document document = NewDocument();
            Section section = document.AddSection();
            SetupPage(section, (float)page.Width.Point, (float)page.Height.Point, 0);
            var writer = new LayoutWriter(canvas.Page.Document.Forms, area.GetHeight() > 0 ? area.GetHeight() : page.Height.Point);

            DocumentObject content;
            if (element is Table table)
            {
                MDTables.Table mdTable = writer.ToTable(table, area.GetWidth());
                section.Add(mdTable);
                content = mdTable;
            }
            else
            {
                MD.Paragraph paragraph = element is Paragraph p ? writer.ToParagraph(p, area.GetWidth(), null, 0, 0, 0, 0) : writer.Flatten(element, area.GetWidth());
                section.Add(paragraph);
                content = paragraph;
            }

            var renderer = new DocumentRenderer(document);
            renderer.PrepareDocument();
            double top = page.Height.Point - (area.GetY() + area.GetHeight());
            renderer.RenderObject(canvas.Graphics, XUnit.FromPoint(area.GetX()), XUnit.FromPoint(top), XUnit.FromPoint(area.GetWidth()), content);
        }

        private static MD.Document NewDocument()
        {
            var document = new MD.Document();
            Style normal = document.Styles["Normal"];
            normal.Font.Name = DefaultFamily;
            normal.Font.Size = Unit.FromPoint(DefaultFontSize);
            normal.Font.Color = Colors.Black;
            return document;
        }

        private static void SetupPage(Section section, float width, float height, float margin)
        {
            PageSetup setup = section.PageSetup;
            setup.PageWidth = Unit.FromPoint(width);
            setup.PageHeight = Unit.FromPoint(height);
            setup.TopMargin = Unit.FromPoint(margin);
            setup.BottomMargin = Unit.FromPoint(margin);
            setup.LeftMargin = Unit.FromPoint(margin);
            setup.RightMargin = Unit.FromPoint(margin);
            setup.HeaderDistance = Unit.FromPoint(0);
            setup.FooterDistance = Unit.FromPoint(0);
        }

        #endregion

        #region Paragraphs and text

        /// <summary>
        /// A paragraph; its margins and paddings become the space around it, blocks inside it are
        /// written inline.
        /// </summary>
        private MD.Paragraph ToParagraph(Paragraph paragraph, double width, TextAlignment? alignment, double indentLeft, double indentRight, double spaceBefore, double spaceAfter)
        {
            var result = new MD.Paragraph();
            // Only the paddings add to the side indents: a paragraph's left and right margins are
            // never applied here, unlike iText, which indents a paragraph by its left and right
            // margins as well.
            double left = indentLeft + paragraph.Paddings[Paragraph.LEFT];
            double right = indentRight + paragraph.Paddings[Paragraph.RIGHT];
            result.Format.LeftIndent = Unit.FromPoint(left);
            result.Format.RightIndent = Unit.FromPoint(right);
            result.Format.SpaceBefore = Unit.FromPoint(spaceBefore + paragraph.Margins[Paragraph.TOP] + paragraph.Paddings[Paragraph.TOP]);
            result.Format.SpaceAfter = Unit.FromPoint(spaceAfter + paragraph.Margins[Paragraph.BOTTOM] + paragraph.Paddings[Paragraph.BOTTOM]);
            result.Format.Alignment = ToAlignment(paragraph.TextAlignmentValue ?? alignment);
            bool first = true;
            foreach (IElement child in paragraph.Children)
            {
                AppendInline(result, child, Math.Max(1, width - left - right), ref first);
            }
            return result;
        }

        /// <summary>Any block written as one paragraph of its text (used where MigraDoc cannot nest blocks).</summary>
        private MD.Paragraph Flatten(IElement element, double width)
        {
            var result = new MD.Paragraph();
            bool first = true;
            AppendInline(result, element, width, ref first);
            return result;
        }

        /// <summary>
        /// Writes an element into a line: text runs and images as they are; paragraphs, cells and
        /// tables as their content, a cell with only a border line as a short rule in its colour.
        /// </summary>
        private void AppendInline(MD.Paragraph target, IElement element, double width, ref bool first)
        {
            switch (element)
            {
                case Link link:
                    {
                        Hyperlink hyperlink = target.AddHyperlink(link.Action.Uri, HyperlinkType.Web);
                        FormatText(hyperlink.AddFormattedText(link.Content), link, target, first);
                        first = false;
                        break;
                    }
                case Text text:
                    FormatText(target.AddFormattedText(text.Content), text, target, first);
                    first = false;
                    break;
                case Image image:
                    AddImage(target, image, width);
                    first = false;
                    break;
                case Paragraph paragraph:
                    foreach (IElement child in paragraph.Children)
                    {
                        AppendInline(target, child, width, ref first);
                    }
                    break;
                case Cell cell:
                    if (cell.Children.Count == 0)
                    {
                        // An empty cell met inside a line keeps only its bottom border, or else
                        // its top one, and that border becomes two bold em dashes in its colour;
                        // iText would draw the cell's border as a line.
                        Border rule = cell.BordersSet[Cell.BOTTOM] ? cell.Borders[Cell.BOTTOM] : cell.BordersSet[Cell.TOP] ? cell.Borders[Cell.TOP] : null;
                        if (rule != null)
                        {
                            FormattedText line = target.AddFormattedText("\u2014\u2014 ");
                            line.Font.Color = ToColor(rule.GetColor());
                            line.Font.Bold = true;
                        }
                    }
                    foreach (IElement child in cell.Children)
                    {
                        AppendInline(target, child, width, ref first);
                    }
                    break;
                // A table met inside a line is written as the content of its cells one after
                // another in the same paragraph, with no grid, columns or borders; iText lays out
                // a nested table as a table.
                case Table table:
                    foreach (Cell cell in table.Cells)
                    {
                        AppendInline(target, cell, width, ref first);
                    }
                    break;
            }
        }

        private static void FormatText(FormattedText run, Text text, MD.Paragraph paragraph, bool first)
        {
            PdfFont font = text.Font;
            run.Font.Name = font != null ? font.Family : DefaultFamily;
            run.Font.Bold = font != null && font.Bold;
            run.Font.Italic = font != null && font.Italic;
            run.Font.Size = Unit.FromPoint(text.FontSize ?? DefaultFontSize);
            run.Font.Color = text.FontColor != null ? ToColor(text.FontColor) : Colors.Black;
            if (first)
            {
                // The paragraph's own font sets the line height, also of an empty line.
                paragraph.Format.Font.Name = run.Font.Name;
                paragraph.Format.Font.Bold = run.Font.Bold;
                paragraph.Format.Font.Size = run.Font.Size;
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// The image's size: its own size times the scale, then the set height (keeping the aspect
        /// ratio), the maximum sizes and auto-scaling to the width; never wider than the width nor
        /// taller than a page.
        /// </summary>
        private void AddImage(MD.Paragraph target, Image image, double width)
        {
            double w = image.GetImageWidth() * image.ScaleX;
            double h = image.GetImageHeight() * image.ScaleY;
            if (w <= 0 || h <= 0)
            {
                return;
            }
            if (image.Height.HasValue)
            {
                w *= image.Height.Value / h;
                h = image.Height.Value;
            }
            if (image.MaxWidth.HasValue && w > image.MaxWidth.Value)
            {
                h *= image.MaxWidth.Value / w;
                w = image.MaxWidth.Value;
            }
            if (image.MaxHeight.HasValue && h > image.MaxHeight.Value)
            {
                w *= image.MaxHeight.Value / h;
                h = image.MaxHeight.Value;
            }
            if (image.AutoScale || w > width)
            {
                h *= width / w;
                w = width;
            }
            if (h > _maxImageHeight)
            {
                w *= _maxImageHeight / h;
                h = _maxImageHeight;
            }

            MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.IImageSource source = image.Form != null ? _forms.Register(image.Form) : new RasterImageSource(image.Data);
            MDShapes.Image picture = target.AddImage(source);
            picture.LockAspectRatio = false;
            picture.Width = Unit.FromPoint(w);
            picture.Height = Unit.FromPoint(h);
            if (image.HorizontalAlignmentValue.HasValue)
            {
                target.Format.Alignment = image.HorizontalAlignmentValue.Value == HorizontalAlignment.RIGHT ? ParagraphAlignment.Right
                    : image.HorizontalAlignmentValue.Value == HorizontalAlignment.CENTER ? ParagraphAlignment.Center : ParagraphAlignment.Left;
            }
        }

        #endregion

        #region Tables

        /// <summary>A table with its top and bottom margins as space above and below it.</summary>
        private void AddTable(Section section, Table table, double width)
        {
            if (table.Margins[Table.TOP] > 0)
            {
                section.Add(Spacer(table.Margins[Table.TOP]));
            }
            section.Add(ToTable(table, width));
            if (table.Margins[Table.BOTTOM] > 0)
            {
                section.Add(Spacer(table.Margins[Table.BOTTOM]));
            }
        }

        private static MD.Paragraph Spacer(double height)
        {
            var spacer = new MD.Paragraph();
            spacer.Format.LineSpacingRule = LineSpacingRule.Exactly;
            spacer.Format.LineSpacing = Unit.FromPoint(height);
            spacer.Format.SpaceBefore = Unit.FromPoint(0);
            spacer.Format.SpaceAfter = Unit.FromPoint(0);
            return spacer;
        }

        private MDTables.Table ToTable(Table table, double width)
        {
            int columns = table.Columns.Length;
            double available = Math.Max(1, width - table.Margins[Table.LEFT] - table.Margins[Table.RIGHT]);
            double[] widths = ColumnWidths(table, available);

            var result = new MDTables.Table();
            result.Borders.Visible = false;
            result.LeftPadding = Unit.FromPoint(0);
            result.RightPadding = Unit.FromPoint(0);
            result.TopPadding = Unit.FromPoint(0);
            result.BottomPadding = Unit.FromPoint(0);
            result.Rows.LeftIndent = Unit.FromPoint(table.Margins[Table.LEFT]);
            if (table.HorizontalAlignmentValue.HasValue)
            {
                result.Rows.Alignment = table.HorizontalAlignmentValue.Value == HorizontalAlignment.RIGHT ? MDTables.RowAlignment.Right
                    : table.HorizontalAlignmentValue.Value == HorizontalAlignment.CENTER ? MDTables.RowAlignment.Center : MDTables.RowAlignment.Left;
            }
            foreach (double columnWidth in widths)
            {
                result.AddColumn(Unit.FromPoint(columnWidth));
            }
            if (columns == 0)
            {
                return result;
            }

            // Cells fill the rows left to right, skipping places taken by cells spanning down from
            // rows above; a cell that does not fit in what is left of a row starts the next row.
            var taken = new List<bool[]>();
            var places = new List<(Cell Cell, int Row, int Column, int Rowspan, int Colspan)>();
            int row = 0, column = 0;
            foreach (Cell cell in table.Cells)
            {
                int colspan = Math.Min(cell.Colspan, columns);
                while (true)
                {
                    Grow(taken, row + 1, columns);
                    while (column < columns && taken[row][column])
                    {
                        column++;
                    }
                    if (column + colspan <= columns && Free(taken[row], column, colspan))
                    {
                        break;
                    }
                    if (column + colspan > columns)
                    {
                        row++;
                        column = 0;
                    }
                    else
                    {
                        column++;
                    }
                }
                Grow(taken, row + cell.Rowspan, columns);
                for (int r = row; r < row + cell.Rowspan; r++)
                {
                    for (int c = column; c < column + colspan; c++)
                    {
                        taken[r][c] = true;
                    }
                }
                places.Add((cell, row, column, cell.Rowspan, colspan));
                column += colspan;
            }

            for (int r = 0; r < taken.Count; r++)
            {
                result.AddRow();
            }
            foreach (var place in places)
            {
                double cellWidth = 0;
                for (int c = place.Column; c < place.Column + place.Colspan; c++)
                {
                    cellWidth += widths[c];
                }
                MDTables.Cell target = result.Rows[place.Row].Cells[place.Column];
                target.MergeRight = place.Colspan - 1;
                target.MergeDown = place.Rowspan - 1;
                FillCell(target, place.Cell, table, cellWidth,
                    place.Row == 0, place.Row + place.Rowspan == taken.Count, place.Column == 0, place.Column + place.Colspan == columns);
            }
            if (table.KeepTogether && result.Rows.Count > 1 && !_notKept.Contains(table))
            {
                result.Rows[0].KeepWith = result.Rows.Count - 1;
                _kept[result] = table;
            }
            return result;
        }

        /// <summary>
        /// Percent columns share the available width; point columns keep their widths, scaled to
        /// the full width when the table uses it all, and shrunk if they would not fit.
        /// </summary>
        private static double[] ColumnWidths(Table table, double available)
        {
            int columns = table.Columns.Length;
            double[] widths = new double[columns];
            double sum = 0;
            for (int i = 0; i < columns; i++)
            {
                UnitValue value = table.Columns[i];
                widths[i] = value.IsPercentValue() ? available * value.GetValue() / 100.0 : value.GetValue();
                sum += widths[i];
            }
            if (sum > 0 && (sum > available || table.FullWidth))
            {
                for (int i = 0; i < columns; i++)
                {
                    widths[i] *= available / sum;
                }
            }
            return widths;
        }

        private static void Grow(List<bool[]> taken, int rows, int columns)
        {
            while (taken.Count < rows)
            {
                taken.Add(new bool[columns]);
            }
        }

        private static bool Free(bool[] row, int column, int colspan)
        {
            for (int c = column; c < column + colspan; c++)
            {
                if (row[c])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A cell's borders (0.5 pt black unless set; the table's own border on the outer edges),
        /// its alignment (the table's unless set) and its content inside the paddings.
        /// </summary>
        private void FillCell(MDTables.Cell target, Cell cell, Table table, double width, bool top, bool bottom, bool left, bool right)
        {
            SetBorder(target.Borders.Top, CellBorder(cell, table, Cell.TOP, top));
            SetBorder(target.Borders.Bottom, CellBorder(cell, table, Cell.BOTTOM, bottom));
            SetBorder(target.Borders.Left, CellBorder(cell, table, Cell.LEFT, left));
            SetBorder(target.Borders.Right, CellBorder(cell, table, Cell.RIGHT, right));

            VerticalAlignment? vertical = cell.VerticalAlignmentValue ?? table.VerticalAlignmentValue;
            target.VerticalAlignment = vertical == VerticalAlignment.MIDDLE ? MDTables.VerticalAlignment.Center
                : vertical == VerticalAlignment.BOTTOM ? MDTables.VerticalAlignment.Bottom : MDTables.VerticalAlignment.Top;
            TextAlignment? alignment = cell.TextAlignmentValue ?? table.TextAlignmentValue;
            target.Format.Alignment = ToAlignment(alignment);

            double padLeft = cell.Paddings[Cell.LEFT], padRight = cell.Paddings[Cell.RIGHT];
            double padTop = cell.Paddings[Cell.TOP], padBottom = cell.Paddings[Cell.BOTTOM];
            double inner = Math.Max(1, width - padLeft - padRight);
            if (cell.Children.Count == 0)
            {
                if (padTop + padBottom > 0)
                {
                    target.Add(Spacer(padTop + padBottom));
                }
                return;
            }
            for (int i = 0; i < cell.Children.Count; i++)
            {
                double before = i == 0 ? padTop : 0;
                double after = i == cell.Children.Count - 1 ? padBottom : 0;
                IElement child = cell.Children[i];
                MD.Paragraph paragraph;
                if (child is Paragraph p)
                {
                    paragraph = ToParagraph(p, inner + padLeft + padRight, alignment, padLeft, padRight, before, after);
                }
                else
                {
                    // Any cell child that is not a paragraph, such as a nested table, is flattened
                    // into one paragraph of its text; iText lays such a block out with its own
                    // structure inside the cell.
                    paragraph = Flatten(child, inner);
                    paragraph.Format.LeftIndent = Unit.FromPoint(padLeft);
                    paragraph.Format.RightIndent = Unit.FromPoint(padRight);
                    paragraph.Format.SpaceBefore = Unit.FromPoint(before);
                    paragraph.Format.SpaceAfter = Unit.FromPoint(after);
                    if (!(child is Image image && image.HorizontalAlignmentValue.HasValue))
                    {
                        paragraph.Format.Alignment = ToAlignment(alignment);
                    }
                }
                target.Add(paragraph);
            }
        }

        private static Border CellBorder(Cell cell, Table table, int side, bool outer)
        {
            if (outer && table.BordersSet[side] && table.Borders[side] != null)
            {
                return table.Borders[side];
            }
            return cell.BordersSet[side] ? cell.Borders[side] : new SolidBorder(DefaultCellBorder);
        }

        private static void SetBorder(MD.Border target, Border border)
        {
            if (border == null || border.GetWidth() <= 0)
            {
                target.Visible = false;
                return;
            }
            target.Visible = true;
            // Every border is drawn as a single solid line of its width and colour, whatever kind
            // of border it is; iText draws dashed, dotted or double borders according to their
            // type.
            target.Style = BorderStyle.Single;
            target.Width = Unit.FromPoint(border.GetWidth());
            target.Color = ToColor(border.GetColor());
        }

        #endregion

        private static ParagraphAlignment ToAlignment(TextAlignment? alignment)
        {
            switch (alignment)
            {
                case TextAlignment.CENTER:
                    return ParagraphAlignment.Center;
                case TextAlignment.RIGHT:
                    return ParagraphAlignment.Right;
                case TextAlignment.JUSTIFIED:
                    return ParagraphAlignment.Justify;
                default:
                    return ParagraphAlignment.Left;
            }
        }

        private static MD.Color ToColor(iText.Kernel.Colors.Color color)
        {
            if (color == null)
            {
                return Colors.Black;
            }
            var rgb = color.ToRgb();
            return new MD.Color(rgb.R, rgb.G, rgb.B);
        }
    }
}
