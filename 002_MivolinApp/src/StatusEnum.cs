/*
 * Transmission states with lowercase texts, covering the stages of sending through to delivered or
 * undelivered, the stages of receiving, and accepted. Unknown is the 0 default, and members number
 * by position, so new ones go at the end.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum StatusEnum {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "queued")]
        Queued,
        [EnumMember(Value = "sending")]
        Sending,
        [EnumMember(Value = "sent")]
        Sent,
        [EnumMember(Value = "failed")]
        Failed,
        [EnumMember(Value = "delivered")]
        Delivered,
        [EnumMember(Value = "undelivered")]
        Undelivered,
        [EnumMember(Value = "receiving")]
        Receiving,
        [EnumMember(Value = "received")]
        Received,
        [EnumMember(Value = "accepted")]
        Accepted,
    }
}
