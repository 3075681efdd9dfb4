/*
 * Checks what a new install shows at start: the first intro page, or the error status page while
 * the server reports an error. The second test clears the server's StatusOverride while the app
 * runs and expects the app to move on to the intro.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

using Mivolin.App;
using CustomerApi;

using Xunit;

namespace Mivolin.Tests
{
    public class StartupTests
    {
        [Fact]
        public void NewInstallReachesTheIntro()
        {
            using (var run = new PhoneRun())
            {
                run.Start();

                var screen = run.WaitFor("Welcome to Mivolin");
                Assert.Contains("(Intro1Page)", screen);
                Assert.Contains("Label: ●", screen);
            }
        }

        [Fact]
        public void ErrorStatusShowsTheMessageUntilTheServerIsOk()
        {
            using (var run = new PhoneRun())
            {
                run.State.StatusOverride = new StatusSettings { Status = StatusMessageType.Error, Message = "Down for maintenance" };
                run.Start();

                Assert.Contains("(ErrorStatusPage)", run.WaitFor("Down for maintenance"));

                var printed = new ConcurrentQueue<string>();
                // PageChanged is hooked before the override is cleared, so no page shown after
                // that is missed; SpinUntil then polls the collected screens for up to 20 seconds.
                run.Phone.PageChanged = printed.Enqueue;
                run.State.StatusOverride = null;

                Assert.True(SpinWait.SpinUntil(() => printed.Any(screen => screen.Contains("(Intro1Page)")), TimeSpan.FromSeconds(20)));
            }
        }
    }
}
