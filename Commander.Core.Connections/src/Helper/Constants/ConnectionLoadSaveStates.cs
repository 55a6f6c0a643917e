/*
 * Integer status codes returned by the XML connection load and save routines; zero means success
 * and every failure is negative.
 */
namespace Commander.Core.Connections.Helper.Constants
{
    public class ConnectionLoadSaveStates
    {
        public const int SAVE_ERROR_WRONG_NAME = -16;
        public const int SAVE_ERROR_NOT_FOUND = -14;
        public const int SAVE_ERROR_NOT_REMOVED = -15;
        public const int SAVE_ERROR_NOT_SAVED = -10;

        public const int LOAD_SUCCESS = 0;
        public const int LOAD_ERROR_INVALID = -13;
    }
}
