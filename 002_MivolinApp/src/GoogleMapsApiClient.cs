using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Neon;
using Neon.Collections;
using Neon.Data;
using Neon.Diagnostics;
using Neon.ModelGen;
using Neon.Net;
using Neon.Retry;
using Neon.Tasks;

#if NETSTANDARD || NET461 || NET

using System.Threading;
using Newtonsoft.Json;

#endif


namespace Mivolin.App
{
    /// <summary>
    /// Generated Google Maps API client.
    /// </summary>
    public class GoogleMapsApiClient : IDisposable, IGeneratedServiceClient
    {
        //---------------------------------------------------------------------
        // Nested types

        /// <summary>
        /// Client for the <b>Maps</b> API group..
        /// </summary>
        [GeneratedClient("v1")]
        public class __Maps : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Maps(JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <inheritdoc/>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// returns a static map image URL.
            /// </summary>
            /// <param name="center">The center of the map</param>
            /// <param name="zoom">The zoom level of a static map. Map zooming is based on zero being the entire world</param>
            /// <param name="size">The size of the map</param>
            /// <param name="scale">The map scale</param>
            /// <param name="format">The format of the map export</param>
            /// <param name="maptype">The type of map tile</param>
            /// <param name="language">The language to use for tile labels</param>
            /// <param name="region">The Region code</param>
            /// <param name="markers">Custom marker symbols on the map</param>
            /// <param name="path">Draw a path on the map</param>
            /// <param name="visible">Keep the map centered around specified geographical features</param>
            /// <param name="style">Customize the appearance of the map</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetStaticMapImageAsync", Returns = typeof(string), RouteTemplate = "staticmaps", HttpMethod = "GET")]
            public async Task<string> GetStaticMapImageAsync([GeneratedParam(PassAs.Argument, Name = "center")] string center, [GeneratedParam(PassAs.Argument, Name = "zoom")] string zoom, [GeneratedParam(PassAs.Argument, Name = "size")] string size, [GeneratedParam(PassAs.Argument, Name = "scale")] string scale = null, [GeneratedParam(PassAs.Argument, Name = "format")] string format = null, [GeneratedParam(PassAs.Argument, Name = "maptype")] string maptype = null, [GeneratedParam(PassAs.Argument, Name = "language")] string language = null, [GeneratedParam(PassAs.Argument, Name = "region")] string region = null, [GeneratedParam(PassAs.Argument, Name = "markers")] string markers = null, [GeneratedParam(PassAs.Argument, Name = "path")] string path = null, [GeneratedParam(PassAs.Argument, Name = "visible")] string visible = null, [GeneratedParam(PassAs.Argument, Name = "style")] string style = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "center", center },
                    { "zoom", zoom },
                    { "size", size }
                };
    
                if (scale != null)
                {
                    args.Add("scale", scale);
                }

                if (format != null)
                {
                    args.Add("format", format);
                }

                if (maptype != null)
                {
                    args.Add("maptype", maptype);
                }

                if (language != null)
                {
                    args.Add("language", language);
                }

                if (region != null)
                {
                    args.Add("region", region);
                }

                if (markers != null)
                {
                    args.Add("markers", markers);
                }

                if (path != null)
                {
                    args.Add("path", path);
                }

                if (visible != null)
                {
                    args.Add("visible", visible);
                }

                if (style != null)
                {
                    args.Add("style", style);
                }
                    
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/staticmaps", args, null, _cancellationToken, _logActivity);

                return response.As<string>();
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetStaticMapImageAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="center">The center of the map</param>
            /// <param name="zoom">The zoom level of a static map. Map zooming is based on zero being the entire world</param>
            /// <param name="size">The size of the map</param>
            /// <param name="scale">The map scale</param>
            /// <param name="format">The format of the map export</param>
            /// <param name="maptype">The type of map tile</param>
            /// <param name="language">The language to use for tile labels</param>
            /// <param name="region">The Region code</param>
            /// <param name="markers">Custom marker symbols on the map</param>
            /// <param name="path">Draw a path on the map</param>
            /// <param name="visible">Keep the map centered around specified geographical features</param>
            /// <param name="style">Customize the appearance of the map</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetStaticMapImageAsync([GeneratedParam(PassAs.Argument, Name = "center")] string center, [GeneratedParam(PassAs.Argument, Name = "zoom")] string zoom, [GeneratedParam(PassAs.Argument, Name = "size")] string size, [GeneratedParam(PassAs.Argument, Name = "scale")] string scale = null, [GeneratedParam(PassAs.Argument, Name = "format")] string format = null, [GeneratedParam(PassAs.Argument, Name = "maptype")] string maptype = null, [GeneratedParam(PassAs.Argument, Name = "language")] string language = null, [GeneratedParam(PassAs.Argument, Name = "region")] string region = null, [GeneratedParam(PassAs.Argument, Name = "markers")] string markers = null, [GeneratedParam(PassAs.Argument, Name = "path")] string path = null, [GeneratedParam(PassAs.Argument, Name = "visible")] string visible = null, [GeneratedParam(PassAs.Argument, Name = "style")] string style = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "center", center },
                    { "zoom", zoom },
                    { "size", size }
                };
    
                if (scale != null)
                {
                    args.Add("scale", scale);
                }

                if (format != null)
                {
                    args.Add("format", format);
                }

                if (maptype != null)
                {
                    args.Add("maptype", maptype);
                }

                if (language != null)
                {
                    args.Add("language", language);
                }

                if (region != null)
                {
                    args.Add("region", region);
                }

                if (markers != null)
                {
                    args.Add("markers", markers);
                }

                if (path != null)
                {
                    args.Add("path", path);
                }

                if (visible != null)
                {
                    args.Add("visible", visible);
                }

                if (style != null)
                {
                    args.Add("style", style);
                }
                    
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/staticmaps", args, null, _cancellationToken, _logActivity);;
            }
                    
            /// <summary>
            /// returns a static map image URL in advance of a polyline.
            /// </summary>
            /// <param name="markers">Custom marker symbols on the map</param>
            /// <param name="size">The size of the map</param>
            /// <param name="center">The center of the map</param>
            /// <param name="zoom">The zoom level of a static map. Map zooming is based on zero being the entire world</param>
            /// <param name="scale">The map scale</param>
            /// <param name="format">The format of the map export</param>
            /// <param name="maptype">The type of map tile</param>
            /// <param name="language">The language to use for tile labels</param>
            /// <param name="region">The Region code</param>
            /// <param name="path">Draw a path on the map</param>
            /// <param name="visible">Keep the map centered around specified geographical features</param>
            /// <param name="style">Customize the appearance of the map</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetStaticMapImageMarkersAsync", Returns = typeof(string), RouteTemplate = "staticmaps/markers", HttpMethod = "GET")]
            public async Task<string> GetStaticMapImageMarkersAsync([GeneratedParam(PassAs.Argument, Name = "markers")] string markers, [GeneratedParam(PassAs.Argument, Name = "size")] string size, [GeneratedParam(PassAs.Argument, Name = "center")] string center = null, [GeneratedParam(PassAs.Argument, Name = "zoom")] string zoom = null, [GeneratedParam(PassAs.Argument, Name = "scale")] string scale = null, [GeneratedParam(PassAs.Argument, Name = "format")] string format = null, [GeneratedParam(PassAs.Argument, Name = "maptype")] string maptype = null, [GeneratedParam(PassAs.Argument, Name = "language")] string language = null, [GeneratedParam(PassAs.Argument, Name = "region")] string region = null, [GeneratedParam(PassAs.Argument, Name = "path")] string path = null, [GeneratedParam(PassAs.Argument, Name = "visible")] string visible = null, [GeneratedParam(PassAs.Argument, Name = "style")] string style = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "markers", markers },
                    { "size", size }
                };
    
                if (center != null)
                {
                    args.Add("center", center);
                }

                if (zoom != null)
                {
                    args.Add("zoom", zoom);
                }

                if (scale != null)
                {
                    args.Add("scale", scale);
                }

                if (format != null)
                {
                    args.Add("format", format);
                }

                if (maptype != null)
                {
                    args.Add("maptype", maptype);
                }

                if (language != null)
                {
                    args.Add("language", language);
                }

                if (region != null)
                {
                    args.Add("region", region);
                }

                if (path != null)
                {
                    args.Add("path", path);
                }

                if (visible != null)
                {
                    args.Add("visible", visible);
                }

                if (style != null)
                {
                    args.Add("style", style);
                }
                    
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/staticmaps/markers", args, null, _cancellationToken, _logActivity);

                return response.As<string>();
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetStaticMapImageMarkersAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="markers">Custom marker symbols on the map</param>
            /// <param name="size">The size of the map</param>
            /// <param name="center">The center of the map</param>
            /// <param name="zoom">The zoom level of a static map. Map zooming is based on zero being the entire world</param>
            /// <param name="scale">The map scale</param>
            /// <param name="format">The format of the map export</param>
            /// <param name="maptype">The type of map tile</param>
            /// <param name="language">The language to use for tile labels</param>
            /// <param name="region">The Region code</param>
            /// <param name="path">Draw a path on the map</param>
            /// <param name="visible">Keep the map centered around specified geographical features</param>
            /// <param name="style">Customize the appearance of the map</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetStaticMapImageMarkersAsync([GeneratedParam(PassAs.Argument, Name = "markers")] string markers, [GeneratedParam(PassAs.Argument, Name = "size")] string size, [GeneratedParam(PassAs.Argument, Name = "center")] string center = null, [GeneratedParam(PassAs.Argument, Name = "zoom")] string zoom = null, [GeneratedParam(PassAs.Argument, Name = "scale")] string scale = null, [GeneratedParam(PassAs.Argument, Name = "format")] string format = null, [GeneratedParam(PassAs.Argument, Name = "maptype")] string maptype = null, [GeneratedParam(PassAs.Argument, Name = "language")] string language = null, [GeneratedParam(PassAs.Argument, Name = "region")] string region = null, [GeneratedParam(PassAs.Argument, Name = "path")] string path = null, [GeneratedParam(PassAs.Argument, Name = "visible")] string visible = null, [GeneratedParam(PassAs.Argument, Name = "style")] string style = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "markers", markers },
                    { "size", size }
                };
    
                if (center != null)
                {
                    args.Add("center", center);
                }

                if (zoom != null)
                {
                    args.Add("zoom", zoom);
                }

                if (scale != null)
                {
                    args.Add("scale", scale);
                }

                if (format != null)
                {
                    args.Add("format", format);
                }

                if (maptype != null)
                {
                    args.Add("maptype", maptype);
                }

                if (language != null)
                {
                    args.Add("language", language);
                }

                if (region != null)
                {
                    args.Add("region", region);
                }

                if (path != null)
                {
                    args.Add("path", path);
                }

                if (visible != null)
                {
                    args.Add("visible", visible);
                }

                if (style != null)
                {
                    args.Add("style", style);
                }
                    
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/staticmaps/markers", args, null, _cancellationToken, _logActivity);;
            }
        }

        /// <summary>
        /// Client for the <b>Places</b> API group..
        /// </summary>
        [GeneratedClient("v1")]
        public class __Places : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Places(JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <inheritdoc/>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Retrieves a list of street addresses from a search query.
            /// </summary>
            /// <param name="input">Searches cities and names</param>
            /// <param name="latitude">Optional proximity latitude bias</param>
            /// <param name="longitude">Optional proximity longitude bias</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>A <see cref="System.Collections.Generic.IEnumerable&lt;T&gt;"/> of <see cref="PlaceMatch"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetPlacesAutocompleteAsync", Returns = typeof(System.Collections.Generic.IEnumerable<PlaceMatch>), RouteTemplate = "places/autocomplete", HttpMethod = "GET")]
            public async Task<System.Collections.Generic.IEnumerable<PlaceMatch>> GetPlacesAutocompleteAsync([GeneratedParam(PassAs.Argument, Name = "input")] string input, [GeneratedParam(PassAs.Argument, Name = "latitude")] string latitude = null, [GeneratedParam(PassAs.Argument, Name = "longitude")] string longitude = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "input", input }
                };
    
                if (latitude != null)
                {
                    args.Add("latitude", latitude);
                }

                if (longitude != null)
                {
                    args.Add("longitude", longitude);
                }
                    
                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/places/autocomplete", args, null, _cancellationToken, _logActivity);

                return response.As<System.Collections.Generic.IEnumerable<PlaceMatch>>();
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetPlacesAutocompleteAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="input">Searches cities and names</param>
            /// <param name="latitude">Optional proximity latitude bias</param>
            /// <param name="longitude">Optional proximity longitude bias</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetPlacesAutocompleteAsync([GeneratedParam(PassAs.Argument, Name = "input")] string input, [GeneratedParam(PassAs.Argument, Name = "latitude")] string latitude = null, [GeneratedParam(PassAs.Argument, Name = "longitude")] string longitude = null, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "input", input }
                };
    
                if (latitude != null)
                {
                    args.Add("latitude", latitude);
                }

                if (longitude != null)
                {
                    args.Add("longitude", longitude);
                }
                    
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/places/autocomplete", args, null, _cancellationToken, _logActivity);;
            }
                    
            /// <summary>
            /// Retrieves a <see cref="StreetAddress"/> by its unique place ID.
            /// </summary>
            /// <param name="id">Requproper id</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetPlaceByIdAsync", Returns = typeof(StreetAddress), RouteTemplate = "places/{id}", HttpMethod = "GET")]
            public async Task<StreetAddress> GetPlaceByIdAsync([GeneratedParam(PassAs.Segment, Name = "id")]string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/places/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);

                return StreetAddress.CreateFrom(response);
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetPlaceByIdAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="id">Requproper id</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetPlaceByIdAsync([GeneratedParam(PassAs.Segment, Name = "id")] string id, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/places/" + Uri.EscapeDataString(id), null, null, _cancellationToken, _logActivity);;
            }
        }

        /// <summary>
        /// Client for the <b>Time Zones</b> API group..
        /// </summary>
        [GeneratedClient("v1")]
        public class __TimeZones : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __TimeZones(JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <inheritdoc/>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Retrieves <see cref="TimeZone"/> data from a <paramref name="location"/>.
            /// </summary>
            /// <param name="location">Address to lookup</param>
            /// <param name="timestamp">Buisness Operation Hour</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetTimeZoneAsync", Returns = typeof(TimeZone), RouteTemplate = "timezone", HttpMethod = "GET")]
            public async Task<TimeZone> GetTimeZoneAsync([GeneratedParam(PassAs.Argument, Name = "location")]string location, [GeneratedParam(PassAs.Argument, Name = "timestamp")]int timestamp, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "location", location },
                    { "timestamp", timestamp }
                };

                var response = await client.GetAsync(_retryPolicy ?? retryPolicy, "/v1/timezone", args, null, _cancellationToken, _logActivity);

                return TimeZone.CreateFrom(response);
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetTimeZoneAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="location">Address to lookup</param>
            /// <param name="timestamp">Buisness Operation Hour</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetTimeZoneAsync([GeneratedParam(PassAs.Argument, Name = "location")] string location, [GeneratedParam(PassAs.Argument, Name = "timestamp")] int timestamp, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "location", location },
                    { "timestamp", timestamp }
                };
                    
                return await client.GetUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/timezone", args, null, _cancellationToken, _logActivity);;
            }
                    
            /// <summary>
            /// Retrieves <see cref="TimeZone"/> data from a <paramref name="address"/>.
            /// </summary>
            /// <param name="address">Address to lookup</param>
            /// <param name="timestamp">Buisness Operation Hour</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetTimeZoneFromAddressAsync", Returns = typeof(TimeZone), RouteTemplate = "timezone", HttpMethod = "POST")]
            public async Task<TimeZone> GetTimeZoneFromAddressAsync([GeneratedParam(PassAs.Body)]StreetAddress address, [GeneratedParam(PassAs.Argument, Name = "timestamp")]int timestamp, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "timestamp", timestamp }
                };

                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/timezone", address.Serialize(Formatting.None), args, null, _cancellationToken, _logActivity);

                return TimeZone.CreateFrom(response);
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetTimeZoneFromAddressAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="address">Address to lookup</param>
            /// <param name="timestamp">Buisness Operation Hour</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetTimeZoneFromAddressAsync([GeneratedParam(PassAs.Body)] StreetAddress address, [GeneratedParam(PassAs.Argument, Name = "timestamp")] int timestamp, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var args = new ArgDictionary
                {
                    { "timestamp", timestamp }
                };
                    
                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/timezone", address.Serialize(Formatting.None), args, null, _cancellationToken, _logActivity);;
            }
        }

        /// <summary>
        /// Client for the <b>Geocoding</b> API group..
        /// </summary>
        [GeneratedClient("v1")]
        public class __Geocoding : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Geocoding(JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <inheritdoc/>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Gets the lonitude and latitude of a given address
            /// </summary>
            /// <param name="address">Given address</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetLocationAsync", Returns = typeof(Location), RouteTemplate = "geocode/address", HttpMethod = "POST")]
            public async Task<Location> GetLocationAsync([GeneratedParam(PassAs.Body)]StreetAddress address, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/geocode/address", address.Serialize(Formatting.None), null, null, _cancellationToken, _logActivity);

                return Location.CreateFrom(response);
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetLocationAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="address">Given address</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetLocationAsync([GeneratedParam(PassAs.Body)] StreetAddress address, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/geocode/address", address.Serialize(Formatting.None), null, null, _cancellationToken, _logActivity);;
            }
        }

        /// <summary>
        /// Client for the <b>Directions</b> API group..
        /// </summary>
        [GeneratedClient("v1")]
        public class __Directions : IGeneratedServiceClient
        {
            private JsonClient      client;
            private IRetryPolicy    retryPolicy;

            internal __Directions(JsonClient client, Neon.Retry.IRetryPolicy retryPolicy = null)
            {
                this.client      = client;
                this.retryPolicy = retryPolicy;
            }

            /// <inheritdoc/>
            public string GeneratorVersion => "2.1.0:1";

            /// <summary>
            /// Gets the distance in miles to from a start and end destination
            /// </summary>
            /// <param name="addresses">Start, Stop, Destination</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The tracking <see cref="Task"/>.</returns>
            [GeneratedMethod(DefinedAs = "GetDistanceAsync", Returns = typeof(int), RouteTemplate = "directions/distance", HttpMethod = "POST")]
            public async Task<int> GetDistanceAsync([GeneratedParam(PassAs.Body)]System.Collections.ObjectModel.ObservableCollection<StreetAddress> addresses, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                var response = await client.PostAsync(_retryPolicy ?? retryPolicy, "/v1/directions/distance", addresses.Serialize(Formatting.None), null, null, _cancellationToken, _logActivity);

                return response.As<int>();
            }
                    
            /// <summary>
            /// Unsafe alternative to <see cref="GetDistanceAsync"/> that returns the raw <see cref="JsonResponse"/> rather
            /// validating and parsing the response.  This means that you'll need to inspect and
            /// probably parse the response yourself.
            /// </summary>
            /// <remarks>
            /// <note>
            /// It is your responsibility to call <see cref="JsonResponse.Dispose()"/> on the
            /// response returned when you're finished with it.  This is important to avoid 
            /// leaking native HTTP connection resources.
            /// </note>
            /// <para>
            /// Consider using the <see cref="JsonClient.SafeDisposeAsync(JsonResponse)"/> method as a convenient
            /// way to dispose responses when safely ignoring responses or when you've detected
            /// an error.
            /// </para>
            /// </remarks>
            /// <param name="addresses">Start, Stop, Destination</param>
            /// <param name="_cancellationToken">Optionally specifies a cancellation token.</param>
            /// <param name="_retryPolicy">
            /// Optionally specifies a non-default retry policy.  Specify <see cref="NoRetryPolicy.Instance"/> to disable
            /// retries or <c>null</c> (the default) to use the policy specified when the client was constructed.
            /// </param>
            /// <param name="_logActivity">Optionally specifies a <see cref="LogActivity"/>.</param>
            /// <returns>The <see cref="JsonResponse"/>.</returns>
            public async Task<JsonResponse> UnsafeGetDistanceAsync([GeneratedParam(PassAs.Body)] System.Collections.ObjectModel.ObservableCollection<StreetAddress> addresses, CancellationToken _cancellationToken = default, IRetryPolicy _retryPolicy = null, LogActivity _logActivity = default)
            {
                await SyncContext.ClearAsync;

                return await client.PostUnsafeAsync(_retryPolicy ?? retryPolicy, "/v1/directions/distance", addresses.Serialize(Formatting.None), null, null, _cancellationToken, _logActivity);;
            }
        }

        //---------------------------------------------------------------------
        // Implementation

        private JsonClient      client;
        private bool            isDisposed;
        private IRetryPolicy    retryPolicy;

        /// <inheritdoc/>
        public string GeneratorVersion => "2.1.0:1";

        /// <summary>
        /// Constructs a client with an optional <see cref="HttpMessageHandler"/>.
        /// </summary>
        /// <param name="handler">Optionally specifies the HTTP message handler.</param>
        /// <param name="disposeHandler">Indicates whether the handler is disposed with the client.</param>
        /// <param name="retryPolicy">Optionally specifies the retry policy.  This defaults to <see cref="NoRetryPolicy.Instance"/>.</param>
        [DebuggerStepThrough]
        public GoogleMapsApiClient(HttpMessageHandler handler = null, bool disposeHandler = false, IRetryPolicy retryPolicy = null)
        {
            this.client      = new JsonClient(handler, disposeHandler);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            Maps       = new __Maps(client, this.retryPolicy);
            Places     = new __Places(client, this.retryPolicy);
            TimeZones  = new __TimeZones(client, this.retryPolicy);
            Geocoding  = new __Geocoding(client, this.retryPolicy);
            Directions = new __Directions(client, this.retryPolicy);
        }

        /// <summary>
        /// Constructs a client from an existing <see cref="System.Net.Http.HttpClient"/>.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="retryPolicy">Optionally specifies the retry policy.  This defaults to <see cref="NoRetryPolicy.Instance"/>.</param>
        [DebuggerStepThrough]
        public GoogleMapsApiClient(HttpClient httpClient, IRetryPolicy retryPolicy = null)
        {
            Covenant.Requires<ArgumentNullException>(httpClient != null, nameof(httpClient));

            this.client      = new JsonClient(httpClient);
            this.retryPolicy = retryPolicy ?? NoRetryPolicy.Instance;

            Maps       = new __Maps(client, this.retryPolicy);
            Places     = new __Places(client, this.retryPolicy);
            TimeZones  = new __TimeZones(client, this.retryPolicy);
            Geocoding  = new __Geocoding(client, this.retryPolicy);
            Directions = new __Directions(client, this.retryPolicy);
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~GoogleMapsApiClient()
        {
            Dispose(false);
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the underlying <see cref="Neon.Net.JsonClient"/>.
        /// </summary>
        /// <param name="disposing"><c>true</c> when disposing rather than finalizing.</param>
        [DebuggerStepThrough]
        protected void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            client.Dispose();

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            isDisposed = true;
        }

        /// <summary>
        /// Returns the underlying <see cref="Neon.Net.JsonClient"/>.
        /// </summary>
        public JsonClient JsonClient => client;

        /// <summary>
        /// Returns the underlying <see cref="System.Net.Http.HttpClient"/>.
        /// </summary>
        public HttpClient HttpClient => client.HttpClient;

        /// <summary>
        /// The request timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            get => client.Timeout;
            set => client.Timeout = value;
        }

        /// <summary>
        /// The base address of the service.
        /// </summary>
        public Uri BaseAddress
        {
            get => client.BaseAddress;
            set => client.BaseAddress = value;
        }

        /// <summary>
        /// Returns the default request headers.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders => client.DefaultRequestHeaders;

        /// <summary>
        /// The client's retry policy.  Setting <c>null</c> selects <see cref="NoRetryPolicy.Instance"/>.
        /// </summary>
        public IRetryPolicy RetryPolicy
        {
            get => retryPolicy;
            set
            {
                retryPolicy = value ?? NoRetryPolicy.Instance;

                Maps       = new __Maps(client, retryPolicy);
                Places     = new __Places(client, retryPolicy);
                TimeZones  = new __TimeZones(client, retryPolicy);
                Geocoding  = new __Geocoding(client, retryPolicy);
                Directions = new __Directions(client, retryPolicy);
            }
        }

        /// <summary>
        /// Returns the <b>Maps</b> API group.
        /// </summary>
        public __Maps Maps { get; private set; }

        /// <summary>
        /// Returns the <b>Places</b> API group.
        /// </summary>
        public __Places Places { get; private set; }

        /// <summary>
        /// Returns the <b>Time Zones</b> API group.
        /// </summary>
        public __TimeZones TimeZones { get; private set; }

        /// <summary>
        /// Returns the <b>Geocoding</b> API group.
        /// </summary>
        public __Geocoding Geocoding { get; private set; }

        /// <summary>
        /// Returns the <b>Directions</b> API group.
        /// </summary>
        public __Directions Directions { get; private set; }
    }
}
