/*
 * Checks that CloneWithNewAdress points a map's services at a new address while keeping ports,
 * protocols and empty endpoint lists, and that it leaves the source map as it was. Also checks
 * that an unknown map name throws.
 */
using System;
using System.Collections.Generic;

using Mivolin.Common;
using Neon.Service;

using Xunit;

namespace Mivolin.Tests
{
    public class ServiceMapTests
    {
        [Fact]
        public void CustomerAppCloneGoesToTheNewAddressOverHttpOnPort8300()
        {
            // The test map is built as the production one is; the phone replaces the production one.
            var clone = MivolinServiceMap.CloneWithNewAdress(MivolinServiceMap.TestProductionCustomerApp, "localhost");
            var endpoint = clone["customer-api"].Endpoints.Default;

            // The clone moves customer-api to plain HTTP on port 8300 under /v1, while the
            // production entry keeps HTTPS and port 0, as checked below.
            Assert.Equal(new Uri("http://localhost:8300/v1"), endpoint.Uri);
            // The endpoint refers back to the cloned description, not to the source one.
            Assert.Same(clone["customer-api"], endpoint.ServiceDescription);

            var production = MivolinServiceMap.TestProductionCustomerApp["customer-api"];

            Assert.Equal("test-customer-api.service.example", production.Address);
            Assert.Equal(ServiceEndpointProtocol.Https, production.Endpoints.Default.Protocol);
            Assert.Equal(0, production.Endpoints.Default.Port);
        }

        [Fact]
        public void CloneKeepsEveryServiceAndFixedPort()
        {
            var clone = MivolinServiceMap.CloneWithNewAdress(MivolinServiceMap.Production, "127.0.0.1");

            Assert.Equal(MivolinServiceMap.Production.Keys, clone.Keys);
            // Fixed ports are copied, so customer-api keeps 11007. Operator-dashboard keeps
            // localhost instead of the given address, and ops-bot and operator-app-data must still
            // have different ports.
            Assert.Equal(11007, clone["customer-api"].Endpoints.Default.Port);
            Assert.Equal(ServiceEndpointProtocol.Tcp, clone["nats-client"].Endpoints.Default.Protocol);
            Assert.Empty(clone["hook-distributor"].Endpoints);
            Assert.Equal("localhost", clone["operator-dashboard"].Address);
            Assert.Equal(11050, clone["operator-dashboard"].Endpoints.Default.Port);
            Assert.NotEqual(clone["ops-bot"].Endpoints.Default.Port, clone["operator-app-data"].Endpoints.Default.Port);
        }

        [Fact]
        public void UnknownMapNameThrows()
        {
            // An unknown name surfaces as KeyNotFoundException rather than as a null or default
            // map.
            Assert.Throws<KeyNotFoundException>(() => MivolinServiceMap.GetMapName("nowhere"));
        }
    }
}
