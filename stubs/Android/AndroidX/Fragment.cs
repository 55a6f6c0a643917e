// Stand-in for AndroidX.Fragment (Xamarin.AndroidX.Fragment, not served here): fragments, dialog
// fragments, the fragment activity and its fragment manager. The manager keeps its fragments per
// container view id and moves each to the state of its activity (created: the view is made and put
// into the container; started; resumed), down again when the activity stops or the fragment goes.
// A transaction runs when it is committed (after any one that is running); one added to the back
// stack is undone by PopBackStack.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using LifecycleState = AndroidX.Lifecycle.Lifecycle.State;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object, ILifecycleOwner
    {
        internal const int StateInitializing = 0;
        internal const int StateCreated = 1;
        internal const int StateViewCreated = 2;
        internal const int StateStarted = 3;
        internal const int StateResumed = 4;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal int State { get; set; } = StateInitializing;
        internal FragmentManager Manager { get; set; }
        internal bool Added { get; set; }
        internal ViewGroup Container { get; set; }

        public Lifecycle.Lifecycle Lifecycle { get; } = new Lifecycle.Lifecycle();

        /// <summary>The activity the fragment is in, null while it is in none.</summary>
        public FragmentActivity Activity => Manager?.Host;

        public Context Context => Activity;

        /// <summary>
        /// A fragment with no activity throws InvalidOperationException. AndroidX throws
        /// IllegalStateException, which reaches Xamarin code as Java.Lang.IllegalStateException.
        /// </summary>
        public Android.Content.Res.Resources Resources => (Context ?? throw new InvalidOperationException("Fragment " + this + " not attached to a context.")).Resources;

        public FragmentManager ParentFragmentManager => Manager ?? throw new InvalidOperationException("Fragment " + this + " not associated with a fragment manager.");

        public View View { get; internal set; }

        /// <summary>The id of its container view (or of its fragment element).</summary>
        public int Id { get; internal set; }

        public string Tag { get; internal set; }

        public bool HasOptionsMenu { get; set; }

        public bool IsAdded => Manager != null && Added;

        /// <summary>True for a fragment of a fragment element of a layout.</summary>
        public bool IsInLayout { get; internal set; }

        public bool IsVisible => IsAdded && View != null && View.Visibility == ViewStates.Visible;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>Makes the fragment's view: OnCreateView, then OnViewCreated.</summary>
        internal virtual View PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            View view = OnCreateView(inflater, container, null);
            View = view;
            if (view != null)
            {
                OnViewCreated(view, null);
            }
            return view;
        }
    }

    /// <summary>A fragment shown in a dialog window (its view is the dialog's content).</summary>
    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Android.App.Dialog Dialog { get; private set; }

        public int Style { get; private set; }

        public int Theme { get; private set; }

        /// <summary>Whether back and a tap outside close the dialog.</summary>
        public bool Cancelable { get; set; } = true;

        public void SetStyle(int style, int theme)
        {
            Style = style;
            Theme = theme;
        }

        /// <summary>Adds the dialog fragment to the manager under the tag; it shows once started.</summary>
        public virtual void Show(FragmentManager manager, string tag)
        {
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        /// <summary>Closes the dialog and takes the fragment out of its manager.</summary>
        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
            if (Manager != null && Added)
            {
                Manager.BeginTransaction().Remove(this).Commit();
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            Dialog?.Show();
        }

        public override void OnStop()
        {
            base.OnStop();
            // The dialog is dismissed on stop, and OnStart shows the same dialog again. AndroidX's
            // DialogFragment only hides it on stop, and dismisses it when the view is destroyed.
            Dialog?.Dismiss();
        }

        /// <summary>The dialog is made before the view, which becomes its content.</summary>
        internal override View PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            // The dialog is a plain Dialog: no OnCreateDialog is called, and Theme, Style and
            // Cancelable are never applied to it. AndroidX's DialogFragment builds its dialog
            // through OnCreateDialog with the fragment's theme and gives it the cancelable flag.
            Dialog = new Android.App.Dialog(Context);
            View view = base.PerformCreateView(inflater, null);
            if (view != null)
            {
                Dialog.SetContentView(view);
            }
            return view;
        }
    }

    /// <summary>An activity that holds fragments; its fragment manager follows its lifecycle.</summary>
    public class FragmentActivity : ComponentActivity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
            OnBackPressedDispatcher.AddCallback(SupportFragmentManager.BackCallback);
        }

        public FragmentManager SupportFragmentManager { get; }

        internal override void MoveToState(int state)
        {
            base.MoveToState(state);
            SupportFragmentManager.MoveToState(state == StateDestroyed ? Fragment.StateInitializing : state == StateCreated ? Fragment.StateViewCreated : state + 1);
        }

        /// <summary>An item chosen in the options menu goes to the activity, then to its fragments with options.</summary>
        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            return base.OnMenuItemSelected(featureId, item) || SupportFragmentManager.Fragments.Any(f => f.HasOptionsMenu && f.OnOptionsItemSelected(item));
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<BackStackRecord> _backstack = new List<BackStackRecord>();
        private readonly Queue<BackStackRecord> _pending = new Queue<BackStackRecord>();
        private bool _executing;
        private int _state = Fragment.StateInitializing;

        internal FragmentManager(FragmentActivity host)
        {
            Host = host;
            BackCallback = new PopBackStackCallback(this);
        }

        public interface IBackStackEntry
        {
            int Id { get; }
            string Name { get; }
        }

        internal FragmentActivity Host { get; }

        /// <summary>Pops the back stack on the back key while it has entries.</summary>
        internal OnBackPressedCallback BackCallback { get; }

        /// <summary>The added fragments, in the order they were added.</summary>
        public IList<Fragment> Fragments => _added.ToList();

        public int BackStackEntryCount => _backstack.Count;

        public FragmentTransaction BeginTransaction()
        {
            return new BackStackRecord(this);
        }

        public IBackStackEntry GetBackStackEntryAt(int index)
        {
            return _backstack[index];
        }

        /// <summary>The fragment of that id (container or fragment element), the one added last first.</summary>
        public Fragment FindFragmentById(int id)
        {
            return _added.LastOrDefault(f => f.Id == id) ?? BackStackFragments().LastOrDefault(f => f.Id == id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return tag == null ? null : _added.LastOrDefault(f => f.Tag == tag) ?? BackStackFragments().LastOrDefault(f => f.Tag == tag);
        }

        private IEnumerable<Fragment> BackStackFragments()
        {
            return _backstack.SelectMany(r => r.Operations).SelectMany(o => o.Removed.Append(o.Fragment));
        }

        /// <summary>Undoes the last transaction of the back stack.</summary>
        public void PopBackStack()
        {
            if (_backstack.Count == 0)
            {
                return;
            }
            BackStackRecord record = _backstack[_backstack.Count - 1];
            _backstack.RemoveAt(_backstack.Count - 1);
            BackCallback.Enabled = _backstack.Count > 0;
            // The back stack record is undone at once, not later on the main thread as
            // PopBackStack does in AndroidX. Operations are undone last first: a Remove adds its
            // fragment back, while an Add or Replace takes its fragment out and destroys it, then
            // adds back any fragments that the Replace removed.
            Run(() =>
            {
                foreach (BackStackRecord.Operation operation in Enumerable.Reverse(record.Operations))
                {
                    if (operation.Command == BackStackRecord.Command.Remove)
                    {
                        Add(operation.Fragment, operation.ContainerId, operation.Fragment.Tag);
                        continue;
                    }
                    Remove(operation.Fragment, false);
                    foreach (Fragment removed in operation.Removed)
                    {
                        Add(removed, operation.ContainerId, removed.Tag);
                    }
                }
            });
        }

        /// <summary>A fragment of a fragment element: added without a container, its view made at once.</summary>
        internal View AddFromLayout(Fragment fragment, int id, string tag, ViewGroup parent)
        {
            fragment.IsInLayout = true;
            fragment.Manager = this;
            fragment.Id = id;
            fragment.Tag = tag;
            fragment.Added = true;
            _added.Add(fragment);
            MoveToState(fragment, Math.Max(_state, Fragment.StateViewCreated));
            View view = fragment.View ?? throw new InflateException("Fragment " + fragment.GetType().FullName + " did not create a view.");
            view.Id = view.Id == View.NoId ? id : view.Id;
            return view;
        }

        internal void Commit(BackStackRecord record)
        {
            // The transaction runs at once, inside this call, unless the manager is already
            // running a step; then it waits in the queue until that step ends. In AndroidX, Commit
            // only schedules the transaction on the main thread, and only CommitNow runs it at
            // once.
            _pending.Enqueue(record);
            Run(() => { });
        }

        /// <summary>
        /// Runs the step and then the transactions committed meanwhile; a transaction committed
        /// while the manager is at work (in a fragment's callback) waits until that work is done.
        /// </summary>
        private void Run(Action step)
        {
            if (_executing)
            {
                step();
                return;
            }
            _executing = true;
            try
            {
                step();
                while (_pending.Count > 0)
                {
                    Execute(_pending.Dequeue());
                }
            }
            finally
            {
                _executing = false;
            }
        }

        private void Execute(BackStackRecord record)
        {
            foreach (BackStackRecord.Operation operation in record.Operations)
            {
                switch (operation.Command)
                {
                    case BackStackRecord.Command.Replace:
                        foreach (Fragment old in _added.Where(f => f.Id == operation.ContainerId && !f.IsInLayout).ToList())
                        {
                            operation.Removed.Add(old);
                            Remove(old, record.AddToBackStackCalled);
                        }
                        Add(operation.Fragment, operation.ContainerId, operation.Tag);
                        break;
                    case BackStackRecord.Command.Add:
                        Add(operation.Fragment, operation.ContainerId, operation.Tag);
                        break;
                    case BackStackRecord.Command.Remove:
                        Remove(operation.Fragment, record.AddToBackStackCalled);
                        break;
                }
            }
            if (record.AddToBackStackCalled)
            {
                record.Id = _backstack.Count;
                _backstack.Add(record);
                BackCallback.Enabled = true;
            }
        }

        private void Add(Fragment fragment, int containerId, string tag)
        {
            fragment.Manager = this;
            fragment.Id = containerId;
            fragment.Tag = tag;
            fragment.Container = containerId == 0 ? null : Host.FindViewById<ViewGroup>(containerId) ?? throw new ArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment " + fragment.GetType().Name);
            fragment.Added = true;
            _added.Add(fragment);
            MoveToState(fragment, _state);
        }

        /// <summary>Takes the fragment out: kept (without its view) for the back stack, else destroyed.</summary>
        private void Remove(Fragment fragment, bool keep)
        {
            _added.Remove(fragment);
            fragment.Added = false;
            MoveToState(fragment, keep ? Fragment.StateCreated : Fragment.StateInitializing);
            if (!keep)
            {
                fragment.Manager = null;
            }
        }

        /// <summary>The activity's state moved: the added fragments follow it.</summary>
        internal void MoveToState(int state)
        {
            _state = state;
            Run(() =>
            {
                foreach (Fragment fragment in _added.ToList().Where(f => f.Added))
                {
                    MoveToState(fragment, state);
                }
            });
        }

        private void MoveToState(Fragment fragment, int target)
        {
            while (fragment.State < target)
            {
                switch (fragment.State)
                {
                    case Fragment.StateInitializing:
                        // Saved state is never passed here or to OnCreateView and OnViewCreated
                        // (206, 210), so a fragment always starts as if new. AndroidX passes the
                        // bundle it saved earlier.
                        fragment.OnCreate(null);
                        fragment.Lifecycle.CurrentState = LifecycleState.Created;
                        break;
                    case Fragment.StateCreated:
                        View view = fragment.PerformCreateView(Host.LayoutInflater, fragment.Container);
                        if (view != null && fragment.Container != null)
                        {
                            fragment.Container.AddView(view);
                        }
                        break;
                    case Fragment.StateViewCreated:
                        fragment.OnStart();
                        fragment.Lifecycle.CurrentState = LifecycleState.Started;
                        break;
                    case Fragment.StateStarted:
                        fragment.OnResume();
                        fragment.Lifecycle.CurrentState = LifecycleState.Resumed;
                        break;
                }
                fragment.State++;
            }
            while (fragment.State > target)
            {
                switch (fragment.State)
                {
                    case Fragment.StateResumed:
                        fragment.Lifecycle.CurrentState = LifecycleState.Started;
                        fragment.OnPause();
                        break;
                    case Fragment.StateStarted:
                        fragment.Lifecycle.CurrentState = LifecycleState.Created;
                        fragment.OnStop();
                        break;
                    case Fragment.StateViewCreated:
                        fragment.OnDestroyView();
                        (fragment.View?.Parent as ViewGroup)?.RemoveView(fragment.View);
                        fragment.View = null;
                        break;
                    case Fragment.StateCreated:
                        fragment.Lifecycle.CurrentState = LifecycleState.Destroyed;
                        fragment.OnDestroy();
                        break;
                }
                fragment.State--;
            }
        }

        private sealed class PopBackStackCallback : OnBackPressedCallback
        {
            private readonly FragmentManager _manager;

            public PopBackStackCallback(FragmentManager manager) : base(false)
            {
                _manager = manager;
            }

            public override void HandleOnBackPressed()
            {
                _manager.PopBackStack();
            }
        }
    }

    /// <summary>Changes to the fragments of a manager, made together when committed.</summary>
    public abstract class FragmentTransaction : Java.Lang.Object
    {
        internal FragmentTransaction()
        {
        }

        public abstract FragmentTransaction Add(Fragment fragment, string tag);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);

        /// <summary>Runs the transaction; returns its back stack index, or -1 when it is not on the back stack.</summary>
        public abstract int Commit();
    }

    internal sealed class BackStackRecord : FragmentTransaction, FragmentManager.IBackStackEntry
    {
        private readonly FragmentManager _manager;

        public BackStackRecord(FragmentManager manager)
        {
            _manager = manager;
        }

        internal enum Command
        {
            Add,
            Replace,
            Remove
        }

        internal sealed class Operation
        {
            public Command Command;
            public int ContainerId;
            public Fragment Fragment;
            public string Tag;
            public readonly List<Fragment> Removed = new List<Fragment>();
        }

        internal List<Operation> Operations { get; } = new List<Operation>();
        internal bool AddToBackStackCalled { get; private set; }

        public int Id { get; set; } = -1;
        public string Name { get; private set; }

        public override FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(Command.Add, containerViewId, fragment, tag);

        public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(Command.Replace, containerViewId, fragment, tag);

        public override FragmentTransaction Remove(Fragment fragment) => Op(Command.Remove, fragment.Id, fragment, fragment.Tag);

        public override FragmentTransaction AddToBackStack(string name)
        {
            AddToBackStackCalled = true;
            Name = name;
            return this;
        }

        public override int Commit()
        {
            _manager.Commit(this);
            // Id is -1 unless the record was put on the back stack during Execute; it is then the
            // back stack's count just before the record was added, so the first such record gets
            // 0.
            return Id;
        }

        private FragmentTransaction Op(Command command, int containerId, Fragment fragment, string tag)
        {
            Operations.Add(new Operation { Command = command, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }
    }
}
