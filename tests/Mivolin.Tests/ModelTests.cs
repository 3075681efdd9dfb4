/*
 * Checks three model rules: a CustomerOrder read from JSON by CreateFrom and written back by
 * ToString keeps its edited, typed and unmodelled values; the duffel Equals extensions compare by
 * content; and IsOrderInProgress is true for the placed and folding states but false once the
 * order is delivered to the customer. The round trip parses the written text again, so equality is
 * judged on two separately built orders.
 */
using System.Collections.ObjectModel;

using Mivolin.App;
using Newtonsoft.Json.Linq;

using Xunit;

namespace Mivolin.Tests
{
    public class ModelTests
    {
        [Fact]
        public void CustomerOrderRoundTripKeepsValuesAndUnmodelledKeys()
        {
            // Courier and the product's Extra key are the unmodelled keys that must come back
            // unchanged, and the status is given as lowercase text.
            var json = @"{
                ""__T"": ""Mivolin.Models.Customer.CustomerOrder"",
                ""Id"": ""order-1"",
                ""AccountId"": ""account-1"",
                ""OrderStatus"": ""washing"",
                ""Notes"": ""ring the bell"",
                ""OrderProducts"": [ { ""ProductId"": ""p1"", ""Name"": ""Wash & Fold"", ""Quantity"": 2,
                                       ""Price"": { ""Amount"": 25.5, ""Currency"": ""USD"" },
                                       ""Extra"": ""kept"" } ],
                ""Courier"": { ""Name"": ""Sam"" }
            }";

            var order = CustomerOrder.CreateFrom(json);

            // The lowercase status text must map to the Washing member.
            Assert.Equal(OrderStatus.Washing, order.OrderStatus);
            Assert.Equal(2, order.OrderProducts[0].Quantity);
            Assert.Equal(25.5m, order.OrderProducts[0].Price.Amount);

            // Notes is changed after loading, so the saved text must carry the new value rather
            // than the parsed one.
            order.Notes = "leave at the door";

            var saved = JObject.Parse(order.ToString());

            Assert.Equal("leave at the door", (string)saved["Notes"]);
            // The status goes back out as the same lowercase text it was read from.
            Assert.Equal("washing", (string)saved["OrderStatus"]);
            Assert.Equal("Sam", (string)saved["Courier"]["Name"]);
            Assert.Equal("kept", (string)saved["OrderProducts"][0]["Extra"]);
            Assert.Equal(25.5m, (decimal)saved["OrderProducts"][0]["Price"]["Amount"]);
            // Parsing the saved text again must give an order equal to the edited one, so a second
            // pass loses or alters nothing.
            Assert.Equal(order, CustomerOrder.CreateFrom(saved.ToString()));
        }

        [Fact]
        public void DuffelsHoldingTheSameBagsAreEqual()
        {
            var standard = new ShipStandardDuffel { Id = "d1", BagIds = new ObservableCollection<string> { "b1", "b2" } };
            var express = new ShipExpressDuffel { Id = "d2", BagIds = new ObservableCollection<string> { "b1", "b2" } };

            // Each comparison uses a new instance, so equality rests on Id and the bag list rather
            // than on reference; dropping one bag makes the result false.
            Assert.True(ShipStandardDuffelExtension.Equals(standard, new ShipStandardDuffel { Id = "d1", BagIds = new ObservableCollection<string> { "b1", "b2" } }));
            Assert.False(ShipStandardDuffelExtension.Equals(standard, new ShipStandardDuffel { Id = "d1", BagIds = new ObservableCollection<string> { "b1" } }));
            Assert.True(ShipExpressDuffelExtension.Equals(express, new ShipExpressDuffel { Id = "d2", BagIds = new ObservableCollection<string> { "b1", "b2" } }));
        }

        [Fact]
        public void OrdersShortOfTheEndStatesAreInProgress()
        {
            Assert.True(OrderStatus.Placed.IsOrderInProgress());
            Assert.True(OrderStatus.Folding.IsOrderInProgress());
            Assert.False(OrderStatus.DeliveredToCustomer.IsOrderInProgress());
        }
    }
}
