/*
 * Builds the product list shown after signup and wires up the commands on that screen. The
 * constructor copies any active discount and loads the catalog for the saved zip code, blocking
 * until it arrives. It keeps only products labelled for display, registers the device for push
 * notifications by platform, and decides whether to flag a new promotion. Selecting a product
 * clones it into App.SelectedProduct and routes to order details. Cached images are stored in app
 * storage next to an ETag file, so a later request can be answered with 304 Not Modified instead
 * of a full download.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Couchbase.Lite;
using CustomerApp.Views;
using Mivolin.App;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class ProductViewModel : BaseViewModel
    {
        private bool isVisible = false;
        /// <summary>
        /// Static and replaced on every GetCatalogAsync call; it opens the same local.db name that
        /// App.LocalDb uses.
        /// </summary>
        public static Database localDb { get; private set; }
        public ObservableCollection<CustomerProduct> Products { get; set; }
        public ICommand ContinueButtonCommand { get; set; }
        public ICommand DiscountTapped { get; set; }
        public ICommand PromotionTapped { get; set; }
        public ICommand ProductSelectedCommand { get; set; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        private bool hasDiscount { get; set; }

        public bool HasDiscount
        {
            get => hasDiscount;
            set
            {
                hasDiscount = value;
                OnPropertyChanged("HasDiscount");
            }
        }

        private bool hasNewPromotion { get; set; }

        public bool HasNewPromotion
        {
            get => hasNewPromotion;
            set
            {
                hasNewPromotion = value;
                OnPropertyChanged("HasNewPromotion");
            }
        }


        public ProductViewModel()
        {

            if (App.CustomerInfo.ActiveAccount.CurrentDiscountCode != null)
            {
                HasDiscount = true;
                App.AppliedDiscount = App.CustomerInfo.ActiveAccount.CurrentDiscountCode.DeepClone();
            }
            else
            {
                HasDiscount = false;
            }


            IsVisible = true;
            // Wait blocks the constructor until the catalog loads. An exception from
            // GetCatalogAsync surfaces here wrapped in an AggregateException, so construction
            // fails.
            Task.Run(async () => await GetCatalogAsync()).Wait();
            // Must follow the catalog load, since it walks Products, which InitProducts fills.
            GetProductImagesAsync();

            var id = App.UserAgent.InstallId;
            string platform = App.UserAgent.Platform;
            if (platform == "iOS")
            {
                // Both registrations are async void, so the constructor continues without waiting
                // for them.
                RegisterIOSWithNotificationHub(id);
            }
            else if (platform == "Android")
            {
                RegisterAnrdoidWithNotificationHub(id);
            }

            // If the customer info, the user or its InstallationIds list is null, nothing is
            // added.
            App.CustomerInfo?.User?.InstallationIds?.Add(id);

            HasNewPromotion = true;

            var hasSeenPromoString = AppHelper.GetStringValueFromDocument(App.LocalDb, "hasSeenPromotion", "promo");
            // On the first visit there is no stored value, so the flag stays on and "true" is
            // stored. Later visits read "true" and turn the flag off; any other stored value
            // leaves it on.
            if (hasSeenPromoString == null)
            {
                HasNewPromotion = true;
                AppHelper.SaveStringValueToDocument(App.LocalDb, "hasSeenPromotion", "promo", "true");
            }
            else if (hasSeenPromoString == "true")
            {
                HasNewPromotion = false;
            }
            
            ProductSelectedCommand = new Command<CustomerProduct>(async (customerProduct) => {
                // IsSelected is set only while navigation runs, then cleared so the same item can
                // be chosen again.
                customerProduct.IsSelected = true;
                await ProductSelectionChanged(customerProduct);
                customerProduct.IsSelected = false;
            });

            DiscountTapped = new Command(async () =>
            {
                await App.Current.MainPage.Navigation.PushPopupAsync(new PromotionsPopup());
            });

            PromotionTapped = new Command(async () =>
            {
                AppHelper.LogEventAsync("invitePopupTapped");
                await Shell.Current.GoToAsync("invitations");
            });
        }

        /// <summary>
        /// Runs synchronously, pointing each product's ImageSource at its ImagePath; does nothing
        /// when Products is null.
        /// </summary>
        public void GetProductImagesAsync()
        {
            if (Products != null)
            {
                foreach (CustomerProduct product in Products)
                {
                    product.ImageSource = product.ImagePath;
                }
            }
        }

        public async Task<string> SaveImageAsync(string imageId, double? width = null, double? height = null)
        {
            try
            {
                // The size is part of the cache name. For example, imageId "a1" with width 200 and
                // no height gives "a1_200x.png" and "a1_200x.etag".
                string fileName = $"{imageId}_{width}x{height}.png";
                string folder = $"{FileSystem.AppDataDirectory}";
                string imagePath = $"{folder}/{fileName}";

                string etagName = $"{imageId}_{width}x{height}.etag";
                string etagPath = $"{folder}/{etagName}";

                if (File.Exists(imagePath) && File.Exists(etagPath))
                {
                    // Sends the stored ETag so the server can answer 304 when the cached image is
                    // still current.
                    HttpResponseMessage responce = await App.CustomerApiClient.Images.GetImageAsBytesAsync(imageId, File.ReadAllText(etagPath), width, height, 100, ImageFormat.Png);

                    // HTTP OK -> A newer image was returned.
                    if (responce.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        File.WriteAllBytes(imagePath, await responce.Content.ReadAsByteArrayAsync());
                        File.WriteAllText(etagPath, responce.Headers.ETag.Tag);
                        return imagePath;
                    }
                    // HTTP NotModified -> The local file is the most up to date.
                    else if (responce.StatusCode.Equals(HttpStatusCode.NotModified)) { return imagePath; }
                    else // Something wrong happened
                        throw new System.IO.FileNotFoundException("The file specified was not retrievable.");
                }
                else // The file or the etag does not exist yet.
                {
                    HttpResponseMessage responce = await App.CustomerApiClient.Images.GetImageAsBytesAsync(imageId, null, width, height, 100, ImageFormat.Png);
                    File.WriteAllBytes(imagePath, await responce.Content.ReadAsByteArrayAsync());
                    File.WriteAllText(etagPath, responce.Headers.ETag.Tag);

                    return imagePath;
                }
            }
            catch (Exception e)
            {
                // Errors come back as text starting with "Exception:" instead of a path, so
                // callers must check the result before using it as a file path.
                return $"Exception: {e}";
            }
        }

        //This loads the image saved at the given path.
        private ImageSource LoadImage(string ImagePath)
        {
            // The file is read only when the image source calls the stream factory, not when this
            // method runs.
            var part = ImageSource.FromStream(() => { return new MemoryStream(File.ReadAllBytes(ImagePath).ToArray()); });
            return part;
        }

        public async Task ProductSelectionChanged(CustomerProduct product)
        {
            if (product != null)
            {
                // A null product still navigates and leaves App.SelectedProduct as it was.
                App.SelectedProduct = product.DeepClone();
            }

            await Shell.Current.GoToAsync("orderdetails");
        }

        public async Task GetCatalogAsync()
        {
            try
            {
                localDb = new Database("local.db");
                // Reads the zip saved under zip/token by the phone signup step.
                var zip = AppHelper.GetStringValueFromDocument(localDb, "zip", "token");
                App.Products = await App.CustomerApiClient.Catalog.GetCatalogByZipCodeAsync(zip);
                InitProducts();
            }
            catch (Exception e)
            {
                _ = AppHelper.LogExceptionAsync(e);
                // Rethrown after logging, so the constructor's Wait fails instead of going on with
                // no catalog.
                throw;
            }
        }

        public void InitProducts()
        {
            // get only products that are meant to be displayed.
            var displayFilteredProducts = new ObservableCollection<CustomerProduct>();
            foreach (CustomerProduct product in App.Products)
            {
                // Keeps only products carrying the exact label pair display=true; products without
                // labels are skipped.
                if (product.Labels != null && product.Labels.Contains(new KeyValuePair<string, string>("display", "true")))
                {
                    product.DiscountedPrice = GetDiscountedPrice(product.Price);
                    displayFilteredProducts.Add(product);
                }

            }
            // set products to only those filtered products that should be displayed
            Products = displayFilteredProducts;
        }

        private static async void RegisterAnrdoidWithNotificationHub(string id)
        {

            // The push token is fetched from IPNSGrabber only when none is stored, then reused
            // from the pushChannel/id document.
            var PushChannel = AppHelper.GetStringValueFromDocument(App.LocalDb, "pushChannel", "id");
            if (PushChannel == null)
            {
                PushChannel = await DependencyService.Get<IPNSGrabber>().GetToken();
                AppHelper.SaveStringValueToDocument(App.LocalDb, "pushChannel", "id", PushChannel);
            }

            Installation installation = new Installation()
            {
                InstallationId = id,
                PushChannel = PushChannel,
                Platform = NotificationPlatform.Fcm,
                Templates = new Dictionary<string, InstallationTemplate>(),
                Tags = new ObservableCollection<string> { App.CustomerInfo.User.GetKey(), App.CustomerInfo.ActiveAccount.GetKey(), "Android" }
            };
            try { await App.CustomerApiClient.Notifications.CreateOrUpdateInstallationAsync(installation); }
            catch { /* It's fine if it fails, it'll just take an extra launch cycle to work. */ }
        }

        private static async void RegisterIOSWithNotificationHub(string id)
        {
            // Only the stored pushChannel value is read; this method neither fetches nor saves a
            // token, so the value may be null.
            var PushChannel = AppHelper.GetStringValueFromDocument(App.LocalDb, "pushChannel", "id");
            Installation installation = new Installation()
            {
                InstallationId = id,
                PushChannel = PushChannel,
                Platform = NotificationPlatform.Apns,
                Templates = new Dictionary<string, InstallationTemplate>(),
                Tags = new ObservableCollection<string> { App.CustomerInfo.User.GetKey(), App.CustomerInfo.ActiveAccount.GetKey(), "iOS" }
            };
            try { await App.CustomerApiClient.Notifications.CreateOrUpdateInstallationAsync(installation); }
            catch { /* It's fine if it fails, it'll just take an extra launch cycle to work. */ }
        }
    }
}
