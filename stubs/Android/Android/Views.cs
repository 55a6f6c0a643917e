// Stand-in for Android.Views and Android.Views.InputMethods of Mono.Android (not served here):
// views and view groups, layout inflation, menus and their inflation, and the window of an activity
// or dialog. The host has no display: a view keeps its id, tag, state, children and listeners, and
// the calls that stand for the user's touch (PerformClick, PerformLongClick, ...) call the
// listeners that the code set. Layouts and menus are read from the app's resource files (see
// Resources.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    /// <summary>Visibility of a view.</summary>
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 0x1,
        Bottom = 0x50,
        Start = 0x800003,
        End = 0x800005
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80
    }

    [Flags]
    public enum SoftInput
    {
        StateVisible = 0x4
    }

    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; set; }
        public SoftInput SoftInputMode { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();

        /// <summary>The root of the window's views (the content an activity or dialog shows), null before.</summary>
        public View DecorView { get; internal set; }

        /// <summary>The token of the window, which the views in it hand out.</summary>
        internal Android.OS.Binder Token { get; } = new Android.OS.Binder();

        /// <summary>Sets the flags within mask to their value in flags.</summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            SetFlags(0, flags);
        }

        /// <summary>How the soft keyboard meets the window (e.g. shown when the window shows).</summary>
        public void SetSoftInputMode(SoftInput mode)
        {
            Attributes.SoftInputMode = mode;
        }
    }

    /// <summary>The parent of a view: a view group (or the window of the view tree).</summary>
    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    public class View : Java.Lang.Object
    {
        /// <summary>The id of a view that has none.</summary>
        public const int NoId = -1;

        internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        internal const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        private IOnClickListener _onclicklistener;
        private IOnLongClickListener _onlongclicklistener;

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>A view of a layout file: it takes its attributes from the element.</summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
            ReadAttributes(attrs);
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Context = Android.App.Application.Context;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(View v)
            {
                V = v;
            }

            public View V { get; }
        }

        public event EventHandler Click;

        /// <summary>Raised each time the view is laid out.</summary>
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public bool IsFocused { get; private set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        /// <summary>Height found by the last Measure: the exact height of the layout params, else 0.</summary>
        public int MeasuredHeight { get; private set; }

        /// <summary>The height of the view; the host lays views out at their measured size.</summary>
        public int Height => MeasuredHeight;

        /// <summary>The window the view is in; it is set on the root view of an activity or dialog.</summary>
        internal Window AttachedWindow { get; set; }

        /// <summary>The token of the window that the view's tree is in, null while it is in none.</summary>
        public IBinder WindowToken
        {
            get
            {
                View root = this;
                while (root.Parent is View parent)
                {
                    root = parent;
                }
                return root.AttachedWindow?.Token;
            }
        }

        /// <summary>Takes the standard attributes of a layout element: id, visibility, enabled.</summary>
        /// <summary>Inflates the menu that the view's app:menu attribute names into menu.</summary>
        internal void ReadMenu(IAttributeSet attrs, IMenu menu)
        {
            string name = Attribute(attrs, "menu", AppNamespace);
            if (name != null)
            {
                new MenuInflater(Context).Inflate(ResourceTables.ReferenceName(name), menu);
            }
        }

        internal virtual void ReadAttributes(IAttributeSet attrs)
        {
            string id = Attribute(attrs, "id");
            if (id != null)
            {
                Id = ResourceTables.IdOf("Id", ResourceTables.ReferenceName(id));
            }
            string visibility = Attribute(attrs, "visibility");
            if (visibility != null)
            {
                Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }
            Enabled = Flag(attrs, "enabled", Enabled);
        }

        /// <summary>The raw value of an android: attribute, null when absent.</summary>
        internal static string Attribute(IAttributeSet attrs, string name, string namespaceURI = AndroidNamespace)
        {
            return attrs?.GetAttributeValue(namespaceURI, name);
        }

        internal static bool Flag(IAttributeSet attrs, string name, bool defaultValue)
        {
            string value = Attribute(attrs, name);
            return value == null ? defaultValue : bool.Parse(ResourceTables.Resolve(value));
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        /// <summary>This view if it has the id, else the first matching view below it.</summary>
        internal virtual View FindViewTraversal(int id)
        {
            return id != NoId && Id == id ? this : null;
        }

        public void SetOnClickListener(IOnClickListener l)
        {
            _onclicklistener = l;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            _onlongclicklistener = l;
        }

        /// <summary>The user's tap: calls the click listener and the Click handlers; true if any ran.</summary>
        public virtual bool PerformClick()
        {
            bool handled = _onclicklistener != null || Click != null;
            _onclicklistener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return handled;
        }

        /// <summary>The user's long press: what the long-click listener answers, false without one.</summary>
        public bool PerformLongClick()
        {
            return _onlongclicklistener != null && _onlongclicklistener.OnLongClick(this);
        }

        public void ClearFocus()
        {
            IsFocused = false;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredHeight = Math.Max(LayoutParameters?.Height ?? 0, 0);
        }

        /// <summary>Lays the view out again (at once on the host) and tells its layout listeners.</summary>
        public virtual void RequestLayout()
        {
            Measure(0, 0);
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs(this));
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            /// <summary>The size that layout_width and layout_height give (wrap_content without them).</summary>
            public LayoutParams(Context c, IAttributeSet attrs) : this(Size(attrs, "layout_width"), Size(attrs, "layout_height"))
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }

            private static int Size(IAttributeSet attrs, string name)
            {
                string value = Attribute(attrs, name);
                switch (value)
                {
                    case null:
                    case "wrap_content":
                        return WrapContent;
                    case "match_parent":
                    case "fill_parent":
                        return MatchParent;
                    default:
                        value = ResourceTables.Resolve(value);
                        return (int)float.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        /// <summary>Adds the child at the end; a child that has a parent already is refused.</summary>
        public virtual void AddView(View child)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            }
            child.LayoutParameters = child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            child.Parent = this;
            _children.Add(child);
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveAllViews()
        {
            foreach (View child in _children.ToList())
            {
                RemoveView(child);
            }
        }

        internal override View FindViewTraversal(int id)
        {
            View found = base.FindViewTraversal(id);
            for (int i = 0; found == null && i < _children.Count; i++)
            {
                found = _children[i].FindViewTraversal(id);
            }
            return found;
        }

        /// <summary>Lays out the group and then its children.</summary>
        public override void RequestLayout()
        {
            base.RequestLayout();
            foreach (View child in _children.ToList())
            {
                child.RequestLayout();
            }
        }
    }

    /// <summary>
    /// Builds views from layout files (see the head of this file and Resources.cs): each element
    /// becomes a view of the type it names, built with (Context, IAttributeSet) where the type has
    /// such a constructor, else with (Context); the children of a group are added to it.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>Inflates the layout; with a root, the layout is added to it and the root returned.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = InflateLayout(ResourceTables.NameOf("Layout", resource), root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View InflateLayout(string name, ViewGroup parent)
        {
            return Create(XDocument.Load(ResourceTables.File("layout", name, ".xml")).Root, parent);
        }

        private View Create(XElement element, ViewGroup parent)
        {
            XmlAttributeSet attrs = new XmlAttributeSet(element);
            switch (element.Name.LocalName)
            {
                case "include":
                    View included = InflateLayout(ResourceTables.ReferenceName((string)element.Attribute("layout")), parent);
                    string id = View.Attribute(attrs, "id");
                    if (id != null)
                    {
                        included.Id = ResourceTables.IdOf("Id", ResourceTables.ReferenceName(id));
                    }
                    return included;
                case "fragment":
                    return CreateFragment(attrs, parent);
            }

            Type type = ViewType(element.Name.LocalName);
            ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            View view;
            if (withAttrs != null)
            {
                view = (View)withAttrs.Invoke(new object[] { Context, attrs });
            }
            else
            {
                view = (View)Activator.CreateInstance(type, Context);
                view.ReadAttributes(attrs);
            }
            if (parent != null)
            {
                view.LayoutParameters = new ViewGroup.LayoutParams(Context, attrs);
            }
            if (view is ViewGroup group)
            {
                foreach (XElement child in element.Elements())
                {
                    View childView = Create(child, group);
                    if (childView.Parent == null)
                    {
                        group.AddView(childView);
                    }
                }
            }
            return view;
        }

        /// <summary>
        /// A fragment element: the named fragment is added to the host activity's fragment manager,
        /// which creates its view.
        /// </summary>
        private View CreateFragment(XmlAttributeSet attrs, ViewGroup parent)
        {
            string name = View.Attribute(attrs, "name") ?? attrs.GetAttributeValue(null, "class");
            if (!(Context is AndroidX.Fragment.App.FragmentActivity host))
            {
                throw new InflateException("A fragment needs a FragmentActivity to live in: " + name);
            }
            Type type = FindType(name, typeof(AndroidX.Fragment.App.Fragment)) ?? throw new InflateException("Error inflating class fragment " + name);
            string id = View.Attribute(attrs, "id");
            AndroidX.Fragment.App.Fragment fragment = (AndroidX.Fragment.App.Fragment)Activator.CreateInstance(type);
            View view = host.SupportFragmentManager.AddFromLayout(fragment, id != null ? ResourceTables.IdOf("Id", ResourceTables.ReferenceName(id)) : View.NoId, View.Attribute(attrs, "tag"), parent);
            if (parent != null)
            {
                view.LayoutParameters = new ViewGroup.LayoutParams(Context, attrs);
            }
            return view;
        }

        /// <summary>
        /// The view type of an element name: a simple name is a class of Android.Widget or
        /// Android.Views, or an MvvmCross view; a dotted name is a full type name (androidx. and
        /// com.google.android.material. spelled as in C#), matched without regard to case.
        /// </summary>
        private static Type ViewType(string name)
        {
            lock (_types)
            {
                if (_types.TryGetValue(name, out Type known))
                {
                    return known;
                }
                Type type;
                if (name.Contains('.'))
                {
                    type = FindType(name, typeof(View));
                }
                else
                {
                    Assembly android = typeof(View).Assembly;
                    type = android.GetType("Android.Widget." + name) ?? android.GetType("Android.Views." + name)
                        ?? LoadedTypes().FirstOrDefault(t => t.Name == name && (t.Namespace ?? "").StartsWith("MvvmCross", StringComparison.Ordinal) && typeof(View).IsAssignableFrom(t));
                }
                if (type == null)
                {
                    throw new InflateException("Error inflating class " + name);
                }
                return _types[name] = type;
            }
        }

        private static Type FindType(string name, Type baseType)
        {
            string fullName = name;
            if (name.StartsWith("androidx.", StringComparison.Ordinal))
            {
                fullName = "AndroidX." + name.Substring("androidx.".Length);
            }
            else if (name.StartsWith("com.google.android.material.", StringComparison.Ordinal))
            {
                fullName = "Google.Android.Material." + name.Substring("com.google.android.material.".Length);
            }
            return LoadedTypes().FirstOrDefault(t => string.Equals(t.FullName, fullName, StringComparison.OrdinalIgnoreCase) && baseType.IsAssignableFrom(t));
        }

        private static IEnumerable<Type> LoadedTypes()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    yield return type;
                }
            }
        }
    }

    /// <summary>The attributes of a layout element.</summary>
    internal sealed class XmlAttributeSet : IAttributeSet
    {
        private readonly List<XAttribute> _attributes;

        public XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public int AttributeCount => _attributes.Count;

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceURI, string name)
        {
            return _attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName == (namespaceURI ?? ""))?.Value;
        }
    }

    public enum MenuPerformFlags
    {
        None = 0
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
        void Clear();

        /// <summary>The item of that id, in this menu or its submenus; null when there is none.</summary>
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();

        /// <summary>The user's choice of the item: the menu's owner handles it; true if handled.</summary>
        bool PerformIdentifierAction(int id, MenuPerformFlags flags);
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        Drawable Icon { get; }
        bool IsChecked { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetVisible(bool visible);
    }

    /// <summary>A menu that keeps its items; its owner (toolbar, navigation view) handles a choice.</summary>
    internal class HostMenu : Java.Lang.Object, IMenu
    {
        private readonly List<HostMenuItem> _items = new List<HostMenuItem>();

        public HostMenu(Func<IMenuItem, bool> onItemSelected)
        {
            OnItemSelected = onItemSelected;
        }

        internal Func<IMenuItem, bool> OnItemSelected { get; set; }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            HostMenuItem item = new HostMenuItem(itemId, title);
            _items.Add(item);
            return item;
        }

        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            HostMenuItem item = (HostMenuItem)Add(groupId, itemId, order, title);
            item.SubMenu = new HostSubMenu(this, item);
            return item.SubMenu;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IMenuItem FindItem(int id)
        {
            foreach (HostMenuItem item in _items)
            {
                IMenuItem found = item.ItemId == id ? item : item.SubMenu?.FindItem(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public IMenuItem GetItem(int index)
        {
            return _items[index];
        }

        public int Size()
        {
            return _items.Count;
        }

        public virtual bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            IMenuItem item = FindItem(id);
            return item != null && item.IsEnabled && OnItemSelected != null && OnItemSelected(item);
        }
    }

    internal sealed class HostSubMenu : HostMenu, ISubMenu
    {
        private readonly HostMenu _parent;

        public HostSubMenu(HostMenu parent, IMenuItem item) : base(null)
        {
            _parent = parent;
            Item = item;
        }

        public IMenuItem Item { get; }

        /// <summary>The choice of an item of a submenu goes to the owner of the whole menu.</summary>
        public override bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            IMenuItem item = FindItem(id);
            return item != null && _parent.PerformIdentifierAction(id, flags);
        }
    }

    internal sealed class HostMenuItem : Java.Lang.Object, IMenuItem
    {
        private string _title;

        public HostMenuItem(int itemId, string title)
        {
            ItemId = itemId;
            _title = title ?? "";
        }

        public int ItemId { get; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(_title);
        public Drawable Icon { get; private set; }
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }
        public bool IsEnabled { get; private set; } = true;
        public bool IsVisible { get; private set; } = true;
        public HostSubMenu SubMenu { get; set; }

        public IMenuItem SetTitle(string title)
        {
            _title = title ?? "";
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public IMenuItem SetCheckable(bool checkable)
        {
            IsCheckable = checkable;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public override string ToString()
        {
            return _title;
        }
    }

    /// <summary>
    /// Fills a menu from a menu file: its items (id, title, checkable, checked, visible, enabled,
    /// icon), the items of its groups, and a nested menu as the submenu of its item.
    /// </summary>
    public class MenuInflater : Java.Lang.Object
    {
        /// <summary>An inflater for menus of the context's app (titles come from its resources).</summary>
        public MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            Inflate(ResourceTables.NameOf("Menu", menuRes), menu);
        }

        /// <summary>Fills the menu from the menu file of that name.</summary>
        internal void Inflate(string name, IMenu menu)
        {
            AddItems(XDocument.Load(ResourceTables.File("menu", name, ".xml")).Root, menu, 0, false);
        }

        private void AddItems(XElement parent, IMenu menu, int groupId, bool checkable)
        {
            foreach (XElement element in parent.Elements())
            {
                XmlAttributeSet attrs = new XmlAttributeSet(element);
                string id = View.Attribute(attrs, "id");
                int itemId = id != null ? ResourceTables.IdOf("Id", ResourceTables.ReferenceName(id)) : 0;
                if (element.Name.LocalName == "group")
                {
                    string behavior = View.Attribute(attrs, "checkableBehavior");
                    AddItems(element, menu, itemId, behavior == "single" || behavior == "all");
                }
                else if (element.Name.LocalName == "item")
                {
                    string title = ResourceTables.Resolve(View.Attribute(attrs, "title"));
                    XElement submenu = element.Element("menu");
                    ISubMenu sub = submenu != null ? menu.AddSubMenu(groupId, itemId, 0, title) : null;
                    IMenuItem item = sub != null ? sub.Item : menu.Add(groupId, itemId, 0, title);
                    item.SetCheckable(View.Flag(attrs, "checkable", checkable))
                        .SetChecked(View.Flag(attrs, "checked", false))
                        .SetVisible(View.Flag(attrs, "visible", true))
                        .SetEnabled(View.Flag(attrs, "enabled", true));
                    string icon = View.Attribute(attrs, "icon");
                    if (icon != null)
                    {
                        item.SetIcon(new FileDrawable(ResourceTables.File("drawable", ResourceTables.ReferenceName(icon), null)));
                    }
                    if (sub != null)
                    {
                        AddItems(submenu, sub, 0, false);
                    }
                }
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Hides the soft keyboard of the window; the host has no soft keyboard on screen, so
        /// there is none to hide (false).
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }
    }
}
