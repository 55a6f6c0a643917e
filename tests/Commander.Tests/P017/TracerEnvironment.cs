using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models;
using Commander.Tests.P015;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.P017
{
    /// <summary>
    /// The tracer dialog lists the sensors of the database: its lists are loaded once, as the
    /// program loads them in the TQ session.
    /// </summary>
    public static class TracerEnvironment
    {
        private static readonly object _lock = new object();

        public static void Init()
        {
            ConfigObject config = StationsTestEnvironment.Config;
            lock (_lock)
            {
                if (DatabaseListModel.Instance.TQSensorsList == null)
                {
                    ProgramSession session = config.ProgramSession;
                    config.ProgramSession = ProgramSession.TQ;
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
    /// The tracer tests share the dialog singleton and the database lists: they run alone.
    /// </summary>
    [CollectionDefinition("P017", DisableParallelization = true)]
    public class P017Collection
    {
    }
}
