/*
 * Builds a text rendering of the current top screen and applies typed commands to it. The
 * constructor reads the literal int fields of Android's and the app's Resource.Id classes into two
 * maps, so ids print as names and the names the user types find their ids. Lines walks the view
 * tree depth first; Print keeps what it printed in _shown, and PrintChanges compares a fresh
 * rendering with it. Act parses one command and works on the last showing dialog if there is one,
 * else on the activity's decor view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using MvvmCross.Platforms.Android;
using MvvmCross.Views;

namespace Commander.Start
{
    /// <summary>
    /// The screen as text, and the user's actions on it. The top screen is the top activity with
    /// its fragments, and any open dialog over it; each view that has an id is a line (id name,
    /// type, text, visibility, enabled and checked state), a list's rows and a menu's items
    /// (toolbar, drawer) are lines below it. While a dialog is open the user acts on the dialog.
    /// </summary>
    internal sealed class Screen
    {
        /// <summary>
        /// Printed by the help command; each command here is a case of Act, which also checks the
        /// word count shown.
        /// </summary>
        public const string Help = @"Commands (ids are the app's Resource.Id names):
  tap <id>               tap a view, or choose a toolbar/drawer menu item
  type <id> <text>       put text into a text field
  check <id>             tap a check box or switch (toggles it)
  choose <id> <index>    choose a row of a list (or an entry of a radio group), from 0
  button <positive|negative|neutral>   press a button of the open alert dialog
  back                   Android's back key
  wait [seconds]         let the app work for a while (default 1), printing what changes
  help                   this list
The input ends the app.";

        /// <summary>
        /// Read on each call, so rendering and actions follow whichever activity is on top at that
        /// moment.
        /// </summary>
        private readonly IMvxAndroidCurrentTopActivity _top;
        /// <summary>
        /// Name to id, for commands; names of Android's own ids carry an "android:" prefix and are
        /// lower case.
        /// </summary>
        private readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        /// <summary>
        /// Id to name, for printing; when two names share a value, the one read last wins, so an
        /// app name replaces an Android one.
        /// </summary>
        private readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        /// <summary>
        /// The lines of the last print; PrintChanges compares with them by position.
        /// </summary>
        private List<string> _shown = new List<string>();

        public Screen(IMvxAndroidCurrentTopActivity top, Type appResource)
        {
            _top = top;
            // The app's resource type must have a nested Id class, else GetNestedType gives null
            // and GetFields throws.
            foreach (Type ids in new[] { typeof(Android.Resource.Id), appResource.GetNestedType("Id") })
            {
                // Only const fields are read; other static fields are skipped.
                foreach (FieldInfo field in ids.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral))
                {
                    int id = (int)field.GetRawConstantValue();
                    // For example Android's Content field becomes "android:content", while app
                    // names stay as declared.
                    string name = ids == typeof(Android.Resource.Id) ? "android:" + field.Name.ToLowerInvariant() : field.Name;
                    _ids[name] = id;
                    _names[id] = name;
                }
            }
        }

        /// <summary>Prints the whole screen.</summary>
        public void Print()
        {
            _shown = Lines();
            _shown.ForEach(Console.WriteLine);
        }

        /// <summary>Prints what changed since the last print: the whole screen when its parts changed, else the changed lines.</summary>
        public void PrintChanges()
        {
            List<string> lines = Lines();
            // A different line count or a different order of part lines (the == headers and
            // fragment lines), such as a dialog opening or a fragment being swapped, reprints
            // everything; otherwise old and new lines line up by index.
            if (lines.Count != _shown.Count || lines.Where(IsPart).SequenceEqual(_shown.Where(IsPart)) == false)
            {
                Print();
                return;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                string was = _shown[i];
                // Position of the old line's closing quote, used below to split the line around
                // its text.
                int end = was.LastIndexOf('"');
                if (lines[i] == was)
                {
                    continue;
                }
                // a text that grew (a terminal) prints only what was added
                if (end > was.IndexOf('"') + 1 && lines[i].Length > was.Length && lines[i].StartsWith(was.Substring(0, end), StringComparison.Ordinal) && lines[i].EndsWith(was.Substring(end), StringComparison.Ordinal))
                {
                    // Worked case: was `  terminal TextView "ab"`, now `  terminal TextView
                    // "abcd"`; the new line starts with everything before the old closing quote
                    // and ends with the quote, so Substring(end, 2) gives "cd", printed as `~
                    // terminal TextView += "cd"`. This needs the old text to be non-empty.
                    Console.WriteLine("~ " + was.Substring(0, was.IndexOf('"')).Trim() + " += \"" + lines[i].Substring(end, lines[i].Length - was.Length) + "\"");
                }
                else
                {
                    // Any other change prints the whole new line, unindented, after a ~ mark.
                    Console.WriteLine("~ " + lines[i].TrimStart());
                }
            }
            _shown = lines;
        }

        private static bool IsPart(string line)
        {
            // Headers start unindented with "=="; fragment lines are indented, so they are trimmed
            // first.
            return line.StartsWith("==", StringComparison.Ordinal) || line.TrimStart().StartsWith("fragment ", StringComparison.Ordinal);
        }

        private List<string> Lines()
        {
            List<string> lines = new List<string>();
            Activity activity = _top.Activity;
            if (activity == null)
            {
                // With no top activity the screen is empty; PrintChanges then reprints, since the
                // count changes.
                return lines;
            }
            lines.Add("== " + activity.GetType().Name + ViewModelName(activity));
            // Only the support fragment manager's fragments are matched; an activity that is not a
            // FragmentActivity has none.
            List<Fragment> fragments = (activity as FragmentActivity)?.SupportFragmentManager.Fragments.ToList() ?? new List<Fragment>();
            Add(lines, activity.Window.DecorView, fragments, 1);
            // Dialogs are listed after the activity in the order Dialog.Showing gives; Root, Back
            // and Button treat the last one as the open dialog.
            foreach (Dialog dialog in Dialog.Showing)
            {
                // A dialog's header names the DialogFragment whose Dialog it is, if one is found.
                Fragment owner = fragments.FirstOrDefault(f => f is DialogFragment d && d.Dialog == dialog);
                lines.Add("== dialog" + (owner != null ? " " + owner.GetType().Name + ViewModelName(owner) : "") + (dialog.Title != null ? " \"" + dialog.Title + "\"" : ""));
                Add(lines, dialog.Window.DecorView, fragments, 1);
                if (dialog is AlertDialog alert)
                {
                    // Newlines are escaped so the message stays on one line.
                    lines.Add(Indent(1) + "\"" + alert.Message?.Replace("\n", "\\n") + "\"");
                    foreach (DialogButtonType which in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                    {
                        string text = alert.GetButton((int)which)?.Text;
                        // An absent button adds null here, removed below, so only existing buttons
                        // are lines.
                        lines.Add(text != null ? Indent(1) + "button " + which.ToString().ToLowerInvariant() + " \"" + text + "\"" : null);
                    }
                }
            }
            lines.RemoveAll(l => l == null);
            return lines;
        }

        private static string ViewModelName(object view)
        {
            return view is IMvxView mvx && mvx.ViewModel != null ? " (" + mvx.ViewModel.GetType().Name + ")" : "";
        }

        private void Add(List<string> lines, View view, List<Fragment> fragments, int depth)
        {
            if (view == null)
            {
                return;
            }
            // A fragment's root view gets a fragment line and pushes its views one level deeper;
            // dialog fragments are skipped, their views sit in the dialog.
            Fragment fragment = fragments.FirstOrDefault(f => f.View == view && !(f is DialogFragment));
            if (fragment != null)
            {
                lines.Add(Indent(depth) + "fragment " + fragment.GetType().Name + ViewModelName(fragment));
                depth++;
            }
            // Views without an id, and android:content, print no line and keep the depth, so their
            // children appear at the same level.
            if (view.Id != View.NoId && view.Id != Android.Resource.Id.Content)
            {
                lines.Add(Indent(depth) + Describe(view));
                depth++;
                IMenu menu = MenuOf(view);
                if (menu != null)
                {
                    AddItems(lines, menu, depth);
                }
                // Lists and radio groups print their child views as numbered rows and stop; views
                // inside rows get no lines of their own. The numbers are child positions, the same
                // index choose uses.
                if (view is AdapterView || view is RadioGroup)
                {
                    ViewGroup list = (ViewGroup)view;
                    for (int i = 0; i < list.ChildCount; i++)
                    {
                        lines.Add(Indent(depth) + "[" + i + "] " + Row(list.GetChildAt(i)));
                    }
                    return;
                }
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Add(lines, group.GetChildAt(i), fragments, depth);
                }
            }
        }

        private void AddItems(List<string> lines, IMenu menu, int depth)
        {
            for (int i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                // Hidden items print nothing.
                if (item.IsVisible)
                {
                    lines.Add(Indent(depth) + "item " + Name(item.ItemId) + " \"" + item.TitleFormatted + "\"" + (item.IsChecked ? " checked" : "") + (item.IsEnabled ? "" : " disabled"));
                }
            }
        }

        private string Describe(View view)
        {
            // A Button is a TextView, so its caption is shown; a toolbar shows its title when set.
            string text = view is TextView textView ? " \"" + textView.Text.Replace("\n", "\\n") + "\"" : view is Toolbar toolbar && toolbar.Title != null ? " \"" + toolbar.Title + "\"" : "";
            // Visible adds nothing; Gone adds " gone".
            string state = view.Visibility != ViewStates.Visible ? " " + view.Visibility.ToString().ToLowerInvariant() : "";
            state += view.Enabled ? "" : " disabled";
            // Check boxes and switches always show checked or unchecked.
            state += view is CompoundButton button ? (button.Checked ? " checked" : " unchecked") : "";
            // For example `buttonok Button "OK"`; an id with no name prints as its number.
            return Name(view.Id) + " " + view.GetType().Name + text + state;
        }

        /// <summary>A row of a list: the texts of its text views, and its checked state.</summary>
        private static string Row(View row)
        {
            List<string> texts = new List<string>();
            Collect(row, texts);
            return string.Join(" | ", texts) + (row is CompoundButton button && button.Checked ? " checked" : "") + (row.Visibility != ViewStates.Visible ? " " + row.Visibility.ToString().ToLowerInvariant() : "");
        }

        private static void Collect(View view, List<string> texts)
        {
            if (view is TextView textView)
            {
                // Collected depth first, so a row's texts appear in layout order, joined by " | ".
                texts.Add(textView.Text);
            }
            for (int i = 0; view is ViewGroup group && i < group.ChildCount; i++)
            {
                Collect(group.GetChildAt(i), texts);
            }
        }

        private static IMenu MenuOf(View view)
        {
            // Toolbar, navigation drawer and bottom bar each carry a menu; any other view gives
            // null.
            return view is Toolbar toolbar ? toolbar.Menu : view is NavigationView navigation ? navigation.Menu : view is NavigationBarView bar ? bar.Menu : null;
        }

        private static string Indent(int depth)
        {
            // Two spaces per level.
            return new string(' ', 2 * depth);
        }

        private string Name(int id)
        {
            return _names.TryGetValue(id, out string name) ? name : id.ToString();
        }

        #region User's actions

        /// <summary>Does one user action; false when the line is not a command.</summary>
        public bool Act(string line)
        {
            // At most three parts, so type keeps the spaces of its text: "type name hello world"
            // gives the text "hello world".
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                // A wrong word count matches no case and returns false, which prints as an unknown
                // command.
                case "tap" when words.Length == 2:
                    Tap(words[1]);
                    return true;
                case "type" when words.Length >= 2:
                    View field = Find(words[1]);
                    if (field is TextView text)
                    {
                        // The text is set directly, with no key events; type with no text clears
                        // the field.
                        text.Text = words.Length == 3 ? words[2] : "";
                    }
                    else
                    {
                        Console.WriteLine("No text field " + words[1] + " on the screen");
                    }
                    return true;
                case "check" when words.Length == 2:
                    if (Find(words[1]) is CompoundButton box)
                    {
                        box.PerformClick();
                    }
                    else
                    {
                        Console.WriteLine("No check box " + words[1] + " on the screen");
                    }
                    return true;
                // A non-number index also matches no case.
                case "choose" when words.Length == 3 && int.TryParse(words[2], out int index):
                    Choose(words[1], index);
                    return true;
                case "button" when words.Length == 2:
                    Button(words[1]);
                    return true;
                case "back" when words.Length == 1:
                    Back();
                    return true;
                case "help":
                    Console.WriteLine(Help);
                    return true;
            }
            return false;
        }

        private void Tap(string name)
        {
            // A view of that id is tried before a menu item of it.
            View view = Find(name);
            if (view != null)
            {
                // A disabled or not visible view is refused rather than clicked.
                if (!view.Enabled || view.Visibility != ViewStates.Visible)
                {
                    Console.WriteLine(name + " is not enabled or not visible");
                    return;
                }
                view.PerformClick();
                return;
            }
            if (!_ids.TryGetValue(name, out int id))
            {
                Console.WriteLine("No id " + name + " in the app");
                return;
            }
            // Walks every view under the root and uses the first menu containing the id.
            IMenu menu = Views(Root()).Select(MenuOf).FirstOrDefault(m => m != null && m.FindItem(id) != null);
            if (menu == null)
            {
                Console.WriteLine("No view or menu item " + name + " on the screen");
                return;
            }
            menu.PerformIdentifierAction(id, MenuPerformFlags.None);
        }

        private void Choose(string name, int index)
        {
            View view = Find(name);
            ViewGroup list = view as ViewGroup;
            // GetChildAt gives null for an index out of range, which lands in the message below.
            View row = list?.GetChildAt(index);
            if (row == null)
            {
                Console.WriteLine("No row " + index + " of a list " + name + " on the screen");
            }
            else if (list is AdapterView adapterView)
            {
                // The index serves as both position and row id.
                adapterView.PerformItemClick(row, index, index);
            }
            else
            {
                row.PerformClick();
            }
        }

        private void Button(string which)
        {
            // Parsed case-insensitively, so "positive" gives Positive; only an AlertDialog that is
            // the last showing dialog has buttons to press.
            View button = Enum.TryParse(which, true, out DialogButtonType type) ? (Dialog.Showing.LastOrDefault() as AlertDialog)?.GetButton((int)type) : null;
            if (button == null)
            {
                Console.WriteLine("No " + which + " button of an open dialog");
                return;
            }
            button.PerformClick();
        }

        private void Back()
        {
            // Back closes the open dialog first, and reaches the activity only when none is
            // showing.
            Dialog dialog = Dialog.Showing.LastOrDefault();
            if (dialog != null)
            {
                // The owning DialogFragment's Cancelable is checked first, then the AlertDialog's
                // own.
                DialogFragment fragment = (_top.Activity as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<DialogFragment>().FirstOrDefault(f => f.Dialog == dialog);
                if (fragment != null && fragment.Cancelable)
                {
                    fragment.Dismiss();
                }
                else if (dialog is AlertDialog alert && alert.Cancelable)
                {
                    alert.Dismiss();
                }
                else
                {
                    Console.WriteLine("The dialog waits for its answer");
                }
                return;
            }
            _top.Activity?.OnBackPressed();
        }

        /// <summary>The view of that id name on the screen (in the open dialog while one is open).</summary>
        private View Find(string name)
        {
            // An unknown name gives null, the same as an id not on the screen.
            return _ids.TryGetValue(name, out int id) ? Root()?.FindViewById<View>(id) : null;
        }

        private View Root()
        {
            Dialog dialog = Dialog.Showing.LastOrDefault();
            // While a dialog is showing, finding views and menus never reaches the activity behind
            // it.
            return dialog != null ? dialog.Window.DecorView : _top.Activity?.Window.DecorView;
        }

        /// <summary>
        /// Pre-order walk, the view before its children, produced lazily.
        /// </summary>
        private static IEnumerable<View> Views(View view)
        {
            if (view == null)
            {
                yield break;
            }
            yield return view;
            for (int i = 0; view is ViewGroup group && i < group.ChildCount; i++)
            {
                foreach (View child in Views(group.GetChildAt(i)))
                {
                    yield return child;
                }
            }
        }

        #endregion User's actions
    }
}
