/*
 * Defines the shared prefix separator constant, an underscore.
 */
namespace Commander.Core.Database.Helper.Constants
{
    public class DatabaseConstants
    {
        public const string PREFIX_SEPARATOR = "_";
    }
}
