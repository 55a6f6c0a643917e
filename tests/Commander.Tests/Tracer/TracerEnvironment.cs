using Commander.Core.Database.Models;
using Melvato.Core.Common.Helpers.Program;
using Xunit;

namespace Commander.Tests.Tracer
{
    /// <summary>
    /// The tracer dialog lists the sensors of the database: its lists are loaded once, as the
    /// program loads them in the TQ session.
    /// </summary>
    public static class TracerEnvironment
    {
        public static void Init()
        {
            Database.DatabaseEnvironment.Init(ProgramSession.TQ, () => DatabaseListModel.Instance.TQSensorsList != null);
        }
    }
}
