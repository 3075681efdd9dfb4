/*
 * Defines the device kinds and operating-system platforms, each numbered explicitly from Unknown =
 * 0 and serialized as lowercase text.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum UserDeviceTypes
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "computer")]
        Computer = 1,
        [EnumMember(Value = "smartphone")]
        Smartphone = 2,
        [EnumMember(Value = "tablet")]
        Tablet = 3
    }

    public enum UserDevicePlatform
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "windows")]
        Windows = 1,
        [EnumMember(Value = "macintosh")]
        Macintosh = 2,
        /// <summary>
        /// The member name is iOS, but its serialized text is the all-lowercase "ios".
        /// </summary>
        [EnumMember(Value = "ios")]
        iOS = 3,
        [EnumMember(Value = "android")]
        Android = 4
    }
}
