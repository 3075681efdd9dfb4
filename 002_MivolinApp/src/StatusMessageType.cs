/*
 * Status message levels (ok, info or error); Ok is 0, the unset default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum StatusMessageType {
        [EnumMember(Value = "ok")]
        Ok,
        [EnumMember(Value = "info")]
        Info,
        [EnumMember(Value = "error")]
        Error,
    }
}
