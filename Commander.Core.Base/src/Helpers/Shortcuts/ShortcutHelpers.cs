/*
 * Sets the shared static mode shortcut fields of ShortcutConstants from the program session held
 * in the config singleton. Profiler and TQ sessions keep F5 for their own mode and move data,
 * synchronize, schema, connection and station to F6 through F10. Every other session copies the
 * defaults back. The fields are static, so the result holds process-wide until the next call.
 */
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Base.Helpers.Shortcuts
{
    public class ShortcutHelpers
    {
        /// <summary>
        /// Call before reading the mode shortcuts. The profiler and commander editions leave
        /// MEASUREMENT, PROFILE and TERMINAL at whatever value they already had.
        /// </summary>
        public static void InitShortcuts()
        {
            // The session is read on each call, so a later session change takes effect only when
            // InitShortcuts runs again.
            ProgramSession session = ConfigObject.Instance.ProgramSession;
            if (session == ProgramSession.Profiler)
            {
                // Traced for a Profiler session: data moves from its default F4 to F6, schema from
                // F2 to F8, connection from F8 to F9 and station from F7 to F10.
                ShortcutConstants.SHORTCUT_MODE_PROFILER = "F5";

                ShortcutConstants.SHORTCUT_MODE_DATA = "F6";

                ShortcutConstants.SHORTCUT_MODE_SYNCHRONIZE = "F7";
                ShortcutConstants.SHORTCUT_MODE_SCHEMA = "F8";
                ShortcutConstants.SHORTCUT_MODE_CONNECTION = "F9";
                ShortcutConstants.SHORTCUT_MODE_STATION = "F10";
            }
            else if (session == ProgramSession.TQ)
            {
                // Sets the same keys to the same values as the Profiler branch, except that F5 is
                // assigned to the tracer field instead of the profiler field.
                ShortcutConstants.SHORTCUT_MODE_TRACER = "F5";

                ShortcutConstants.SHORTCUT_MODE_DATA = "F6";

                ShortcutConstants.SHORTCUT_MODE_SYNCHRONIZE = "F7";
                ShortcutConstants.SHORTCUT_MODE_SCHEMA = "F8";
                ShortcutConstants.SHORTCUT_MODE_CONNECTION = "F9";
                ShortcutConstants.SHORTCUT_MODE_STATION = "F10";
            }
            else
            {
                // Every other edition restores all mode keys to the defaults, undoing an earlier
                // call made for a different edition.
                ShortcutConstants.SHORTCUT_MODE_SCHEMA = ShortcutConstants.SHORTCUT_MODE_DEFAULT_SCHEMA;
                ShortcutConstants.SHORTCUT_MODE_MEASUREMENT = ShortcutConstants.SHORTCUT_MODE_DEFAULT_MEASUREMENT;
                ShortcutConstants.SHORTCUT_MODE_DATA = ShortcutConstants.SHORTCUT_MODE_DEFAULT_DATA;
                ShortcutConstants.SHORTCUT_MODE_PROFILE = ShortcutConstants.SHORTCUT_MODE_DEFAULT_PROFILE;
                ShortcutConstants.SHORTCUT_MODE_STATION = ShortcutConstants.SHORTCUT_MODE_DEFAULT_STATION;
                ShortcutConstants.SHORTCUT_MODE_CONNECTION = ShortcutConstants.SHORTCUT_MODE_DEFAULT_CONNECTION;
                ShortcutConstants.SHORTCUT_MODE_TERMINAL = ShortcutConstants.SHORTCUT_MODE_DEFAULT_TERMINAL;
            }
        }
    }
}
