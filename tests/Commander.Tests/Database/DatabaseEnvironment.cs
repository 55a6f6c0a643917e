/*
 * Loads the database lists once for all tests that call it, using a shared lock. Inside the lock
 * the caller's loaded check runs first. Only if it reports false does the configuration's program
 * session switch to the given one for DatabaseListModel.Init. The previous session is then
 * restored, even when Init throws.
 */
using System;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Tests.Database
{
    /// <summary>
    /// The database lists are loaded once, as the program loads them in the given session.
    /// </summary>
    public static class DatabaseEnvironment
    {
        private static readonly object _lock = new object();

        public static void Init(ProgramSession session, Func<bool> loaded)
        {
            ConfigObject config = StationsTestEnvironment.Config;
            lock (_lock)
            {
                // Running the check inside the lock keeps two tests from both seeing false and
                // loading twice.
                if (!loaded())
                {
                    ProgramSession previous = config.ProgramSession;
                    config.ProgramSession = session;
                    try
                    {
                        DatabaseListModel.Instance.Init();
                    }
                    finally
                    {
                        config.ProgramSession = previous;
                    }
                }
            }
        }
    }
}
