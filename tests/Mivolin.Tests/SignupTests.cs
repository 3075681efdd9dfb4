/*
 * Checks sign-up end to end on a new install. A full sign-up must land on home with the user
 * stored on the server, and a restart must skip the intro. A zip the server refuses must keep the
 * app on the phone number page with an alert, and no user may be created.
 */
using Xunit;

namespace Mivolin.Tests
{
    public class SignupTests
    {
        [Fact]
        public void SignUpReachesHomeAndARestartLandsThereAgain()
        {
            using (var run = new PhoneRun())
            {
                var home = run.SignUp("5551234567");
                Assert.Contains("Wash & Fold - $29.99", home);
                Assert.Equal("Lovelace", run.State.FindUser("5551234567").LastName);

                // Home registered the phone's push token for this install, once.
                var pushToken = Mivolin.App.AppHelper.GetStringValueFromDocument(CustomerApp.App.LocalDb, "pushChannel", "id");
                // The token in the app's local pushChannel document must equal the PushChannel the
                // server holds for this install's id.
                Assert.Equal(pushToken, run.State.FindInstallation(CustomerApp.App.UserAgent.InstallId).PushChannel);

                // The intro must not show again, so the app has to remember the signed-in user
                // across launches.
                var again = run.Start();
                Assert.Contains("Wash & Fold - $29.99", run.WaitFor("Select a Service"));
                Assert.DoesNotContain("Intro1Page", again);
            }
        }

        [Fact]
        public void UnservedZipIsRefused()
        {
            using (var run = new PhoneRun())
            {
                run.Start();
                run.WaitFor("Welcome to Mivolin");
                // As in PhoneRun.SignUp, three taps on 10 move past the intro to the phone number
                // form.
                run.Run("tap 10");
                run.Run("tap 10");
                run.Run("tap 10");
                run.TypeAfter("Your phone number:", "5557654321");
                run.TypeAfter("Your zip code:", "90210");
                run.Run("tap nextButton");

                // The alert must show over PhoneInputPage, and the server must hold no user for
                // that number.
                Assert.Contains("(PhoneInputPage)", run.WaitFor("Alert:"));
                Assert.Null(run.State.FindUser("5557654321"));
            }
        }
    }
}
