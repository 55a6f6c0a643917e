namespace Melvato.Core.Common.Helpers.Maths
{
    public static class MathsBasicsHelpers
    {
        /// <summary>
        /// True for an even number, negative ones included.
        /// </summary>
        public static bool Even(int value)
        {
            return value % 2 == 0;
        }
    }
}
