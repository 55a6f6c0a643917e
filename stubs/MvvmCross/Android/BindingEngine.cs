// Stand-in for MvvmCross' data binding on Android (not served here): the bindings that the views
// of a layout declare in their MvxBind attribute (any XML prefix), made when a binding context
// inflates the layout (BindingInflate), and MvxItemTemplate, the item template of a list view. A
// clause reads "Target Path" or "Target Converter(Path)", clauses separated by ';'; the converter is
// the one of that name that the setup registered (FillValueConverters). A binding runs one way,
// from the property path of the binding context's data context to the view, and follows
// INotifyPropertyChanged along the path (a change raised on another thread reaches the view on the
// thread that bound it, the UI thread); Click runs the bound command when it can execute.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using MvvmCross.Converters;

namespace MvvmCross.Platforms.Android.Binding
{
    /// <summary>Binds the views of an inflated layout, element by element of its file.</summary>
    internal static class MvxLayoutBinder
    {
        public static void Bind(View view, int layoutId, object dataContext)
        {
            List<(View View, XElement Element)> views = new List<(View, XElement)>();
            Pair(view, Layout(ResourceTables.NameOf("Layout", layoutId)), views);
            // all views are paired before any binding fills a list (whose rows are no elements)
            foreach ((View bound, XElement element) in views)
            {
                string template = Attribute(element, "MvxItemTemplate");
                if (template != null)
                {
                    MvxPropertyBinding.Property(bound.GetType(), "ItemTemplateId").SetValue(bound, ResourceTables.IdOf("Layout", ResourceTables.ReferenceName(template)));
                }
                foreach (string clause in (Attribute(element, "MvxBind") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    new MvxPropertyBinding(bound, clause, dataContext);
                }
            }
        }

        private static XElement Layout(string name)
        {
            return XDocument.Load(ResourceTables.File("layout", name, ".xml")).Root;
        }

        private static string Attribute(XElement element, string localName)
        {
            return element.Attributes().FirstOrDefault(a => a.Name.LocalName == localName)?.Value;
        }

        /// <summary>
        /// The view of each element: an include is its layout's root; a fragment's view is bound by
        /// the fragment itself; a group's children are its elements in order.
        /// </summary>
        private static void Pair(View view, XElement element, List<(View, XElement)> views)
        {
            switch (element.Name.LocalName)
            {
                case "include":
                    Pair(view, Layout(ResourceTables.ReferenceName(Attribute(element, "layout"))), views);
                    return;
                case "fragment":
                    return;
            }
            views.Add((view, element));
            int index = 0;
            foreach (XElement child in element.Elements())
            {
                if (view is ViewGroup group && index < group.ChildCount)
                {
                    Pair(group.GetChildAt(index++), child, views);
                }
            }
        }
    }

    /// <summary>One clause: a property of a view fed from a path of the data context.</summary>
    internal sealed class MvxPropertyBinding
    {
        private readonly WeakReference<View> _view;
        private readonly string _target;
        private readonly string[] _path;
        private readonly IMvxValueConverter _converter;
        private readonly object _root;
        private readonly List<INotifyPropertyChanged> _sources = new List<INotifyPropertyChanged>();
        private readonly SynchronizationContext _ui = SynchronizationContext.Current;
        private ICommand _command;

        public MvxPropertyBinding(View view, string clause, object root)
        {
            string[] parts = clause.Split(' ', 2, StringSplitOptions.TrimEntries);
            _target = parts[0];
            string source = parts.Length > 1 ? parts[1] : "";
            int open = source.IndexOf('(');
            if (open > 0 && source.EndsWith(")", StringComparison.Ordinal))
            {
                string name = source.Substring(0, open).Trim();
                _converter = Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>().Find(name)
                    ?? throw new InvalidOperationException("No value converter named " + name + " (MvxBind \"" + clause + "\")");
                source = source.Substring(open + 1, source.Length - open - 2);
            }
            _path = source.Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            _view = new WeakReference<View>(view);
            _root = root;
            if (_target == "Click")
            {
                view.Click += OnClick;
            }
            Update();
        }

        /// <summary>The public property of that name, the most derived one where a type hides another.</summary>
        internal static PropertyInfo Property(Type type, string name)
        {
            for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
            {
                PropertyInfo property = declaring.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            throw new InvalidOperationException(type.FullName + " has no property " + name + " to bind");
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.PropertyName) && !_path.Contains(e.PropertyName))
            {
                return;
            }
            if (_ui == null || SynchronizationContext.Current == _ui)
            {
                Update();
            }
            else
            {
                _ui.Post(_ => Update(), null);
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            ICommand command = _command;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        /// <summary>Follows the path anew (listening to each object on it) and sets the view; a gone view ends the binding.</summary>
        private void Update()
        {
            lock (_sources)
            {
                _sources.ForEach(s => s.PropertyChanged -= OnPropertyChanged);
                _sources.Clear();
                if (!_view.TryGetTarget(out View view))
                {
                    return;
                }
                object value = _root;
                bool found = true;
                foreach (string name in _path)
                {
                    if (value == null)
                    {
                        found = false;
                        break;
                    }
                    if (value is INotifyPropertyChanged source)
                    {
                        source.PropertyChanged += OnPropertyChanged;
                        _sources.Add(source);
                    }
                    try
                    {
                        value = Property(value.GetType(), name).GetValue(value);
                    }
                    catch (TargetInvocationException)
                    {
                        // a getter that fails leaves the target without a value
                        found = false;
                        break;
                    }
                }
                value = found && _converter != null ? _converter.Convert(value, TargetType(view), null, CultureInfo.CurrentCulture) : found ? value : null;
                if (value != MvxBindingConstant.DoNothing)
                {
                    Set(view, value == MvxBindingConstant.UnsetValue ? null : value);
                }
            }
        }

        private Type TargetType(View view)
        {
            return _target == "Text" ? typeof(string) : _target == "Click" ? typeof(ICommand) : Property(view.GetType(), _target).PropertyType;
        }

        /// <summary>Text shows any value; Visibility takes a bool (false: gone) or ViewStates; other targets take the value.</summary>
        private void Set(View view, object value)
        {
            switch (_target)
            {
                case "Text":
                    ((TextView)view).Text = value?.ToString() ?? "";
                    break;
                case "Click":
                    _command = value as ICommand;
                    break;
                case "Visibility" when value is bool shown:
                    view.Visibility = shown ? ViewStates.Visible : ViewStates.Gone;
                    break;
                default:
                    PropertyInfo property = Property(view.GetType(), _target);
                    if (value != null || !property.PropertyType.IsValueType)
                    {
                        property.SetValue(view, value);
                    }
                    break;
            }
        }
    }
}
