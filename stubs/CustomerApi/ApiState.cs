// Part of the customer API stand-in (stubs/CustomerApi): the in-memory state (users, accounts, SMS
// codes, installations) and its rules for sign-up, sign-in, the customer's info, the catalog,
// places, maps and the service status. Orders.cs and Payments.cs hold the rest of the rules.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

using Microsoft.IdentityModel.Tokens;

using Mivolin.App;
using Mivolin.Web;

namespace CustomerApi
{
    /// <summary>
    /// A refusal with its HTTP status; answered as <c>{"error": message}</c>.
    /// </summary>
    public class ApiException : Exception
    {
        /// <summary>
        /// Makes the refusal.
        /// </summary>
        public ApiException(int statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        /// <summary>The HTTP status answered.</summary>
        public int StatusCode { get; }
    }

    /// <summary>
    /// An SMS the stand-in "sent" (printed and kept in <see cref="ApiState.Outbox"/>).
    /// </summary>
    public class SentSms
    {
        /// <summary>The phone number, e.g. +15551234567.</summary>
        public string To { get; set; }

        /// <summary>The verification code in it.</summary>
        public int Code { get; set; }

        /// <summary>The text.</summary>
        public string Text { get; set; }

        /// <summary>When it was sent.</summary>
        public DateTime SentUtc { get; set; }
    }

    /// <summary>
    /// A user: one phone number, one consumer account.
    /// </summary>
    public class UserRecord
    {
        /// <summary>The user id (the model's key is "u::" + id).</summary>
        public string Id { get; set; }

        /// <summary>The normalized phone number, e.g. +15551234567.</summary>
        public string Phone { get; set; }

        /// <summary>The ten national digits.</summary>
        public string Number { get; set; }

        /// <summary>The first name.</summary>
        public string FirstName { get; set; }

        /// <summary>The last name.</summary>
        public string LastName { get; set; }

        /// <summary>The e-mail address, if given.</summary>
        public string Email { get; set; }

        /// <summary>Whether the user opted out of marketing mail.</summary>
        public bool? MarketingOptOut { get; set; }

        /// <summary>When the user signed up.</summary>
        public DateTime SignupUtc { get; set; }

        /// <summary>When the user last signed in.</summary>
        public DateTime LastActiveUtc { get; set; }

        /// <summary>When the phone number was first verified.</summary>
        public DateTime? VerifiedUtc { get; set; }

        /// <summary>The live SMS code, if any.</summary>
        public int? Code { get; set; }

        /// <summary>When the live code stops working.</summary>
        public DateTime CodeExpiresUtc { get; set; }

        /// <summary>Wrong codes since the last right one.</summary>
        public int WrongCodes { get; set; }

        /// <summary>Blocked after too many wrong codes.</summary>
        public bool Blocked { get; set; }

        /// <summary>The id of the user's consumer account.</summary>
        public string AccountId { get; set; }

        /// <summary>The push installations registered by the user.</summary>
        public List<string> InstallationIds { get; } = new List<string>();
    }

    /// <summary>
    /// A consumer account and everything kept on it.
    /// </summary>
    public class AccountRecord
    {
        /// <summary>The account id (the model's key is "ca::" + id).</summary>
        public string Id { get; set; }

        /// <summary>The owner.</summary>
        public string UserId { get; set; }

        /// <summary>When the account was made.</summary>
        public DateTime CreatedUtc { get; set; }

        /// <summary>The code this account hands to friends.</summary>
        public string ReferralCode { get; set; }

        /// <summary>The account whose referral code this one used, if any.</summary>
        public string ReferredBy { get; set; }

        /// <summary>Friends who placed an order with this account's code.</summary>
        public int ReferralCount { get; set; }

        /// <summary>Reward codes earned by referrals and not used yet, with what each gives.</summary>
        public Dictionary<string, DiscountData> Rewards { get; } = new Dictionary<string, DiscountData>();

        /// <summary>Discounts used, oldest first.</summary>
        public List<ConsumerDiscountHistory> History { get; } = new List<ConsumerDiscountHistory>();

        /// <summary>Pickup and delivery addresses used, as the StreetAddress JSON.</summary>
        public List<string> Addresses { get; } = new List<string>();

        /// <summary>Verified cards.</summary>
        public List<CardRecord> Cards { get; } = new List<CardRecord>();

        /// <summary>The default card's id.</summary>
        public string DefaultCardId { get; set; }

        /// <summary>Duffels handed out with orders.</summary>
        public List<Bag> Bags { get; } = new List<Bag>();

        /// <summary>Placed orders, oldest first.</summary>
        public List<OrderRecord> Orders { get; } = new List<OrderRecord>();
    }

    /// <summary>
    /// The in-memory state of the customer API stand-in and its rules. Every member takes the one
    /// lock, so requests and tests may call them from any thread.
    /// </summary>
    public partial class ApiState
    {
        private const string Alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        private readonly object sync = new object();
        private readonly string dataDirectory;
        private readonly Dictionary<string, UserRecord> usersById = new Dictionary<string, UserRecord>();
        private readonly Dictionary<string, UserRecord> usersByPhone = new Dictionary<string, UserRecord>();
        private readonly Dictionary<string, AccountRecord> accounts = new Dictionary<string, AccountRecord>();
        private readonly Dictionary<string, string> installations = new Dictionary<string, string>();
        private readonly List<SentSms> outbox = new List<SentSms>();
        private ApiSettings lastGoodSettings;
        private StatusSettings statusOverride;

        /// <summary>
        /// Loads the data files of <paramref name="dataDirectory"/>.
        /// </summary>
        public ApiState(string dataDirectory)
        {
            this.dataDirectory = dataDirectory;
            Settings = DataFiles.Read<ApiSettings>(dataDirectory, "settings.json");
            lastGoodSettings = Settings;
            Catalog = DataFiles.Read<CatalogData>(dataDirectory, "catalog.json");
            Addresses = DataFiles.Read<List<AddressData>>(dataDirectory, "addresses.json");
            Discounts = DataFiles.Read<DiscountsData>(dataDirectory, "discounts.json");

            if (Encoding.UTF8.GetByteCount(Settings.JwtSecret ?? "") < 32)
            {
                throw new InvalidOperationException("settings.json: JwtSecret must be at least 32 bytes.");
            }
        }

        /// <summary>The settings read at start (secret, Stripe key, tax rate, SMS rules); tests may change them.</summary>
        public ApiSettings Settings { get; }

        /// <summary>The catalog.</summary>
        public CatalogData Catalog { get; }

        /// <summary>The street addresses places/autocomplete knows.</summary>
        public List<AddressData> Addresses { get; }

        /// <summary>The discount codes.</summary>
        public DiscountsData Discounts { get; }

        /// <summary>The clock; tests may move it (e.g. to expire SMS codes).</summary>
        public Func<DateTime> UtcNow { get; set; } = () => DateTime.UtcNow;

        /// <summary>
        /// While set, status/check answers this instead of settings.json's status block.
        /// </summary>
        public StatusSettings StatusOverride
        {
            get { lock (sync) { return statusOverride; } }
            set { lock (sync) { statusOverride = value; } }
        }

        /// <summary>
        /// The SMS messages sent so far, oldest first (a copy).
        /// </summary>
        public IReadOnlyList<SentSms> Outbox
        {
            get { lock (sync) { return outbox.ToList(); } }
        }

        /// <summary>
        /// Returns the last code sent to a phone number (any format), or null.
        /// </summary>
        public int? LastCodeSentTo(string phone)
        {
            var normalized = NormalizePhone(null, phone);

            lock (sync)
            {
                return outbox.LastOrDefault(m => m.To == normalized)?.Code;
            }
        }

        /// <summary>
        /// Returns the user with a phone number (any format), or null.
        /// </summary>
        public UserRecord FindUser(string phone)
        {
            lock (sync)
            {
                return usersByPhone.TryGetValue(NormalizePhone(null, phone) ?? "", out var user) ? user : null;
            }
        }

        /// <summary>
        /// Returns an account by id or key ("ca::id"), or null.
        /// </summary>
        public AccountRecord FindAccount(string accountId)
        {
            lock (sync)
            {
                return accounts.TryGetValue(StripKey(accountId, CustomerConsumerAccount.PersistedType) ?? "", out var account) ? account : null;
            }
        }

        //---------------------------------------------------------------------
        // Sign-up and sign-in

        /// <summary>
        /// users/signup/phone: makes the user and account on first sight, sends a new SMS code.
        /// </summary>
        public User SignupPhone(CustomerAppSignupPhonePayload payload)
        {
            var phone = NormalizePhone(payload.Phone?.CallingCode, payload.Phone?.Number)
                ?? throw new ApiException(400, "Phone must be a US number of 10 digits.");

            lock (sync)
            {
                if (!usersByPhone.TryGetValue(phone, out var user))
                {
                    var now = UtcNow();

                    user = new UserRecord
                    {
                        Id = NewId(),
                        Phone = phone,
                        Number = phone.Substring(2),
                        SignupUtc = now,
                        LastActiveUtc = now
                    };

                    var account = new AccountRecord
                    {
                        Id = NewId(),
                        UserId = user.Id,
                        CreatedUtc = now,
                        ReferralCode = NewUniqueCode("MIV")
                    };

                    user.AccountId = account.Id;
                    usersById.Add(user.Id, user);
                    usersByPhone.Add(phone, user);
                    accounts.Add(account.Id, account);
                }

                if (user.Blocked)
                {
                    throw new ApiException(403, "This phone number is blocked. Please contact Mivolin.");
                }

                SendCode(user);

                return BuildUser(user);
            }
        }

        /// <summary>
        /// users/signup/verify: checks the code; the right one gets a JWT.
        /// </summary>
        public CustomerAppSignupPhoneResult VerifyPhone(SMSVerificationPayload payload)
        {
            var phone = NormalizePhone(payload.Phone?.CallingCode, payload.Phone?.Number)
                ?? throw new ApiException(400, "Phone must be a US number of 10 digits.");

            lock (sync)
            {
                if (!usersByPhone.TryGetValue(phone, out var user))
                {
                    return new CustomerAppSignupPhoneResult
                    {
                        ResultType = SMSVerificationResultType.Failed,
                        WorkflowError = new ExceptionResult { ErrorCode = "not_found", Description = "No sign-up for this phone number." }
                    };
                }

                if (user.Blocked)
                {
                    return new CustomerAppSignupPhoneResult { ResultType = SMSVerificationResultType.Blocked };
                }

                if (user.Code == null || UtcNow() >= user.CodeExpiresUtc)
                {
                    user.Code = null;

                    return new CustomerAppSignupPhoneResult { ResultType = SMSVerificationResultType.Expired };
                }

                if (payload.VerificationCode != user.Code.Value)
                {
                    user.WrongCodes++;

                    if (user.WrongCodes >= Settings.MaxWrongCodes)
                    {
                        user.Blocked = true;
                        user.Code = null;
                        Console.WriteLine($"[api] {user.Phone} blocked after {user.WrongCodes} wrong codes");

                        return new CustomerAppSignupPhoneResult { ResultType = SMSVerificationResultType.Blocked };
                    }

                    return new CustomerAppSignupPhoneResult { ResultType = SMSVerificationResultType.NotEqual };
                }

                var now = UtcNow();

                user.Code = null;
                user.WrongCodes = 0;
                user.LastActiveUtc = now;
                user.VerifiedUtc = user.VerifiedUtc ?? now;

                return new CustomerAppSignupPhoneResult
                {
                    ResultType = SMSVerificationResultType.Verified,
                    JWT = new JsonWebToken { Token = CreateToken(user) }
                };
            }
        }

        /// <summary>
        /// users/resendVerificationCode: a new code (the old one stops working).
        /// </summary>
        public SMSVerificationResultType ResendCode(string phoneNumber)
        {
            var phone = NormalizePhone(null, phoneNumber)
                ?? throw new ApiException(400, "phoneNumber must be a US number of 10 digits.");

            lock (sync)
            {
                if (!usersByPhone.TryGetValue(phone, out var user))
                {
                    return SMSVerificationResultType.Failed;
                }

                if (user.Blocked)
                {
                    return SMSVerificationResultType.Blocked;
                }

                SendCode(user);

                return SMSVerificationResultType.Resend;
            }
        }

        /// <summary>
        /// Checks an Authorization header and returns the signed-in user; 401 otherwise.
        /// </summary>
        public UserRecord Authenticate(string authorization)
        {
            const string prefix = "Bearer ";

            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiException(401, "A Bearer token is required.");
            }

            ClaimsPrincipal principal;

            try
            {
                var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };

                principal = handler.ValidateToken(authorization.Substring(prefix.Length).Trim(), JwtAuthenticationOptions.GetTokenValidationParameters(SigningKey()), out _);
            }
            catch (Exception e) when (e is SecurityTokenException || e is ArgumentException)
            {
                throw new ApiException(401, "The token is not valid.");
            }

            lock (sync)
            {
                var userId = principal.FindFirst("uid")?.Value;

                if (userId == null || !usersById.TryGetValue(userId, out var user))
                {
                    throw new ApiException(401, "The token's user is unknown.");
                }

                if (user.Blocked)
                {
                    throw new ApiException(401, "This user is blocked.");
                }

                return user;
            }
        }

        //---------------------------------------------------------------------
        // The customer

        /// <summary>
        /// users/current: the user, the (target) account, its cards, bags and orders.
        /// </summary>
        public CustomerInfo CurrentInfo(UserRecord caller, string targetAccountId)
        {
            lock (sync)
            {
                var account = OwnAccount(caller, targetAccountId ?? caller.AccountId);
                var current = account.Orders.LastOrDefault(o => o.Status.IsOrderInProgress());

                return new CustomerInfo
                {
                    User = BuildUser(caller),
                    Accounts = new ObservableCollection<string> { AccountKey(account.Id) },
                    ActiveAccount = BuildAccount(account),
                    Cards = new ObservableCollection<AbridgedPaymentCard>(account.Cards.Select(c => BuildCard(account, c))),
                    Bags = new ObservableCollection<Bag>(account.Bags.Select(b => b.DeepClone())),
                    CurrentOrderId = current?.Id,
                    LastOrderId = account.Orders.LastOrDefault()?.Id
                };
            }
        }

        /// <summary>
        /// users/{id}/name: sets the first and last name and the e-mail address.
        /// </summary>
        public User UpdateName(UserRecord caller, string id, User body)
        {
            if (StripKey(id, User.PersistedType) != caller.Id)
            {
                throw new ApiException(403, "A user can only rename themselves.");
            }

            var first = body.FirstName?.Trim();
            var last = body.LastName?.Trim();
            var email = body.Email?.Address?.Trim();

            if ((first?.Length ?? 0) > 50 || (last?.Length ?? 0) > 50)
            {
                throw new ApiException(400, "Names are at most 50 characters.");
            }

            if (!string.IsNullOrEmpty(email) && (!email.Contains('@') || email.StartsWith("@") || !email.Substring(email.IndexOf('@')).Contains('.')))
            {
                throw new ApiException(400, "The e-mail address is not valid.");
            }

            lock (sync)
            {
                caller.FirstName = string.IsNullOrEmpty(first) ? null : first;
                caller.LastName = string.IsNullOrEmpty(last) ? null : last;

                if (!string.IsNullOrEmpty(email))
                {
                    caller.Email = email;
                    caller.MarketingOptOut = body.Email.MarketingOptOut;
                }

                return BuildUser(caller);
            }
        }

        /// <summary>
        /// installations/create: stores or replaces a push installation of the user.
        /// </summary>
        public Installation PutInstallation(UserRecord caller, Installation installation)
        {
            if (string.IsNullOrWhiteSpace(installation.InstallationId))
            {
                throw new ApiException(400, "installationId is required.");
            }

            lock (sync)
            {
                installation.ExpirationTime = UtcNow().AddDays(90);
                installations[installation.InstallationId] = installation.ToString();

                if (!caller.InstallationIds.Contains(installation.InstallationId))
                {
                    caller.InstallationIds.Add(installation.InstallationId);
                }

                return Installation.CreateFrom(installations[installation.InstallationId]);
            }
        }

        /// <summary>
        /// Returns a stored installation, or null.
        /// </summary>
        public Installation FindInstallation(string installationId)
        {
            lock (sync)
            {
                return installations.TryGetValue(installationId, out var json) ? Installation.CreateFrom(json) : null;
            }
        }

        //---------------------------------------------------------------------
        // Catalog, places and maps

        /// <summary>
        /// catalog/zip: the products offered in a zip code; none when it is not served.
        /// </summary>
        public ObservableCollection<CustomerProduct> CatalogFor(string zip)
        {
            var zip5 = Zip5(zip) ?? throw new ApiException(400, "The zip code must have 5 digits.");

            return new ObservableCollection<CustomerProduct>(Catalog.ProductsFor(zip5).Select(BuildProduct));
        }

        /// <summary>
        /// places/autocomplete: the known addresses whose description holds the input, nearest first
        /// when a location is given.
        /// </summary>
        public List<PlaceMatch> Autocomplete(string input, string latitude, string longitude)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return new List<PlaceMatch>();
            }

            IEnumerable<AddressData> matches = Addresses.Where(a => a.Description.Contains(input.Trim(), StringComparison.OrdinalIgnoreCase));

            if (double.TryParse(latitude, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat) &&
                double.TryParse(longitude, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng))
            {
                matches = matches.OrderBy(a => Math.Pow(a.Latitude - lat, 2) + Math.Pow(a.Longitude - lng, 2));
            }

            return matches.Take(5).Select(a => new PlaceMatch
            {
                Description = a.Description,
                MainText = a.StreetAddress1,
                SecondaryText = $"{a.City}, {a.State} {a.ZipCode}, USA",
                PlaceId = a.PlaceId
            }).ToList();
        }

        /// <summary>
        /// catalog/location: the street address of a place, when its zip is served and the product
        /// (if given) is offered there; 404 otherwise.
        /// </summary>
        public StreetAddress ServiceableAddress(string placeId, string productId)
        {
            var place = Addresses.FirstOrDefault(a => a.PlaceId == placeId)
                ?? throw new ApiException(404, "Unknown place.");
            var offered = Catalog.ProductsFor(place.ZipCode);

            if (offered.Count == 0)
            {
                throw new ApiException(404, $"Zip code {place.ZipCode} is not served.");
            }

            var product = StripKey(productId, CustomerProduct.PersistedType);

            if (!string.IsNullOrEmpty(product) && !offered.Any(p => p.Id == product))
            {
                throw new ApiException(404, $"Product {product} is not offered in zip code {place.ZipCode}.");
            }

            return new StreetAddress
            {
                StreetAddress1 = place.StreetAddress1,
                City = place.City,
                State = place.State,
                ZipCode = place.ZipCode,
                Country = Country.US,
                Latitude = place.Latitude,
                Longitude = place.Longitude
            };
        }

        /// <summary>
        /// staticmaps: checks the arguments and returns the URL of the map image (no real map).
        /// </summary>
        public static string StaticMapUrl(string baseUrl, string center, string zoom, string size, string markers)
        {
            if (string.IsNullOrWhiteSpace(center))
            {
                throw new ApiException(400, "center is required.");
            }

            if (!int.TryParse(zoom, out var zoomLevel) || zoomLevel < 0 || zoomLevel > 21)
            {
                throw new ApiException(400, "zoom must be 0 to 21.");
            }

            var parts = (size ?? "").Split('x');

            if (parts.Length != 2 || !int.TryParse(parts[0], out var width) || !int.TryParse(parts[1], out var height) ||
                width < 1 || width > 640 || height < 1 || height > 640)
            {
                throw new ApiException(400, "size must be WIDTHxHEIGHT, at most 640x640.");
            }

            var url = $"{baseUrl}/v1/staticmaps/image?center={Uri.EscapeDataString(center)}&zoom={zoomLevel}&size={width}x{height}";

            return string.IsNullOrEmpty(markers) ? url : url + "&markers=" + Uri.EscapeDataString(markers);
        }

        //---------------------------------------------------------------------
        // Status

        /// <summary>
        /// status/check: the override if set, else settings.json read afresh. An outage (Error) wins;
        /// then a build below MinimumVersion is told to update (Info: the app's InfoStatusPage is the
        /// one with the Update button); then the configured status.
        /// </summary>
        public MivolinStatus CheckStatus(int version)
        {
            var status = StatusOverride ?? ReadSettingsFile().Status ?? new StatusSettings();

            if (status.Status == StatusMessageType.Error)
            {
                return new MivolinStatus
                {
                    Status = StatusMessageType.Error,
                    Message = string.IsNullOrEmpty(status.Message) ? "Mivolin is currently unavailable. Please try again later." : status.Message,
                    CanContinue = false,
                    Page = "error"
                };
            }

            if (version < status.MinimumVersion)
            {
                return new MivolinStatus
                {
                    Status = StatusMessageType.Info,
                    Message = "This version of Mivolin is no longer supported. Please update the app to continue.",
                    CanContinue = false,
                    Page = "update"
                };
            }

            return new MivolinStatus
            {
                Status = status.Status,
                Message = status.Message ?? "",
                CanContinue = true,
                Page = status.Status == StatusMessageType.Info ? "info" : ""
            };
        }

        /// <summary>
        /// status/check/settings: the holidays of settings.json, read afresh.
        /// </summary>
        public MivolinSettings CheckSettings()
        {
            return new MivolinSettings
            {
                Id = "settings",
                Holidays = new ObservableCollection<Holiday>((ReadSettingsFile().Holidays ?? new List<HolidaySettings>())
                    .Select(h => new Holiday { Name = h.Name, Date = h.Date.Date, HolidayType = h.Type }))
            };
        }

        /// <summary>
        /// Reads settings.json again (a person may edit it while the server runs); keeps the last good
        /// copy when the file cannot be read.
        /// </summary>
        public ApiSettings ReadSettingsFile()
        {
            try
            {
                var settings = DataFiles.Read<ApiSettings>(dataDirectory, "settings.json");

                lock (sync)
                {
                    lastGoodSettings = settings;
                }

                return settings;
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine($"[api] {e.Message}; using the last good settings");

                lock (sync)
                {
                    return lastGoodSettings;
                }
            }
        }

        //---------------------------------------------------------------------
        // Helpers

        /// <summary>
        /// Returns +1 and the ten digits of a US phone number given as calling code and number, or
        /// as one string in any format (+1-5551234567, (555) 123-4567...); null when it is not one.
        /// </summary>
        public static string NormalizePhone(string callingCode, string number)
        {
            var digits = new string(((callingCode ?? "") + (number ?? "")).Where(char.IsDigit).ToArray());

            if (digits.Length == 10)
            {
                digits = "1" + digits;
            }

            return digits.Length == 11 && digits[0] == '1' ? "+" + digits : null;
        }

        /// <summary>
        /// Returns the five-digit zip code of 98101 or 98101-1234, or null.
        /// </summary>
        public static string Zip5(string zip)
        {
            var text = zip?.Trim() ?? "";

            if (text.Length >= 5 && text.Take(5).All(char.IsDigit) && (text.Length == 5 || (text.Length == 10 && text[5] == '-' && text.Skip(6).All(char.IsDigit))))
            {
                return text.Substring(0, 5);
            }

            return null;
        }

        /// <summary>
        /// Returns an id given as it is or as a model key ("type::id").
        /// </summary>
        public static string StripKey(string value, string persistedType)
        {
            var prefix = persistedType + "::";

            return value != null && value.StartsWith(prefix, StringComparison.Ordinal) ? value.Substring(prefix.Length) : value;
        }

        /// <summary>
        /// Returns the model key of an account id, as the app sends it ("ca::id").
        /// </summary>
        public static string AccountKey(string accountId)
        {
            return Neon.Data.RoundtripDataHelper.GetPersistedKey(CustomerConsumerAccount.PersistedType, accountId);
        }

        private AccountRecord OwnAccount(UserRecord caller, string accountId)
        {
            if (string.IsNullOrEmpty(accountId))
            {
                throw new ApiException(400, "accountId is required.");
            }

            if (StripKey(accountId, CustomerConsumerAccount.PersistedType) != caller.AccountId)
            {
                throw new ApiException(403, "This account is not yours.");
            }

            return accounts[caller.AccountId];
        }

        private void SendCode(UserRecord user)
        {
            var now = UtcNow();

            user.Code = RandomNumberGenerator.GetInt32(100000, 1000000);
            user.CodeExpiresUtc = now.AddMinutes(Settings.SmsCodeLifetimeMinutes);

            var sms = new SentSms
            {
                To = user.Phone,
                Code = user.Code.Value,
                Text = $"Your Mivolin code is {user.Code.Value}",
                SentUtc = now
            };

            outbox.Add(sms);
            Console.WriteLine($"[sms] to {sms.To}: {sms.Text}");
        }

        private SymmetricSecurityKey SigningKey()
        {
            return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Settings.JwtSecret));
        }

        private string CreateToken(UserRecord user)
        {
            var claims = new[]
            {
                new Claim("uid", user.Id),
                new Claim("aid", user.AccountId),
                new Claim(JwtRegisteredClaimNames.Jti, NewId())
            };

            return new JwtSecurityTokenHandler().WriteToken(JwtHandler.CreateToken(claims, SigningKey()));
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("d");
        }

        private string NewUniqueCode(string prefix)
        {
            while (true)
            {
                var code = prefix + new string(Enumerable.Range(0, 5).Select(_ => Alphabet[RandomNumberGenerator.GetInt32(Alphabet.Length)]).ToArray());

                if (!accounts.Values.Any(a => a.ReferralCode == code || a.Rewards.ContainsKey(code)) &&
                    !Discounts.Codes.Any(d => string.Equals(d.Code, code, StringComparison.OrdinalIgnoreCase)))
                {
                    return code;
                }
            }
        }

        private static CustomerPrice Money(decimal amount)
        {
            return new CustomerPrice { Amount = amount, Currency = Currency.USD, Symbol = "$" };
        }

        private User BuildUser(UserRecord user)
        {
            return new User
            {
                Id = user.Id,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Phone = new Phone
                {
                    CallingCode = "+1",
                    Number = user.Number,
                    Type = PhoneType.Mobile,
                    IsVerified = user.VerifiedUtc.HasValue,
                    VerificationTimeUtc = user.VerifiedUtc
                },
                Email = user.Email == null ? null : new Email { Address = user.Email, Default = true, IsVerified = false, MarketingOptOut = user.MarketingOptOut },
                InstallationIds = new ObservableCollection<string>(user.InstallationIds),
                SignupDate = user.SignupUtc,
                LastActive = user.LastActiveUtc,
                UserRole = UserRole.Standard
            };
        }

        private CustomerConsumerAccount BuildAccount(AccountRecord account)
        {
            var user = usersById[account.UserId];
            var name = $"{user.FirstName} {user.LastName}".Trim();
            var welcome = WelcomeDiscountFor(account);
            var available = new ObservableCollection<DiscountCode>();

            if (welcome != null)
            {
                available.Add(welcome);
            }

            foreach (var reward in account.Rewards)
            {
                available.Add(BuildDiscountCode(reward.Key, reward.Value, account.History.Count(h => h.Id == reward.Key)));
            }

            return new CustomerConsumerAccount
            {
                Id = account.Id,
                Users = new ObservableCollection<AccountUser> { new AccountUser { UserId = user.Id, Role = UserRole.Standard } },
                Name = name.Length > 0 ? name : user.Phone,
                Addresses = new ObservableCollection<StreetAddress>(account.Addresses.Select(StreetAddress.CreateFrom)),
                Phones = new ObservableCollection<Phone> { BuildUser(user).Phone },
                Emails = user.Email == null ? new ObservableCollection<Email>() : new ObservableCollection<Email> { BuildUser(user).Email },
                CreationDate = account.CreatedUtc,
                Status = user.Blocked ? AccountStatus.Blocked : (user.VerifiedUtc.HasValue ? AccountStatus.Active : AccountStatus.Pending),
                AbridgedPaymentCards = new ObservableCollection<string>(account.Cards.Select(c => c.Id)),
                NewUserDiscount = welcome,
                ReferralDiscounts = available,
                ReferralDiscount = account.ReferralCode,
                DiscountHistory = new ObservableCollection<ConsumerDiscountHistory>(account.History.Select(h => h.DeepClone())),
                Referrer = account.ReferredBy == null ? null : AccountKey(account.ReferredBy),
                ReferralCount = account.ReferralCount
            };
        }

        private DiscountCode WelcomeDiscountFor(AccountRecord account)
        {
            var welcome = Discounts.Codes.FirstOrDefault(d => string.Equals(d.Code, Discounts.WelcomeCode, StringComparison.OrdinalIgnoreCase));

            if (welcome == null || !welcome.Enabled || account.Orders.Count > 0 || account.History.Any(h => h.Id == welcome.Code))
            {
                return null;
            }

            return BuildDiscountCode(welcome.Code, welcome, 0);
        }

        /// <summary>
        /// Makes the DiscountCode model of a code; a percentage goes as a fraction (10 % is 0.10),
        /// as the app reads it.
        /// </summary>
        private static DiscountCode BuildDiscountCode(string code, DiscountData data, int uses)
        {
            return new DiscountCode
            {
                Id = code,
                DiscountType = data.Type,
                Name = data.Name,
                Description = data.Description,
                Amount = data.Type == DiscountType.Percent ? data.Value / 100m : data.Value,
                UsageLimit = 0,
                Uses = uses,
                AccountUsageLimit = Math.Max(1, data.AccountUsageLimit),
                Enabled = data.Enabled,
                NewCustomers = data.NewCustomers,
                ExpirationDate = data.ExpirationDate
            };
        }

        private CustomerProduct BuildProduct(ProductData product)
        {
            return new CustomerProduct
            {
                Id = product.Id,
                Name = product.Name,
                Details = product.Details,
                Price = Money(product.Price),
                Rank = product.Rank,
                MaxQty = product.MaxQty,
                Labels = new ObservableCollection<KeyValuePair<string, string>> { new KeyValuePair<string, string>("display", product.Display ? "true" : "false") },
                PickUpWindows = new ObservableCollection<TimeWindow>(product.PickUpWindows.Select(BuildWindow)),
                DeliveryWindows = new ObservableCollection<TimeWindow>(product.DeliveryWindows.Select(BuildWindow)),
                SpecialInstructions = new ObservableCollection<CustomerSpecialInstruction>(product.SpecialInstructions.Select(BuildInstruction)),
                ExtraSpecialInstructions = new ObservableCollection<CustomerSpecialInstruction>(product.ExtraSpecialInstructions.Select(BuildInstruction)),
                MinTurnaroundTime = TimeSpan.FromHours(product.MinTurnaroundHours),
                MaxTurnaroundTime = TimeSpan.FromHours(product.MaxTurnaroundHours)
            };
        }

        private static TimeWindow BuildWindow(WindowData window)
        {
            return new TimeWindow
            {
                Id = window.Id,
                StartTime = DataFiles.ParseTime(window.Start),
                EndTime = DataFiles.ParseTime(window.End),
                Description = window.Description
            };
        }

        private static CustomerSpecialInstruction BuildInstruction(InstructionData instruction)
        {
            return new CustomerSpecialInstruction
            {
                Name = instruction.Name,
                Type = instruction.Type,
                Options = new ObservableCollection<CustomerSpecialInstructionOption>(instruction.Options.Select(o => new CustomerSpecialInstructionOption
                {
                    Name = o.Name,
                    Group = instruction.Name,
                    IsSelected = o.Default,
                    Price = o.Price.HasValue ? Money(o.Price.Value) : null
                }))
            };
        }
    }
}
