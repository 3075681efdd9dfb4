/*
 * Postal service codes written as snake_case texts; serializers exchange the texts, not the member
 * names, and Unspecified is the 0 default.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum ServiceCodes
    {
        [EnumMember(Value = "Unspecified")]
        Unspecified,
        [EnumMember(Value = "usps_first_class_mail")]
        USPSFirstClassMail, 
        [EnumMember(Value = "usps_media_mail")]
        USPSMediaMail,
        /// <summary>
        /// USPSParcelSelectGround is written as usps_parcel_select, with no ground part.
        /// </summary>
        [EnumMember(Value = "usps_parcel_select")]
        USPSParcelSelectGround,
        [EnumMember(Value = "usps_priority_mail")]
        USPSPriorityMail,
        [EnumMember(Value = "usps_priority_mail_express")]
        USPSPriorityMailExpress,
        /// <summary>
        /// The three international members shorten the name to Intl, but their texts spell out
        /// international.
        /// </summary>
        [EnumMember(Value = "usps_first_class_mail_international")]
        USPSFirstClassMailIntl,
        [EnumMember(Value = "usps_priority_mail_international")]
        USPSPriorityMailIntl,
        [EnumMember(Value = "usps_priority_mail_express_international")]
        USPSPriorityMailExpressIntl,
    }
}
