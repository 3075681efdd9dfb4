/*
 * Phone line kinds, landline or mobile; Unknown is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum PhoneType {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "landline")]
        Landline,
        [EnumMember(Value = "mobile")]
        Mobile,
    }
}
