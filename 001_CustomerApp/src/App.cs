using Couchbase.Lite;
using Mivolin.App;
using Mivolin.App.Native;
using Mivolin.Common;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Neon.Retry;
using CustomerApp.Views;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Neon.Diagnostics;

namespace CustomerApp
{
    public partial class App : Application
    {
        /// <summary>
        /// Filled in from the build number in the constructor; it stays 0 when that build string is
        /// not an integer, because TryParse writes 0 on failure.
        /// </summary>
        public static int CurrentVersion = 0;
        public static CustomerApiClient CustomerApiClient;
        public static IFirebaseHelper FirebaseHelper;
        public static CustomerInfo CustomerInfo;
        public static AbridgedPaymentCard DefaultPaymentCard;
        public static StreetAddress DefaultPickupAddress;
        public static CustomerOrder CurrentOrder;
        public static CustomerProduct SelectedProduct;
        public static ObservableCollection<CustomerProduct> Products;
        public static OrderDetailsPage OrderDetailsPage;
        public static JsonWebToken Jwt;
        public static string Latitude;
        public static string Longitude;
        /// <summary>
        /// Set only by UpdateCustomerInfoAsync: true exactly when the latest customer info has a
        /// non-empty CurrentOrderId.
        /// </summary>
        public static bool HasOrderInProgress;
        /// <summary>
        /// Opened in OnStart and OnResume and disposed then set to null in OnSleep, so code that
        /// runs while the app is asleep sees null here.
        /// </summary>
        public static Database LocalDb { get; set; }
        public static LinearRetryPolicy LinearRetryPolicy { get; private set; }
        public static ExponentialRetryPolicy ExponentialRetryPolicy { get; private set; }
        public static AppUserAgent UserAgent { get; private set; }               
        public static NavigationPage InfoStartPage;
        public static bool JustPlacedOrder;
        public static DiscountCode AppliedDiscount;
        public readonly string SessionGuid;
        public static Thickness GlobalSafeInsets;
        public static bool HasSetGlobalSafeInsets;
        public static bool IsSignupComplete { get; set; }  

        public App()
        {
            InitializeComponent();

            // Initialize our retry policies.

            ExponentialRetryPolicy = new ExponentialRetryPolicy(
                AppTransientDetector.IsTransient,
                maxAttempts: 3,
                initialRetryInterval: TimeSpan.FromSeconds(0.1),
                maxRetryInterval: TimeSpan.FromSeconds(2));

            // The exponential policy is the API client's default, with 3 attempts starting 0.1 s
            // apart and capped at 2 s; this linear one allows 10 attempts 0.5 s apart for network
            // or HTTP failures and is passed explicitly where a longer wait is wanted, as in
            // UpdateCustomerInfoAsync.
            LinearRetryPolicy = new LinearRetryPolicy(
                TransientDetector.NetworkOrHttp,
                maxAttempts: 10,
                retryInterval: TimeSpan.FromSeconds(0.5));

            // Set before the HttpClient below is created, so its connections use TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Tracking has to start before VersionTracking.CurrentBuild is read two lines down.
            VersionTracking.Track();
            FirebaseHelper = DependencyService.Get<IFirebaseHelper>();
            int.TryParse(VersionTracking.CurrentBuild, out CurrentVersion);

            AppCenter.Start($"ios=IOS_APP_SECRET_PLACEHOLDER;" +
               $"android=ANDROID_APP_SECRET_PLACEHOLDER",
                     typeof(Analytics), typeof(Crashes));

            MivolinServiceMap serviceMap = MivolinServiceMap.serviceMaps["production-customer-app"];

            UserAgent = new AppUserAgent();
            // The user agent is loaded before its string goes into the client's User-Agent header,
            // so the header carries the loaded values.
            UserAgent.Load();
            CustomerApiClient = new CustomerApiClient(new HttpClient(), ExponentialRetryPolicy);
            CustomerApiClient.DefaultRequestHeaders.Add("User-Agent", UserAgent.ToString());
            // The base address comes from the customer-api entry of the production service map
            // looked up above.
            CustomerApiClient.BaseAddress = serviceMap["customer-api"].Endpoints.Default.Uri;
            // An empty placeholder until UpdateCustomerInfoAsync replaces the whole object with
            // the server's answer.
            CustomerInfo = new CustomerInfo();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
                      
            AppHelper.LogOnStartAsync();

            // Create local database
            LocalDb = new Database("local.db");

            MainPage = new NavigationPage(new StartupPage());

            // The shared style dictionaries are merged directly, so that a key of theirs is found
            // by the resource indexer as well as by StaticResource.
            foreach (var styles in AppResources.SharedInstance.MergedDictionaries)
            {
                Resources.MergedDictionaries.Add(styles);
            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps

            AppHelper.LogOnSleepAsync();

            // Null-conditional, because sleep can arrive when no database is open; nulling it lets
            // OnResume open a fresh one.
            LocalDb?.Dispose();
            LocalDb = null;
        }

        protected override void OnResume()
        {
            // Handle when your app resumes

            AppHelper.LogOnResumeAsync();

            // Open local database
            LocalDb = new Database("local.db");
        }

        public static async Task UpdateCustomerInfoAsync(string targetAccount = null)
        {
            // With no account given, the key of the account already active is used, so
            // CustomerInfo must already hold an ActiveAccount here.
            if (string.IsNullOrEmpty(targetAccount))
            {
                targetAccount = CustomerInfo.ActiveAccount.GetKey();
            }

            // Replaces CustomerInfo wholesale, and uses the linear policy instead of the client's
            // default exponential one.
            CustomerInfo = await CustomerApiClient.Users.GetCurrentUserInfoAsync(
                    targetAccountId: targetAccount, 
                    _retryPolicy: LinearRetryPolicy);

            // Analytics are tagged with the active account as returned by the server, which can
            // differ from the key that was requested.
            FirebaseHelper.SetUserId(CustomerInfo.ActiveAccount.GetKey());

            if (!string.IsNullOrEmpty(CustomerInfo.CurrentOrderId))
            {
                HasOrderInProgress = true;
            }
            else
            {
                HasOrderInProgress = false;
            }
        }
    }
}
