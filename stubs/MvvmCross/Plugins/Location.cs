// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;

namespace MvvmCross.Plugin.Location
{
    public enum MvxLocationAccuracy
    {
        Fine
    }

    public class MvxLocationOptions
    {
        public MvxLocationAccuracy Accuracy { get; set; }
    }

    public class MvxCoordinates
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class MvxGeoLocation
    {
        public MvxCoordinates Coordinates { get; set; } = new MvxCoordinates();
    }

    public enum MvxLocationErrorCode
    {
        ServiceUnavailable
    }

    public class MvxLocationError
    {
        public MvxLocationError(MvxLocationErrorCode code)
        {
            Code = code;
        }

        public MvxLocationErrorCode Code { get; }
    }

    public interface IMvxLocationWatcher
    {
        bool Started { get; }

        void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error);

        void Stop();
    }

    /// <summary>
    /// Watcher with no position source: once started it reports that the location service is unavailable.
    /// </summary>
    public class MvxLocationWatcher : IMvxLocationWatcher
    {
        public bool Started { get; private set; }

        public void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error)
        {
            Started = true;
            // Unlike the MvvmCross watcher, which reports positions from the platform through
            // success, this stub never calls success and reports ServiceUnavailable synchronously
            // inside Start.
            error(new MvxLocationError(MvxLocationErrorCode.ServiceUnavailable));
        }

        public void Stop()
        {
            Started = false;
        }
    }
}
