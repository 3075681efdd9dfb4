/*
 * Push notification platforms numbered from 1, so 0 matches no member and has no EnumMember text;
 * an unset value names no platform.
 */
using System.Runtime.Serialization;

namespace Mivolin.App {
    public enum NotificationPlatform {
        [EnumMember(Value = "wns")]
        Wns = 1,
        [EnumMember(Value = "apns")]
        Apns = 2,
        [EnumMember(Value = "mpns")]
        Mpns = 3,
        [EnumMember(Value = "fcm")]
        Fcm = 4,
        [EnumMember(Value = "adm")]
        Adm = 5,
        [EnumMember(Value = "gcm")]
        Gcm = 6,
    }
}
