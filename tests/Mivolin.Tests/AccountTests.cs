/*
 * Drives the app through PhoneRun to check two account features end to end: a second card
 * replacing the first, and the referral code reaching the clipboard. Each test signs up a new
 * install, works the screens by tap, type and answer commands, then checks the screen text and the
 * server's state in run.State.
 */
using System;

using Xunit;

namespace Mivolin.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SecondCardBecomesDefaultAndTheFirstIsRemoved()
        {
            using (var run = new PhoneRun())
            {
                run.SignUp("5553334444");
                run.Tap("Wash & Fold - $29.99");
                run.WaitFor("Pickup Time");
                // Adds the first card from the order screen; the wait for "Pickup Time" after
                // AddCard expects the app to come back to that screen.
                run.Run("tap paymentMethod");
                OrderTests.AddCard(run, "4242424242424242", "0930");
                run.WaitFor("Pickup Time");

                run.Run("tap tab:account");
                run.Run("tap paymentMethods");
                run.WaitFor("**** 4242");
                run.Run("tap addCardButton");
                OrderTests.AddCard(run, "5555555555554444", "1029");
                run.WaitFor("**** 4444");
                // Selects the second card in the list, then in edit mode removes the first one and
                // confirms; the checks below expect the 4444 card to be kept.
                run.Run("tap cardListView[1]");
                run.Run("tap editCardButton");
                run.Run("tap cardListView[0].clearButton");
                run.Run("answer Yes");

                var cards = run.WaitFor("Remove a Card");
                Assert.DoesNotContain("**** 4242", cards);
                Assert.Contains("**** 4444", cards);
                // The server's account must hold exactly one card as well, not just the screen.
                Assert.Single(run.State.FindAccount(run.State.FindUser("5553334444").AccountId).Cards);

                // Start disposes the running app and launches it again on the same data folder, so
                // the default card read next is what the phone kept.
                run.Start();
                run.WaitFor("Select a Service");
                Assert.Contains("4444", Mivolin.App.AppHelper.GetStringValueFromDocument(CustomerApp.App.LocalDb, "paymentCards", "default"));
            }
        }

        [Fact]
        public void ReferralCodeReachesTheClipboard()
        {
            using (var run = new PhoneRun())
            {
                run.SignUp("5554445555");
                run.Run("tap tab:account");
                run.Run("tap invite");
                var code = run.State.FindAccount(run.State.FindUser("5554445555").AccountId).ReferralCode;
                run.WaitFor("Your Referral Code");
                // The code comes from the server's account, so the tap finds the label showing
                // exactly that code.
                run.Tap("Label: " + code);
                run.WaitFor("Code copied");
                run.Run("answer Ok");

                Assert.Equal(code, Xamarin.Essentials.Clipboard.GetTextAsync().Result);
            }
        }
    }
}
