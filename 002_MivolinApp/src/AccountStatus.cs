/*
 * Account states with the lowercase text serializers read and write for each; an unset value is 0,
 * which is Unknown.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum AccountStatus
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "active")]
        Active,
        [EnumMember(Value = "inactive")]
        Inactive,
        [EnumMember(Value = "blocked")]
        Blocked,
        [EnumMember(Value = "pending")]
        Pending,
    }
}
