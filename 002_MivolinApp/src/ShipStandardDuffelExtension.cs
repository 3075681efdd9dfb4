/*
 * Equality helpers for ShipStandardDuffel items and lists. Items are compared field by field with
 * ==, and lists by count and membership.
 */
using System.Collections.Generic;
using System.Linq;
using Mivolin.Common;

namespace Mivolin.App
{
    public static class ShipStandardDuffelExtension
    {
        /// <summary>
        /// Compares with ==. BagIds matches when both hold the same ids in the same order, or are
        /// both null. The first argument must not be null.
        /// </summary>
        public static bool Equals(this ShipStandardDuffel a, ShipStandardDuffel b)
        {
            // DeliveryAddress, CreatedAt and the other fields use their types' own ==. For a class
            // type without an == operator, that means the same reference. Because
            // object.Equals(object) is an instance method, it wins over this extension in a call
            // like a.Equals(b). This method runs only when called as
            // ShipStandardDuffelExtension.Equals(a, b).
            if (a.Id == b.Id &&
                a.PrettyId == b.PrettyId &&
                a.AccountId == b.AccountId &&
                a.AccountName == b.AccountName &&
                (a.BagIds == b.BagIds || (a.BagIds != null && b.BagIds != null && a.BagIds.SequenceEqual(b.BagIds))) &&
                a.DeliveryAddress == b.DeliveryAddress &&
                a.CreatedAt == b.CreatedAt &&
                a.DeliveryDeadline == b.DeliveryDeadline &&
                a.Status == b.Status)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns true when both lists are null. If just one is null, the counts differ and the
        /// result is false.
        /// </summary>
        public static bool Equals(this List<ShipStandardDuffel> a, List<ShipStandardDuffel> b)
        {
            if (a == null && b == null)
            {
                return true;
            }

            if (a?.Count == b?.Count)
            {
                // Order is ignored and duplicates are not counted, so [x, x] equals [x, y] when y
                // is not x.
                foreach (ShipStandardDuffel duffel in a)
                {
                    // List.Contains uses the element's Equals(object), not the field-by-field
                    // extension above.
                    if (!b.Contains(duffel))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
