// Part of the customer API stand-in (stubs/CustomerApi): startup, the request log, the Bearer
// check and the route table. Run it (http://127.0.0.1:8300 unless --urls or ASPNETCORE_URLS says
// otherwise), or start it in-process:
//     var app = CustomerApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
//     await app.StartAsync();
//     var address = CustomerApiServer.Address(app);   // e.g. http://127.0.0.1:41234
//     var state = CustomerApiServer.State(app);       // outbox, status override, clock...

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Mivolin.App;

using Neon.Data;

using Newtonsoft.Json;

namespace CustomerApi
{
    /// <summary>
    /// Runs the customer API stand-in.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Serves until stopped (Ctrl+C).
        /// </summary>
        public static void Main(string[] args)
        {
            CustomerApiServer.Build(args).Run();
        }
    }

    /// <summary>
    /// Builds the customer API stand-in and reaches into a running one.
    /// </summary>
    public static class CustomerApiServer
    {
        /// <summary>Where it listens unless --urls or ASPNETCORE_URLS says otherwise.</summary>
        public const string DefaultUrl = "http://127.0.0.1:8300";

        private static readonly byte[] MapImage = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>
        /// Builds the server from command-line arguments: the standard --urls, and --DataDirectory
        /// for data files other than the Data/ folder beside the program.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });

            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DefaultUrl);
            }

            builder.Logging.ClearProviders();
            builder.Services.AddSingleton(new ApiState(builder.Configuration["DataDirectory"] ?? Path.Combine(AppContext.BaseDirectory, "Data")));

            var app = builder.Build();
            var state = app.Services.GetRequiredService<ApiState>();

            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"[api] customer API stand-in listening on {string.Join(", ", app.Urls)}"));
            app.Use(LogRequest);
            app.Use(AnswerErrors);
            app.Use((context, next) => CheckBearer(state, context, next));
            MapRoutes(app, state);

            return app;
        }

        /// <summary>
        /// The state of a built server.
        /// </summary>
        public static ApiState State(WebApplication app)
        {
            return app.Services.GetRequiredService<ApiState>();
        }

        /// <summary>
        /// The address a started server listens on, e.g. http://127.0.0.1:41234 (the real port when
        /// it was started on port 0).
        /// </summary>
        public static string Address(WebApplication app)
        {
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
        }

        private static void MapRoutes(WebApplication app, ApiState state)
        {
            // Status (no token).
            app.MapGet("/v1/status/check", (HttpContext c) =>
                Json(state.CheckStatus(int.TryParse(c.Request.Query["version"], out var version) ? version : throw new ApiException(400, "version must be a number."))));
            app.MapGet("/v1/status/check/settings", () => Json(state.CheckSettings()));

            // Catalog: the zip code comes as a JSON string (no token); the address check needs one.
            app.MapPost("/v1/catalog/zip", Async(async c => Json(state.CatalogFor(ReadJsonString(await Body(c))))));
            app.MapGet("/v1/catalog/location", (HttpContext c) => Json(state.ServiceableAddress(c.Request.Query["placeId"], c.Request.Query["productId"])));

            // Users: sign-up and verification need no token.
            app.MapPost("/v1/users/signup/phone", Async(async c => Json(state.SignupPhone(Parse(await Body(c), CustomerAppSignupPhonePayload.CreateFrom)))));
            app.MapPost("/v1/users/signup/verify", Async(async c => Json(state.VerifyPhone(Parse(await Body(c), SMSVerificationPayload.CreateFrom)))));
            app.MapPost("/v1/users/resendVerificationCode", (HttpContext c) => Json(state.ResendCode(c.Request.Query["phoneNumber"])));
            app.MapGet("/v1/users/current", (HttpContext c) => Json(state.CurrentInfo(Caller(c), NullIfEmpty(c.Request.Query["targetAccountId"]))));
            app.MapPost("/v1/users/{id}/name", async (HttpContext c, string id) => Json(state.UpdateName(Caller(c), id, Parse(await Body(c), User.CreateFrom))));

            // Checkout and orders.
            app.MapPost("/v1/checkout/consumer", Async(async c => Json(state.Checkout(Caller(c), Parse(await Body(c), CustomerOrder.CreateFrom)))));
            app.MapPost("/v1/orders", Async(async c => Json(state.PlaceOrder(Caller(c), Parse(await Body(c), PlaceCustomerOrderPayload.CreateFrom)))));
            app.MapGet("/v1/orders/account/{accountId}", (HttpContext c, string accountId) =>
                Json(state.OrdersOf(Caller(c), accountId, c.Request.Query.ContainsKey("count") ? (int.TryParse(c.Request.Query["count"], out var count) ? count : 0) : 5)));
            app.MapGet("/v1/orders/{id}", (HttpContext c, string id) => Json(state.OrderById(Caller(c), id)));

            // Maps and places.
            app.MapGet("/v1/staticmaps", (HttpContext c) => Json(ApiState.StaticMapUrl(
                $"{c.Request.Scheme}://{c.Request.Host}", c.Request.Query["center"], c.Request.Query["zoom"], c.Request.Query["size"], c.Request.Query["markers"])));
            app.MapGet("/v1/staticmaps/image", () => Results.Bytes(MapImage, "image/png"));
            app.MapGet("/v1/places/autocomplete", (HttpContext c) =>
                Json(state.Autocomplete(c.Request.Query["input"], c.Request.Query["latitude"], c.Request.Query["longitude"])));

            // Payments and cards.
            app.MapGet("/v1/payments/stripePublishableKey", () => Json(state.Settings.StripePublishableKey));
            app.MapPost("/v1/payments/verify", Async(async c => Json(state.VerifyPaymentMethod(Caller(c), Parse(await Body(c), PaymentMethodVerificationPayload.CreateFrom)))));
            app.MapGet("/v1/payments/{paymentMethodId}/verificationResult", (HttpContext c, string paymentMethodId) => Json(state.VerificationResult(Caller(c), paymentMethodId)));
            app.MapDelete("/v1/abridgedPaymentCards/delete/{cardId}", (HttpContext c, string cardId) =>
            {
                state.DeleteCard(Caller(c), cardId, c.Request.Query["accountId"]);

                return Results.NoContent();
            });

            // Push installations.
            app.MapPut("/v1/installations/create", Async(async c => Json(state.PutInstallation(Caller(c), Parse(await Body(c), Installation.CreateFrom)))));

            // The Stripe stand-in endpoint (its own key and error format).
            app.MapPost("/stripe/v1/payment_methods", Async(async c => Stripe(state.StripeCreate(false, c.Request.Headers.Authorization, c.Request.Headers["Idempotency-Key"], await Body(c)))));
            app.MapPost("/stripe/v1/tokens", Async(async c => Stripe(state.StripeCreate(true, c.Request.Headers.Authorization, c.Request.Headers["Idempotency-Key"], await Body(c)))));
        }

        /// <summary>
        /// Types an async handler that takes only the context, so that it is mapped as a handler
        /// whose IResult is answered, not as a RequestDelegate whose result is dropped.
        /// </summary>
        private static Delegate Async(Func<HttpContext, Task<IResult>> handler)
        {
            return handler;
        }

        private static bool IsPublic(string path)
        {
            return !path.StartsWith("/v1/", StringComparison.Ordinal)
                || path.StartsWith("/v1/status/", StringComparison.Ordinal)
                || path == "/v1/catalog/zip"
                || path.StartsWith("/v1/users/signup/", StringComparison.Ordinal)
                || path == "/v1/users/resendVerificationCode"
                || path == "/v1/staticmaps/image";
        }

        private static async Task LogRequest(HttpContext context, Func<Task> next)
        {
            var watch = Stopwatch.StartNew();

            try
            {
                await next();
            }
            finally
            {
                Console.WriteLine($"[api] {context.Request.Method} {context.Request.Path} {context.Response.StatusCode} ({watch.ElapsedMilliseconds} ms)");
            }
        }

        private static async Task AnswerErrors(HttpContext context, Func<Task> next)
        {
            try
            {
                await next();
            }
            catch (Exception e) when (!context.Response.HasStarted)
            {
                var status = e is ApiException refusal ? refusal.StatusCode : 500;

                if (status == 500)
                {
                    Console.WriteLine($"[api] error: {e}");
                }

                if (status == 401)
                {
                    context.Response.Headers.WWWAuthenticate = "Bearer";
                }

                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(JsonConvert.SerializeObject(new { error = e.Message }));
            }
        }

        private static Task CheckBearer(ApiState state, HttpContext context, Func<Task> next)
        {
            if (!IsPublic(context.Request.Path.Value ?? "/"))
            {
                context.Items[typeof(UserRecord)] = state.Authenticate(context.Request.Headers.Authorization);
            }

            return next();
        }

        private static UserRecord Caller(HttpContext context)
        {
            return context.Items[typeof(UserRecord)] as UserRecord ?? throw new ApiException(401, "A Bearer token is required.");
        }

        private static async Task<string> Body(HttpContext context)
        {
            using (var reader = new StreamReader(context.Request.Body))
            {
                return await reader.ReadToEndAsync();
            }
        }

        /// <summary>
        /// Reads a body with the model's own CreateFrom; 400 when it is not one.
        /// </summary>
        private static T Parse<T>(string body, Func<string, T> createFrom)
        {
            try
            {
                return createFrom(body);
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException || e is FormatException || e is InvalidCastException)
            {
                throw new ApiException(400, $"The body is not a {typeof(T).Name}: {e.Message}");
            }
        }

        /// <summary>
        /// Reads a body that is a JSON string (or number) literal, e.g. "98101".
        /// </summary>
        private static string ReadJsonString(string body)
        {
            try
            {
                var token = Newtonsoft.Json.Linq.JToken.Parse(body);

                if (token.Type == Newtonsoft.Json.Linq.JTokenType.String || token.Type == Newtonsoft.Json.Linq.JTokenType.Integer)
                {
                    return token.ToString();
                }
            }
            catch (JsonException)
            {
                // Answered below.
            }

            throw new ApiException(400, "The body must be a JSON string.");
        }

        private static string NullIfEmpty(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// Answers a model, collection, string, number or enum as the models' own JSON.
        /// </summary>
        private static IResult Json(object value)
        {
            return Results.Text(RoundtripDataHelper.Serialize(value), "application/json");
        }

        private static IResult Stripe(StripeAnswer answer)
        {
            return Results.Text(answer.Json, "application/json", statusCode: answer.Status);
        }
    }
}
