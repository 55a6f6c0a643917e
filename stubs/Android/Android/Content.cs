// Stand-in for Android.Content and Android.Content.PM of Mono.Android (not served here): the app's
// context on the host (its resources: see Resources.cs), intents and uris. Its external storage
// lies in the folder that EXTERNAL_STORAGE names (the variable Android itself sets), else in
// ~/.local/share/Android/sdcard; the app's files are in
// Android/data/<package>/files below it, as on a device. The host process may do everything the
// app asks, so every permission counts as granted.
using System;
using System.IO;
using System.Reflection;
using Android.Bluetooth;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    /// <summary>Configuration changes that an activity handles itself.</summary>
    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Content
{
    using Android.Content.PM;

    public abstract partial class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string ClipboardService = "clipboard";

        /// <summary>The package name of the app.</summary>
        public abstract string PackageName { get; }

        /// <summary>
        /// The app's own folder of the given type (null: its files root) on the primary external
        /// storage, created when missing.
        /// </summary>
        public abstract Java.IO.File GetExternalFilesDir(string type);

        /// <summary>The app's folders of the given type on every storage volume (the host has one).</summary>
        public abstract Java.IO.File[] GetExternalFilesDirs(string type);

        /// <summary>The system service of that name, null when the system has none.</summary>
        public abstract Java.Lang.Object GetSystemService(string name);

        public abstract Permission CheckSelfPermission(string permission);

        public abstract void StartActivity(Intent intent);

        /// <summary>
        /// Registers the receiver for the broadcasts of the filter's actions; returns the sticky
        /// broadcast that matches, null (the host keeps none).
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (BroadcastReceiver.Registered)
            {
                BroadcastReceiver.Registered[receiver] = (this, filter);
            }
            return null;
        }

        /// <summary>Ends the receiver's registration; throws when it is not registered.</summary>
        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (BroadcastReceiver.Registered)
            {
                if (!BroadcastReceiver.Registered.Remove(receiver))
                {
                    throw new ArgumentException("Receiver not registered: " + receiver);
                }
            }
        }
    }

    /// <summary>
    /// A context that hands every call to its base context.
    /// </summary>
    public partial class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; }

        public override string PackageName => BaseContext.PackageName;

        public override Java.IO.File GetExternalFilesDir(string type) => BaseContext.GetExternalFilesDir(type);

        public override Java.IO.File[] GetExternalFilesDirs(string type) => BaseContext.GetExternalFilesDirs(type);

        public override Java.Lang.Object GetSystemService(string name) => BaseContext.GetSystemService(name);

        public override Permission CheckSelfPermission(string permission) => BaseContext.CheckSelfPermission(permission);

        public override void StartActivity(Intent intent) => BaseContext.StartActivity(intent);
    }

    /// <summary>
    /// The context of the app on the host.
    /// </summary>
    internal sealed partial class HostContext : Context
    {
        private readonly string _packageName;
        private readonly ClipboardManager _clipboard = new ClipboardManager();
        private readonly Android.Views.InputMethods.InputMethodManager _inputmethod = new Android.Views.InputMethods.InputMethodManager();

        public HostContext()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            _packageName = (entry != null ? entry.GetName().Name : "app").ToLowerInvariant();
        }

        /// <summary>The root of the primary external storage.</summary>
        internal static string ExternalStorageRoot
        {
            get
            {
                string root = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Android", "sdcard");
                }
                return root;
            }
        }

        public override string PackageName => _packageName;

        public override Java.IO.File GetExternalFilesDir(string type)
        {
            string folder = Path.Combine(ExternalStorageRoot, "Android", "data", _packageName, "files");
            if (!string.IsNullOrEmpty(type))
            {
                folder = Path.Combine(folder, type);
            }
            Directory.CreateDirectory(folder);
            return new Java.IO.File(folder);
        }

        public override Java.IO.File[] GetExternalFilesDirs(string type)
        {
            return new[] { GetExternalFilesDir(type) };
        }

        /// <summary>
        /// The Bluetooth service has no adapter: the host has no Bluetooth radio. The clipboard and
        /// the input method manager are the app's own.
        /// </summary>
        public override Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case BluetoothService:
                    return new BluetoothManager(null);
                case ClipboardService:
                    return _clipboard;
                case InputMethodService:
                    return _inputmethod;
                default:
                    return null;
            }
        }

        public override Permission CheckSelfPermission(string permission)
        {
            return Permission.Granted;
        }

        /// <summary>
        /// No other app runs on the host: the intent is written out for the user, and a text file
        /// to view (its file uri or FileProvider uri) is written out as a viewer shows it.
        /// </summary>
        public override void StartActivity(Intent intent)
        {
            Console.WriteLine("[Android] " + intent);
            if (intent.Action == Intent.ActionView && intent.Type == "text/plain" && intent.Data != null)
            {
                System.Uri uri = new System.Uri(intent.Data.ToString());
                string path = System.Uri.UnescapeDataString(uri.AbsolutePath);
                path = uri.Scheme == "content" ? path.Substring("/root".Length) : path;
                // the app may still be writing the file (its log)
                using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    Console.WriteLine(reader.ReadToEnd());
                }
            }
        }
    }

    public class ClipData : Java.Lang.Object
    {
        private ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        public string Label { get; }
        public string Text { get; }

        public static ClipData NewPlainText(string label, string text)
        {
            return new ClipData(label, text);
        }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        /// <summary>What was copied last, null before.</summary>
        public ClipData PrimaryClip { get; set; }
    }

    [System.Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraStream = "android.intent.extra.STREAM";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, Android.OS.IParcelable value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutParcelableArrayListExtra(string name, System.Collections.Generic.IList<Android.OS.IParcelable> value)
        {
            Extras[name] = value;
            return this;
        }

        /// <summary>The extras that the sender put into the intent, by name.</summary>
        internal System.Collections.Generic.Dictionary<string, object> Extras { get; } = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>The object extra of that name (a broadcast's device, ...), null when there is none.</summary>
        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return Extras.TryGetValue(name, out object value) ? value as Java.Lang.Object : null;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public override string ToString()
        {
            string extras = string.Join(" ", System.Linq.Enumerable.Select(Extras, e => e.Key + "=" + (e.Value is System.Collections.IEnumerable list ? "[" + string.Join(", ", System.Linq.Enumerable.Cast<object>(list)) + "]" : e.Value)));
            return "Intent { act=" + Action + " dat=" + Data + " typ=" + Type + " flg=" + Flags + (extras.Length > 0 ? " " + extras : "") + " }";
        }
    }

    /// <summary>The actions that a receiver is registered for.</summary>
    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public System.Collections.Generic.List<string> Actions { get; } = new System.Collections.Generic.List<string>();

        public void AddAction(string action)
        {
            Actions.Add(action);
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly System.Uri _uri;

        private Uri(System.Uri uri)
        {
            _uri = uri;
        }

        /// <summary>Parses a uri string such as content://authority/path.</summary>
        public static Uri Parse(string uriString)
        {
            return new Uri(new System.Uri(uriString));
        }

        /// <summary>The file:// uri of the file's absolute path.</summary>
        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath));
        }

        public override string ToString()
        {
            return _uri.AbsoluteUri;
        }
    }
}
