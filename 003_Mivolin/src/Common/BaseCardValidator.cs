/*
 * Holds one pattern per card brand, each anchored at both ends so only a whole digit string
 * matches, by its leading prefix and exact length; the protected static fields are shared by
 * subclasses and built once.
 */
using System.Text.RegularExpressions;

namespace Mivolin.Common
{
    /// <summary>
    /// The patterns that tell a card's brand from its number (digits only).
    /// </summary>
    public class BaseCardValidator
    {
        /// <summary>
        /// 4 then twelve digits, with an optional three more, so 13 or 16 digits in all.
        /// </summary>
        protected static readonly Regex visaRegex     = new Regex(@"^4[0-9]{12}(?:[0-9]{3})?$");
        /// <summary>
        /// A four-digit prefix (51xx–55xx, or 2221 through 2720) plus twelve digits gives 16.
        /// </summary>
        protected static readonly Regex masterRegex   = new Regex(@"^(?:5[1-5][0-9]{2}|222[1-9]|22[3-9][0-9]|2[3-6][0-9]{2}|27[01][0-9]|2720)[0-9]{12}$");
        protected static readonly Regex amexRegex     = new Regex(@"^3[47][0-9]{13}$");
        protected static readonly Regex discoverRegex = new Regex(@"^6(?:011|5[0-9]{2})[0-9]{12}$");
        protected static readonly Regex dinersRegex   = new Regex(@"^3(?:0[0-5]|[68][0-9])[0-9]{11}$");
        /// <summary>
        /// 2131 or 1800 plus eleven digits gives 15; 35 plus three digits plus eleven gives 16.
        /// </summary>
        protected static readonly Regex jcbRegex      = new Regex(@"^(?:2131|1800|35[0-9]{3})[0-9]{11}$");
    }
}
