using System.Collections.Generic;
using System.Linq;
using Mivolin.Common;

namespace Mivolin.App
{
    public static class ShipExpressDuffelExtension
    {
        /// <summary>
        /// Compares field by field with ==. BagIds equals when both sides hold the same ids in the
        /// same order, or are both null. The first argument must not be null.
        /// </summary>
        public static bool Equals(this ShipExpressDuffel a, ShipExpressDuffel b)
        {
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
        /// Calling this as an extension binds to object.Equals instead, so it must be called
        /// through the class name.
        /// </summary>
        public static bool Equals(this List<ShipExpressDuffel> a, List<ShipExpressDuffel> b)
        {
            if (a == null && b == null)
            {
                return true;
            }

            // One null list against one empty list compares as unequal because the counts differ.
            if (a?.Count == b?.Count)
            {
                foreach (ShipExpressDuffel duffel in a)
                {
                    // Contains uses the default equality of the type, not the field comparison
                    // above. Duplicate entries are not matched one to one.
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
