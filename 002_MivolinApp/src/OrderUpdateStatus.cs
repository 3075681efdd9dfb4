/*
 * Results of an order update, with the same texts as the account update results; an unset value is
 * 0, which reads as Ok.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum OrderUpdateStatus {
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
