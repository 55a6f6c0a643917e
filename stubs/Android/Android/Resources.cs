// Stand-in for Android.Content.Res of Mono.Android (not served here) and the framework's own ids
// (Android.Resource). The app's resources are files as the app project keeps them, next to the
// program: {AppContext.BaseDirectory}/Resources/layout/*.xml, menu/*.xml, values/*.xml (strings,
// colours, dimensions), drawable/*. A resource id is turned into its name through the app's
// Resource class (a class named Resource with nested classes Layout, Id, String, ... of int
// constants), found among the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android
{
    /// <summary>Ids of the framework's own resources.</summary>
    public sealed class Resource
    {
        public static class Attribute
        {
            public const int TextColor = 16842904;
        }

        public static class Id
        {
            /// <summary>The up (home) button of the action bar.</summary>
            public const int Home = 16908332;

            /// <summary>The view that holds an activity's content.</summary>
            public const int Content = 16908290;
        }
    }
}

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string InputMethodService = "input_method";

        public abstract Resources Resources { get; }

        public abstract Resources.Theme Theme { get; }
    }

    public partial class ContextWrapper
    {
        public override Resources Resources => BaseContext.Resources;

        public override Resources.Theme Theme => BaseContext.Theme;
    }

    internal sealed partial class HostContext
    {
        private readonly Resources _resources = new Resources();
        private readonly Resources.Theme _theme = new Resources.Theme();

        public override Resources Resources => _resources;

        public override Resources.Theme Theme => _theme;
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's resources, read from their files (see the head of this file).</summary>
    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>The text of a string resource (strings.xml).</summary>
        public string GetString(int id)
        {
            return ResourceTables.Value("string", ResourceTables.NameOf("String", id));
        }

        /// <summary>A dimension in pixels: dp and sp count one pixel each on the host's screen.</summary>
        public float GetDimension(int id)
        {
            string value = ResourceTables.Value("dimen", ResourceTables.NameOf("Dimension", id)).Trim();
            string number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            string unit = value.Substring(number.Length);
            float scale = unit == "sp" ? DisplayMetrics.ScaledDensity : unit == "dp" || unit == "dip" ? DisplayMetrics.Density : 1f;
            return float.Parse(number, CultureInfo.InvariantCulture) * scale;
        }

        /// <summary>The dimension rounded to whole pixels, at least one when it is not zero.</summary>
        public int GetDimensionPixelSize(int id)
        {
            float pixels = GetDimension(id);
            int size = (int)(pixels + 0.5f);
            return size == 0 && pixels > 0 ? 1 : size;
        }

        /// <summary>A colour resource as packed ARGB (#RGB, #ARGB, #RRGGBB or #AARRGGBB).</summary>
        internal int GetColorValue(int id)
        {
            return ParseColor(ResourceTables.Value("color", ResourceTables.NameOf("Color", id)));
        }

        internal static int ParseColor(string value)
        {
            string hex = value.Trim().TrimStart('#');
            if (hex.Length <= 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if (hex.Length == 6)
            {
                hex = "FF" + hex;
            }
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        /// <summary>The drawable of a drawable resource: its file is kept, nothing is drawn.</summary>
        internal Drawable GetDrawable(int id)
        {
            return new FileDrawable(ResourceTables.File("drawable", ResourceTables.NameOf("Drawable", id), null));
        }

        public sealed class Theme : Java.Lang.Object
        {
            internal Theme()
            {
            }

            /// <summary>
            /// The value of a theme attribute, false when the theme does not define it. The host
            /// applies no style to its contexts, so their theme defines no attribute.
            /// </summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                return false;
            }
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    /// <summary>A change of the device configuration (orientation, screen size, ...).</summary>
    public class Configuration : Java.Lang.Object
    {
    }

    /// <summary>The drawable of a resource file.</summary>
    internal sealed class FileDrawable : Drawable
    {
        public FileDrawable(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    /// <summary>
    /// Names and values of the app's resources: the constants of its Resource class, the values
    /// files and the resource files.
    /// </summary>
    internal static class ResourceTables
    {
        private static readonly object _lock = new object();
        private static Dictionary<string, Dictionary<int, string>> _names;
        private static Dictionary<string, string> _values;

        private static string Folder => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Drops what was read, so the next lookup reads the Resource class and files again.</summary>
        public static void Reset()
        {
            lock (_lock)
            {
                _names = null;
                _values = null;
            }
        }

        /// <summary>The name of the constant of that value in Resource.{kind}.</summary>
        public static string NameOf(string kind, int id)
        {
            lock (_lock)
            {
                for (int pass = 0; pass < 2; pass++)
                {
                    _names = _names ?? ReadNames();
                    if (_names.TryGetValue(kind, out Dictionary<int, string> names) && names.TryGetValue(id, out string name))
                    {
                        return name;
                    }
                    // An assembly loaded since may hold the Resource class.
                    _names = null;
                }
            }
            throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture) + " (" + kind + ")");
        }

        /// <summary>The id of a name of Resource.{kind}, -1 (no id) when it has none.</summary>
        public static int IdOf(string kind, string name)
        {
            lock (_lock)
            {
                _names = _names ?? ReadNames();
                if (_names.TryGetValue(kind, out Dictionary<int, string> names))
                {
                    foreach (KeyValuePair<int, string> pair in names)
                    {
                        if (pair.Value == name)
                        {
                            return pair.Key;
                        }
                    }
                }
                return -1;
            }
        }

        private static Dictionary<string, Dictionary<int, string>> ReadNames()
        {
            Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string assemblyName = assembly.GetName().Name ?? "";
                if (assembly == typeof(ResourceTables).Assembly || assembly.IsDynamic || assemblyName.StartsWith("System", StringComparison.Ordinal) || assemblyName.StartsWith("Microsoft", StringComparison.Ordinal))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type resource in types.Where(t => t.Name == "Resource" && !t.IsNested))
                {
                    foreach (Type kind in resource.GetNestedTypes())
                    {
                        if (!names.TryGetValue(kind.Name, out Dictionary<int, string> byId))
                        {
                            names[kind.Name] = byId = new Dictionary<int, string>();
                        }
                        foreach (FieldInfo field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                        {
                            byId[(int)field.GetRawConstantValue()] = field.Name;
                        }
                    }
                }
            }
            return names;
        }

        /// <summary>The value of a values resource (type string, dimen, color, bool, ...).</summary>
        public static string Value(string type, string name)
        {
            lock (_lock)
            {
                _values = _values ?? ReadValues();
                if (_values.TryGetValue(type + "/" + name, out string value))
                {
                    return value;
                }
            }
            throw new Resources.NotFoundException("No " + type + " resource named " + name);
        }

        private static Dictionary<string, string> ReadValues()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            string folder = System.IO.Path.Combine(Folder, "values");
            if (!Directory.Exists(folder))
            {
                return values;
            }
            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                foreach (XElement element in XDocument.Load(file).Root.Elements())
                {
                    string type = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                    string name = (string)element.Attribute("name");
                    if (type != null && name != null)
                    {
                        values[type + "/" + name] = type == "string" ? Unescape(element.Value) : element.Value.Trim();
                    }
                }
            }
            return values;
        }

        /// <summary>A string resource as Android reads it: quotes dropped, \n \t \' \" \\ unescaped.</summary>
        private static string Unescape(string text)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                }
                else if (c != '"')
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// The value that an attribute names: a reference (@string/x, @color/x, @dimen/x, ...) is
        /// looked up, anything else is the value itself.
        /// </summary>
        public static string Resolve(string raw)
        {
            if (raw != null && raw.StartsWith("@", StringComparison.Ordinal) && raw.Contains('/'))
            {
                string[] parts = raw.Substring(1).Split('/');
                return Value(parts[0], parts[1]);
            }
            return raw;
        }

        /// <summary>
        /// The file of a resource in the folder of its type (layout, menu, drawable, ...), with the
        /// given extension (null: any).
        /// </summary>
        public static string File(string type, string name, string extension)
        {
            string folder = System.IO.Path.Combine(Folder, type);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + (extension ?? ".*")).FirstOrDefault() : null;
            if (file == null)
            {
                throw new Resources.NotFoundException("No " + type + " resource file " + System.IO.Path.Combine(folder, name + (extension ?? "")));
            }
            return file;
        }

        /// <summary>The name of a reference such as @layout/x or @+id/x.</summary>
        public static string ReferenceName(string reference)
        {
            return reference.Substring(reference.IndexOf('/') + 1);
        }
    }
}
