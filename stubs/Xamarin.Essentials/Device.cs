// Stand-in for Xamarin.Essentials: the device the app runs on and its screen.

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// The maker of the device.
        /// </summary>
        public static string Manufacturer => "PhoneHost";

        /// <summary>
        /// The model of the device.
        /// </summary>
        public static string Model => "PhoneHost";

        /// <summary>
        /// The operating system's version.
        /// </summary>
        public static string VersionString => "13";

        /// <summary>
        /// The operating system: Android.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    /// <summary>
    /// An operating system, named by its text.
    /// </summary>
    public readonly struct DevicePlatform
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        internal static DevicePlatform Android => new DevicePlatform("Android");

        /// <summary>
        /// The platform's name, e.g. "Android".
        /// </summary>
        public override string ToString()
        {
            return name ?? string.Empty;
        }
    }

    /// <summary>
    /// The device's screen.
    /// </summary>
    public static class DeviceDisplay
    {
        /// <summary>
        /// The main screen: 1080 pixels wide at 3 pixels per device-independent unit (360 units).
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 3);
    }

    /// <summary>
    /// A screen's size and density.
    /// </summary>
    public readonly struct DisplayInfo
    {
        internal DisplayInfo(double width, double density)
        {
            Width = width;
            Density = density;
        }

        /// <summary>
        /// The width in pixels.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// Pixels per device-independent unit.
        /// </summary>
        public double Density { get; }
    }

    /// <summary>
    /// The device's network.
    /// </summary>
    public static class Connectivity
    {
        /// <summary>
        /// The network reached: the internet.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    /// <summary>
    /// How far the network reaches.
    /// </summary>
    public enum NetworkAccess
    {
        /// <summary>
        /// The internet is reached.
        /// </summary>
        Internet
    }
}
