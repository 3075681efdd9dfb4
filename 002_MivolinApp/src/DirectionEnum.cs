/*
 * Directions: one inbound kind and three outbound kinds told apart by suffix (api, call, reply);
 * Unknown is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum DirectionEnum
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "inbound")]
        Inbound,
        [EnumMember(Value = "outbound-api")]
        OutboundApi,
        [EnumMember(Value = "outbound-call")]
        OutboundCall,
        [EnumMember(Value = "outbound-reply")]
        OutboundReply,
    }
}
