/*
 * Defines the outcomes of a washer assignment. Only Unassigned is numbered, at 0, so the rest
 * follow as 1 to 3.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum WasherAssignmentResultType
    {
        [EnumMember(Value = "Unasiggned")]
        Unassigned = 0,

        [EnumMember(Value = "Assigned")]
        Assigned,

        [EnumMember(Value = "FailedToAssign")]
        FailedToAssign,

        [EnumMember(Value = "Expired")]
        Expired
    }
}
