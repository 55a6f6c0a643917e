// Stand-in for MvvmCross' MvxListView (not served here): the list whose rows are its ItemsSource's
// items, each row the item template (MvxItemTemplate, ItemTemplateId) bound to its item (MvxAdapter).
// A source that tells of its changes (INotifyCollectionChanged) renews the rows on the thread that
// set it (the UI thread).
using System.Collections;
using System.Collections.Specialized;
using System.Threading;
using Android.Content;
using Android.Util;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxListView : ListView
    {
        private readonly MvxAdapter _adapter;
        private SynchronizationContext _ui;

        public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context, new MvxAndroidBindingContext(() => ((global::Android.App.Activity)context).LayoutInflater)))
        {
        }

        public MvxListView(Context context, IAttributeSet attrs, MvxAdapter adapter) : base(context, attrs)
        {
            _adapter = adapter;
            Adapter = _adapter;
        }

        public int ItemTemplateId
        {
            get { return _adapter.ItemTemplateId; }
            set { _adapter.ItemTemplateId = value; }
        }

        public IEnumerable ItemsSource
        {
            get
            {
                return _adapter.ItemsSource;
            }
            set
            {
                if (_adapter.ItemsSource is INotifyCollectionChanged old)
                {
                    old.CollectionChanged -= OnCollectionChanged;
                }
                _adapter.ItemsSource = value;
                _ui = SynchronizationContext.Current;
                if (value is INotifyCollectionChanged changing)
                {
                    changing.CollectionChanged += OnCollectionChanged;
                }
                _adapter.NotifyDataSetChanged();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_ui == null || SynchronizationContext.Current == _ui)
            {
                _adapter.NotifyDataSetChanged();
            }
            else
            {
                _ui.Post(_ => _adapter.NotifyDataSetChanged(), null);
            }
        }
    }
}
