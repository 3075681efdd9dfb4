// Part of the phone stand-in: what a phone's platform project gives Xamarin.Forms (Forms.Init).

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>
    /// The platform services of an Android phone without a screen: work goes to the UI thread,
    /// sizes are plain numbers, and what would leave the app (a link, quitting) is only noted.
    /// </summary>
    internal sealed class PhonePlatform : IPlatformServices
    {
        private readonly UiThread _ui;
        private readonly Action<string> _note;
        private readonly HashSet<Timer> _timers = new HashSet<Timer>();
        private bool _stopped;

        public PhonePlatform(UiThread ui, Action<string> note)
        {
            _ui = ui;
            _note = note;
        }

        public bool IsInvokeRequired => !_ui.IsCurrent;

        /// <summary>
        /// A fixed light theme, whereas Xamarin.Forms on Android reads the phone's night-mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            _ui.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new InstantTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Any URI gives an empty stream here, whereas Android's platform services download it,
            // so images from a URI load no content.
            return Task.FromResult<Stream>(new MemoryStream());
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new PhoneStorage();
        }

        public void OpenUriAction(Uri uri)
        {
            // This stub only makes a note, whereas Android starts an activity that opens the link.
            _note("open " + uri);
        }

        public void QuitApplication()
        {
            _note("the app asked to quit");
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Every native view measures 100 by 40 whatever the constraints, unlike Android, which
            // measures the real native view.
            return new SizeRequest(new Size(100, 40));
        }

        /// <summary>Runs the callback on the UI thread after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _ui.Post(__ =>
            {
                bool again = false;
                try
                {
                    again = callback();
                }
                finally
                {
                    lock (_timers)
                    {
                        if (again && !_stopped)
                        {
                            timer.Change(interval, Timeout.InfiniteTimeSpan);
                        }
                        else
                        {
                            _timers.Remove(timer);
                            timer.Dispose();
                        }
                    }
                }
            }, null));
            lock (_timers)
            {
                if (_stopped)
                {
                    timer.Dispose();
                    return;
                }
                _timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>Ends every timer.</summary>
        public void Stop()
        {
            lock (_timers)
            {
                _stopped = true;
                foreach (Timer timer in _timers)
                {
                    timer.Dispose();
                }
                _timers.Clear();
            }
        }
    }

    /// <summary>A ticker of a phone with animations turned off: animations end at once.</summary>
    internal sealed class InstantTicker : Ticker
    {
        /// <summary>
        /// With SystemEnabled false and empty timer hooks, this ticker never ticks. Xamarin.Forms
        /// animations then jump straight to their end instead of running frame by frame on
        /// Android's animator.
        /// </summary>
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>A 360 x 640 phone screen at 3 pixels a unit.</summary>
    internal sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>The system styles that Application asks for (Device.Styles keys).</summary>
    internal sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(14);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return resources;
        }

        private static Style LabelStyle(double fontSize)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            return style;
        }
    }

    /// <summary>The app's own storage (image cache): a folder in the phone's data folder.</summary>
    internal sealed class PhoneStorage : IIsolatedStorageFile
    {
        private static string Root => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "storage");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
