// Stand-in for Android.Widget and Android.Database of Mono.Android (not served here): the widgets
// of the app's layouts and dialogs, list adapters and toasts. The host draws no widget: each keeps
// its text, state, children and listeners (see Views.cs), and a toast writes its text to the
// console.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Database
{
    /// <summary>Told when the data of an adapter change.</summary>
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2
    }

    /// <summary>A short message; Show writes it to the console.</summary>
    public class Toast : Java.Lang.Object
    {
        private string _text;

        private Toast(string text, ToastLength duration)
        {
            _text = text;
            Duration = duration;
        }

        public ToastLength Duration { get; set; }
        public GravityFlags Gravity { get; private set; } = GravityFlags.Bottom | GravityFlags.CenterHorizontal;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // The context is not used in this stub, while Android uses it to build the toast's
            // view.
            return new Toast(text, duration);
        }

        public void SetText(string s)
        {
            _text = s;
        }

        /// <summary>Where the toast shows; the offsets are not kept (nothing is drawn).</summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
        }

        public void Show()
        {
            // Nothing is drawn and Duration is not used here, unlike Android, which shows the text
            // on screen for a short or long time.
            Console.WriteLine("[Toast] " + _text);
        }

        /// <summary>Takes the toast off the screen; a line written to the console stays.</summary>
        public void Cancel()
        {
        }
    }

    public class TextView : View
    {
        private readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        private IInputFilter[] _filters = new IInputFilter[0];
        private string _text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            string text = Attribute(attrs, "text");
            if (text != null)
            {
                Text = ResourceTables.Resolve(text);
            }
            string hint = Attribute(attrs, "hint");
            if (hint != null)
            {
                Hint = ResourceTables.Resolve(hint);
            }
        }

        /// <summary>The text; setting it goes through the input filters and tells the text watchers.</summary>
        public string Text
        {
            get { return _text; }
            // Setting Text gives each filter the current text as the destination, with the range
            // from 0 to its length, while Android's setText gives the filters an empty destination
            // at 0, 0.
            set { Replace(0, _text.Length, value ?? ""); }
        }

        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public IKeyListener KeyListener { get; set; }
        public IMovementMethod MovementMethod { get; set; }

        /// <summary>Text size in pixels.</summary>
        public float TextSize { get; private set; }

        public int MaxLines { get; private set; } = int.MaxValue;

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            DisplayMetrics metrics = Context.Resources.DisplayMetrics;
            // Only sp and dip are scaled here, and every other unit, such as pt, in or mm, is
            // taken as pixels, unlike Android, which converts each unit to pixels.
            TextSize = size * (unit == ComplexUnitType.Sp ? metrics.ScaledDensity : unit == ComplexUnitType.Dip ? metrics.Density : 1f);
        }

        public void SetSingleLine()
        {
            SetSingleLine(true);
        }

        public void SetSingleLine(bool singleLine)
        {
            // Only MaxLines changes in this stub, while Android's SetSingleLine also sets a
            // single-line transformation, horizontal scrolling and the single-line form of the
            // input type.
            MaxLines = singleLine ? 1 : int.MaxValue;
        }

        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public void SetFilters(IInputFilter[] filters)
        {
            _filters = filters ?? new IInputFilter[0];
        }

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            _watchers.Add(watcher);
        }

        public void Append(string text)
        {
            Replace(_text.Length, _text.Length, text ?? "");
        }

        /// <summary>
        /// Puts source in place of text[start, end) after the input filters have had it, and tells
        /// the text watchers before, while and after.
        /// </summary>
        private void Replace(int start, int end, string source)
        {
            foreach (IInputFilter filter in _filters)
            {
                Java.Lang.ICharSequence filtered = filter.FilterFormatted(new Java.Lang.String(source), 0, source.Length, new SpannableString(new Java.Lang.String(_text)), start, end);
                source = filtered != null ? filtered.ToString() : source;
            }
            string old = _text;
            foreach (ITextWatcher watcher in _watchers.ToList())
            {
                watcher.BeforeTextChanged(new Java.Lang.String(old), start, end - start, source.Length);
            }
            _text = old.Substring(0, start) + source + old.Substring(end);
            OnTextReplaced(start + source.Length);
            foreach (ITextWatcher watcher in _watchers.ToList())
            {
                watcher.OnTextChanged(new Java.Lang.String(_text), start, end - start, source.Length);
            }
            foreach (ITextWatcher watcher in _watchers.ToList())
            {
                watcher.AfterTextChanged(new SpannableStringBuilder(_text));
            }
        }

        /// <summary>Told where the new text ends after a change.</summary>
        internal virtual void OnTextReplaced(int end)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public bool ShowSoftInputOnFocus { get; set; } = true;

        public void SetSelection(int start, int stop)
        {
            if (start < 0 || stop < 0 || start > Text.Length || stop > Text.Length)
            {
                // This stub throws ArgumentOutOfRangeException where Android throws Java's
                // IndexOutOfBoundsException, so a catch for the Java exception does not see it
                // here.
                throw new ArgumentOutOfRangeException(nameof(start), "setSelection " + start + ", " + stop + " out of bounds of length " + Text.Length);
            }
            SelectionStart = start;
            SelectionEnd = stop;
        }

        /// <summary>The caret goes after the text put in, as after typing it.</summary>
        internal override void OnTextReplaced(int end)
        {
            SelectionStart = SelectionEnd = end;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>A button with a checked state; a click toggles it.</summary>
    public abstract class CompoundButton : Button
    {
        private IOnCheckedChangeListener _oncheckedchangelistener;
        private bool _checked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            Checked = Flag(attrs, "checked", false);
        }

        /// <summary>The checked state; a change tells the checked-change listener.</summary>
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                OnCheckedStateChanged();
                _oncheckedchangelistener?.OnCheckedChanged(this, value);
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            _oncheckedchangelistener = listener;
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal virtual void OnCheckedStateChanged()
        {
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>A radio button is checked by a click, never unchecked; its group unchecks the others.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }

        internal override void OnCheckedStateChanged()
        {
            if (Checked && Parent is RadioGroup group)
            {
                group.OnChildChecked(this);
            }
        }
    }

    /// <summary>Shows TextOn when checked and TextOff when not.</summary>
    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context)
        {
        }

        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string TextOn { get; set; }
        public string TextOff { get; set; }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            string textOn = Attribute(attrs, "textOn");
            string textOff = Attribute(attrs, "textOff");
            TextOn = textOn != null ? ResourceTables.Resolve(textOn) : null;
            TextOff = textOff != null ? ResourceTables.Resolve(textOff) : null;
            base.ReadAttributes(attrs);
            OnCheckedStateChanged();
        }

        internal override void OnCheckedStateChanged()
        {
            string text = Checked ? TextOn : TextOff;
            if (text != null)
            {
                Text = text;
            }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>Shows the drawable of the resource (kept, not drawn).</summary>
        public void SetImageResource(int resId)
        {
            Drawable = Context.Resources.GetDrawable(resId);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }
        }
    }

    /// <summary>A group of radio buttons of which one at most is checked.</summary>
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }
        }

        /// <summary>A checked radio button that joins the group becomes the group's checked one.</summary>
        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is RadioButton button && button.Checked)
            {
                OnChildChecked(button);
            }
        }

        internal void OnChildChecked(RadioButton button)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton other && other != button)
                {
                    other.Checked = false;
                }
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ProgressBar : View
    {
        private int _max = 100;
        private int _progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>The upper end of the range (from 0); the progress is kept within it.</summary>
        public int Max
        {
            get { return _max; }
            set { _max = Math.Max(value, 0); Progress = _progress; }
        }

        public int Progress
        {
            get { return _progress; }
            set { _progress = Math.Max(0, Math.Min(value, _max)); }
        }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        private readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>How many kinds of row view the adapter makes; a recycled view is handed back only to a row of its own kind.</summary>
        public virtual int ViewTypeCount => 1;

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        /// <summary>Tells the lists that show the adapter that its data changed.</summary>
        public virtual void NotifyDataSetChanged()
        {
            foreach (DataSetObserver observer in _observers.ToList())
            {
                observer.OnChanged();
            }
        }

        public virtual void RegisterDataSetObserver(DataSetObserver observer)
        {
            _observers.Add(observer);
        }

        public virtual void UnregisterDataSetObserver(DataSetObserver observer)
        {
            _observers.Remove(observer);
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        /// <summary>The item, when it is a Java object; null for any other item.</summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return this[position] as Java.Lang.Object;
        }
    }

    /// <summary>A view whose children are the rows that its adapter makes.</summary>
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IOnItemClickListener OnItemClickListener { get; set; }

        /// <summary>The user's tap on a row: calls the item-click listener and handlers; true if any ran.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            bool handled = OnItemClickListener != null || ItemClick != null;
            OnItemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return handled;
        }
    }

    /// <summary>A list: it has a row for every item of its adapter (the host scrolls nothing away).</summary>
    public class ListView : AdapterView
    {
        private readonly HashSet<int> _checked = new HashSet<int>();
        private IListAdapter _adapter;
        private AdapterObserver _observer;

        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            string choiceMode = Attribute(attrs, "choiceMode");
            ChoiceMode = choiceMode == "singleChoice" ? ChoiceMode.Single : choiceMode == "multipleChoice" ? ChoiceMode.Multiple : ChoiceMode.None;
        }

        public IListAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                _observer = _observer ?? new AdapterObserver(this);
                _adapter?.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(_observer);
                _checked.Clear();
                RequestLayout();
            }
        }

        public ChoiceMode ChoiceMode { get; set; }
        public int DividerHeight { get; set; }

        /// <summary>Checks or unchecks the row (in single choice, the only checked row).</summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None)
            {
                return;
            }
            if (value && ChoiceMode == ChoiceMode.Single)
            {
                _checked.Clear();
            }
            if (value)
            {
                _checked.Add(position);
            }
            else
            {
                _checked.Remove(position);
            }
        }

        public void ClearChoices()
        {
            _checked.Clear();
        }

        /// <summary>Makes a row for each item of the adapter, then lays them out.</summary>
        public override void RequestLayout()
        {
            RemoveAllViews();
            for (int i = 0; _adapter != null && i < _adapter.Count; i++)
            {
                // convertView is always null here, so an adapter never gets a recycled view and
                // ViewTypeCount and GetItemViewType go unused, unlike Android's ListView, which
                // hands back an old row view of the same view type.
                AddView(_adapter.GetView(i, null, this));
            }
            base.RequestLayout();
        }

        private sealed class AdapterObserver : DataSetObserver
        {
            private readonly ListView _list;

            public AdapterObserver(ListView list)
            {
                _list = list;
            }

            public override void OnChanged()
            {
                _list.RequestLayout();
            }
        }
    }
}
