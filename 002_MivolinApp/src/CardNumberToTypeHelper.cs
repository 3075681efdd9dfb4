/*
 * Maps a payment card number to a PaymentCardType value by testing it against the card-brand
 * regular expressions inherited from BaseCardValidator.
 */
using System;

using Mivolin.Common;

namespace Mivolin.App
{
    public class CardNumberToTypeHelper :
        BaseCardValidator                 // base class for our regular expressions
    {
        public static object Convert(object value)
        {
            if (value == null)
            {
                // Results are picked by position in Enum.GetValues, which sorts by underlying
                // value, so index 0 here and in the final branch depends on how PaymentCardType is
                // declared.
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(0);
            }

            string strValue = value.ToString().Replace("-", String.Empty);

            // Patterns are tried in a fixed order and the first match wins, so reordering these
            // branches changes the result for any number that more than one pattern accepts;
            // hyphens are stripped first, but spaces are not.
            if (visaRegex.IsMatch(strValue))
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(1);
            }
            else if (masterRegex.IsMatch(strValue))
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(2);
            }
            else if (amexRegex.IsMatch(strValue))
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(3);
            }
            else if (discoverRegex.IsMatch(strValue))
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(4);
            }
            else if (dinersRegex.IsMatch(strValue))
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(5);
            }
            else if (jcbRegex.IsMatch(strValue))
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(6);
            }
            else
            {
                return Enum.GetValues(typeof(PaymentCardType)).GetValue(0);
            }
        }
    }
}
