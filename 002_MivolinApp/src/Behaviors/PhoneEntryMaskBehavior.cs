/*
 * Builds the mask in stages as digits arrive: "555" gives "(555", "55512" gives "(555) 12", and
 * digits past the tenth are dropped.
 */
namespace Mivolin.App.Behaviors
{
    /// <summary>
    /// Formats up to 10 digits of a phone number as they are typed: "5551234567" becomes
    /// "(555) 123-4567".
    /// </summary>
    public class PhoneEntryMaskBehavior : EntryMaskBehavior
    {
        protected override string Format(string text)
        {
            var digits = Digits(text);

            if (digits.Length > 10)
            {
                digits = digits.Substring(0, 10);
            }

            if (digits.Length <= 3)
            {
                // With no digits the result is empty, so the field can be cleared; text with no
                // digits at all also becomes empty.
                return digits.Length == 0 ? string.Empty : $"({digits}";
            }

            if (digits.Length <= 6)
            {
                return $"({digits.Substring(0, 3)}) {digits.Substring(3)}";
            }

            return $"({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6)}";
        }
    }
}
