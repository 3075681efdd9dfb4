/*
 * Image formats with their serialized texts, which are not always the member name: Tiff is written
 * as "tif". Unknown is 0, the default when no format is set.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum ImageFormat
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "bmp")]
        Bmp,
        [EnumMember(Value = "emf")]
        Emf,
        [EnumMember(Value = "exif")]
        Exif,
        [EnumMember(Value = "gif")]
        Gif,
        [EnumMember(Value = "icon")]
        Icon,
        [EnumMember(Value = "jpeg")]
        Jpeg,
        [EnumMember(Value = "png")]
        Png,
        [EnumMember(Value = "tif")]
        Tiff,
        [EnumMember(Value = "Wmf")]
        Wmf,
    }
}
