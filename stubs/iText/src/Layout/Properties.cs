// Stand-in for iText 7 (not served here): only the members the project calls; the PDF is written by PdfSharpCore/MigraDocCore.

using System;

namespace iText.Layout.Properties
{
    public enum TextAlignment
    {
        LEFT,
        CENTER,
        RIGHT,
        JUSTIFIED,
    }

    public enum VerticalAlignment
    {
        TOP,
        MIDDLE,
        BOTTOM,
    }

    public enum HorizontalAlignment
    {
        LEFT,
        CENTER,
        RIGHT,
    }

    public enum AreaBreakType
    {
        NEXT_AREA,
        NEXT_PAGE,
        LAST_PAGE,
    }

    /// <summary>
    /// A length in points or in percent of the available width.
    /// </summary>
    public class UnitValue
    {
        public const int POINT = 1;
        public const int PERCENT = 2;

        private readonly int _unitType;
        private readonly float _value;

        public UnitValue(int unitType, float value)
        {
            _unitType = unitType;
            _value = value;
        }

        public float GetValue() { return _value; }

        public bool IsPercentValue() { return _unitType == PERCENT; }

        public bool IsPointValue() { return _unitType == POINT; }

        /// <summary>Equal percentages that add up to 100.</summary>
        public static UnitValue[] CreatePercentArray(int size)
        {
            UnitValue[] array = new UnitValue[size];
            for (int i = 0; i < size; i++)
            {
                array[i] = new UnitValue(PERCENT, 100f / size);
            }
            return array;
        }

        /// <summary>Percentages in proportion to the given weights, adding up to 100.</summary>
        public static UnitValue[] CreatePercentArray(float[] values)
        {
            float sum = 0;
            foreach (float value in values)
            {
                sum += value;
            }
            UnitValue[] array = new UnitValue[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                array[i] = new UnitValue(PERCENT, sum > 0 ? values[i] * 100f / sum : 0f);
            }
            return array;
        }

        internal static UnitValue[] CreatePointArray(float[] values)
        {
            UnitValue[] array = new UnitValue[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                array[i] = new UnitValue(POINT, values[i]);
            }
            return array;
        }
    }
}
