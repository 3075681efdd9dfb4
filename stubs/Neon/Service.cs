// Stand-in for Neon.Service: the service map types this project builds.

using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Neon.Service
{
    /// <summary>
    /// Service descriptions keyed by service name.
    /// </summary>
    public class ServiceMap : Dictionary<string, ServiceDescription>
    {
    }

    /// <summary>
    /// Describes one service: its name, namespace, address and endpoints.
    /// </summary>
    public class ServiceDescription
    {
        public string Name { get; set; }

        public string Namespace { get; set; }

        public string Address { get; set; }

        public ServiceEndpoints Endpoints { get; set; } = new ServiceEndpoints();
    }

    /// <summary>
    /// The endpoints of a service keyed by endpoint name; the default endpoint has the empty name.
    /// </summary>
    public class ServiceEndpoints : Dictionary<string, ServiceEndpoint>
    {
        /// <summary>
        /// Returns the default endpoint, or <c>null</c> when there is none.
        /// </summary>
        [JsonIgnore]
        public ServiceEndpoint Default => TryGetValue(string.Empty, out var endpoint) ? endpoint : null;
    }

    /// <summary>
    /// The network protocols an endpoint can use.
    /// </summary>
    public enum ServiceEndpointProtocol
    {
        Http,
        Https,
        Tcp
    }

    /// <summary>
    /// One network endpoint of a service.
    /// </summary>
    public class ServiceEndpoint
    {
        public string Name { get; set; }

        public ServiceEndpointProtocol Protocol { get; set; } = ServiceEndpointProtocol.Http;

        public string PathPrefix { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// The description that holds this endpoint (not serialized).
        /// </summary>
        [JsonIgnore]
        public ServiceDescription ServiceDescription { get; set; }

        /// <summary>
        /// The endpoint's URI, built from its protocol, its service's address (else the service
        /// name), its port (when set) and its path prefix.
        /// </summary>
        [JsonIgnore]
        public Uri Uri
        {
            get
            {
                var builder = new UriBuilder(Protocol.ToString().ToLowerInvariant(), ServiceDescription?.Address ?? ServiceDescription?.Name)
                {
                    Path = PathPrefix ?? string.Empty
                };

                if (Port != 0)
                {
                    builder.Port = Port;
                }

                return builder.Uri;
            }
        }
    }
}
