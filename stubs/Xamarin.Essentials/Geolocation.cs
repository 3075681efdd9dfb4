// Stand-in for Xamarin.Essentials: the device's location, which this phone does not know.

using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's location.
    /// </summary>
    public static class Geolocation
    {
        /// <summary>
        /// Returns the last location the device knew, or null when it knows none (always here).
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync()
        {
            return Task.FromResult<Location>(null);
        }
    }

    /// <summary>
    /// A place on the earth.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Makes the location at this latitude and longitude (degrees).
        /// </summary>
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// The latitude in degrees.
        /// </summary>
        public double Latitude { get; }

        /// <summary>
        /// The longitude in degrees.
        /// </summary>
        public double Longitude { get; }
    }

    /// <summary>
    /// Thrown when the device has no such feature.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    /// <summary>
    /// Thrown when the feature is turned off on the device.
    /// </summary>
    public class FeatureNotEnabledException : InvalidOperationException
    {
    }

    /// <summary>
    /// Thrown when the app lacks the permission the feature needs.
    /// </summary>
    public class PermissionException : UnauthorizedAccessException
    {
    }
}
