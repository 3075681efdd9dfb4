/*
 * Builds a static registry of service maps keyed by environment name, once per process, and
 * exposes it through static properties and GetMapName. Each of these is a plain key lookup that
 * throws KeyNotFoundException for a key that was never added. The static constructor first builds
 * a full backend map with a fixed port per service, plus small client-facing maps that hold one or
 * two HTTPS entries, and then repeats them under test keys with other host names. It derives every
 * development-environment map from those production maps through CloneWithNewAdress. That method
 * copies a map, points every service at one given IP, pins three web front ends to localhost
 * ports, downgrades HTTPS to HTTP and numbers unported endpoints upward from 8300.
 * AddServiceDescription links each endpoint back to its owning description, VerifyInit checks that
 * link after every build and clone, and the production maps must exist before any clone reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

using Neon.Common;
using Neon.Retry;
using Neon.Service;

namespace Mivolin.Common
{
    /// <summary>
    /// Describes the service and port addresses used by Mivolin services as well as the API Gateway.
    /// </summary>
    public class MivolinServiceMap : ServiceMap
    {
        /// <summary>
        /// The default endpoint name.
        /// </summary>
        public const string DefaultEndpointName = "";

        /// <summary>
        /// Registry of every map, keyed by environment name. The field initializer runs before the
        /// static constructor body, so the dictionary already exists when the Build methods write
        /// into it. The field is public and not readonly, so entries can be replaced or added
        /// later, and every property below reads whatever is stored at the moment it is called.
        /// </summary>
        public static Dictionary<string, MivolinServiceMap> serviceMaps = new Dictionary<string, MivolinServiceMap>();

        /// <summary>
        /// Returns the full backend map. Like every property below, it indexes serviceMaps
        /// directly, so it throws KeyNotFoundException if the key is missing. It returns the shared
        /// instance rather than a copy, so any change a caller makes is seen by every later caller.
        /// </summary>
        public static MivolinServiceMap Production
        {
            get
            {
                return serviceMaps["production"];
            }
        }

        /// <summary>
        /// Returns the customer client map, whose single customer-api entry carries a host name and
        /// HTTPS rather than a port number.
        /// </summary>
        public static MivolinServiceMap ProductionCustomerApp
        {
            get
            {
                return serviceMaps["production-customer-app"];
            }
        }

        /// <summary>
        /// Returns the operator client map, which holds two HTTPS entries, the operator API and the
        /// operator dashboard, each with its own host.
        /// </summary>
        public static MivolinServiceMap ProductionOperatorApp
        {
            get
            {
                return serviceMaps["production-operator-app"];
            }
        }

        /// <summary>
        /// The static constructor stores the Production object itself under this key, so this
        /// property and Production return one instance; editing either one edits both.
        /// </summary>
        public static MivolinServiceMap ProductionMivolinDeliveryDashboard
        {
            get
            {
                return serviceMaps["production-mivolin-delivery-dashboard"];
            }
        }

        /// <summary>
        /// Returns the washer client map, whose one washer-api entry has no address or port set. A
        /// development clone fills in the address and, if the port is 0, the next counter value.
        /// </summary>
        public static MivolinServiceMap ProductionWasherApp
        {
            get
            {
                return serviceMaps["production-washer-app"];
            }
        }

        public static MivolinServiceMap ProductionShipRoomApp
        {
            get
            {
                return serviceMaps["production-ship-room-app"];
            }
        }

        /// <summary>
        /// Test maps come from the same Build methods as production: the full backend map keeps the
        /// production ports and services, while each client map points at separate host names.
        /// </summary>
        public static MivolinServiceMap TestProduction
        {
            get
            {
                return serviceMaps["test-production"];
            }
        }

        public static MivolinServiceMap TestProductionCustomerApp
        {
            get
            {
                return serviceMaps["test-production-customer-app"];
            }
        }

        public static MivolinServiceMap TestProductionOperatorApp
        {
            get
            {
                return serviceMaps["test-production-operator-app"];
            }
        }

        public static MivolinServiceMap TestProductionWasherApp
        {
            get
            {
                return serviceMaps["test-production-washer-app"];
            }
        }

        public static MivolinServiceMap TestProductionShipRoomApp
        {
            get
            {
                return serviceMaps["test-production-ship-room-app"];
            }
        }

        /// <summary>
        /// Looks a map up by its raw dictionary key, which reaches entries that have no property of
        /// their own. The dictionary indexer throws ArgumentNullException for a null name and
        /// KeyNotFoundException for an unknown one.
        /// </summary>
        public static MivolinServiceMap GetMapName(string name)
        {
            return serviceMaps[name];
        }

        #region Development Environments

        /// <summary>
        /// Each development property returns a clone that the static constructor built from one
        /// production map with every address replaced by a per-machine IP. The key string inside
        /// each getter, not the property name, decides which map is returned.
        /// </summary>
        public static MivolinServiceMap Marcus
        {
            get
            {
                return serviceMaps["avery"];
            }
        }

        public static MivolinServiceMap MarcusCustomerApp
        {
            get
            {
                return serviceMaps["avery-customer-app"];
            }
        }

        public static MivolinServiceMap MarcusOperatorApp
        {
            get
            {
                return serviceMaps["avery-operator-app"];
            }
        }

        public static MivolinServiceMap MarcusWasherApp
        {
            get
            {
                return serviceMaps["avery-washer-app"];
            }
        }

        public static MivolinServiceMap MarcusShipRoomApp
        {
            get
            {
                return serviceMaps["avery-ship-room-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeLaptop
        {
            get
            {
                return serviceMaps["avery-home-laptop"];
            }
        }

        public static MivolinServiceMap MarcusHomeLaptopCustomerApp
        {
            get
            {
                return serviceMaps["avery-home-laptop-customer-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeLaptopOperatorApp
        {
            get
            {
                return serviceMaps["avery-home-laptop-operator-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeLaptopWasherApp
        {
            get
            {
                return serviceMaps["avery-home-laptop-washer-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeLaptopShipRoomApp
        {
            get
            {
                return serviceMaps["avery-home-laptop-ship-room-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeWorkstation
        {
            get
            {
                return serviceMaps["avery-home-workstation"];
            }
        }

        public static MivolinServiceMap MarcusHomeWorkstationCustomerApp
        {
            get
            {
                return serviceMaps["avery-home-workstation-customer-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeWorkstationOperatorApp
        {
            get
            {
                return serviceMaps["avery-home-workstation-operator-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeWorkstationWasherApp
        {
            get
            {
                return serviceMaps["avery-home-workstation-washer-app"];
            }
        }

        public static MivolinServiceMap MarcusHomeWorkstationShipRoomApp
        {
            get
            {
                return serviceMaps["avery-home-workstation-ship-room-app"];
            }
        }

        public static MivolinServiceMap Jeff
        {
            get
            {
                return serviceMaps["bailey"];
            }
        }

        public static MivolinServiceMap JeffCustomerApp
        {
            get
            {
                return serviceMaps["bailey-customer-app"];
            }
        }

        public static MivolinServiceMap JeffOperatorApp
        {
            get
            {
                return serviceMaps["bailey-operator-app"];
            }
        }

        public static MivolinServiceMap JeffWasherApp
        {
            get
            {
                return serviceMaps["bailey-washer-app"];
            }
        }

        public static MivolinServiceMap JeffShipRoomApp
        {
            get
            {
                return serviceMaps["bailey-ship-room-app"];
            }
        }

        public static MivolinServiceMap JeffHome
        {
            get
            {
                return serviceMaps["bailey-home"];
            }
        }

        public static MivolinServiceMap JeffHomeCustomerApp
        {
            get
            {
                return serviceMaps["bailey-home-customer-app"];
            }
        }

        public static MivolinServiceMap JeffHomeOperatorApp
        {
            get
            {
                return serviceMaps["bailey-home-operator-app"];
            }
        }

        public static MivolinServiceMap JeffHomeWasherApp
        {
            get
            {
                return serviceMaps["bailey-home-washer-app"];
            }
        }

        public static MivolinServiceMap JeffHomeShipRoomApp
        {
            get
            {
                return serviceMaps["bailey-home-ship-room-app"];
            }
        }

        public static MivolinServiceMap JackHome
        {
            get
            {
                return serviceMaps["carter-home"];
            }
        }

        public static MivolinServiceMap JackHomeCustomerApp
        {
            get
            {
                return serviceMaps["carter-home-customer-app"];
            }
        }

        public static MivolinServiceMap JackHomeOperatorApp
        {
            get
            {
                return serviceMaps["carter-home-operator-app"];
            }
        }

        public static MivolinServiceMap JackHomeWasherApp
        {
            get
            {
                return serviceMaps["carter-home-washer-app"];
            }
        }

        public static MivolinServiceMap JackHomeShipRoomApp
        {
            get
            {
                return serviceMaps["carter-home-ship-room-app"];
            }
        }

        public static MivolinServiceMap Grant
        {
            get
            {
                return serviceMaps["dakota"];
            }
        }

        public static MivolinServiceMap GrantCustomerApp
        {
            get
            {
                return serviceMaps["dakota-customer-app"];
            }
        }

        /// <summary>
        /// This is the only home-suffixed property for this key prefix; the other home entries
        /// under the same prefix are stored too, but can be reached only through GetMapName.
        /// </summary>
        public static MivolinServiceMap GrantHomeCustomerApp
        {
            get
            {
                return serviceMaps["dakota-home-customer-app"];
            }
        }

        public static MivolinServiceMap GrantOperatorApp
        {
            get
            {
                return serviceMaps["dakota-operator-app"];
            }
        }

        public static MivolinServiceMap GrantWasherApp
        {
            get
            {
                return serviceMaps["dakota-washer-app"];
            }
        }

        public static MivolinServiceMap GrantShipRoomApp
        {
            get
            {
                return serviceMaps["dakota-ship-room-app"];
            }
        }

        public static MivolinServiceMap Jack
        {
            get
            {
                return serviceMaps["carter"];
            }
        }

        public static MivolinServiceMap JackCustomerApp
        {
            get
            {
                return serviceMaps["carter-customer-app"];
            }
        }

        public static MivolinServiceMap JackOperatorApp
        {
            get
            {
                return serviceMaps["carter-operator-app"];
            }
        }

        public static MivolinServiceMap JackWasherApp
        {
            get
            {
                return serviceMaps["carter-washer-app"];
            }
        }

        public static MivolinServiceMap JackShipRoomApp
        {
            get
            {
                return serviceMaps["carter-ship-room-app"];
            }
        }

        public static MivolinServiceMap Ian
        {
            get
            {
                return serviceMaps["emery"];
            }
        }

        public static MivolinServiceMap IanCustomerApp
        {
            get
            {
                return serviceMaps["emery-customer-app"];
            }
        }

        public static MivolinServiceMap IanOperatorApp
        {
            get
            {
                return serviceMaps["emery-operator-app"];
            }
        }

        public static MivolinServiceMap IanWasherApp
        {
            get
            {
                return serviceMaps["emery-washer-app"];
            }
        }

        public static MivolinServiceMap IanShipRoomApp
        {
            get
            {
                return serviceMaps["emery-ship-room-app"];
            }
        }

        public static MivolinServiceMap IanHome
        {
            get
            {
                return serviceMaps["emery-home"];
            }
        }

        public static MivolinServiceMap IanHomeCustomerApp
        {
            get
            {
                return serviceMaps["emery-home-customer-app"];
            }
        }

        public static MivolinServiceMap IanHomeOperatorApp
        {
            get
            {
                return serviceMaps["emery-home-operator-app"];
            }
        }

        public static MivolinServiceMap IanHomeWasherApp
        {
            get
            {
                return serviceMaps["emery-home-washer-app"];
            }
        }

        public static MivolinServiceMap IanHomeShipRoomApp
        {
            get
            {
                return serviceMaps["emery-home-ship-room-app"];
            }
        }

        public static MivolinServiceMap Simon
        {
            get
            {
                return serviceMaps["finley"];
            }
        }

        public static MivolinServiceMap SimonCustomerApp
        {
            get
            {
                return serviceMaps["finley-customer-app"];
            }
        }

        public static MivolinServiceMap SimonOperatorApp
        {
            get
            {
                return serviceMaps["finley-operator-app"];
            }
        }

        public static MivolinServiceMap SimonWasherApp
        {
            get
            {
                return serviceMaps["finley-washer-app"];
            }
        }

        public static MivolinServiceMap SimonShipRoomApp
        {
            get
            {
                return serviceMaps["finley-ship-room-app"];
            }
        }

        public static MivolinServiceMap SimonRemote
        {
            get
            {
                return serviceMaps["finley-remote"];
            }
        }

        public static MivolinServiceMap SimonRemoteCustomerApp
        {
            get
            {
                return serviceMaps["finley-remote-customer-app"];
            }
        }

        public static MivolinServiceMap SimonRemoteOperatorApp
        {
            get
            {
                return serviceMaps["finley-remote-operator-app"];
            }
        }

        public static MivolinServiceMap SimonRemoteWasherApp
        {
            get
            {
                return serviceMaps["finley-remote-washer-app"];
            }
        }

        public static MivolinServiceMap SimonRemoteShipRoomApp
        {
            get
            {
                return serviceMaps["finley-remote-ship-room-app"];
            }
        }

        public static MivolinServiceMap Russell
        {
            get
            {
                return serviceMaps["harper"];
            }
        }

        public static MivolinServiceMap RussellCustomerApp
        {
            get
            {
                return serviceMaps["harper-customer-app"];
            }
        }

        public static MivolinServiceMap RussellOperatorApp
        {
            get
            {
                return serviceMaps["harper-operator-app"];
            }
        }

        public static MivolinServiceMap RussellWasherApp
        {
            get
            {
                return serviceMaps["harper-washer-app"];
            }
        }

        public static MivolinServiceMap RussellShipRoomApp
        {
            get
            {
                return serviceMaps["harper-ship-room-app"];
            }
        }

        #endregion

        /// <summary>
        /// Runs once, before the first use of any static member. The order matters because each
        /// CloneWithNewAdress call reads a production map through its property, which throws if
        /// that map has not been stored yet. Any exception here surfaces as
        /// TypeInitializationException and leaves the type unusable for the rest of the process.
        /// </summary>
        static MivolinServiceMap()
        {
            BuildProduction();
            BuildProductionCustomerApp();
            BuildProductionOperatorApp();
            BuildProductionWasherApp();
            // Passes its default arguments explicitly; the other production builders above rely on
            // their parameter defaults.
            BuildProductionShipRoomApp("production-ship-room-app", "ship-room.service.example");
            // Stores the Production instance itself under a second key, not a clone, so the two
            // keys share one object.
            serviceMaps["production-mivolin-delivery-dashboard"] = Production;

            // Reuses the builders with test keys. The full backend map is built exactly as for
            // production, while each client builder gets its own host names as arguments.
            BuildProduction("test-production");
            BuildProductionCustomerApp("test-production-customer-app", "test-customer-api.service.example");
            BuildProductionOperatorApp("test-production-operator-app", "test-operator-api.service.example", "test-operator.service.example");
            BuildProductionWasherApp("test-production-washer-app");
            BuildProductionShipRoomApp("test-production-ship-room-app", "test-ship-room.service.example");

            // Each line copies one production map and rewrites it for one machine IP. Every key
            // comes from a separate clone call, so unlike the delivery-dashboard alias above, no
            // two of these keys share an instance.
            serviceMaps["avery"]                            = CloneWithNewAdress(Production,             "10.50.1.1");
            serviceMaps["avery-customer-app"]               = CloneWithNewAdress(ProductionCustomerApp,  "10.50.1.1");
            serviceMaps["avery-operator-app"]               = CloneWithNewAdress(ProductionOperatorApp,  "10.50.1.1");
            serviceMaps["avery-washer-app"]                 = CloneWithNewAdress(ProductionWasherApp,    "10.50.1.1");
            serviceMaps["avery-ship-room-app"]              = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.1.1");
            // The same five source maps are cloned again for another IP. Every key family follows
            // this pattern of base, customer, operator, washer and ship-room, each built from its
            // matching production map.
            serviceMaps["avery-home-laptop"]                = CloneWithNewAdress(Production,             "10.0.1.1");
            serviceMaps["avery-home-laptop-customer-app"]   = CloneWithNewAdress(ProductionCustomerApp,  "10.0.1.1");
            serviceMaps["avery-home-laptop-operator-app"]   = CloneWithNewAdress(ProductionOperatorApp,  "10.0.1.1");
            serviceMaps["avery-home-laptop-washer-app"]     = CloneWithNewAdress(ProductionWasherApp,    "10.0.1.1");
            serviceMaps["avery-home-laptop-ship-room-app"]  = CloneWithNewAdress(ProductionShipRoomApp,  "10.0.1.1");
            serviceMaps["avery-home-workstation"]           = CloneWithNewAdress(Production,             "10.0.2.1");
            serviceMaps["avery-home-workstation-customer-app"]  = CloneWithNewAdress(ProductionCustomerApp,  "10.0.2.1");
            serviceMaps["avery-home-workstation-operator-app"]  = CloneWithNewAdress(ProductionOperatorApp,  "10.0.2.1");
            serviceMaps["avery-home-workstation-washer-app"]    = CloneWithNewAdress(ProductionWasherApp,    "10.0.2.1");
            serviceMaps["avery-home-workstation-ship-room-app"] = CloneWithNewAdress(ProductionShipRoomApp,  "10.0.2.1");
            serviceMaps["bailey-home"]                       = CloneWithNewAdress(Production,             "10.0.0.2");
            serviceMaps["bailey-home-customer-app"]          = CloneWithNewAdress(ProductionCustomerApp,  "10.0.0.2");
            serviceMaps["bailey-home-operator-app"]          = CloneWithNewAdress(ProductionOperatorApp,  "10.0.0.2");
            serviceMaps["bailey-home-washer-app"]            = CloneWithNewAdress(ProductionWasherApp,    "10.0.0.2");
            serviceMaps["bailey-home-ship-room-app"]         = CloneWithNewAdress(ProductionShipRoomApp,  "10.0.0.2");
            serviceMaps["carter-home"]                       = CloneWithNewAdress(Production,             "10.0.0.69");
            serviceMaps["carter-home-customer-app"]          = CloneWithNewAdress(ProductionCustomerApp,  "10.0.0.69");
            serviceMaps["carter-home-operator-app"]          = CloneWithNewAdress(ProductionOperatorApp,  "10.0.0.69");
            serviceMaps["carter-home-washer-app"]            = CloneWithNewAdress(ProductionWasherApp,    "10.0.0.69");
            serviceMaps["carter-home-ship-room-app"]         = CloneWithNewAdress(ProductionShipRoomApp,  "10.0.0.69");
            serviceMaps["bailey"]                            = CloneWithNewAdress(Production,             "10.50.2.1");
            serviceMaps["bailey-customer-app"]               = CloneWithNewAdress(ProductionCustomerApp,  "10.50.2.1");
            serviceMaps["bailey-operator-app"]               = CloneWithNewAdress(ProductionOperatorApp,  "10.50.2.1");
            serviceMaps["bailey-washer-app"]                 = CloneWithNewAdress(ProductionWasherApp,    "10.50.2.1");
            serviceMaps["bailey-ship-room-app"]              = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.2.1");

            serviceMaps["dakota"]                            = CloneWithNewAdress(Production,             "10.50.3.1");
            serviceMaps["dakota-customer-app"]               = CloneWithNewAdress(ProductionCustomerApp,  "10.50.3.1");
            serviceMaps["dakota-operator-app"]               = CloneWithNewAdress(ProductionOperatorApp,  "10.50.3.1");
            serviceMaps["dakota-washer-app"]                 = CloneWithNewAdress(ProductionWasherApp,    "10.50.3.1");
            serviceMaps["dakota-ship-room-app"]              = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.3.1");
            serviceMaps["dakota-home"]                       = CloneWithNewAdress(Production,             "10.0.0.2");
            serviceMaps["dakota-home-customer-app"]          = CloneWithNewAdress(ProductionCustomerApp,  "10.50.6.12");
            serviceMaps["dakota-home-operator-app"]          = CloneWithNewAdress(ProductionOperatorApp,  "10.50.6.12");
            serviceMaps["dakota-home-washer-app"]            = CloneWithNewAdress(ProductionWasherApp,    "10.50.6.12");
            serviceMaps["dakota-home-ship-room-app"]         = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.6.12");
            serviceMaps["carter"]                            = CloneWithNewAdress(Production,             "10.50.4.1");
            serviceMaps["carter-customer-app"]               = CloneWithNewAdress(ProductionCustomerApp,  "10.50.4.1");
            serviceMaps["carter-operator-app"]               = CloneWithNewAdress(ProductionOperatorApp,  "10.50.4.1");
            serviceMaps["carter-washer-app"]                 = CloneWithNewAdress(ProductionWasherApp,    "10.50.4.1");
            serviceMaps["carter-ship-room-app"]              = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.4.1");
            serviceMaps["emery"]                             = CloneWithNewAdress(Production,             "10.50.5.1");
            serviceMaps["emery-customer-app"]                = CloneWithNewAdress(ProductionCustomerApp,  "10.50.5.1");
            serviceMaps["emery-operator-app"]                = CloneWithNewAdress(ProductionOperatorApp,  "10.50.5.1");
            serviceMaps["emery-washer-app"]                  = CloneWithNewAdress(ProductionWasherApp,    "10.50.5.1");
            serviceMaps["emery-ship-room-app"]               = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.5.1");
            serviceMaps["emery-home"]                        = CloneWithNewAdress(Production,             "10.100.254.2");
            serviceMaps["emery-home-customer-app"]           = CloneWithNewAdress(ProductionCustomerApp,  "10.100.254.2");
            serviceMaps["emery-home-operator-app"]           = CloneWithNewAdress(ProductionOperatorApp,  "10.100.254.2");
            serviceMaps["emery-home-washer-app"]             = CloneWithNewAdress(ProductionWasherApp,    "10.100.254.2");
            serviceMaps["emery-home-ship-room-app"]          = CloneWithNewAdress(ProductionShipRoomApp,  "10.100.254.2");
            serviceMaps["finley"]                            = CloneWithNewAdress(Production,             "10.50.6.1");
            serviceMaps["finley-customer-app"]               = CloneWithNewAdress(ProductionCustomerApp,  "10.50.6.1");
            serviceMaps["finley-operator-app"]               = CloneWithNewAdress(ProductionOperatorApp,  "10.50.6.1");
            serviceMaps["finley-washer-app"]                 = CloneWithNewAdress(ProductionWasherApp,    "10.50.6.1");
            serviceMaps["finley-ship-room-app"]              = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.6.1");
            serviceMaps["finley-remote"]                     = CloneWithNewAdress(Production,             "10.50.8.1");
            serviceMaps["finley-remote-customer-app"]        = CloneWithNewAdress(ProductionCustomerApp,  "10.50.8.1");
            serviceMaps["finley-remote-operator-app"]        = CloneWithNewAdress(ProductionOperatorApp,  "10.50.8.1");
            serviceMaps["finley-remote-washer-app"]          = CloneWithNewAdress(ProductionWasherApp,    "10.50.8.1");
            serviceMaps["finley-remote-ship-room-app"]       = CloneWithNewAdress(ProductionShipRoomApp,  "10.50.8.1");
            serviceMaps["harper"]                            = CloneWithNewAdress(Production,             "10.50.7.1");
            serviceMaps["harper-customer-app"]               = CloneWithNewAdress(ProductionCustomerApp,  "10.50.7.1");
            serviceMaps["harper-operator-app"]               = CloneWithNewAdress(ProductionOperatorApp,  "10.50.7.1");
            serviceMaps["harper-washer-app"]                 = CloneWithNewAdress(ProductionWasherApp,    "10.50.7.1");
            serviceMaps["harper-ship-room-app"]              = CloneWithNewAdress(ProductionShipRoomApp, "10.50.7.1");
        }

        /// <summary>
        /// Walks every service description and each of its endpoints, and throws
        /// InvalidOperationException naming both when an endpoint's ServiceDescription is not the
        /// description that holds it. Descriptions with no endpoints pass without any check. It
        /// guards the back-reference that AddServiceDescription sets and that CloneWithNewAdress
        /// restores on the copied endpoints.
        /// </summary>
        private static void VerifyInit(MivolinServiceMap map)
        {
            // Values enumerates the descriptions held by this map, since each registration adds
            // one under its service name.
            foreach (var s in map.Values)
            {
                foreach (var e in s.Endpoints.Values)
                {
                    if (e.ServiceDescription != s)
                    {
                        throw new InvalidOperationException($"Service map entry for [{s.Name}] has endpoint [{e.Name}] that does not reference the correct parent description.");
                    }
                }
            }
        }

        /// <summary>
        /// Creates the full backend map under serviceMapName, replacing any map already stored
        /// there. HTTP services use path prefix v1 and a port in the 11000 to 11029 range, plus
        /// 11053; the listed ports are all distinct but out of numeric order, so a new port must be
        /// checked against every existing one. Workflow and hook-distributor entries get no
        /// endpoint.
        /// </summary>
        private static void BuildProduction(string serviceMapName = "production")
        {
            // Every registration below indexes serviceMaps by the same name, so all entries go
            // into this new instance.
            serviceMaps[serviceMapName] = new MivolinServiceMap();

            serviceMaps[serviceMapName].AddServiceDescription("app-link-redirect",      new ServiceEndpoint() { PathPrefix = "v1", Port = 11000 });
            serviceMaps[serviceMapName].AddServiceDescription("azure-app-notifier",     new ServiceEndpoint() { PathPrefix = "v1", Port = 11001 });
            serviceMaps[serviceMapName].AddServiceDescription("azure-mailer",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11002 });
            serviceMaps[serviceMapName].AddServiceDescription("base-data",              new ServiceEndpoint() { PathPrefix = "v1", Port = 11003 });
            serviceMaps[serviceMapName].AddServiceDescription("braintree-processor",    new ServiceEndpoint() { PathPrefix = "v1", Port = 11004 });
            // Entries without a PathPrefix keep the ServiceEndpoint default for it, unlike the TCP
            // entry further down, which sets an empty prefix explicitly.
            serviceMaps[serviceMapName].AddServiceDescription("cadence",                new ServiceEndpoint() { Port = 7933 });
            serviceMaps[serviceMapName].AddServiceDescription("cdn-origin",             new ServiceEndpoint() { PathPrefix = "v1", Port = 11005 });
            // Overrides the default services namespace; the TCP entry below overrides it with a
            // different namespace.
            serviceMaps[serviceMapName].AddServiceDescription("couchbase",              new ServiceEndpoint() { Port = 8091 }, @namespace: "base-data");
            serviceMaps[serviceMapName].AddServiceDescription("card-processor",         new ServiceEndpoint() { PathPrefix = "v1", Port = 11006 });
            serviceMaps[serviceMapName].AddServiceDescription("customer-api",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11007 });
            serviceMaps[serviceMapName].AddServiceDescription("customer-service-api",   new ServiceEndpoint() { PathPrefix = "v1", Port = 11027 });
            serviceMaps[serviceMapName].AddServiceDescription("delivery-manager",       new ServiceEndpoint() { PathPrefix = "v1", Port = 11008 });
            serviceMaps[serviceMapName].AddServiceDescription("google-maps-api",        new ServiceEndpoint() { PathPrefix = "v1", Port = 11009 });
            // A null endpoint gives a description with no endpoints. VerifyInit has nothing to
            // check for it, and CloneWithNewAdress only changes its address.
            serviceMaps[serviceMapName].AddServiceDescription("hook-distributor",       null /* WorkflowHookDistributor doesn't present an API */);
            serviceMaps[serviceMapName].AddServiceDescription("hook-receiver",          new ServiceEndpoint() { PathPrefix = "v1", Port = 11010 });
            serviceMaps[serviceMapName].AddServiceDescription("image-api",              new ServiceEndpoint() { PathPrefix = "v1", Port = 11011 });
            serviceMaps[serviceMapName].AddServiceDescription("labeler",                new ServiceEndpoint() { PathPrefix = "v1", Port = 11025 });
            serviceMaps[serviceMapName].AddServiceDescription("location-api",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11012 });
            serviceMaps[serviceMapName].AddServiceDescription("mivolin-delivery-api",    new ServiceEndpoint() { PathPrefix = "v1", Port = 11053 });
            serviceMaps[serviceMapName].AddServiceDescription("lyft-manager",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11013 });
            // This is the only entry here that sets raw TCP instead of the default protocol, and
            // it is also the only one that sets an empty path prefix explicitly.
            serviceMaps[serviceMapName].AddServiceDescription("nats-client",            new ServiceEndpoint() { PathPrefix = string.Empty, Port = 4222, Protocol = ServiceEndpointProtocol.Tcp }, @namespace: "queues");
            serviceMaps[serviceMapName].AddServiceDescription("notification-manager",   new ServiceEndpoint() { PathPrefix = "v1", Port = 11024 });
            serviceMaps[serviceMapName].AddServiceDescription("operator-api",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11014 });
            serviceMaps[serviceMapName].AddServiceDescription("operator-app-data",      new ServiceEndpoint() { PathPrefix = "v1", Port = 11028 });
            serviceMaps[serviceMapName].AddServiceDescription("operator-mivolin-init",   new ServiceEndpoint() { PathPrefix = "v1", Port = 11015 });
            serviceMaps[serviceMapName].AddServiceDescription("ops-bot",                new ServiceEndpoint() { Port = 11029 });
            serviceMaps[serviceMapName].AddServiceDescription("payment-manager",        new ServiceEndpoint() { PathPrefix = "v1", Port = 11016 });
            serviceMaps[serviceMapName].AddServiceDescription("payments-api",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11017 });
            serviceMaps[serviceMapName].AddServiceDescription("paypal-processor",       new ServiceEndpoint() { PathPrefix = "v1", Port = 11018 });
            serviceMaps[serviceMapName].AddServiceDescription("postmates-distributor",  new ServiceEndpoint() { PathPrefix = "v1", Port = 11019 });
            serviceMaps[serviceMapName].AddServiceDescription("ship-room",              new ServiceEndpoint() { PathPrefix = "v1", Port = 11026 });
            serviceMaps[serviceMapName].AddServiceDescription("twilio-sms-sender",      new ServiceEndpoint() { PathPrefix = "v1", Port = 11020 });
            serviceMaps[serviceMapName].AddServiceDescription("uber-manager",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11021 });
            serviceMaps[serviceMapName].AddServiceDescription("washer-api",             new ServiceEndpoint() { PathPrefix = "v1", Port = 11022 });
            serviceMaps[serviceMapName].AddServiceDescription("workflow-api",           new ServiceEndpoint() { PathPrefix = "v1", Port = 11023 });
            // Like the hook distributor, these workflow entries register a name with no endpoint,
            // so a clone gives them an address but never a port.
            serviceMaps[serviceMapName].AddServiceDescription("wf-account-monitor",     null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-aws-connect",         null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-azure-mailer",        null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-dev-ops",             null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-stripe-payment",      null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-customer-app-account",        null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-customer-app-order",          null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-customer-app-referral",       null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-customer-app-signup-phone",   null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-postalcode-to-servicearea",   null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-postmates",                   null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-belnorel-order",               null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-shipments",                   null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-ship-room",                   null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-sms",                         null);
            serviceMaps[serviceMapName].AddServiceDescription("wf-data-collection",             null);

            // These are fake service descriptions that let us specify addresses/ports for the 
            // Mivolin API Gateway, operator dashboard, and marketing website.

            serviceMaps[serviceMapName].AddServiceDescription("operator-dashboard",         @namespace: "services", address: "operator.service.example", endpoint: new ServiceEndpoint() { Protocol = ServiceEndpointProtocol.Https });
            // These front ends get a host name and HTTPS but no port. CloneWithNewAdress
            // recognizes all three by key and moves them to localhost with fixed ports.
            serviceMaps[serviceMapName].AddServiceDescription("marketing-website",          @namespace: "services", address: "marketing.service.example", endpoint: new ServiceEndpoint() { Protocol = ServiceEndpointProtocol.Https });
            serviceMaps[serviceMapName].AddServiceDescription("mivolin-delivery",            @namespace: "services", address: "delivery.service.example", endpoint: new ServiceEndpoint() { Protocol = ServiceEndpointProtocol.Https });

            // Checks the endpoint back-references of the map stored under the production key,
            // throwing InvalidOperationException on a mismatch.
            VerifyInit(Production);
        }
        /// <summary>
        /// Builds the one-entry customer client map. AddServiceDescription ignores an empty
        /// address, so passing one leaves the description's default address instead of this
        /// parameter's value.
        /// </summary>
        private static void BuildProductionCustomerApp(string serviceMapName = "production-customer-app", string address = "customer-api.service.example")
        {
            serviceMaps[serviceMapName] = new MivolinServiceMap();

            serviceMaps[serviceMapName].AddServiceDescription("customer-api", address: address, endpoint: new ServiceEndpoint() { PathPrefix = "v1", Protocol = ServiceEndpointProtocol.Https });


            VerifyInit(ProductionCustomerApp);
        }
        /// <summary>
        /// Builds the washer client map with one washer-api entry carrying only a v1 prefix. Its
        /// address, protocol and port stay at their defaults until a clone sets the address and, if
        /// the port is 0, assigns the next counter value.
        /// </summary>
        private static void BuildProductionWasherApp(string serviceMapName = "production-washer-app")
        {
            serviceMaps[serviceMapName] = new MivolinServiceMap();
            serviceMaps[serviceMapName].AddServiceDescription("washer-api",             new ServiceEndpoint() { PathPrefix = "v1" });

            VerifyInit(ProductionWasherApp);
        }
        /// <summary>
        /// Builds the operator client map with two entries. Each entry takes its own address
        /// parameter, and the test call passes both.
        /// </summary>
        private static void BuildProductionOperatorApp(string serviceMapName = "production-operator-app", string apiAddress = "operator-api.service.example", string dashboardAddress = "operator.service.example")
        {
            serviceMaps[serviceMapName] = new MivolinServiceMap();
            serviceMaps[serviceMapName].AddServiceDescription("operator-api", address: apiAddress, endpoint: new ServiceEndpoint() { PathPrefix = "v1", Protocol = ServiceEndpointProtocol.Https });
            // The dashboard names the services namespace explicitly, and the API entry gets the
            // same value from the parameter default. Both entries therefore match the namespace
            // used in the full backend map.
            serviceMaps[serviceMapName].AddServiceDescription("operator-dashboard", @namespace: "services", address: dashboardAddress, endpoint: new ServiceEndpoint() { Protocol = ServiceEndpointProtocol.Https });

            VerifyInit(ProductionOperatorApp);
        }

        /// <summary>
        /// Builds the ship-room client map with one HTTPS entry at the given address. Unlike the
        /// other client builders, both production and test call it with explicit arguments.
        /// </summary>
        private static void BuildProductionShipRoomApp(string serviceMapName = "production-ship-room-app", string address = "ship-room.service.example")
        {
            serviceMaps[serviceMapName] = new MivolinServiceMap();
            serviceMaps[serviceMapName].AddServiceDescription("ship-room", address: address, endpoint: new ServiceEndpoint() { PathPrefix = "v1", Protocol = ServiceEndpointProtocol.Https });

            VerifyInit(ProductionShipRoomApp);
        }

        /// <summary>
        /// Returns a copy of map with every description addressed to ip, leaving the source
        /// untouched. Three front ends move to localhost at fixed ports, HTTPS endpoints become
        /// HTTP, and endpoints still on port 0 are numbered from 8300. The counter restarts on
        /// every call, so ports are unique only within one clone. Example: cloning the customer map
        /// gives customer-api the given ip, HTTP and, if its port was 0, port 8300.
        /// </summary>
        public static MivolinServiceMap CloneWithNewAdress(MivolinServiceMap map, string ip)
        {
            // Copies the source map through JsonClone. The loop below sets each copied endpoint's
            // ServiceDescription to the copied description, so VerifyInit compares against the
            // clone and not the source.
            var result = NeonHelper.JsonClone<MivolinServiceMap>(map);
            // The next port to hand to an endpoint whose port is still 0; it is local to this call
            // and increases by one for each endpoint that takes it.
            var port = 8300;

            foreach (var s in result.Keys)
            {
                // Applied to every description, including those with no endpoints; the switch
                // below overrides it for the local front ends.
                result[s].Address = ip;
                switch (s)
                {
                    // The operator dashboard, marketing site and delivery front end run locally at
                    // 11050, 11049 and 11052. These sit above the 11000 to 11029 backend range and
                    // below the 11053 delivery API port. Endpoints.Default is used on the
                    // assumption that each of these entries has an endpoint, as the builders give
                    // them.
                    case "operator-dashboard":
                        result[s].Address = "localhost";
                        result[s].Endpoints.Default.Port = 11050;
                        break;
                    case "marketing-website":
                        result[s].Address = "localhost";
                        result[s].Endpoints.Default.Port = 11049;
                        break;
                    case "mivolin-delivery":
                        result[s].Address = "localhost";
                        result[s].Endpoints.Default.Port = 11052;
                        break;
                    case "customer-dashboard":
                        result[s].Address = "localhost";
                        break;
                }
                // Descriptions without endpoints, such as the workflow entries, keep only the new
                // address.
                if (!result[s].Endpoints.IsEmpty())
                {
                    // Only HTTPS is changed; TCP and every other protocol are left as they were.
                    if (result[s].Endpoints.Default.Protocol == ServiceEndpointProtocol.Https)
                    {
                        result[s].Endpoints.Default.Protocol = ServiceEndpointProtocol.Http;
                    }
                    // Sets the back-reference that VerifyInit checks, so it names the copied
                    // description rather than whatever the copy carried.
                    result[s].Endpoints.Default.ServiceDescription = result[s];
                    // Example: in a clone of the operator map, the switch has already set
                    // operator-dashboard to 11050. So only operator-api, if still 0, takes 8300,
                    // and the counter moves on to 8301.
                    if (result[s].Endpoints.Default.Port == 0)
                    {
                        result[s].Endpoints.Default.Port = port;
                        ++port;
                    }
                }
            }

            // Throws InvalidOperationException before the clone is returned, and so before it is
            // stored, if any endpoint is linked to a different description.
            VerifyInit(result);
            return result;
        }

        /// <summary>
        /// Configures and returns the description for a named service.
        /// </summary>
        /// <param name="serviceName">The service name.</param>
        /// <param name="endpoint">The <see cref="ServiceEndpoint"/>.</param>
        /// <param name="namespace">Optionally specifies the services namespace (defaults to <b>"services"</b>).</param>
        /// <param name="address">Optionally overrides the default DNS endpoint for the service.</param>
        /// <returns>The configured <see cref="ServiceDescription"/>.</returns>
        private ServiceDescription AddServiceDescription(string serviceName, ServiceEndpoint endpoint = null, string @namespace = "services", string address = null)
        {
            // Builds the description with the given namespace, which defaults to services. Its
            // Address stays at the ServiceDescription default unless a non-empty address is
            // passed.
            var description = new ServiceDescription()
            {
                Name       = serviceName,
                Namespace  = @namespace
            };

            if (!string.IsNullOrEmpty(address))
            {
                description.Address = address;
            }

            if (endpoint != null)
            {
                // A null or empty endpoint name is replaced by DefaultEndpointName, so every
                // unnamed endpoint is stored under that same key.
                if (string.IsNullOrEmpty(endpoint.Name))
                {
                    endpoint.Name = DefaultEndpointName;
                }

                // This back-reference is what VerifyInit checks. Because it is written onto the
                // caller's endpoint object, one endpoint instance must not be passed for two
                // services: the first description would then fail the check.
                endpoint.ServiceDescription = description;
                description.Endpoints.Add(endpoint.Name, endpoint);
            }

            // Registers the description in this map under serviceName, the same string that is
            // stored as its Name.
            Add(serviceName, description);

            return description;
        }

        /// <summary>
        /// Configures and returns the description for a named service.
        /// </summary>
        /// <param name="serviceName">The service name.</param>
        /// <param name="endpoints">Zero or more service endpoints.</param>
        private ServiceDescription AddServiceDescription(string serviceName, IEnumerable<ServiceEndpoint> endpoints)
        {
            // Overload for any number of endpoints. Unlike the first overload it sets no Namespace
            // or Address, so both stay at the ServiceDescription defaults.
            var description = new ServiceDescription()
            {
                Name = serviceName
            };

            // A null sequence gives a description with no endpoints rather than an exception.
            if (endpoints != null)
            {
                foreach (var endpoint in endpoints)
                {
                    // Null items are skipped, so the description may end up with fewer endpoints
                    // than the sequence held.
                    if (endpoint != null)
                    {
                        if (string.IsNullOrEmpty(endpoint.Name))
                        {
                            endpoint.Name = DefaultEndpointName;
                        }

                        endpoint.ServiceDescription = description;
                        // Two unnamed endpoints in one sequence would both be renamed to
                        // DefaultEndpointName and added under the same key.
                        description.Endpoints.Add(endpoint.Name, endpoint);
                    }
                }
            }

            // Registers the description under serviceName exactly as the first overload does, and
            // returns it so a caller can adjust it further.
            Add(serviceName, description);

            return description;
        }

        /// <summary>
        /// Retrieves the <see cref="ServiceDescription"/> for the named service.
        /// </summary>
        /// <param name="serviceName">The service name.</param>
        /// <returns>The service description.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if the service name doesn't exist in the map.</exception>
        private ServiceDescription Lookup(string serviceName)
        {
            // Covenant.Requires throws ArgumentNullException for a null or empty name before any
            // lookup happens.
            Covenant.Requires<ArgumentNullException>(!string.IsNullOrEmpty(serviceName));

            // TryGetValue is used instead of the indexer so that the KeyNotFoundException thrown
            // below can name the missing service.
            if (!TryGetValue(serviceName, out var description))
            {
                throw new KeyNotFoundException($"The service map does not have information for [{serviceName}].");
            }

            return description;
        }
    }
}
