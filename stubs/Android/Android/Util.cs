// Stand-in for Android.Util of Mono.Android (not served here): the attribute set that layout
// inflation hands to a view's constructor, the screen metrics (the host counts one pixel per dp) and
// typed values.
namespace Android.Util
{
    /// <summary>The attributes of one element of a layout file, by namespace uri and name.</summary>
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);

        /// <summary>The raw value of the attribute, null when the element has none.</summary>
        string GetAttributeValue(string namespaceURI, string name);
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    /// <summary>The host's screen: a baseline (160 dpi) screen, one pixel per dp and per sp.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; } = 1f;
        public float ScaledDensity { get; } = 1f;
    }

    public class TypedValue : Java.Lang.Object
    {
        /// <summary>The value's data, e.g. a colour as packed ARGB.</summary>
        public int Data { get; set; }

        /// <summary>The kind of the data: a colour, a reference, ...</summary>
        public DataType Type { get; set; }

        /// <summary>The resource the value came from, 0 when none.</summary>
        public int ResourceId { get; set; }
    }

    public enum DataType
    {
        Null = 0,
        Reference = 1,
        Attribute = 2,
        String = 3,
        FirstColorInt = 28,
        LastColorInt = 31
    }
}
