// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System.Collections.Generic;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf.Action;
using iText.Kernel.Pdf.Xobject;
using iText.Layout.Borders;
using iText.Layout.Properties;

namespace iText.Layout.Element
{
    public interface IElement
    {
    }

    /// <summary>An element laid out as a block (paragraph, table, cell).</summary>
    public interface IBlockElement : IElement
    {
    }

    /// <summary>An element laid out inside a line or a block (text, image).</summary>
    public interface ILeafElement : IElement
    {
    }

    /// <summary>
    /// Margins, paddings, borders and alignment of a block; every setter returns the element so
    /// calls can be chained.
    /// </summary>
    public abstract class BlockElement<T> : IBlockElement where T : BlockElement<T>
    {
        internal const int TOP = 0, RIGHT = 1, BOTTOM = 2, LEFT = 3;

        internal readonly float[] Margins = new float[4];
        internal readonly float[] Paddings = new float[4];
        internal readonly Border[] Borders = new Border[4];
        internal readonly bool[] BordersSet = new bool[4];
        internal TextAlignment? TextAlignmentValue;
        internal VerticalAlignment? VerticalAlignmentValue;
        internal HorizontalAlignment? HorizontalAlignmentValue;
        internal bool KeepTogether;

        public T SetMarginTop(float value) { Margins[TOP] = value; return (T)this; }

        public T SetMarginRight(float value) { Margins[RIGHT] = value; return (T)this; }

        public T SetMarginBottom(float value) { Margins[BOTTOM] = value; return (T)this; }

        public T SetPadding(float value)
        {
            for (int i = 0; i < 4; i++)
            {
                Paddings[i] = value;
            }
            return (T)this;
        }

        public T SetPaddingTop(float value) { Paddings[TOP] = value; return (T)this; }

        /// <summary>Sets all four sides; NO_BORDER (null) removes them.</summary>
        public T SetBorder(Border border)
        {
            for (int i = 0; i < 4; i++)
            {
                Borders[i] = border;
                BordersSet[i] = true;
            }
            return (T)this;
        }

        public T SetBorderTop(Border border) { Borders[TOP] = border; BordersSet[TOP] = true; return (T)this; }

        public T SetBorderBottom(Border border) { Borders[BOTTOM] = border; BordersSet[BOTTOM] = true; return (T)this; }

        public T SetTextAlignment(TextAlignment alignment) { TextAlignmentValue = alignment; return (T)this; }

        public T SetVerticalAlignment(VerticalAlignment alignment) { VerticalAlignmentValue = alignment; return (T)this; }

        public T SetHorizontalAlignment(HorizontalAlignment alignment) { HorizontalAlignmentValue = alignment; return (T)this; }

        /// <summary>Asks the layout to move the whole element to the next page rather than split it.</summary>
        public T SetKeepTogether(bool keepTogether) { KeepTogether = keepTogether; return (T)this; }
    }

    /// <summary>
    /// A run of text in one font, size and colour (Helvetica 12 black unless set).
    /// </summary>
    public class Text : ILeafElement
    {
        internal string Content { get; }
        internal PdfFont Font { get; private set; }
        internal float? FontSize { get; private set; }
        internal Color FontColor { get; private set; }

        public Text(string text)
        {
            Content = text ?? "";
        }

        public Text SetFont(PdfFont font) { Font = font; return this; }

        public Text SetFontSize(float fontSize) { FontSize = fontSize; return this; }

        public Text SetFontColor(Color fontColor) { FontColor = fontColor; return this; }
    }

    /// <summary>Text that opens the action's URI when clicked.</summary>
    public class Link : Text
    {
        internal PdfAction Action { get; }

        public Link(string text, PdfAction action) : base(text)
        {
            Action = action;
        }
    }

    /// <summary>
    /// A paragraph of text runs; blocks added to it (tables, cells) are laid out within the line.
    /// Paragraphs have 4 pt margins above and below, as in iText.
    /// </summary>
    public class Paragraph : BlockElement<Paragraph>
    {
        internal readonly List<IElement> Children = new List<IElement>();

        public Paragraph()
        {
            Margins[TOP] = 4f;
            Margins[BOTTOM] = 4f;
        }

        public Paragraph(Text text) : this()
        {
            Children.Add(text);
        }

        public Paragraph Add(IBlockElement element)
        {
            Children.Add(element);
            return this;
        }
    }

    /// <summary>
    /// A table cell spanning rows and columns (at least one of each); 2 pt padding and a 0.5 pt
    /// black border unless set.
    /// </summary>
    public class Cell : BlockElement<Cell>
    {
        internal readonly List<IElement> Children = new List<IElement>();
        internal int Rowspan { get; }
        internal int Colspan { get; }

        public Cell() : this(1, 1)
        {
        }

        public Cell(int rowspan, int colspan)
        {
            Rowspan = rowspan < 1 ? 1 : rowspan;
            Colspan = colspan < 1 ? 1 : colspan;
            SetPadding(2f);
        }

        public Cell Add(IBlockElement element)
        {
            Children.Add(element);
            return this;
        }

        public Cell Add(Image image)
        {
            Children.Add(image);
            return this;
        }
    }

    /// <summary>
    /// A table; cells fill the rows left to right, a new row starting when one is full.
    /// Column widths are percentages of the available width or widths in points.
    /// </summary>
    public class Table : BlockElement<Table>
    {
        internal readonly UnitValue[] Columns;
        internal readonly List<Cell> Cells = new List<Cell>();
        internal bool FullWidth { get; private set; }

        public Table(UnitValue[] columnWidths)
        {
            Columns = columnWidths;
        }

        public Table(float[] pointColumnWidths) : this(UnitValue.CreatePointArray(pointColumnWidths))
        {
        }

        /// <summary>The table takes the whole available width, the columns keeping their proportions.</summary>
        public Table UseAllAvailableWidth()
        {
            FullWidth = true;
            return this;
        }

        public Table AddCell(Cell cell)
        {
            Cells.Add(cell);
            return this;
        }
    }

    /// <summary>
    /// An image: a raster image, or a page of another PDF kept as vector graphics. Its size is
    /// the image size in points, changed by Scale, SetHeight, the maximum sizes, and auto-scaling
    /// to the available width.
    /// </summary>
    public class Image : ILeafElement
    {
        internal ImageData Data { get; }
        internal PdfFormXObject Form { get; }
        internal bool AutoScale { get; private set; }
        internal float? Height { get; private set; }
        internal float? MaxWidth { get; private set; }
        internal float? MaxHeight { get; private set; }
        internal float ScaleX { get; private set; } = 1f;
        internal float ScaleY { get; private set; } = 1f;
        internal HorizontalAlignment? HorizontalAlignmentValue { get; private set; }

        public Image(ImageData img)
        {
            Data = img;
        }

        public Image(PdfFormXObject xObject)
        {
            Form = xObject;
        }

        /// <summary>Width of the image itself (pixels of a raster image, points of a page).</summary>
        public float GetImageWidth()
        {
            return Form != null ? Form.Width : Data.Width;
        }

        public float GetImageHeight()
        {
            return Form != null ? Form.Height : Data.Height;
        }

        public Image SetAutoScale(bool autoScale) { AutoScale = autoScale; return this; }

        /// <summary>Sets the height; the width follows with the aspect ratio.</summary>
        public Image SetHeight(float height) { Height = height; return this; }

        public Image SetMaxWidth(float maxWidth) { MaxWidth = maxWidth; return this; }

        public Image SetMaxHeight(float maxHeight) { MaxHeight = maxHeight; return this; }

        public Image Scale(float horizontalScaling, float verticalScaling)
        {
            ScaleX = horizontalScaling;
            ScaleY = verticalScaling;
            return this;
        }

        public Image SetHorizontalAlignment(HorizontalAlignment alignment) { HorizontalAlignmentValue = alignment; return this; }
    }

    /// <summary>Ends the current page (NEXT_PAGE) so what follows starts on a new one.</summary>
    public class AreaBreak : IElement
    {
        internal AreaBreakType Type { get; }

        public AreaBreak(AreaBreakType areaBreakType)
        {
            Type = areaBreakType;
        }
    }
}
