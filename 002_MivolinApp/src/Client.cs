/*
 * Client kinds (apps, APIs and dashboards), each written as a hyphenated text by serializers that
 * honor EnumMember; Unspecified is 0 and is what an unset field holds.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum Client
    {
        /// <summary>
        /// Values are numbered by position, so inserting a member renumbers every one after it; new
        /// members belong at the end.
        /// </summary>
        [EnumMember(Value = "unspecified")]
        Unspecified,
        [EnumMember(Value = "customer-app")]
        CustomerApp,
        [EnumMember(Value = "washer-app")]
        WasherApp,
        [EnumMember(Value = "operator-app")]
        OperatorApp,
        [EnumMember(Value = "customer-api")]
        CustomerApi,
        [EnumMember(Value = "washer-api")]
        WasherApi,
        [EnumMember(Value = "operator-api")]
        OperatorApi,
        [EnumMember(Value = "customer-dashboard")]
        CustomerDashboard,
        [EnumMember(Value = "operator-dashboard")]
        OperatorDashboard,
        [EnumMember(Value = "mivolin-delivery-dashboard")]
        MivolinDeliveryDashboard,
    }
}
