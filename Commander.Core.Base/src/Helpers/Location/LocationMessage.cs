/*
 * Carries one latitude and longitude pair through the MvvmCross messenger, tagged with its sender;
 * the coordinates are fixed in the constructor and read-only outside the class.
 */
using MvvmCross.Plugin.Messenger;

namespace Commander.Core.Base.Helpers.Location
{
    public class LocationMessage : MvxMessage
    {

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        public LocationMessage(object sender, double latitude, double longitude)
               : base(sender)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

    }

}
