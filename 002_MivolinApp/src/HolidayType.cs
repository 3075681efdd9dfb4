using System.Runtime.Serialization;

namespace Mivolin.App {
    /// <summary>
    /// There is no Unknown member, so a value that is never set is 0, which is Mivolin.
    /// </summary>
    public enum HolidayType {
        [EnumMember(Value = "mivolin")]
        Mivolin,
        [EnumMember(Value = "postal")]
        Postal,
        [EnumMember(Value = "postmates")]
        Postmates,
    }
}
