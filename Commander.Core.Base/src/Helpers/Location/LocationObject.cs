/*
 * Runs one-shot location requests through a single shared watcher: GetCurrentLocation starts it at
 * fine accuracy, and the first fix stops it and publishes its latitude and longitude as a
 * LocationMessage.
 */
using MvvmCross;
using MvvmCross.Plugin.Location;
using MvvmCross.Plugin.Messenger;

namespace Commander.Core.Base.Helpers.Location
{
    public class LocationObject
    {
        private readonly IMvxLocationWatcher _watcher;
        private static LocationObject instance;

        public static LocationObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocationObject();
                }
                return instance;
            }
        }

        private LocationObject()
        {
            // The watcher is resolved from the IoC container on first access to Instance, so it
            // must be registered before then.
            _watcher = Mvx.IoCProvider.Resolve<IMvxLocationWatcher>();
        }

        public void GetCurrentLocation()
        {
            // A request already running is left alone rather than restarted.
            if (_watcher.Started)
                return;

            _watcher.Start(new MvxLocationOptions
            {
                Accuracy = MvxLocationAccuracy.Fine
            }, OnLocation, OnError);
        }

        public void Stop()
        {
            if (_watcher.Started)
            {
                _watcher.Stop();
            }
        }

        public void OnLocation(MvxGeoLocation location)
        {
            var message = new LocationMessage(this, location.Coordinates.Latitude, location.Coordinates.Longitude);
            // Stopping after the first fix makes each request yield at most one message.
            Stop();
            MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(message, false);
        }

        public void OnError(MvxLocationError error)
        {
            // Failures stop the watcher without publishing, so subscribers receive nothing.
            Stop();
        }

        public void OnTimeout()
        {
            Stop();
        }
    }
}
