/*
 * Maps each reserved entity type to a short string code of one to three characters. Every code in
 * the class differs from the others, so a code names exactly one type, and a new type needs a code
 * not already taken here. The class holds only constants and has no behaviour.
 */
namespace Mivolin.Common
{
    /// <summary>
    /// Defines the reserved entity types.
    /// </summary>
    public static class EntityTypes
    {
        public const string AbridgedPaymentCard = "ac";
        public const string User                = "u";
        public const string Bag                 = "b";
        public const string BusinessAccount     = "ba";
        public const string Commission          = "co";
        public const string ConsumerAccount     = "ca";
        public const string CustomerServicePhone = "csp";
        public const string DiscountCode        = "dc";
        public const string GeoFence            = "gf";
        public const string GeoMeta             = "gm";
        public const string Image               = "i";
        public const string Installation        = "in";
        public const string Issue               = "is";
        public const string LaundromatAccount   = "la";
        /// <summary>
        /// The type code "ls" is distinct from the record id in EntityConstants.MivolinSettings;
        /// the two serve different purposes and are not interchangeable.
        /// </summary>
        public const string MivolinSettings      = "ls";
        public const string MivolinDeliverySession = "lds";
        public const string MivolinPostmatesDelivery = "lpd";
        public const string OperatorAccount     = "oa";
        public const string Order               = "o";
        public const string PostalCodeToServiceAreas = "p2s";
        public const string Package             = "pkg";
        /// <summary>
        /// Some codes are prefixes of others: "p" of "pkg" and "p2s", "o" of "oa", "i" of "in" and
        /// "is", and "b" of "ba". Code that tells types apart by their leading characters, rather
        /// than by the full value, would mix these up.
        /// </summary>
        public const string Product             = "p";
        public const string ServiceArea         = "sa";
        public const string ShipExpressDuffel   = "sed";
        public const string Shipment            = "shp";
        public const string BelnorelOrder        = "so";
        public const string ShipStandardDuffel  = "ssd";
        public const string TagColor            = "tc";
        public const string WasherAccount       = "wa";
    }
}
