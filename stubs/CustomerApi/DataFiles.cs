// Part of the customer API stand-in (stubs/CustomerApi): the plain JSON data files shipped in Data/
// (settings, catalog, addresses, discounts), their shapes and how they are read.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Mivolin.App;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CustomerApi
{
    /// <summary>
    /// The status block of settings.json: what status/check answers.
    /// </summary>
    public class StatusSettings
    {
        /// <summary>Ok, Info or Error.</summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public StatusMessageType Status { get; set; } = StatusMessageType.Ok;

        /// <summary>The message shown with an Info or Error status.</summary>
        public string Message { get; set; }

        /// <summary>The lowest app build (the version query) that may go on; older builds are told to update.</summary>
        public int MinimumVersion { get; set; }
    }

    /// <summary>
    /// One holiday: no pickups or deliveries that day.
    /// </summary>
    public class HolidaySettings
    {
        /// <summary>The holiday's name.</summary>
        public string Name { get; set; }

        /// <summary>The day.</summary>
        public DateTime Date { get; set; }

        /// <summary>Whose holiday it is.</summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public HolidayType Type { get; set; }
    }

    /// <summary>
    /// settings.json.
    /// </summary>
    public class ApiSettings
    {
        /// <summary>The service status.</summary>
        public StatusSettings Status { get; set; } = new StatusSettings();

        /// <summary>The days blacked out for pickups.</summary>
        public List<HolidaySettings> Holidays { get; set; } = new List<HolidaySettings>();

        /// <summary>The secret the JWTs are signed with (at least 32 bytes).</summary>
        public string JwtSecret { get; set; }

        /// <summary>The key the app hands to Stripe, and that the Stripe stand-in endpoint accepts.</summary>
        public string StripePublishableKey { get; set; }

        /// <summary>The sales tax rate, e.g. 0.1025.</summary>
        public decimal TaxRate { get; set; }

        /// <summary>How long an SMS code stays good.</summary>
        public int SmsCodeLifetimeMinutes { get; set; } = 10;

        /// <summary>Wrong codes in a row after which the user is blocked.</summary>
        public int MaxWrongCodes { get; set; } = 5;
    }

    /// <summary>
    /// A time window of a product, e.g. 08:00-10:00.
    /// </summary>
    public class WindowData
    {
        /// <summary>The window's id.</summary>
        public string Id { get; set; }

        /// <summary>The start, as hh:mm.</summary>
        public string Start { get; set; }

        /// <summary>The end, as hh:mm.</summary>
        public string End { get; set; }

        /// <summary>A label.</summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// An option of a special instruction; Price only for the ones that cost extra.
    /// </summary>
    public class OptionData
    {
        /// <summary>The option's name.</summary>
        public string Name { get; set; }

        /// <summary>The extra charge per unit, if any.</summary>
        public decimal? Price { get; set; }

        /// <summary>Selected unless the customer picks another.</summary>
        public bool Default { get; set; }
    }

    /// <summary>
    /// A special instruction and its options.
    /// </summary>
    public class InstructionData
    {
        /// <summary>The instruction's name, e.g. "Water".</summary>
        public string Name { get; set; }

        /// <summary>SelectOne or SelectMany.</summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public SpecialInstructionTypes Type { get; set; }

        /// <summary>The choices.</summary>
        public List<OptionData> Options { get; set; } = new List<OptionData>();
    }

    /// <summary>
    /// A product of the catalog.
    /// </summary>
    public class ProductData
    {
        /// <summary>The product's id.</summary>
        public string Id { get; set; }

        /// <summary>The name; a newline splits it over two header lines in the app.</summary>
        public string Name { get; set; }

        /// <summary>The description.</summary>
        public string Details { get; set; }

        /// <summary>The price per unit in USD.</summary>
        public decimal Price { get; set; }

        /// <summary>The order in the list.</summary>
        public int Rank { get; set; }

        /// <summary>The most units per order (0: no limit).</summary>
        public int MaxQty { get; set; }

        /// <summary>Shown on the home page (the app lists only products labelled display=true).</summary>
        public bool Display { get; set; }

        /// <summary>The shortest time from pickup to delivery.</summary>
        public double MinTurnaroundHours { get; set; }

        /// <summary>The longest time from pickup to delivery.</summary>
        public double MaxTurnaroundHours { get; set; }

        /// <summary>The pickup windows of a day.</summary>
        public List<WindowData> PickUpWindows { get; set; } = new List<WindowData>();

        /// <summary>The delivery windows of a day.</summary>
        public List<WindowData> DeliveryWindows { get; set; } = new List<WindowData>();

        /// <summary>The wash instructions, priced per unit.</summary>
        public List<InstructionData> SpecialInstructions { get; set; } = new List<InstructionData>();

        /// <summary>Further instructions, free of charge.</summary>
        public List<InstructionData> ExtraSpecialInstructions { get; set; } = new List<InstructionData>();
    }

    /// <summary>
    /// A served zip code and the products offered there.
    /// </summary>
    public class ZipData
    {
        /// <summary>The five-digit zip code.</summary>
        public string ZipCode { get; set; }

        /// <summary>The ids of the products offered.</summary>
        public List<string> Products { get; set; } = new List<string>();
    }

    /// <summary>
    /// catalog.json.
    /// </summary>
    public class CatalogData
    {
        /// <summary>The id of the duffel product the app adds to orders.</summary>
        public string BagProductId { get; set; }

        /// <summary>Every product.</summary>
        public List<ProductData> Products { get; set; } = new List<ProductData>();

        /// <summary>The served zip codes.</summary>
        public List<ZipData> Zips { get; set; } = new List<ZipData>();

        /// <summary>
        /// Returns the products offered in a zip code (none when it is not served).
        /// </summary>
        public List<ProductData> ProductsFor(string zip)
        {
            var served = Zips.FirstOrDefault(z => z.ZipCode == zip);

            if (served == null)
            {
                return new List<ProductData>();
            }

            return Products.Where(p => served.Products.Contains(p.Id)).OrderBy(p => p.Rank).ToList();
        }
    }

    /// <summary>
    /// A street address of addresses.json, found by places/autocomplete.
    /// </summary>
    public class AddressData
    {
        /// <summary>The place id.</summary>
        public string PlaceId { get; set; }

        /// <summary>The street line.</summary>
        public string StreetAddress1 { get; set; }

        /// <summary>The city.</summary>
        public string City { get; set; }

        /// <summary>The two-letter state.</summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UsStates State { get; set; }

        /// <summary>The zip code.</summary>
        public string ZipCode { get; set; }

        /// <summary>The latitude.</summary>
        public double Latitude { get; set; }

        /// <summary>The longitude.</summary>
        public double Longitude { get; set; }

        /// <summary>The one-line description matched against the input.</summary>
        [JsonIgnore]
        public string Description => $"{StreetAddress1}, {City}, {State} {ZipCode}, USA";
    }

    /// <summary>
    /// A discount code of discounts.json.
    /// </summary>
    public class DiscountData
    {
        /// <summary>The code the customer types.</summary>
        public string Code { get; set; }

        /// <summary>Percent (Value is a percentage, e.g. 10) or Amount (Value is dollars).</summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DiscountType Type { get; set; }

        /// <summary>The percentage or the dollars off.</summary>
        public decimal Value { get; set; }

        /// <summary>The name shown.</summary>
        public string Name { get; set; }

        /// <summary>The description shown.</summary>
        public string Description { get; set; }

        /// <summary>Only for accounts without a placed order.</summary>
        public bool NewCustomers { get; set; }

        /// <summary>How often one account may use it.</summary>
        public int AccountUsageLimit { get; set; } = 1;

        /// <summary>False to switch the code off.</summary>
        public bool Enabled { get; set; } = true;

        /// <summary>The last day it is good, if any.</summary>
        public DateTime? ExpirationDate { get; set; }
    }

    /// <summary>
    /// discounts.json.
    /// </summary>
    public class DiscountsData
    {
        /// <summary>The codes anyone may type.</summary>
        public List<DiscountData> Codes { get; set; } = new List<DiscountData>();

        /// <summary>The code offered to every new account.</summary>
        public string WelcomeCode { get; set; }

        /// <summary>What a referral code gives the friend, and what the referrer earns for each friend after the first.</summary>
        public DiscountData Referral { get; set; }

        /// <summary>What the referrer earns for their first friend.</summary>
        public DiscountData FirstReferralReward { get; set; }
    }

    /// <summary>
    /// Reads the data files.
    /// </summary>
    public static class DataFiles
    {
        /// <summary>
        /// Reads and parses Data/<paramref name="name"/> of the data directory.
        /// </summary>
        public static T Read<T>(string directory, string name)
        {
            var path = Path.Combine(directory, name);

            try
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                throw new InvalidOperationException($"Cannot read the data file [{path}]: {e.Message}", e);
            }
        }

        /// <summary>
        /// Parses an hh:mm time of day.
        /// </summary>
        public static TimeSpan ParseTime(string value)
        {
            return TimeSpan.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
