// Stand-in for Stripe.net: the HTTP part, one shared HttpClient posting JSON.

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace Stripe
{
    /// <summary>
    /// Posts requests to <see cref="StripeConfiguration.ApiBase"/> and reads the answers.
    /// </summary>
    internal static class StripeClient
    {
        private static readonly HttpClient http = new HttpClient();

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Posts the options as JSON to the path and returns the answer read as <typeparamref name="T"/>.
        /// </summary>
        public static async Task<T> PostAsync<T>(string path, object options, RequestOptions requestOptions)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            string apiKey = StripeConfiguration.ApiKey;

            if (string.IsNullOrEmpty(apiKey))
            {
                throw new StripeException(new StripeError { Type = "invalid_request_error", Message = "No API key provided. Set StripeConfiguration.ApiKey." });
            }

            using (var request = new HttpRequestMessage(HttpMethod.Post, StripeConfiguration.ApiBase.TrimEnd('/') + path))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);

                if (!string.IsNullOrEmpty(requestOptions?.IdempotencyKey))
                {
                    request.Headers.Add("Idempotency-Key", requestOptions.IdempotencyKey);
                }

                // The options are sent as a JSON body with null properties left out; Stripe.net
                // instead form-encodes them, which is the format Stripe's API reads.
                request.Content = new StringContent(JsonConvert.SerializeObject(options, settings), Encoding.UTF8, "application/json");

                using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    if (response.IsSuccessStatusCode)
                    {
                        return JsonConvert.DeserializeObject<T>(text);
                    }

                    throw new StripeException(ReadError(text, response));
                }
            }
        }

        private static StripeError ReadError(string text, HttpResponseMessage response)
        {
            StripeError error = null;

            try
            {
                error = JsonConvert.DeserializeObject<ErrorAnswer>(text)?.Error;
            }
            catch (JsonException)
            {
                // Not the JSON error of a Stripe answer; described below from the status.
            }

            if (error == null || string.IsNullOrEmpty(error.Message))
            {
                error = new StripeError
                {
                    Type = error?.Type ?? "api_error",
                    Code = error?.Code,
                    Message = $"Stripe answered {(int)response.StatusCode} {response.ReasonPhrase}."
                };
            }

            return error;
        }

        private class ErrorAnswer
        {
            [JsonProperty("error")]
            public StripeError Error { get; set; }
        }
    }
}
