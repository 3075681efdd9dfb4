/*
 * Contact flow choices, serialized by their hyphenated texts; the two named members differ only in
 * with versus without support, and Unknown is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum ContactFlow
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "postmates-with-mivolin-support")]
        PostmatesWithMivolinSupport,
        [EnumMember(Value = "postmates-without-mivolin-support")]
        PostmatesWithoutMivolinSupport,
    }
}
