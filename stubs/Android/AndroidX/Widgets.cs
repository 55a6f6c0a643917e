// Stand-in for the widgets of AndroidX (AppCompat Toolbar, DrawerLayout, ViewPager, RecyclerView;
// not served here). The host draws none: a toolbar keeps its title and menu, a drawer layout which
// drawers are open, a pager its adapter, current page and the pages it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
    /// <summary>A toolbar; app:menu of its layout element fills its menu.</summary>
    public class Toolbar : ViewGroup
    {
        private readonly HostMenu _menu = new HostMenu(null);

        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            ReadMenu(attrs, Menu);
        }

        public IMenu Menu => _menu;

        public string Title { get; set; }

        /// <summary>Who handles the choice of an item of the toolbar's menu.</summary>
        internal Func<IMenuItem, bool> MenuItemSelected
        {
            set { _menu.OnItemSelected = value; }
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>
    /// A layout whose first child is the content and whose other children are drawers; it keeps
    /// which drawers (by gravity) are open and tells its listeners of each move.
    /// </summary>
    public class DrawerLayout : ViewGroup
    {
        private const int StateIdle = 0;
        private const int StateSettling = 2;

        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        private readonly HashSet<int> _open = new HashSet<int>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public void AddDrawerListener(IDrawerListener listener)
        {
            _listeners.Add(listener);
        }

        public void RemoveDrawerListener(IDrawerListener listener)
        {
            _listeners.Remove(listener);
        }

        public bool IsDrawerOpen(int drawerGravity)
        {
            return _open.Contains(drawerGravity);
        }

        public void OpenDrawer(int gravity)
        {
            Move(gravity, true);
        }

        public void CloseDrawer(int gravity)
        {
            Move(gravity, false);
        }

        public void CloseDrawers()
        {
            foreach (int gravity in _open.ToList())
            {
                CloseDrawer(gravity);
            }
        }

        private void Move(int gravity, bool open)
        {
            if (_open.Contains(gravity) == open)
            {
                return;
            }
            View drawer = GetChildAt(1);
            _listeners.ToList().ForEach(l => l.OnDrawerStateChanged(StateSettling));
            if (open)
            {
                _open.Add(gravity);
            }
            else
            {
                _open.Remove(gravity);
            }
            _listeners.ToList().ForEach(l => l.OnDrawerSlide(drawer, open ? 1f : 0f));
            _listeners.ToList().ForEach(l => { if (open) { l.OnDrawerOpened(drawer); } else { l.OnDrawerClosed(drawer); } });
            _listeners.ToList().ForEach(l => l.OnDrawerStateChanged(StateIdle));
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    /// <summary>
    /// Shows one page of its adapter at a time; it holds the current page and its neighbours (the
    /// adapter makes and drops them) and tells its listeners when another page is selected.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private readonly Dictionary<int, Java.Lang.Object> _pages = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter _adapter;
        private int _current;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public PagerAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                if (_adapter != null)
                {
                    Populate(false);
                    _adapter.Pager = null;
                }
                _adapter = value;
                _current = 0;
                if (_adapter != null)
                {
                    _adapter.Pager = this;
                    Populate(true);
                }
            }
        }

        public int CurrentItem
        {
            get { return _current; }
            set { SetCurrentItem(value, false); }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener)
        {
            _listeners.Add(listener);
        }

        /// <summary>Goes to the page (kept within the adapter's pages); a new page tells the listeners.</summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count <= 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            if (item == _current)
            {
                return;
            }
            _current = item;
            Populate(true);
            _listeners.ToList().ForEach(l => l.OnPageSelected(item));
        }

        /// <summary>The adapter's data changed: the pages are made again.</summary>
        internal void DataSetChanged()
        {
            Populate(false);
            _current = Math.Max(0, Math.Min(_current, _adapter.Count - 1));
            Populate(true);
        }

        /// <summary>Drops the pages away from the current one (all unless keep) and makes the missing ones.</summary>
        private void Populate(bool keep)
        {
            foreach (KeyValuePair<int, Java.Lang.Object> page in _pages.ToList())
            {
                if (!keep || Math.Abs(page.Key - _current) > 1)
                {
                    _adapter.DestroyItem(this, page.Key, page.Value);
                    _pages.Remove(page.Key);
                }
            }
            for (int position = Math.Max(0, _current - 1); keep && position <= Math.Min(_adapter.Count - 1, _current + 1); position++)
            {
                if (!_pages.ContainsKey(position))
                {
                    _pages[position] = _adapter.InstantiateItem(this, position);
                }
            }
        }
    }

    /// <summary>Makes the pages of a pager.</summary>
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal ViewPager Pager { get; set; }

        public abstract int Count { get; }

        /// <summary>Whether the view is the page that InstantiateItem gave as that object.</summary>
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        /// <summary>Makes the page at position in the container; the adapter must say how.</summary>
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method InstantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            throw new NotSupportedException("Required method DestroyItem was not overridden");
        }

        public virtual void NotifyDataSetChanged()
        {
            Pager?.DataSetChanged();
        }
    }

    public class PagerTitleStrip : ViewGroup
    {
        public PagerTitleStrip(Context context) : base(context)
        {
        }

        public PagerTitleStrip(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class PagerTabStrip : PagerTitleStrip
    {
        public PagerTabStrip(Context context) : base(context)
        {
        }

        public PagerTabStrip(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
