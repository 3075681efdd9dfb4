/*
 * Lists the US states and the other postal regions as members whose EnumMember text is their own
 * two-letter code, plus Unspecified for no value. Only Unspecified has an explicit number, 0.
 * Every later member takes the previous member's number plus one.
 */
using System.Runtime.Serialization;

namespace Mivolin.App
{
    public enum UsStates
    {

        /// <summary>
        /// This text is the lowercase "unspecified". Every other member's text is the same as its
        /// upper-case two-letter name.
        /// </summary>
        [EnumMember(Value = "unspecified")]
        Unspecified = 0,
        /// <summary>
        /// Numbering is implicit, so AL is 1, AK is 2 and so on. Inserting or reordering a member
        /// shifts the integer of every member after it, which changes the meaning of any value
        /// stored as a number.
        /// </summary>
        [EnumMember(Value = "AL")]
        AL,
        [EnumMember(Value = "AK")]
        AK,
        [EnumMember(Value = "AZ")]
        AZ,
        [EnumMember(Value = "AR")]
        AR,
        [EnumMember(Value = "CA")]
        CA,
        [EnumMember(Value = "CO")]
        CO,
        [EnumMember(Value = "CT")]
        CT,
        [EnumMember(Value = "DE")]
        DE,
        [EnumMember(Value = "FL")]
        FL,
        [EnumMember(Value = "GA")]
        GA,
        [EnumMember(Value = "HI")]
        HI,
        [EnumMember(Value = "ID")]
        ID,
        [EnumMember(Value = "IL")]
        IL,
        [EnumMember(Value = "IN")]
        IN,
        [EnumMember(Value = "IA")]
        IA,
        [EnumMember(Value = "KS")]
        KS,
        [EnumMember(Value = "KY")]
        KY,
        [EnumMember(Value = "LA")]
        LA,
        [EnumMember(Value = "ME")]
        ME,
        [EnumMember(Value = "MD")]
        MD,
        [EnumMember(Value = "MA")]
        MA,
        [EnumMember(Value = "MI")]
        MI,
        [EnumMember(Value = "MN")]
        MN,
        [EnumMember(Value = "MS")]
        MS,
        [EnumMember(Value = "MO")]
        MO,
        [EnumMember(Value = "MT")]
        MT,
        [EnumMember(Value = "NE")]
        NE,
        [EnumMember(Value = "NV")]
        NV,
        [EnumMember(Value = "NH")]
        NH,
        [EnumMember(Value = "NJ")]
        NJ,
        [EnumMember(Value = "NM")]
        NM,
        [EnumMember(Value = "NY")]
        NY,
        [EnumMember(Value = "NC")]
        NC,
        [EnumMember(Value = "ND")]
        ND,
        [EnumMember(Value = "OH")]
        OH,
        [EnumMember(Value = "OK")]
        OK,
        [EnumMember(Value = "OR")]
        OR,
        [EnumMember(Value = "PA")]
        PA,
        [EnumMember(Value = "RI")]
        RI,
        [EnumMember(Value = "SC")]
        SC,
        [EnumMember(Value = "SD")]
        SD,
        [EnumMember(Value = "TN")]
        TN,
        [EnumMember(Value = "TX")]
        TX,
        [EnumMember(Value = "UT")]
        UT,
        [EnumMember(Value = "VT")]
        VT,
        [EnumMember(Value = "VA")]
        VA,
        [EnumMember(Value = "WA")]
        WA,
        [EnumMember(Value = "WV")]
        WV,
        [EnumMember(Value = "WI")]
        WI,
        /// <summary>
        /// WY is 50 and closes the run of fifty states. The members from AS through VI that follow
        /// take 51 to 59.
        /// </summary>
        [EnumMember(Value = "WY")]
        WY,
        [EnumMember(Value = "AS")]
        AS,
        [EnumMember(Value = "DC")]
        DC,
        [EnumMember(Value = "FM")]
        FM,
        [EnumMember(Value = "GU")]
        GU,
        [EnumMember(Value = "MH")]
        MH,
        [EnumMember(Value = "MP")]
        MP,
        [EnumMember(Value = "PW")]
        PW,
        [EnumMember(Value = "PR")]
        PR,
        /// <summary>
        /// C# allows the trailing comma after VI, and it has no effect.
        /// </summary>
        [EnumMember(Value = "VI")]
        VI,
    }
}
