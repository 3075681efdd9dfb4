// Part of the customer API stand-in (stubs/CustomerApi): the order rules. Checkout prices an order
// from the catalog of its pickup zip, applies a discount code as a "Discount" line and adds tax;
// placing an order checks it again, charges a card kept on the account and keeps the order.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Mivolin.App;

namespace CustomerApi
{
    /// <summary>
    /// A placed order.
    /// </summary>
    public class OrderRecord
    {
        /// <summary>The order id.</summary>
        public string Id { get; set; }

        /// <summary>The short id shown to people, e.g. MV1001.</summary>
        public string PrettyId { get; set; }

        /// <summary>The account id.</summary>
        public string AccountId { get; set; }

        /// <summary>When it was placed.</summary>
        public DateTime PlacedUtc { get; set; }

        /// <summary>Where the order is.</summary>
        public OrderStatus Status { get; set; }

        /// <summary>The discount taken off, in dollars.</summary>
        public decimal Discount { get; set; }

        /// <summary>The priced CustomerOrder as JSON.</summary>
        public string Json { get; set; }
    }

    /// <summary>
    /// The state's order rules.
    /// </summary>
    public partial class ApiState
    {
        /// <summary>The name of the line a discount is applied as (the app looks for it).</summary>
        public const string DiscountLineName = "Discount";

        /// <summary>The product id of the discount line.</summary>
        public const string DiscountProductId = "discount";

        private readonly Dictionary<string, OrderRecord> orders = new Dictionary<string, OrderRecord>();
        private int orderCount;
        private int bagCount;

        private enum DiscountKind
        {
            Code,
            NewCustomer,
            Referral,
            Reward
        }

        private class Grant
        {
            public string Code;
            public DiscountKind Kind;
            public DiscountData Data;
            public decimal Amount;
            public AccountRecord Referrer;
        }

        /// <summary>
        /// checkout/consumer: prices the order and answers it with its lines, discount and totals.
        /// </summary>
        public CustomerOrder Checkout(UserRecord caller, CustomerOrder order)
        {
            lock (sync)
            {
                var account = OrderAccount(caller, order);

                Price(account, order);

                return order;
            }
        }

        /// <summary>
        /// orders (POST): prices the order again, checks its windows and card and places it. A
        /// refusal of the order itself comes back in the result's error, as the app reads it.
        /// </summary>
        public PlaceCustomerOrderResult PlaceOrder(UserRecord caller, PlaceCustomerOrderPayload payload)
        {
            var order = payload.CustomerOrder ?? throw new ApiException(400, "CustomerOrder is required.");

            lock (sync)
            {
                var account = OrderAccount(caller, order);

                if (order.Id != null && orders.TryGetValue(order.Id, out var placed))
                {
                    if (placed.AccountId != account.Id)
                    {
                        throw new ApiException(409, "An order with this id exists.");
                    }

                    return new PlaceCustomerOrderResult { CustomerOrder = CustomerOrder.CreateFrom(placed.Json) };
                }

                Grant grant;

                try
                {
                    grant = Price(account, order);
                }
                catch (ApiException e) when (e.StatusCode == 400)
                {
                    return Refuse("invalid_order", e.Message);
                }

                if (order.PickUpTimeWindow == null || order.DeliveryTimeWindow == null || order.DateTimeWindow == null)
                {
                    return Refuse("invalid_order", "Choose a pickup and a delivery time");
                }

                var pickup = order.DateTimeWindow.StartDate.Date + order.PickUpTimeWindow.StartTime;
                var delivery = order.DateTimeWindow.EndDate.Date + order.DeliveryTimeWindow.StartTime;

                if (delivery <= pickup)
                {
                    return Refuse("invalid_order", "The delivery must come after the pickup");
                }

                var holiday = (ReadSettingsFile().Holidays ?? new List<HolidaySettings>())
                    .FirstOrDefault(h => h.Date.Date == pickup.Date || h.Date.Date == delivery.Date);

                if (holiday != null)
                {
                    return Refuse("invalid_order", $"There are no pickups or deliveries on {holiday.Name} ({holiday.Date:yyyy-MM-dd})");
                }

                var card = account.Cards.FirstOrDefault(c => c.PaymentMethodId == order.PaymentMethodId);

                if (card == null)
                {
                    return Refuse(nameof(StripeErrorCodes.ResourceMissing), "No such payment method on this account");
                }

                var now = UtcNow();

                if (card.ExpYear < now.Year || (card.ExpYear == now.Year && card.ExpMonth < now.Month))
                {
                    return Refuse(nameof(StripeErrorCodes.ExpiredCard), "Your card has expired");
                }

                order.Id = order.Id ?? NewId();
                order.OrderStatus = OrderStatus.PendingCustomerPickup;

                var record = new OrderRecord
                {
                    Id = order.Id,
                    PrettyId = $"MV{1001 + orderCount++}",
                    AccountId = account.Id,
                    PlacedUtc = now,
                    Status = order.OrderStatus,
                    Discount = grant?.Amount ?? 0,
                    Json = order.ToString()
                };

                orders.Add(record.Id, record);
                account.Orders.Add(record);
                Consume(account, grant, now);
                KeepAddress(account, order.PickUpAddress);
                KeepAddress(account, order.DeliveryAddress);

                foreach (var line in order.OrderProducts.Where(p => StripKey(p.ProductId, CustomerProduct.PersistedType) == Catalog.BagProductId))
                {
                    for (var i = 0; i < line.Quantity; i++)
                    {
                        account.Bags.Add(new Bag { Id = NewId(), AccountId = AccountKey(account.Id), PrettyId = $"BAG{1001 + bagCount++}", Type = BagType.Standard });
                    }
                }

                Console.WriteLine($"[api] order {record.PrettyId} placed: {order.Total.Amount + order.Total.Tax:0.00} USD charged to {card.Type} {card.LastFour}");

                return new PlaceCustomerOrderResult { CustomerOrder = order };
            }
        }

        /// <summary>
        /// orders/account/{accountId}: the account's orders, newest first, at most count.
        /// </summary>
        public ObservableCollection<Order> OrdersOf(UserRecord caller, string accountId, int count)
        {
            if (count < 1)
            {
                throw new ApiException(400, "count must be at least 1.");
            }

            lock (sync)
            {
                var account = OwnAccount(caller, accountId);

                return new ObservableCollection<Order>(account.Orders.AsEnumerable().Reverse().Take(count).Select(BuildOrder));
            }
        }

        /// <summary>
        /// orders/{id}: one of the caller's orders; 404 for any other.
        /// </summary>
        public Order OrderById(UserRecord caller, string id)
        {
            lock (sync)
            {
                if (!orders.TryGetValue(StripKey(id, Order.PersistedType) ?? "", out var record) || record.AccountId != caller.AccountId)
                {
                    throw new ApiException(404, "No such order.");
                }

                return BuildOrder(record);
            }
        }

        private AccountRecord OrderAccount(UserRecord caller, CustomerOrder order)
        {
            if (string.IsNullOrEmpty(order.AccountId))
            {
                order.AccountId = AccountKey(caller.AccountId);
            }

            if (string.IsNullOrEmpty(order.UserId))
            {
                order.UserId = Neon.Data.RoundtripDataHelper.GetPersistedKey(User.PersistedType, caller.Id);
            }

            return OwnAccount(caller, order.AccountId);
        }

        /// <summary>
        /// Prices the order in place: each line at the catalog price of the pickup zip plus its
        /// selected priced options, times its quantity; then the discount as a "Discount" line; then
        /// tax on the rest. Returns the discount granted, if any.
        /// </summary>
        private Grant Price(AccountRecord account, CustomerOrder order)
        {
            var zip = Zip5(order.PickUpAddress?.ZipCode)
                ?? account.Addresses.Select(a => Zip5(StreetAddress.CreateFrom(a).ZipCode)).LastOrDefault(z => z != null)
                ?? throw new ApiException(400, "The order has no pickup address");
            var offered = Catalog.ProductsFor(zip);

            if (offered.Count == 0)
            {
                throw new ApiException(400, $"Zip code {zip} is not served");
            }

            var lines = new ObservableCollection<CustomerOrderProduct>();
            var subtotal = 0m;

            foreach (var line in order.OrderProducts ?? new ObservableCollection<CustomerOrderProduct>())
            {
                if (line.Name == DiscountLineName || line.ProductId == DiscountProductId)
                {
                    continue;
                }

                var productId = StripKey(line.ProductId, CustomerProduct.PersistedType);
                var product = offered.FirstOrDefault(p => p.Id == productId)
                    ?? throw new ApiException(400, $"Product {productId} is not offered in zip code {zip}");

                if (line.Quantity < 1 || (product.MaxQty > 0 && line.Quantity > product.MaxQty))
                {
                    throw new ApiException(400, $"The quantity of {productId} must be 1 to {product.MaxQty}");
                }

                line.Name = product.Name;
                line.Price = Money(product.Price);
                line.SpecialInstructions = Choose(product.SpecialInstructions, line.SpecialInstructions, productId);
                line.ExtraSpecialInstructions = Choose(product.ExtraSpecialInstructions, line.ExtraSpecialInstructions, productId);

                var options = line.SpecialInstructions.SelectMany(i => i.Options).Where(o => o.IsSelected && o.Price != null).Sum(o => o.Price.Amount);

                subtotal += (product.Price + options) * line.Quantity;
                lines.Add(line);
            }

            if (lines.Count == 0)
            {
                throw new ApiException(400, "The order has no products");
            }

            var grant = Resolve(account, order.DiscountCode, subtotal);

            if (grant != null)
            {
                lines.Add(new CustomerOrderProduct
                {
                    ProductId = DiscountProductId,
                    Name = DiscountLineName,
                    Quantity = 1,
                    Price = Money(-grant.Amount)
                });
            }

            var taxable = subtotal - (grant?.Amount ?? 0);
            var tax = Math.Round(taxable * Settings.TaxRate, 2, MidpointRounding.AwayFromZero);

            order.OrderProducts = lines;
            order.DiscountCode = grant?.Code;
            order.UsedOrderDiscount = grant?.Kind == DiscountKind.Code;
            order.UsedNewCustomerDiscount = grant?.Kind == DiscountKind.NewCustomer;
            order.UsedReferralDiscount = grant?.Kind == DiscountKind.Referral;
            order.UsedAccountReferralDiscount = grant?.Kind == DiscountKind.Reward;
            order.UsedSupportDiscount = false;
            order.UsedAccountDiscount = false;
            order.Total = new CustomerPrice { Amount = taxable, Tax = tax, Currency = Currency.USD, Symbol = "$" };
            order.TotalIncTax = taxable + tax;

            return grant;
        }

        /// <summary>
        /// Rebuilds a line's instructions from the catalog's, keeping the customer's choices: a
        /// SelectOne instruction takes its default when nothing is chosen and refuses two choices.
        /// </summary>
        private static ObservableCollection<CustomerSpecialInstruction> Choose(List<InstructionData> catalog, ObservableCollection<CustomerSpecialInstruction> chosen, string productId)
        {
            var result = new ObservableCollection<CustomerSpecialInstruction>();

            foreach (var given in chosen ?? new ObservableCollection<CustomerSpecialInstruction>())
            {
                var known = catalog.FirstOrDefault(i => string.Equals(i.Name, given.Name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ApiException(400, $"{productId} has no instruction {given.Name}");

                foreach (var option in (given.Options ?? new ObservableCollection<CustomerSpecialInstructionOption>()).Where(o => o.IsSelected))
                {
                    if (!known.Options.Any(o => string.Equals(o.Name, option.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new ApiException(400, $"{given.Name} has no option {option.Name}");
                    }
                }
            }

            foreach (var instruction in catalog)
            {
                var given = chosen?.FirstOrDefault(i => string.Equals(i.Name, instruction.Name, StringComparison.OrdinalIgnoreCase));
                var selected = instruction.Options
                    .Where(o => given?.Options?.Any(g => g.IsSelected && string.Equals(g.Name, o.Name, StringComparison.OrdinalIgnoreCase)) == true)
                    .Select(o => o.Name)
                    .ToList();

                if (instruction.Type == SpecialInstructionTypes.SelectOne)
                {
                    if (selected.Count > 1)
                    {
                        throw new ApiException(400, $"Choose one option of {instruction.Name}");
                    }

                    if (selected.Count == 0)
                    {
                        selected.AddRange(instruction.Options.Where(o => o.Default).Take(1).Select(o => o.Name));
                    }
                }

                var built = BuildInstruction(instruction);

                foreach (var option in built.Options)
                {
                    option.IsSelected = selected.Contains(option.Name);
                }

                result.Add(built);
            }

            return result;
        }

        /// <summary>
        /// Finds what a typed code gives this account, or null: a code of discounts.json (enabled,
        /// not expired, new customers only if so marked, within its use per account), a reward code
        /// the account earned, or another account's referral code on a first order.
        /// </summary>
        private Grant Resolve(AccountRecord account, string typed, decimal subtotal)
        {
            if (string.IsNullOrWhiteSpace(typed))
            {
                return null;
            }

            var code = typed.Trim().ToUpperInvariant();
            var data = Discounts.Codes.FirstOrDefault(d => string.Equals(d.Code, code, StringComparison.OrdinalIgnoreCase));
            Grant grant = null;

            if (data != null)
            {
                var today = UtcNow().Date;

                if (data.Enabled &&
                    (!data.ExpirationDate.HasValue || today <= data.ExpirationDate.Value.Date) &&
                    (!data.NewCustomers || account.Orders.Count == 0) &&
                    account.History.Count(h => h.Id == data.Code) < Math.Max(1, data.AccountUsageLimit))
                {
                    grant = new Grant { Code = data.Code, Kind = data.NewCustomers ? DiscountKind.NewCustomer : DiscountKind.Code, Data = data };
                }
            }
            else if (account.Rewards.TryGetValue(code, out var reward))
            {
                grant = new Grant { Code = code, Kind = DiscountKind.Reward, Data = reward };
            }
            else
            {
                var referrer = accounts.Values.FirstOrDefault(a => a.ReferralCode == code);

                if (referrer != null && referrer != account && account.Orders.Count == 0 && account.ReferredBy == null)
                {
                    grant = new Grant { Code = code, Kind = DiscountKind.Referral, Data = Discounts.Referral, Referrer = referrer };
                }
            }

            if (grant != null)
            {
                var amount = grant.Data.Type == DiscountType.Percent
                    ? Math.Round(subtotal * grant.Data.Value / 100m, 2, MidpointRounding.AwayFromZero)
                    : grant.Data.Value;

                grant.Amount = Math.Min(amount, subtotal);
            }

            return grant;
        }

        /// <summary>
        /// Records a used discount; a referral makes the referrer's count go up and earns them a
        /// reward code: the first referral reward for their first friend, the referral discount after.
        /// </summary>
        private void Consume(AccountRecord account, Grant grant, DateTime now)
        {
            if (grant == null)
            {
                return;
            }

            account.History.Add(new ConsumerDiscountHistory
            {
                Id = grant.Code,
                Discount = grant.Code,
                DiscountType = grant.Data.Type,
                Name = grant.Data.Name,
                Description = grant.Data.Description,
                Amount = grant.Amount,
                Enabled = true,
                NewCustomers = grant.Data.NewCustomers,
                DateUsed = now
            });

            if (grant.Kind == DiscountKind.Reward)
            {
                account.Rewards.Remove(grant.Code);
            }

            if (grant.Kind == DiscountKind.Referral)
            {
                account.ReferredBy = grant.Referrer.Id;
                grant.Referrer.ReferralCount++;
                grant.Referrer.Rewards.Add(NewUniqueCode("REF"), grant.Referrer.ReferralCount == 1 ? Discounts.FirstReferralReward : Discounts.Referral);
            }
        }

        private static void KeepAddress(AccountRecord account, StreetAddress address)
        {
            if (address == null || string.IsNullOrWhiteSpace(address.StreetAddress1))
            {
                return;
            }

            string Same(StreetAddress a) => $"{a.StreetAddress1}|{a.StreetAddress2}|{a.ZipCode}".ToUpperInvariant();

            if (!account.Addresses.Any(a => Same(StreetAddress.CreateFrom(a)) == Same(address)))
            {
                account.Addresses.Add(address.ToString());
            }
        }

        private static PlaceCustomerOrderResult Refuse(string code, string description)
        {
            return new PlaceCustomerOrderResult { Error = new ExceptionResult { ErrorCode = code, Description = description } };
        }

        /// <summary>
        /// Makes the Order model the app's history and receipt read from a placed order.
        /// </summary>
        private static Order BuildOrder(OrderRecord record)
        {
            var placed = CustomerOrder.CreateFrom(record.Json);

            return new Order
            {
                Id = record.Id,
                PrettyId = record.PrettyId,
                AccountId = placed.AccountId,
                UserId = placed.UserId,
                PickUpAddress = placed.PickUpAddress,
                DeliveryAddress = placed.DeliveryAddress,
                OrderProducts = new ObservableCollection<OrderProduct>(placed.OrderProducts.Select(p => new OrderProduct
                {
                    ProductId = p.ProductId,
                    Name = p.Name,
                    Quantity = p.Quantity,
                    Price = ToPrice(p.Price),
                    SpecialInstructions = ToInstructions(p.SpecialInstructions),
                    ExtraSpecialInstructions = ToInstructions(p.ExtraSpecialInstructions)
                })),
                OrderStatus = record.Status,
                PaymentMethodId = placed.PaymentMethodId,
                PickUpTimeWindow = placed.PickUpTimeWindow,
                DeliveryTimeWindow = placed.DeliveryTimeWindow,
                DateTimeWindow = placed.DateTimeWindow,
                PlacedTimeUTC = record.PlacedUtc,
                Total = new Price { Amount = placed.Total.Amount, Tax = placed.Total.Tax, Discount = record.Discount, Currency = Currency.USD, Symbol = "$" },
                Notes = placed.Notes,
                DiscountCode = placed.DiscountCode,
                UsedNewCustomerDiscount = placed.UsedNewCustomerDiscount,
                UsedOrderDiscount = placed.UsedOrderDiscount,
                UsedReferralDiscount = placed.UsedReferralDiscount,
                UsedAccountReferralDiscount = placed.UsedAccountReferralDiscount
            };
        }

        private static Price ToPrice(CustomerPrice price)
        {
            return price == null ? null : new Price { Amount = price.Amount, Currency = Currency.USD, Symbol = price.Symbol ?? "$" };
        }

        private static ObservableCollection<SpecialInstruction> ToInstructions(ObservableCollection<CustomerSpecialInstruction> instructions)
        {
            return new ObservableCollection<SpecialInstruction>((instructions ?? new ObservableCollection<CustomerSpecialInstruction>()).Select(i => new SpecialInstruction
            {
                Name = i.Name,
                Type = i.Type,
                Options = new ObservableCollection<SpecialInstructionOption>((i.Options ?? new ObservableCollection<CustomerSpecialInstructionOption>()).Select(o => new SpecialInstructionOption
                {
                    Name = o.Name,
                    IsSelected = o.IsSelected,
                    Prices = o.Price == null ? null : new ObservableCollection<Price> { ToPrice(o.Price) }
                }))
            }));
        }
    }
}
