/*
 * Runs the add-card form: CardPageValidator holds the entered fields, and ButtonClickedCommand
 * turns them into a payment card, creates a Stripe payment method with a publishable key fetched
 * from the API, asks the backend to verify it, and then reads back the verification result. On
 * success the returned account and card are stored, two MessagingCenter messages announce the
 * card, and the page is popped. Two nested try blocks split the work: the inner one shows a
 * verification alert and restores the busy visuals, and the outer one logs anything that escapes
 * and always re-enables the button.
 */
using CustomerApp.Helpers;
using System;
using System.Windows.Input;
using Mivolin.App;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    /// <summary>
    /// Tells the Xamarin linker to keep all members of this class.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class AddCardViewModel : BaseViewModel
    {
        public AddCardViewModel()
        {
            CardPageValidator = new CardPageValidator();
            // The backing fields are set directly, so no change notification is raised here;
            // ButtonColor is not set until the command first runs.
            isEnabled = true;
            isVisable = false;
            AddCardButtonEnabled = true;

            ButtonClickedCommand = new Command(async () =>
            {
                try
                {
                    // The button is disabled first and re-enabled only in the outer finally, which
                    // also runs after the early returns below.
                    AddCardButtonEnabled = false;

                    try
                    {
                        IsVisable = true;
                        IsEnabled = false;
                        ButtonColor = Color.LightGray;

                        // A value such as "04/27" splits into "04" and "27", giving month 4 and
                        // year 27 as parsed, with no expansion of the year. A value with no slash
                        // yields one element, so expiration[1] throws and the inner catch shows
                        // the verification alert instead of the expiration alert.
                        var expiration = CardPageValidator.CardExpirationDate.Split('/');
                        if (!long.TryParse(expiration[0], out var expMonth))
                        {
                            await Application.Current.MainPage.DisplayAlert("Oops!", $"Your card expiration date is invalid.  Try again.", "Ok");
                            return;
                        }

                        if (!long.TryParse(expiration[1], out var expYear))
                        {
                            await Application.Current.MainPage.DisplayAlert("Oops!", $"Your card expiration date is invalid.  Try again.", "Ok");
                            return;
                        }

                        // LastFour is the last four characters of the number; a number shorter
                        // than four characters makes Substring throw, which ends in the inner
                        // catch. Id is a newly created unique id for each attempt.
                        var card = new PaymentCard
                                   {
                                       Id = Neon.Data.EntityHelper.CreateUuid(),
                                       Number = CardPageValidator.CardNumber,
                                       Name = CardPageValidator.CardName,
                                       ExpirationMonth = expMonth,
                                       ExpirationYear = expYear,
                                       SecurityCode = CardPageValidator.CardSecurity,
                                       LastFour = CardPageValidator.CardNumber.Substring(CardPageValidator.CardNumber.Length - 4),
                                       Type = (PaymentCardType)CardNumberToTypeHelper.Convert(CardPageValidator.CardNumber),
                                       PostalCode = CardPageValidator.ZipCode
                                   };

                        // Every API call in this sequence uses App.LinearRetryPolicy.
                        var publishableKey = await App.CustomerApiClient.Payments.GetStripePublishableKeyAsync(
                            _retryPolicy: App.LinearRetryPolicy);

                        // Returns the id of the payment method created from the card; a missing
                        // phone or email is passed on as null.
                        var paymentMethodId = await Mivolin.App.Stripe.CreatePaymentMethod(
                            publishableKey,
                            card,
                            CardPageValidator.ZipCode,
                            card.Name,
                            App.CustomerInfo.User.Phone?.FormatPhoneNumber(),
                            App.CustomerInfo.User.Email?.Address);

                        await App.CustomerApiClient.Payments.VerifyPaymentMethodAsync(new Mivolin.App.PaymentMethodVerificationPayload()
                        {
                            AccountId        = App.CustomerInfo.ActiveAccount.GetKey(),
                            StripePaymentMethodId = paymentMethodId,
                            PaymentMethodType = EnumExtensions.ToMemberString(PaymentMethodType.Card),
                            PaymentProvider  = PaymentProvider.Stripe,
                        }, _retryPolicy: App.LinearRetryPolicy);

                        // Verification is requested first and its result is then fetched in a
                        // separate call using the same payment method id.
                        var result = await App.CustomerApiClient.Payments.GetPaymentMethodVerificationResultAsync(paymentMethodId, _retryPolicy: App.LinearRetryPolicy);

                        // Fails whenever the status is not succeeded; a succeeded status is
                        // accepted even with an error present.
                        if (result.Status != StripeIntentStatus.Succeeded.ToMemberString())
                            throw new Exception(result.WorkflowError?.Description);

                        // The active account is replaced by the one returned with the result
                        // before the card is saved, announced under both message names and the
                        // page popped.
                        App.CustomerInfo.ActiveAccount = result.Account;
                        CardStorageHelper.SaveCard(result.PaymentCard);
                        MessagingCenter.Send(result.PaymentCard, "AddCard");
                        MessagingCenter.Send(result.PaymentCard, "NewDefaultCard");
                        Mivolin.App.AppHelper.LogEventAsync("addPaymentInfo");
                        await Shell.Current.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                        // Every failure in the inner block gets this same alert, and the exception
                        // is not logged here.
                        await Application.Current.MainPage.DisplayAlert("Oops!", $"We are unable to verify this payment method. Please recheck this information or try another card.", "Ok");
                    }
                    finally
                    {
                        // This runs on success, failure and early returns alike.
                        IsEnabled = true;
                        IsVisable = false;
                        ButtonColor = Color.FromHex("#0068E2");
                    }
                }
                catch (Exception ex)
                {
                    // This is reached only when something in the inner catch or finally throws,
                    // for example the alert itself.
                    Mivolin.App.AppHelper.LogExceptionAsync(ex);
                    await Application.Current.MainPage.DisplayAlert("Oops", "We had trouble verifying your account.  Try again or contact support.", "Ok");
                }
                finally
                {
                    AddCardButtonEnabled = true;
                }
            });
        }

        private bool isEnabled;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set true while the command is running and false when it finishes.
        /// </summary>
        private bool isVisable;
        public bool IsVisable
        {
            get => isVisable;
            set
            {
                isVisable = value;
                OnPropertyChanged();
            }
        }

        private Color buttonColor;
        public Color ButtonColor
        {
            get => buttonColor;
            set
            {
                buttonColor = value;
                OnPropertyChanged();
            }
        }

        private bool addCardButtonEnabled;
        public bool AddCardButtonEnabled
        {
            get => addCardButtonEnabled;
            set
            {
                addCardButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        public CardPageValidator CardPageValidator { get; set; }
        public ICommand ButtonClickedCommand { get; set; }
    }
}
