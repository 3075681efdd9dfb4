/*
 * Runs the pickup-address picker: each change to QueryText starts a place autocomplete lookup, and
 * a version counter lets only the newest lookup replace PickupPlaceMatches. Picking a match
 * resolves it to a serviceable address for the product captured at construction, fills the two
 * display lines and enables Done. DoneCommand closes the page and broadcasts the chosen address
 * with MessagingCenter, and ChangeAddressCommand returns the page to its search state. Busy
 * visuals (spinner, IsEnabled, button color) are set for the length of the address resolution and
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Mivolin.App;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class AddAddressViewModel : BaseViewModel
    {
        /// <summary>
        /// App.SelectedProduct is read once here, so it must be set before this view model is
        /// built; if it is null the constructor throws NullReferenceException.
        /// </summary>
        public AddAddressViewModel() 
        {
            IsEnabled = true;
            SpinnerIsVisible = false;
            ButtonColor = Color.FromHex("#0068E2");
            SelectionMode = SelectionMode.Single;
            productId = App.SelectedProduct.Id;

            PickupAddressSelected = false;
            EnableDoneButton = false;
            // The page pop is started but not awaited, so the message goes out while navigation is
            // still in progress; no message is sent when no address has been resolved.
            DoneCommand = new Command(() =>
            {
                Shell.Current.Navigation.PopAsync();
                
                if (PickupAddress != null)
                {
                    MessagingCenter.Send(this, "addressAdded", PickupAddress);
                }
            });

            // Clearing PickupAddressSelected also turns EnableDoneButton off through its setter;
            // QueryText is left as it is.
            ChangeAddressCommand = new Command(() =>
            {
                PickupAddressSelected = false;
                PickupAddress = null;
                PickupLine1 = null;
                PickupLine2 = null;
                PickupPlaceMatches = new List<Mivolin.App.PlaceMatch>();
            });
        }

        bool isEnabled;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                OnPropertyChanged();
            }
        }

        bool spinnerIsVisible;
        public bool SpinnerIsVisible
        {
            get => spinnerIsVisible;
            set
            {
                spinnerIsVisible = value;
                OnPropertyChanged();
            }
        }

        Color buttonColor;
        public Color ButtonColor
        {
            get => buttonColor;
            set
            {
                buttonColor = value;
                OnPropertyChanged();
            }
        }

        private SelectionMode selectionMode;
        public SelectionMode SelectionMode
        {
            get => selectionMode;
            set
            {
                selectionMode = value;
                OnPropertyChanged();
            }
        }

        string queryText;
        /// <summary>
        /// Every assignment, including the empty string set after a selection, runs the query logic
        /// before the change notification and so bumps queryVersion.
        /// </summary>
        public string QueryText
        {
            get => queryText;
            set
            {
                queryText = value;
                PickupLocationQueryChanged(value);
                OnPropertyChanged();
            }
        }

        IEnumerable<Mivolin.App.PlaceMatch> pickupPlaceMatches;
        public IEnumerable<Mivolin.App.PlaceMatch> PickupPlaceMatches
        {
            get => pickupPlaceMatches;
            set
            {
                pickupPlaceMatches = value;
                OnPropertyChanged();
            }
        }

        bool showPickupPlaceMatches;
        public bool ShowPickupPlaceMatches
        {
            get => showPickupPlaceMatches;
            set
            {
                showPickupPlaceMatches = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter recomputes EnableDoneButton each time, so the two flags always end up equal.
        /// </summary>
        bool pickupAddressSelected;
        public bool PickupAddressSelected
        {
            get => pickupAddressSelected;
            set
            {
                pickupAddressSelected = value;
                OnPropertyChanged();
                ShouldEnableDoneButton();
            }
        }

        bool enableDoneButton;
        public bool EnableDoneButton
        {
            get => enableDoneButton;
            set
            {
                enableDoneButton = value;
                OnPropertyChanged();
            }
        }

        private Mivolin.App.StreetAddress pickupAddress;
        public StreetAddress PickupAddress
        {
            get => pickupAddress;
            set
            {
                pickupAddress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This private auto-property is the backing store for PickupLine1; pickupLine2 below does
        /// the same for PickupLine2.
        /// </summary>
        string pickupLine1 { get; set; }
        public string PickupLine1
        {
            get => pickupLine1;
            set
            {
                pickupLine1 = value;
                OnPropertyChanged();
            }
        }

        string pickupLine2 { get; set; }
        public string PickupLine2
        {
            get => pickupLine2;
            set
            {
                pickupLine2 = value;
                OnPropertyChanged();
            }
        }

        public ICommand DoneCommand { get; }
        public ICommand ChangeAddressCommand { get; }

        string productId;

        // Incremented on every query change so that only the newest lookup may publish matches.
        int queryVersion;

        /// <summary>
        /// Each call takes a fresh version number. For example, typing "ma" and then "mai" starts
        /// lookups 1 and 2; if the reply to 1 arrives last, it sees queryVersion 2 and is dropped.
        /// A blank query clears the matches at once and, because it also bumps the version, any
        /// lookup still pending is ignored.
        /// </summary>
        public void PickupLocationQueryChanged(string value)
        {
            var version = ++queryVersion;
            if (string.IsNullOrWhiteSpace(value))
            {
                PickupPlaceMatches = new List<Mivolin.App.PlaceMatch>();
                ShowPickupPlaceMatches = false;
            }
            else
            {
                // The lookup is not awaited; its result is applied only if no newer query has
                // arrived in the meantime.
                LoadPickupPlaceMatches(value, version);
                // The list is shown right away, so the previous matches stay visible until the new
                // lookup replies.
                ShowPickupPlaceMatches = true;
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see its errors; failures are logged
        /// here and leave the current matches unchanged.
        /// </summary>
        private async void LoadPickupPlaceMatches(string value, int version)
        {
            try
            {
                var matches = await App.CustomerApiClient.Maps.GetPlacesAutocompleteAsync(value, App.Latitude, App.Longitude);
                if (version == queryVersion)
                {
                    PickupPlaceMatches = matches;
                }
            }
            catch (Exception ex)
            {
                Mivolin.App.AppHelper.LogExceptionAsync(ex);
            }
        }

        /// <summary>
        /// Returns true once an address has been resolved and applied, and false after any failure.
        /// If nothing is selected, selection is null and the PlaceId access throws inside the try,
        /// so that case is logged and returns false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> OnPickupLocationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var curSelection = e.CurrentSelection as IReadOnlyList<object>;
            var selection = curSelection.FirstOrDefault() as Mivolin.App.PlaceMatch;
            
            // The busy state is set before the call, and the finally block restores it whether the
            // call succeeds or fails.
            SpinnerIsVisible = true;
            IsEnabled = false;
            ButtonColor = Color.LightGray;

            try
            {
                // PickupAddress is assigned only after the call returns, so a failed call leaves
                // the previous address in place. Both display lines are derived from it, and
                // PickupLine2 comes out as "City, State Zip, Country".
                PickupAddress = await App.CustomerApiClient.Catalog.GetServiceableAddressAsync(selection.PlaceId, productId);
                PickupLine1 = PickupAddress.StreetAddress1;
                PickupLine2 = $"{PickupAddress.City}, {PickupAddress.State} {PickupAddress.ZipCode}, {PickupAddress.Country}";
                PickupPlaceMatches = new List<Mivolin.App.PlaceMatch>();
                // This flag is set only after PickupAddress holds a value, so Done is never
                // enabled without an address.
                PickupAddressSelected = true;
                // Setting the query to empty bumps the version, hides the list and discards any
                // lookup still in flight.
                QueryText = "";

                return true;
            }
            catch (Exception ex)
            {
                Mivolin.App.AppHelper.LogExceptionAsync(ex);
                return false;
            }
            finally
            {
                IsEnabled = true;
                SpinnerIsVisible = false;
                ButtonColor = Color.FromHex("#0068E2");
            }

        }

        /// <summary>
        /// Keeps EnableDoneButton equal to PickupAddressSelected.
        /// </summary>
        private void ShouldEnableDoneButton()
        {
            if (PickupAddressSelected)
            {
                EnableDoneButton = true;
            }
            else
            {
                EnableDoneButton = false;
            }
        }
    }
}
