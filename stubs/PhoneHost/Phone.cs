// Part of the phone stand-in: the driver that starts the app on a phone and talks to it.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>
    /// A phone running one Xamarin.Forms app: it fills the platform, runs the app on one UI thread,
    /// shows the screen as text and takes commands (show, tap, type, back, answer).
    /// Xamarin.Forms state is process-wide, so only one phone runs at a time.
    /// </summary>
    public sealed partial class Phone : IDisposable
    {
        private static Phone s_current;

        private readonly UiThread _ui;
        private readonly PhonePlatform _platform;
        private readonly List<object> _alerts = new List<object>();
        private readonly List<string> _notes = new List<string>();
        private List<Page> _shown = new List<Page>();
        private bool _disposed;
        private volatile bool _commandRunning;

        /// <summary>The running app.</summary>
        public Application App { get; private set; }

        /// <summary>The top popup shown over the page, if any (the integrator points it at the popup stand-in).</summary>
        public Func<Page> TopOverlay { get; set; }

        /// <summary>Closes the top popup; true if one was closed.</summary>
        public Func<bool> CloseOverlay { get; set; }

        /// <summary>Told of the screen, as Show gives it, when the app changes the page shown while no command runs.</summary>
        public Action<string> PageChanged { get; set; }

        /// <summary>Longest wait for the app to settle after a command.</summary>
        public TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(5);

        /// <summary>How long the UI thread must have had nothing to run to count as settled.</summary>
        public TimeSpan QuietTime { get; set; } = TimeSpan.FromMilliseconds(150);

        private Phone()
        {
            _ui = new UiThread { Error = e => Note("error: " + e) };
            _platform = new PhonePlatform(_ui, Note);
            Device.PlatformServices = _platform;
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => OpenAlert(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => OpenAlert(sheet));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, prompt) => OpenAlert(prompt));
            _ui.Idle = SyncPages;
        }

        /// <summary>Registers a service the app gets from DependencyService.Get (call before the app is made).</summary>
        public static void Register<T>(T instance) where T : class
        {
            DependencyService.RegisterSingleton(instance);
        }

        /// <summary>Turns a phone on, makes the app on its UI thread, makes it current and starts it.</summary>
        public static Phone Start(Func<Application> createApp)
        {
            return Start(phone => createApp());
        }

        /// <summary>As Start, with the phone given to the factory (to set hooks and register services first).</summary>
        public static Phone Start(Func<Phone, Application> createApp)
        {
            if (s_current != null)
            {
                throw new InvalidOperationException("A phone is already running: dispose it first.");
            }
            var phone = new Phone();
            s_current = phone;
            try
            {
                phone._ui.Invoke(() =>
                {
                    phone.App = createApp(phone);
                    Application.Current = phone.App;
                    phone.App.SendStart();
                });
                phone.Settle();
                return phone;
            }
            catch
            {
                phone.Dispose();
                throw;
            }
        }

        /// <summary>The screen as text, as it is now.</summary>
        public string Show()
        {
            return Screen(false);
        }

        /// <summary>
        /// Runs one command (show, tap HANDLE, type HANDLE TEXT, back, answer TEXT, quit), waits until the app
        /// has settled and returns the screen. A command that cannot be carried out throws ArgumentException
        /// or InvalidOperationException; what the app itself throws is shown as "! error:" lines.
        /// </summary>
        public string Run(string command)
        {
            command = (command ?? "").Trim();
            if (command == "quit")
            {
                Dispose();
                return "(the phone is off)";
            }
            _commandRunning = true;
            try
            {
                if (command.Length > 0)
                {
                    _ui.Invoke(() => Execute(command));
                }
                Settle();
                return Screen(true);
            }
            finally
            {
                _commandRunning = false;
            }
        }

        /// <summary>Shows the screen until it contains the text; throws TimeoutException with the last screen otherwise.</summary>
        public string WaitFor(string text, TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                string screen = Show();
                if (screen.Contains(text, StringComparison.Ordinal))
                {
                    return screen;
                }
                if (clock.Elapsed > timeout)
                {
                    throw new TimeoutException($"\"{text}\" did not show within {timeout.TotalSeconds} s. The screen:\n{screen}");
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Shows the screen until it contains the text, for up to 10 seconds.</summary>
        public string WaitFor(string text)
        {
            return WaitFor(text, TimeSpan.FromSeconds(10));
        }

        /// <summary>Sends the app to sleep (OnSleep) and turns the phone off, so another can start.</summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            try
            {
                if (App != null)
                {
                    _ui.Invoke(() => App.SendSleep());
                    Settle(false);
                }
            }
            catch (Exception e)
            {
                Note("error: " + e);
            }
            _ui.Stop();
            _platform.Stop();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            // The old app's subscribers go too, as when a phone's app process ends.
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
            Application.Current = null;
            if (s_current == this)
            {
                s_current = null;
            }
        }

        /// <summary>The notes since the last command ("! " lines), then the screen.</summary>
        private string Screen(bool clearNotes)
        {
            return _ui.Invoke(() =>
            {
                string notes;
                lock (_notes)
                {
                    notes = string.Concat(_notes.Select(n => "! " + n.Replace("\n", "\n! ") + "\n"));
                    if (clearNotes)
                    {
                        _notes.Clear();
                    }
                }
                return notes + Render();
            });
        }

        private void Note(string text)
        {
            lock (_notes)
            {
                _notes.Add(text);
            }
        }

        private void OpenAlert(object alert)
        {
            lock (_alerts)
            {
                _alerts.Add(alert);
            }
        }

        private object TopAlert
        {
            get
            {
                lock (_alerts)
                {
                    return _alerts.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Waits (up to SettleTimeout) until the UI thread has been quiet for QuietTime and, if asked,
        /// no async void work started on it is left unless it waits for an alert.
        /// </summary>
        private void Settle(bool waitForAsync = true)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < SettleTimeout)
            {
                Thread.Sleep(20);
                if (_ui.IdleFor >= QuietTime && (!waitForAsync || _ui.Operations <= 0 || TopAlert != null))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The pages on the screen, outermost first: the main page (or the top modal page), then the
        /// current page of each container down to the page shown.
        /// </summary>
        private List<Page> PageChain()
        {
            var chain = new List<Page>();
            Page page = Application.Current?.MainPage;
            if (page != null && !(page is Shell))
            {
                IReadOnlyList<Page> modals = page.Navigation.ModalStack;
                if (modals.Count > 0)
                {
                    page = modals[modals.Count - 1];
                }
            }
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                page = InnerPage(page);
            }
            return chain;
        }

        private static Page InnerPage(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    if (shell.CurrentPage == null && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                    {
                        content.GetOrCreateContent();
                    }
                    return shell.CurrentPage;
                case NavigationPage navigation:
                    return navigation.CurrentPage;
                case FlyoutPage flyout:
                    return flyout.Detail;
                case MultiPage<Page> tabs:
                    return tabs.CurrentPage;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs when the UI thread has emptied its queue: pages that left the screen disappear and the
        /// ones on it are platform-enabled (pending alerts go out) and appear, as a phone's renderer does.
        /// A change that no command made is told to PageChanged.
        /// </summary>
        private void SyncPages()
        {
            List<Page> chain = PageChain();
            Page overlay = TopOverlay?.Invoke();
            if (overlay != null)
            {
                chain.Add(overlay);
            }
            for (int i = _shown.Count - 1; i >= 0; i--)
            {
                if (!chain.Contains(_shown[i]))
                {
                    _shown[i].SendDisappearing();
                }
            }
            bool changed = !chain.SequenceEqual(_shown);
            _shown = chain;
            foreach (Page page in chain)
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            if (changed && !_commandRunning)
            {
                PageChanged?.Invoke(Screen(false));
            }
        }
    }
}
