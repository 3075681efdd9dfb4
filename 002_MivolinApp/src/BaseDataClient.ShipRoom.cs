/*
 * Exposes the shipment endpoints under /v1/shipments. A generic Shipment can be created and
 * fetched by id. Two duffel kinds, standard and express, each have create, filtered list, fetch by
 * id and update by id. Every method awaits SyncContext.ClearAsync, uses the call's retry policy if
 * given and the stored one otherwise, and sends one request through the JsonClient shared with the
 * owning BaseDataClient. The standard and express sets mirror each other, differing only in path
 * segment and model type. Each typed method has an Unsafe twin that returns the raw JsonResponse.
 */
using System;
using System.Diagnostics.Contracts;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Neon.Common;
using Neon.Collections;
using Neon.Data;
using Neon.Diagnostics;
using Neon.Retry;
using Neon.Net;
using Neon.Tasks;

using Newtonsoft.Json;
using Neon.ModelGen;

namespace Mivolin.App
{
    public partial class BaseDataClient
    {
        /// <summary>
        /// Direct client for controller <c>ShipRoom</c>.
        /// </summary>
        [GeneratedClient("/v1")]
        public class __ShipRoom : IGeneratedServiceClient
        {
            // IGeneratedServiceClient

            public string GeneratorVersion { get { return "2.1.0:1"; } }

            //-----------------------------------------------------------
            // code implementation

            private JsonClient     client;
            /// <summary>
            /// Fallback retry policy for every shipment call whose _retryPolicy is null.
            /// BaseDataClient builds a new ShipRoom when its policy changes, so this field is never
            /// reassigned.
            /// </summary>
            private IRetryPolicy   retryPolicy;

            /// <summary>
            /// Internal constructor.
            /// </summary>
            /// <param name="client">The user service client.</param>
            /// <param name="retryPolicy">Optional retry policy.</param>
            internal __ShipRoom(JsonClient client, IRetryPolicy retryPolicy = null)
            {
                // The JsonClient shared with the owning BaseDataClient; its base address and
                // timeout apply to every shipment request.
                this.client = client;
                // Stored without a null check.
                this.retryPolicy = retryPolicy;
            }

            /// <summary>
            /// Creates a new <see cref="Shipment"/>.
            /// </summary>
            /// <param name="shipment">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateShipmentAsync", Returns = typeof(Shipment), RouteTemplate = "shipments", HttpMethod = "POST")]
            public async Task<Shipment> CreateShipmentAsync([GeneratedParam(PassAs.Body)]Shipment shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The shipment is serialized by RoundtripDataHelper into the POST body for
                // /v1/shipments. Shipment.CreateFrom builds the returned Shipment from the reply,
                // so values the service fills in appear there.
                await SyncContext.ClearAsync;return Shipment.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="Shipment"/>.
            /// </summary>
            /// <param name="shipment">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateShipmentAsync([GeneratedParam(PassAs.Body)]Shipment shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateShipmentAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="ShipStandardDuffel"/>.
            /// </summary>
            /// <param name="shipment">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateStandardDuffelShipmentAsync", Returns = typeof(ShipStandardDuffel), RouteTemplate = "shipments/duffels/standard", HttpMethod = "POST")]
            public async Task<ShipStandardDuffel> CreateStandardDuffelShipmentAsync([GeneratedParam(PassAs.Body)]ShipStandardDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // POST to /v1/shipments/duffels/standard with the ShipStandardDuffel as the body.
                // CreateFrom builds the returned duffel from the reply rather than echoing the
                // argument.
                await SyncContext.ClearAsync;return ShipStandardDuffel.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="ShipStandardDuffel"/>.
            /// </summary>
            /// <param name="shipment">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateStandardDuffelShipmentAsync([GeneratedParam(PassAs.Body)]ShipStandardDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateStandardDuffelShipmentAsync, reply unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="Shipment"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetShipmentByIdAsync", Returns = typeof(Shipment), RouteTemplate = "shipments/{id}", HttpMethod = "GET")]
            public async Task<Shipment> GetShipmentByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The id is escaped into one segment after shipments, so an id of
                // "duffels/standard" is sent as duffels%2Fstandard and cannot reach the duffel
                // routes. A null id throws before sending.
                await SyncContext.ClearAsync;return Shipment.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="Shipment"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetShipmentByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetShipmentByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="ShipStandardDuffel"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="pending"></param>
            /// <param name="accountId"></param>
            [GeneratedMethod(DefinedAs = "GetStandardDuffelShipmentsAsync", Returns = typeof(ObservableCollection<ShipStandardDuffel>), RouteTemplate = "shipments/duffels/standard", HttpMethod = "GET")]
            public async Task<ObservableCollection<ShipStandardDuffel>> GetStandardDuffelShipmentsAsync(
                [GeneratedParam(PassAs.Query, Name = "pending")] bool? pending = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The query starts empty and gains an entry per non-null argument; with both
                // arguments null the GET lists standard duffels with no filter.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // pending is a bool?: null omits it, while false is added and sent. False and null
                // therefore ask for different things.
                if (pending != null) { args.Add("pending", pending); }
                // accountId is skipped only when null; an empty string is still added.
                if (accountId != null) { args.Add("accountId", accountId); }
                // GET on /v1/shipments/duffels/standard, the same path the standard create posts
                // to, so the verb alone selects listing.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // As<T> reads the reply as an ObservableCollection of ShipStandardDuffel.
                return response.As<ObservableCollection<ShipStandardDuffel>>();
            }

            /// <summary>
            /// Retrieves all <see cref="ShipStandardDuffel"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="pending"></param>
            /// <param name="accountId"></param>

            public async Task<JsonResponse> UnsafeGetStandardDuffelShipmentsAsync(
                [GeneratedParam(PassAs.Query, Name = "pending")] bool? pending = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Builds the same two possible arguments as GetStandardDuffelShipmentsAsync; the
                // two methods have to stay in step.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // Same pending rule: only null is left out.
                if (pending != null) { args.Add("pending", pending); }
                // Same accountId rule as the typed method.
                if (accountId != null) { args.Add("accountId", accountId); }
                // Returns the JsonResponse from the standard duffel list unconverted.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="ShipStandardDuffel"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetShipStandardDuffelByIdAsync", Returns = typeof(ShipStandardDuffel), RouteTemplate = "shipments/duffels/standard/{id}", HttpMethod = "GET")]
            public async Task<ShipStandardDuffel> GetShipStandardDuffelByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The escaped id follows shipments/duffels/standard/, and a null id throws before
                // sending. CreateFrom builds a ShipStandardDuffel from the reply.
                await SyncContext.ClearAsync;return ShipStandardDuffel.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="ShipStandardDuffel"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetShipStandardDuffelByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetShipStandardDuffelByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="ShipStandardDuffel"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="shipment">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdateStandardDuffelShipmentAsync", Returns = typeof(ShipStandardDuffel), RouteTemplate = "shipments/duffels/standard/{id}", HttpMethod = "PUT")]
            public async Task<ShipStandardDuffel> UpdateStandardDuffelShipmentAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]ShipStandardDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to /v1/shipments/duffels/standard/{id} with the whole duffel as the body.
                // The route id and the body are not checked against each other here, and the
                // result is built from the reply.
                await SyncContext.ClearAsync;return ShipStandardDuffel.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="ShipStandardDuffel"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="shipment">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdateStandardDuffelShipmentAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]ShipStandardDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as UpdateStandardDuffelShipmentAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/standard/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Creates a new <see cref="ShipExpressDuffel"/>.
            /// </summary>
            /// <param name="shipment">The item being created.</param>
            [GeneratedMethod(DefinedAs = "CreateExpressDuffelShipmentAsync", Returns = typeof(ShipExpressDuffel), RouteTemplate = "shipments/duffels/express", HttpMethod = "POST")]
            public async Task<ShipExpressDuffel> CreateExpressDuffelShipmentAsync([GeneratedParam(PassAs.Body)]ShipExpressDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // POST to /v1/shipments/duffels/express with the ShipExpressDuffel as the body;
                // the express counterpart of CreateStandardDuffelShipmentAsync.
                await SyncContext.ClearAsync;return ShipExpressDuffel.CreateFrom(await client.PostAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Creates a new <see cref="ShipExpressDuffel"/>.
            /// </summary>
            /// <param name="shipment">The item being created.</param>

            public async Task<JsonResponse> UnsafeCreateExpressDuffelShipmentAsync([GeneratedParam(PassAs.Body)]ShipExpressDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same POST as CreateExpressDuffelShipmentAsync, reply unconverted.
                await SyncContext.ClearAsync;return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves all <see cref="ShipExpressDuffel"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="pending"></param>
            /// <param name="accountId"></param>
            [GeneratedMethod(DefinedAs = "GetExpressDuffelShipmentsAsync", Returns = typeof(ObservableCollection<ShipExpressDuffel>), RouteTemplate = "shipments/duffels/express", HttpMethod = "GET")]
            public async Task<ObservableCollection<ShipExpressDuffel>> GetExpressDuffelShipmentsAsync(
                [GeneratedParam(PassAs.Query, Name = "pending")] bool? pending = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Express list: same empty-start argument building as the standard list.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // A null pending is omitted, while true or false is sent.
                if (pending != null) { args.Add("pending", pending); }
                // accountId is added only when non-null.
                if (accountId != null) { args.Add("accountId", accountId); }
                // GET on /v1/shipments/duffels/express, shared with the express create and told
                // apart by the verb.
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
                // Reads the reply as an ObservableCollection of ShipExpressDuffel.
                return response.As<ObservableCollection<ShipExpressDuffel>>();
            }

            /// <summary>
            /// Retrieves all <see cref="ShipExpressDuffel"/> matching by criteria (which may be <c>null</c>).
            /// </summary>
            /// <param name="pending"></param>
            /// <param name="accountId"></param>

            public async Task<JsonResponse> UnsafeGetExpressDuffelShipmentsAsync(
                [GeneratedParam(PassAs.Query, Name = "pending")] bool? pending = default,
                [GeneratedParam(PassAs.Query, Name = "accountId")] string accountId = default,
                CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same arguments as GetExpressDuffelShipmentsAsync.
                await SyncContext.ClearAsync;var args = new ArgDictionary();
                // pending follows the same null rule.
                if (pending != null) { args.Add("pending", pending); }
                // accountId follows the same null rule.
                if (accountId != null) { args.Add("accountId", accountId); }
                // Returns the JsonResponse from the express list unconverted.
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express", args: args, cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Retrieves an individual <see cref="ShipExpressDuffel"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            [GeneratedMethod(DefinedAs = "GetShipExpressDuffelByIdAsync", Returns = typeof(ShipExpressDuffel), RouteTemplate = "shipments/duffels/express/{id}", HttpMethod = "GET")]
            public async Task<ShipExpressDuffel> GetShipExpressDuffelByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // The escaped id follows shipments/duffels/express/, and a null id throws before
                // sending. CreateFrom builds a ShipExpressDuffel from the reply.
                await SyncContext.ClearAsync;return ShipExpressDuffel.CreateFrom(await client.GetAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Retrieves an individual <see cref="ShipExpressDuffel"/> by its GUID.
            /// </summary>
            /// <param name="id">Identifies the item.</param>

            public async Task<JsonResponse> UnsafeGetShipExpressDuffelByIdAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Raw twin of GetShipExpressDuffelByIdAsync.
                await SyncContext.ClearAsync;return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express/{Uri.EscapeDataString(id)}", cancellationToken: _cancellationToken, logActivity: _logActivity);
            }

            /// <summary>
            /// Updates an existing <see cref="ShipExpressDuffel"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="shipment">The item being updated.</param>
            [GeneratedMethod(DefinedAs = "UpdateExpressDuffelShipmentAsync", Returns = typeof(ShipExpressDuffel), RouteTemplate = "shipments/duffels/express/{id}", HttpMethod = "PUT")]
            public async Task<ShipExpressDuffel> UpdateExpressDuffelShipmentAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]ShipExpressDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // PUT to /v1/shipments/duffels/express/{id} with the duffel as the body, mirroring
                // the standard update. The returned object comes from the reply.
                await SyncContext.ClearAsync;return ShipExpressDuffel.CreateFrom(await client.PutAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity));
            }

            /// <summary>
            /// Updates an existing <see cref="ShipExpressDuffel"/>.
            /// </summary>
            /// <param name="id">Identifies the item.</param>
            /// <param name="shipment">The item being updated.</param>

            public async Task<JsonResponse> UnsafeUpdateExpressDuffelShipmentAsync([GeneratedParam(PassAs.Route, Name = "id")]string id, [GeneratedParam(PassAs.Body)]ShipExpressDuffel shipment, CancellationToken _cancellationToken = default(CancellationToken), IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default(LogActivity))
            {
                // Same PUT as UpdateExpressDuffelShipmentAsync, returning the JsonResponse.
                await SyncContext.ClearAsync;return await client.PutUnsafeAsync(_retryPolicy ?? retryPolicy, $"/v1/shipments/duffels/express/{Uri.EscapeDataString(id)}", Neon.Data.RoundtripDataHelper.Serialize(shipment), cancellationToken: _cancellationToken, logActivity: _logActivity);
            }
        }
    }
}
