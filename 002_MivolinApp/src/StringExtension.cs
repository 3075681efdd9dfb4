using System.Linq;
using System.Text.RegularExpressions;

namespace Mivolin.App
{
    /// <summary>
    /// String checks and formats used by the validators and pages.
    /// </summary>
    public static class StringExtension
    {
        private static readonly Regex hexRegex   = new Regex("^[0-9a-fA-F]+$");
        private static readonly Regex emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// True when the text is made of hex digits only, e.g. "ff0000".
        /// </summary>
        public static bool IsValidHexString(this string value)
        {
            return !string.IsNullOrEmpty(value) && hexRegex.IsMatch(value);
        }

        /// <summary>
        /// True for a plain e-mail address such as "name@example.com".
        /// </summary>
        public static bool IsValidEmail(this string value)
        {
            return !string.IsNullOrEmpty(value) && emailRegex.IsMatch(value.Trim());
        }

        /// <summary>
        /// True when the digits of a card number (spaces and dashes aside) are 12 to 19 long and
        /// pass the Luhn check.
        /// </summary>
        public static bool IsValidCreditCard(this string value)
        {
            var number = (value ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);

            if (number.Length < 12 || number.Length > 19 || !number.All(char.IsDigit))
            {
                return false;
            }

            var sum = 0;

            for (var i = 0; i < number.Length; i++)
            {
                var digit = number[number.Length - 1 - i] - '0';

                if (i % 2 == 1)
                {
                    digit *= 2;

                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }

                sum += digit;
            }

            return sum % 10 == 0;
        }

        /// <summary>
        /// Keeps the digits of a phone number as typed, e.g. "(555) 123-4567" gives "5551234567".
        /// </summary>
        public static string TrimPhone(this string value)
        {
            return new string((value ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Formats a 10 digit phone number as "(555) 123-4567"; other numbers are left as they are.
        /// </summary>
        public static string ToPhoneNumber(this string value)
        {
            var digits = value.TrimPhone();

            if (digits.Length != 10)
            {
                return value;
            }

            return $"({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6)}";
        }
    }
}
