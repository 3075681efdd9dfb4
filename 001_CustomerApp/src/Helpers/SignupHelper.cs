/*
 * Builds the onboarding start page by wrapping the first intro page in a navigation page. It binds
 * that page to a view model holding three intro steps, then stores it in App.InfoStartPage.
 */
using System.Collections.ObjectModel;
using CustomerApp.ViewModels;
using CustomerApp.Views;
using Xamarin.Forms;

namespace CustomerApp.Helpers
{
    public class SignupHelper
    {
        public static void InitSignupPages()
        {
            var intro1Page = new NavigationPage(new Intro1Page());
            // Step values 0 to 2 follow list order, and each entry pairs header and sub text with
            // an image name.
            ObservableCollection<IntroInstruction> introInstructions = new ObservableCollection<IntroInstruction>()
            {
                new IntroInstruction {
                    HeaderText = "Welcome to Mivolin",
                    SubText = "Leave your laundry to us. Let's get started!",
                    Image1 =  "onboarding_phone",
                    Step = 0,
                },
                new IntroInstruction {
                    HeaderText = "Get Your Free Bag",
                    SubText = "We'll provide you with duffel bags for free when we collect your order.",
                    Image1 = "onboarding_door",
                    Step = 1
                },
                new IntroInstruction {
                    HeaderText = "Get Started",
                    SubText = "Order your laundry to be picked up, and a Mivolin driver will deliver your duffel to your door.",
                    Image1 = "onboarding_clothes",
                    Step = 2
                }
            };

            // The view model is set on the navigation wrapper, so Intro1Page inherits it as its
            // binding context.
            intro1Page.BindingContext = new IntroViewModel(introInstructions);
            App.InfoStartPage = intro1Page;
        }
    }
}
