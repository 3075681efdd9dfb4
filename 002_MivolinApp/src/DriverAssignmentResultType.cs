/*
 * Driver assignment outcomes, serialized by PascalCase texts unlike most lists here; Unassigned is
 * 0, the unset default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum DriverAssignmentResultType {
        [EnumMember(Value = "Unasiggned")]
        Unassigned,
        [EnumMember(Value = "Assigned")]
        Assigned,
        [EnumMember(Value = "FailedToAssign")]
        FailedToAssign,
        [EnumMember(Value = "Expired")]
        Expired,
    }
}
