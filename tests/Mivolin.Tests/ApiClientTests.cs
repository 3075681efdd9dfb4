/*
 * Checks how CustomerApiClient builds its requests and reads the answers, against an HttpListener
 * on a loopback port. The serving loop stores the last request line and body in fields and replies
 * with whatever status and answer the test set. Each test therefore sets status and answer first,
 * makes its calls, and then reads requestLine and requestBody. xUnit builds a new instance for
 * each test, so each test gets its own listener and port.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using Mivolin.App;
using Neon.Net;

using Xunit;

namespace Mivolin.Tests
{
    /// <summary>
    /// CustomerApiClient against a small HTTP server that records each request and answers with
    /// a fixed status and body.
    /// </summary>
    public sealed class ApiClientTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly CustomerApiClient client;
        private string requestLine;
        private string requestBody;
        private int status = 200;
        private string answer;

        public ApiClientTests()
        {
            // Port 0 lets the system pick a free port; the socket is stopped at once so that
            // HttpListener can bind that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();

            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The serving loop runs in the background; its task is discarded, so the constructor
            // does not wait for it.
            _ = ServeAsync();

            // The base address ends in /v1, and the request lines checked below begin with /v1/,
            // so the client's paths go under it.
            client = new CustomerApiClient(new System.Net.Http.HttpClient()) { BaseAddress = new Uri($"http://127.0.0.1:{port}/v1") };
        }

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();

                // RawUrl keeps the path and query as they were sent, so the %20 for a space can be
                // compared as it is.
                requestLine = $"{context.Request.HttpMethod} {context.Request.RawUrl}";
                requestBody = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();

                // With no answer set, the body is empty.
                var bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it; the loop then waits for the next request.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public async Task GetSendsQueryArgumentsAndReadsTheAnswer()
        {
            answer = @"[ { ""Description"": ""12 Main St, Springfield"", ""PlaceId"": ""place-12"" } ]";

            // The expected URL has input, latitude and longitude in that order, with the space in
            // "12 Main" sent as %20.
            var matches = (await client.Maps.GetPlacesAutocompleteAsync("12 Main", "47.6", "-122.3")).ToList();

            Assert.Equal("GET /v1/places/autocomplete?input=12%20Main&latitude=47.6&longitude=-122.3", requestLine);
            Assert.Equal("place-12", Assert.Single(matches).PlaceId);
        }

        [Fact]
        public async Task PostSendsTheModelAsBodyAndReadsTheAnswer()
        {
            // The answer has a __T field next to the model's fields; the test needs only
            // TotalIncTax, read back as 42.5m.
            answer = @"{ ""__T"": ""Mivolin.Models.Customer.CustomerOrder"", ""AccountId"": ""account-1"", ""OrderStatus"": ""placed"", ""TotalIncTax"": 42.5 }";

            var result = await client.Checkout.ProcessConsumerCheckoutAsync(new CustomerOrder { AccountId = "account-1", DiscountCode = "SPRING" });

            Assert.Equal("POST /v1/checkout/consumer", requestLine);
            Assert.Contains(@"""DiscountCode"":""SPRING""", requestBody);
            Assert.Equal(42.5m, result.TotalIncTax);
        }

        [Fact]
        public async Task ServerErrorThrowsFromThePlainCallOnly()
        {
            // Both calls get the same 500 answer: the plain call throws an HttpException carrying
            // the status, while the Unsafe call returns a response with IsSuccess false and the
            // raw body in JsonText.
            status = 500;
            answer = @"{ ""error"": ""down"" }";

            var e = await Assert.ThrowsAsync<HttpException>(() => client.Status.CheckMivolinStatusAsync(7, "Android"));
            Assert.Equal(HttpStatusCode.InternalServerError, e.StatusCode);

            var response = await client.Status.UnsafeCheckMivolinStatusAsync(7, "Android");
            Assert.False(response.IsSuccess);
            Assert.Contains("down", response.JsonText);
        }
    }
}
