/*
 * Drives a three-page intro carousel. A scroll handler works out the visible page from the
 * horizontal offset, updates ProgressStep and the button text, and swaps ContinueCommand between
 * advancing the carousel and finishing the intro. A page index captured by the handler makes each
 * change of page log one event. The finishing command records in the local database that the intro
 * is done and replaces the root page with phone entry. All commands are built in the constructor,
 * and ContinueCommand is pointed at NextCommand only after that command exists.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Mivolin.App;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class IntroViewModel : BaseViewModel
    {
        private ICommand continueCommand;
        private string buttonText;
        private int progressStep;
        private ObservableCollection<IntroInstruction> introInstructions { get; set; }

        public ICommand ContinueCommand
        {
            get => continueCommand;
            set
            {
                continueCommand = value;
                OnPropertyChanged("ContinueCommand");
            }
        }
        /// <summary>
        /// Takes the CollectionView as its parameter and serves as ContinueCommand on the first two
        /// pages.
        /// </summary>
        public ICommand NextCommand { get; set; }
        public ICommand GetStartedCommand { get; set; }

        private ICommand scrolledCommand { get; set; }
        public ICommand ScrolledCommand
        {
            get => scrolledCommand;
            set
            {
                scrolledCommand = value;
                OnPropertyChanged("ScrolledCommand");
            }
        }

        public string ButtonText
        {
            get => buttonText;
            set
            {
                buttonText = value;
                OnPropertyChanged("ButtonText");
            }
        }
        public int ProgressStep
        {
            get => progressStep;
            set
            {
                progressStep = value;
                OnPropertyChanged("ProgressStep");
            }
        }

        public ObservableCollection<IntroInstruction> IntroInstructions
        {
            get => introInstructions;
            set
            {
                introInstructions = value;
                OnPropertyChanged("IntroInstructions");
            }
        }

        public IntroViewModel(ObservableCollection<IntroInstruction> instructionCollection)
        {
            ButtonText = "Continue";
            ProgressStep = 0;
            IntroInstructions = instructionCollection;

            // Add type to SegmentLog as first intro page.
            AppHelper.LogEventAsync("firstIntroPage");
            // Captured by the scroll handler and kept across its calls, so a page event is logged
            // only when the page changes, not on every scroll tick. It starts at 0 because the
            // first page was just logged.
            int prevPageIndex = 0;

            ScrolledCommand = new Command<EventToCommandArgs>((args) =>
            {

                // Screen width in pixels divided by density. For example, a 1080-pixel screen at
                // density 3 gives 360, so offsets under 180 mean page 0, offsets between 180 and
                // 540 mean page 1, and 540 or more means page 2.
                var pageWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
                var p = args.EventArgs as ItemsViewScrolledEventArgs;
                var firstVisibleItemIndex = p.FirstVisibleItemIndex;
                var lastVisibleItemIndex = p.LastVisibleItemIndex;
                var horizontalDelta = p.HorizontalDelta;
                var horizontalOffset = p.HorizontalOffset;
                var sender = args.Sender;

                if (horizontalOffset < .5 * pageWidth)
                {
                    if (prevPageIndex != 0)
                    {
                        AppHelper.LogEventAsync("firstIntroPage");
                        prevPageIndex = 0;
                    }
                    ProgressStep = 0;
                    ButtonText = "Continue";
                    // NextCommand is read when the handler runs, which is after the constructor
                    // has assigned it.
                    ContinueCommand = NextCommand;

                }
                else if (horizontalOffset > .5 * pageWidth && horizontalOffset < 1.5 * pageWidth)
                {
                    if (prevPageIndex != 1)
                    {
                        AppHelper.LogEventAsync("secondIntroPage");
                        prevPageIndex = 1;
                    }
                    ProgressStep = 1;
                    ButtonText = "Continue";
                    ContinueCommand = NextCommand;

                }
                else
                {
                    if (prevPageIndex != 2)
                    {
                        AppHelper.LogEventAsync("thirdIntroPage");
                        prevPageIndex = 2;

                    }
                    ProgressStep = 2;
                    ButtonText = "Continue";
                    // On the last page, the button runs GetStartedCommand instead of scrolling
                    // further.
                    ContinueCommand = GetStartedCommand;
                }
            });

            NextCommand = new Command<CollectionView>((view) =>
            {
                // Scrolls to the item after the current step, e.g. from step 1 to item 2. The
                // scroll that follows updates ProgressStep through ScrolledCommand.
                view.ScrollTo(ProgressStep + 1);
            });




            GetStartedCommand = new Command(() =>
            {
                // Sets both the in-memory flag and the stored IsSignupComplete/key value.
                // StartupViewModel reads the stored value on later launches and prepares signup
                // pages only when it is not "true".
                App.IsSignupComplete = true;
                AppHelper.SaveStringValueToDocument(App.LocalDb, "IsSignupComplete", "key", "true");
                App.Current.MainPage = new NavigationPage(new Views.PhoneInputPage());
            });

            // Must come after NextCommand is created; assigning it earlier would leave the button
            // with a null command until the first scroll.
            ContinueCommand = NextCommand;
        }

    }
}
