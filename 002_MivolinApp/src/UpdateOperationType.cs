using System.Runtime.Serialization;

namespace Mivolin.App
{
    /// <summary>
    /// Valid update operation types for C1 json patch 
    /// https://datatracker.ietf.org/doc/html/rfc6902/
    /// </summary>
    public enum UpdateOperationType
    {
        /// <summary>
        /// Numbering starts at 1, so default(UpdateOperationType) is 0 and matches no member.
        /// </summary>
        [EnumMember(Value = "Add")]
        Add = 1,
        [EnumMember(Value = "Remove")]
        Remove,
        [EnumMember(Value = "Replace")]
        Replace
    }
}
