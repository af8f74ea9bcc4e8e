/*
 * Extension helpers that turn database or request values into strings, integers and flags, with
 * null and DBNull mapped to fixed defaults, plus HTML encoding, word capitalizing and an integer
 * check.
 */
using System;
using System.Web;

namespace MethodExtensions
{
    public static class MethodExtensions
    {
        public static string NullToEmptyString(this object value)
        {
            if (value == null)
                return string.Empty;
            return value.ToString();
        }

        public static int ToInt32(this string value)
        {
            return Convert.ToInt32(value);
        }

        public static string HtmlEncode(this string value)
        {
            return HttpUtility.HtmlEncode(value);
        }

        /// <summary>
        /// A missing flag counts as true here and as false in NullToFalseValue; any other value
        /// goes through toBoolean.
        /// </summary>
        public static bool NullToTrueValue(this object value)
        {
            if (value == null || value == DBNull.Value)
                return true;
            return toBoolean(value);
        }

        public static bool NullToFalseValue(this object value)
        {
            if (value == null || value == DBNull.Value)
                return false;
            return toBoolean(value);
        }

        /// <summary>
        /// Any non-null value still goes through Convert.ToInt32, so text that is not a number
        /// throws.
        /// </summary>
        public static int NullToZero(this object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Upper-cases only the first character after whitespace and leaves the rest as it is, so
        /// "aNN bob" becomes "ANN Bob"; a null value throws.
        /// </summary>
        public static string CapitalizeWords(this string value)
        {
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0 || char.IsWhiteSpace(chars[i - 1]))
                    chars[i] = char.ToUpper(chars[i]);
            }
            return new string(chars);
        }

        public static bool IsInteger(this string value)
        {
            int result;
            return int.TryParse(value, out result);
        }

        // flags are stored as 0/1 numbers or as true/false text
        private static bool toBoolean(object value)
        {
            string text = value.ToString().Trim();
            bool   flag;
            long   number;
            // True/false text is tried first, then any whole number: "1" or "-3" gives true, while
            // "0", "yes" and "1.5" give false.
            if (bool.TryParse(text, out flag))
                return flag;
            return long.TryParse(text, out number) && number != 0;
        }
    }
}
