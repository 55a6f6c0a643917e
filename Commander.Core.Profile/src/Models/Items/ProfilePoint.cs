/*
 * Coordinate pair in which Y is the horizontal position and Z the height; the parameterless
 * constructor leaves both NaN, meaning unset.
 */
namespace Commander.Core.Profile.Models.Items
{
    public class ProfilePoint
    {
        public double Y { get; set; }
        public double Z { get; set; }

        public ProfilePoint()
        {
            Y = double.NaN;
            Z = double.NaN;
        }
        public ProfilePoint(double y, double z)
        {
            Y = y;
            Z = z;
        }
    }
}
