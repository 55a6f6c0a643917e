using Commander.Core.Database.Models;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.Profiler
{
    /// <summary>
    /// The profiler wizard lists the profiles of the database: its lists are loaded once, as the
    /// program loads them in the profiler session.
    /// </summary>
    public static class ProfilerEnvironment
    {
        public static void Init()
        {
            Database.DatabaseEnvironment.Init(ProgramSession.Profiler, () => DatabaseListModel.Instance.ProfilerProfilesList != null);
        }
    }
}
