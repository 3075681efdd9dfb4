namespace Mivolin.App.Behaviors
{
    /// <summary>
    /// Formats a card expiry as MM/YY as it is typed: "0927" becomes "09/27".
    /// </summary>
    public class CardExpirationMaskBehavior : EntryMaskBehavior
    {
        protected override string Format(string text)
        {
            var digits = Digits(text);

            if (digits.Length > 4)
            {
                digits = digits.Substring(0, 4);
            }

            return digits.Length <= 2 ? digits : $"{digits.Substring(0, 2)}/{digits.Substring(2)}";
        }
    }
}
