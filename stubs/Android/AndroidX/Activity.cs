// Stand-in for AndroidX.Activity and AndroidX.Lifecycle (not served here): the activity with a
// lifecycle and a back-press dispatcher. The back key goes to the callback added last that is
// enabled and whose owner is started; without one, the activity's own back handling runs.
using System;
using System.Collections.Generic;
using AndroidX.Lifecycle;
using LifecycleState = AndroidX.Lifecycle.Lifecycle.State;

namespace AndroidX.Lifecycle
{
    /// <summary>Where an owner (activity, fragment) is in its lifecycle.</summary>
    public class Lifecycle : Java.Lang.Object
    {
        public enum State
        {
            Destroyed,
            Initialized,
            Created,
            Started,
            Resumed
        }

        public State CurrentState { get; internal set; } = State.Initialized;
    }

    public interface ILifecycleOwner
    {
        Lifecycle Lifecycle { get; }
    }
}

namespace AndroidX.Activity
{
    public abstract class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; set; }

        /// <summary>The dispatcher that holds the callback, null when none does.</summary>
        internal OnBackPressedDispatcher Dispatcher { get; set; }

        public abstract void HandleOnBackPressed();

        /// <summary>Takes the callback out of its dispatcher.</summary>
        public void Remove()
        {
            Dispatcher?.Remove(this);
        }
    }

    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        private readonly List<KeyValuePair<ILifecycleOwner, OnBackPressedCallback>> _callbacks = new List<KeyValuePair<ILifecycleOwner, OnBackPressedCallback>>();
        private readonly Action _fallback;

        internal OnBackPressedDispatcher(Action fallback)
        {
            _fallback = fallback;
        }

        public void AddCallback(OnBackPressedCallback onBackPressedCallback)
        {
            AddCallback(null, onBackPressedCallback);
        }

        /// <summary>Adds a callback that counts while its owner is started and goes when it is destroyed.</summary>
        public void AddCallback(ILifecycleOwner owner, OnBackPressedCallback onBackPressedCallback)
        {
            onBackPressedCallback.Dispatcher = this;
            _callbacks.Add(new KeyValuePair<ILifecycleOwner, OnBackPressedCallback>(owner, onBackPressedCallback));
        }

        internal void Remove(OnBackPressedCallback callback)
        {
            _callbacks.RemoveAll(c => c.Value == callback);
            callback.Dispatcher = null;
        }

        /// <summary>The back key: the last added callback that counts handles it, else the activity.</summary>
        public void OnBackPressed()
        {
            _callbacks.RemoveAll(c => c.Key != null && c.Key.Lifecycle.CurrentState == LifecycleState.Destroyed);
            for (int i = _callbacks.Count - 1; i >= 0; i--)
            {
                KeyValuePair<ILifecycleOwner, OnBackPressedCallback> callback = _callbacks[i];
                if (callback.Value.Enabled && (callback.Key == null || callback.Key.Lifecycle.CurrentState >= LifecycleState.Started))
                {
                    callback.Value.HandleOnBackPressed();
                    return;
                }
            }
            _fallback();
        }
    }

    /// <summary>An activity with a lifecycle and a back-press dispatcher.</summary>
    public class ComponentActivity : Android.App.Activity, ILifecycleOwner
    {
        public ComponentActivity()
        {
            OnBackPressedDispatcher = new OnBackPressedDispatcher(() => base.OnBackPressed());
        }

        public Lifecycle.Lifecycle Lifecycle { get; } = new Lifecycle.Lifecycle();

        public OnBackPressedDispatcher OnBackPressedDispatcher { get; }

        /// <summary>The back key goes through the dispatcher.</summary>
        public override void OnBackPressed()
        {
            OnBackPressedDispatcher.OnBackPressed();
        }

        internal override void MoveToState(int state)
        {
            base.MoveToState(state);
            Lifecycle.CurrentState = state == StateDestroyed ? LifecycleState.Destroyed : (LifecycleState)(state + 1);
        }
    }
}
