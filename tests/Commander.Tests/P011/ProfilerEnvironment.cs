using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models;
using Commander.Tests.P015;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.P011
{
    /// <summary>
    /// The profiler wizard lists the profiles of the database: its lists are loaded once, as the
    /// program loads them in the profiler session.
    /// </summary>
    public static class ProfilerEnvironment
    {
        private static readonly object _lock = new object();

        public static void Init()
        {
            ConfigObject config = StationsTestEnvironment.Config;
            lock (_lock)
            {
                if (DatabaseListModel.Instance.ProfilerProfilesList == null)
                {
                    ProgramSession session = config.ProgramSession;
                    config.ProgramSession = ProgramSession.Profiler;
                    try
                    {
                        DatabaseListModel.Instance.Init();
                    }
                    finally
                    {
                        config.ProgramSession = session;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The profiler tests share the wizard singleton and the database lists: they run alone.
    /// </summary>
    [CollectionDefinition("P011", DisableParallelization = true)]
    public class P011Collection
    {
    }
}
