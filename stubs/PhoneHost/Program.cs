// Part of the phone stand-in: the console program. It reads commands from stdin, one a line,
// and prints the screen after each.

using System;
using System.IO;
using System.Linq;

using CustomerApp;
using Mivolin.App.Native;
using Mivolin.Common;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>The phone as a console program.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The phone's data folder (MIVOLIN_PHONE_DATA) is beside the program unless set.
            if (Environment.GetEnvironmentVariable("MIVOLIN_PHONE_DATA") == null)
            {
                var data = Path.Combine(AppContext.BaseDirectory, "phone-data");
                Directory.CreateDirectory(data);
                Environment.SetEnvironmentVariable("MIVOLIN_PHONE_DATA", data);
            }

            Phone started;
            try
            {
                started = Phone.Start(CreateApp);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The app did not start: " + e);
                return 1;
            }
            using (Phone phone = started)
            {
                // A page the app opens by itself (a status page that moves on, say) is shown as it opens.
                phone.PageChanged = Console.WriteLine;
                Console.WriteLine(phone.Show());
                Repl(phone, Console.In, Console.Out, Console.IsInputRedirected);
            }
            return 0;
        }

        // ==================================================================================
        // THE APP: the one app-specific place. It runs on the phone's UI thread when the phone
        // starts. Register the services the platform project would (Phone.Register<T>(...)),
        // hook the popup stand-in (phone.TopOverlay, phone.CloseOverlay), and make the app.
        // ==================================================================================

        /// <summary>
        /// Makes the app that the phone runs. The setting MIVOLIN_CUSTOMER_API (host, or
        /// host:port; default localhost) points the app's customer API at this machine.
        /// </summary>
        public static Application CreateApp(Phone phone)
        {
            var setting = (Environment.GetEnvironmentVariable("MIVOLIN_CUSTOMER_API") ?? "localhost").Split(':');
            var map = MivolinServiceMap.CloneWithNewAdress(MivolinServiceMap.ProductionCustomerApp, setting[0]);

            if (setting.Length > 1)
            {
                map["customer-api"].Endpoints.Default.Port = int.Parse(setting[1]);
            }

            MivolinServiceMap.serviceMaps["production-customer-app"] = map;

            // Cards go to the Stripe stand-in of the same server unless a setting says otherwise.
            if (Environment.GetEnvironmentVariable("MIVOLIN_STRIPE_API") == null)
            {
                global::Stripe.StripeConfiguration.ApiBase = new Uri(map["customer-api"].Endpoints.Default.Uri, "/stripe").ToString();
            }

            Phone.Register<IFirebaseHelper>(new PhoneFirebase());
            Phone.Register<IAppsFlyer>(new PhoneAppsFlyer());
            Phone.Register<IFacebookHelper>(new PhoneFacebook());
            Phone.Register<IAutoVerifier>(new PhoneAutoVerifier());
            Phone.Register<IPNSGrabber>(new PhonePushTokens());

            phone.TopOverlay = () => PopupNavigation.Instance.PopupStack.LastOrDefault();
            phone.CloseOverlay = () =>
            {
                if (PopupNavigation.Instance.PopupStack.Count == 0)
                {
                    return false;
                }
                PopupNavigation.Instance.PopAsync();
                return true;
            };

            return new CustomerApp.App();
        }

        /// <summary>Runs commands until "quit" or the end of the input, writing the screen after each.</summary>
        public static void Repl(Phone phone, TextReader input, TextWriter output, bool echo)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (echo)
                {
                    output.WriteLine("> " + line);
                }
                if (line == "quit")
                {
                    break;
                }
                try
                {
                    output.WriteLine(phone.Run(line));
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
                {
                    output.WriteLine("! " + e.Message);
                    output.WriteLine(phone.Show());
                }
            }
        }
    }
}
