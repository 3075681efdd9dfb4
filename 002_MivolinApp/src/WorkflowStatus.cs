using System.Runtime.Serialization;

namespace Mivolin.App
{
    /// <summary>
    /// This enum is used to denote the status of an orchestration instance, these are lowercase with 
    /// dashes as they are set by the DF api so we must be able to properly deserialize them.
    /// </summary>
    public enum WorkflowStatus
    {
        /// <summary>
        /// Unknown at zero covers a missing or unreadable status.
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "open")]
        Open = 1,
        [EnumMember(Value = "closed")]
        Closed = 2,
        [EnumMember(Value = "completed")]
        Completed = 3,
        [EnumMember(Value = "failed")]
        Failed = 4,
        /// <summary>
        /// The wire value uses the spelling cancelled, with two l's, unlike canceled in
        /// StripeIntentStatus.
        /// </summary>
        [EnumMember(Value = "cancelled")]
        Cancelled = 5,
        [EnumMember(Value = "terminated")]
        Terminated = 6,
        /// <summary>
        /// Only the multi-word values carry dashes; they must match exactly or deserialization of
        /// that status fails.
        /// </summary>
        [EnumMember(Value = "continued-as-new")]
        ContinuedAsNew = 7,
        [EnumMember(Value = "timed-out")]
        TimedOut = 8
    }
}
