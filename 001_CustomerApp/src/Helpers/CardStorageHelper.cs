/*
 * Keeps the customer's in-memory card list, the locally stored default card and
 * App.DefaultPaymentCard in step. SaveCard makes the given card the only default, adds it if
 * absent and writes it as JSON under one document key. RemoveCard clears the default state and its
 * stored document when the removed card was the default, then drops it from the list and
 * broadcasts deletion messages.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using Mivolin.App;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomerApp.Helpers
{
    public class CardStorageHelper
    {
        public const string CARDS_DOCUMENT_NAME = "paymentCards";
        public const string DEFAULT_CARD_KEY = "default";

        public static void SaveCard(AbridgedPaymentCard card)
        {
            if (App.CustomerInfo.Cards == null)
            {
                App.CustomerInfo.Cards = new ObservableCollection<AbridgedPaymentCard>();
            }

            // Clearing every flag first leaves exactly one default once the given card is marked
            // below.
            foreach (var c in App.CustomerInfo.Cards)
            {
                c.Default = false;
            }

            card.Default = true;

            if (!App.CustomerInfo.Cards.Contains(card))
            {
                App.CustomerInfo.Cards.Add(card);
            }
            
            AppHelper.SaveStringValueToDocument(App.LocalDb, CARDS_DOCUMENT_NAME, DEFAULT_CARD_KEY, JsonConvert.SerializeObject(card));

            App.DefaultPaymentCard = card;
        }

        public static void RemoveCard(AbridgedPaymentCard card)
        {
            // With no list loaded nothing is removed, cleared or announced, even for a default
            // card.
            if(App.CustomerInfo.Cards == null)
            {
                return;
            }

            if(card.Default)
            {
                App.DefaultPaymentCard = null;
                AppHelper.DeleteDocument(App.LocalDb, CARDS_DOCUMENT_NAME);
                MessagingCenter.Send(card, "DefaultCardDeleted");
                MessagingCenter.Send(card, "CardDeleted");
            }

            if (App.CustomerInfo.Cards.Contains(card))
            {   
                App.CustomerInfo.Cards.Remove(card);
            }

            MessagingCenter.Send(card, "CardDeleted");
        }
    }
}
