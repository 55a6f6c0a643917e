// Stand-in for Android.Content.BroadcastReceiver of Mono.Android (not served here): the receiver
// that a context registers for the broadcasts of an IntentFilter. As on Android the broadcasts are
// the system's: a registration of any context receives them.
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    /// <summary>
    /// Receives the broadcasts that it was registered for (Context.RegisterReceiver).
    /// </summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        /// <summary>The registered receivers with the context and filter of their registration.</summary>
        internal static readonly Dictionary<BroadcastReceiver, (Context Context, IntentFilter Filter)> Registered = new Dictionary<BroadcastReceiver, (Context Context, IntentFilter Filter)>();

        /// <summary>Called with each broadcast whose action the receiver's filter holds.</summary>
        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>
        /// Hands the broadcast to every receiver registered for its action.
        /// </summary>
        internal static void Send(Intent intent)
        {
            List<KeyValuePair<BroadcastReceiver, (Context Context, IntentFilter Filter)>> receivers;
            lock (Registered)
            {
                receivers = Registered.Where(r => r.Value.Filter.Actions.Contains(intent.Action)).ToList();
            }
            foreach (KeyValuePair<BroadcastReceiver, (Context Context, IntentFilter Filter)> receiver in receivers)
            {
                receiver.Key.OnReceive(receiver.Value.Context, intent);
            }
        }
    }
}
