/*
 * String helpers for Phone values. They join the calling code and the number in plain, dashed or
 * bracketed form, and split a dashed string back into two parts.
 */
using System;
using Mivolin.Common;

namespace Mivolin.App
{
    public static class PhoneExtensions
    {
        public static string ToPhoneString(this Phone number)
        {
            return number.CallingCode + number.Number;
        }
        
        public static string ToPrettyString(this Phone number)
        {
            // Number must have at least 10 characters, or Substring throws; characters after the
            // tenth are dropped. For example, "+1" with "5551234567" gives "+1 (555) 123-4567".
            return number.CallingCode + " (" + number.Number.Substring(0, 3) + ") " + number.Number.Substring(3, 3) + "-" + number.Number.Substring(6, 4);
        }
        
        public static string FormatPhoneNumber(this Phone number)
        {
            return number.CallingCode + "-" + number.Number;
        }
        
        /// <summary>
        /// This reverses FormatPhoneNumber only when neither the calling code nor the number
        /// contains a '-'.
        /// </summary>
        public static string[] TokenizePhoneNumber(this string number)
        {
            string[] tokens = number.Split('-');
            // Exactly one dash is allowed, so "1-555-1234" throws.
            if (tokens.Length != 2)
            {
                throw new Exception("Invalid format for phone number.  Must be like: <callingcode>-<number>.");
            }

            return tokens;
        }
    }
}
