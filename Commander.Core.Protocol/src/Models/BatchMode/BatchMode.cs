/*
 * Pass-through hooks for batch-mode traffic: both methods return their input string unchanged.
 */
namespace Commander.Core.Protocol.Models.BatchMode
{
    class BatchMode
    {
        static internal string AddFrame(string request)
        {
            return request;
        }

        static internal string CheckResponse(string response)
        {
            return response;
        }
    }
}
