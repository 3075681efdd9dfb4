/*
 * Results of an account update, serialized by their hyphenated EnumMember texts; an unset value is
 * 0, which reads as Ok.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum AccountUpdateStatus
    {
        [EnumMember(Value = "ok")]
        Ok,
        [EnumMember(Value = "failed")]
        Failed,
        [EnumMember(Value = "invalid-operation")]
        InvalidOperation,
        [EnumMember(Value = "operation-not-allowed")]
        OperationNotAllowed,
    }
}
