/*
 * Defines user roles, Unknown 0, Admin 1 and Standard 2, serialized as lowercase text.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum UserRole
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "admin")]
        Admin = 1,
        [EnumMember(Value = "standard")]
        Standard = 2
    }
}
