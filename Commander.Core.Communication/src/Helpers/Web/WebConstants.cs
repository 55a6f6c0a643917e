/*
 * Holds the wait time passed as the timeout when a schema file is requested from the web.
 */
#region Using Directives


#endregion

namespace Commander.Core.Communication.Helpers.Web
{
    internal class WebConstants
    {
        internal const double WAITTIME_SCHEMA_REQUEST = 5.0;
    }
}
