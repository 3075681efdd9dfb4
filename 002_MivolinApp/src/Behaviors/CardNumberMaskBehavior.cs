using System.Linq;

namespace Mivolin.App.Behaviors
{
    /// <summary>
    /// Groups the digits of a card number by four as they are typed: "4242424242424242" becomes
    /// "4242-4242-4242-4242". A text with other characters than digits, dashes and spaces is not a
    /// card number and is left as typed.
    /// </summary>
    public class CardNumberMaskBehavior : EntryMaskBehavior
    {
        protected override string Format(string text)
        {
            if (!text.All(c => char.IsDigit(c) || c == '-' || c == ' '))
            {
                return text;
            }

            var digits = Digits(text);
            var groups = Enumerable.Range(0, (digits.Length + 3) / 4)
                .Select(i => digits.Substring(i * 4, System.Math.Min(4, digits.Length - i * 4)));

            return string.Join("-", groups);
        }
    }
}
