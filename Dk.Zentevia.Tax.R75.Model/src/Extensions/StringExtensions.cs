/*
 * Converts strings to decimals after turning every "." and "," into the current culture's decimal
 * separator, so both are read as a decimal point. The three methods differ only in how they handle
 * null or unparsable text: one throws, one returns a given default, and one returns null.
 */
using System;
using System.Globalization;

namespace Dk.Zentevia.Tax.R75.Model.Extensions
{
    public static class StringExtensions
    {
        public static decimal AsDecimal(this string str)
        {
            // Throws on null, through the Replace call, and on unparsable text. For example, under
            // a culture whose separator is ",", "12.5" becomes "12,5" and parses to 12.5.
            return decimal.Parse(str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
        }

        public static decimal AsDecimal(this string str, decimal defaultValue)
        {
            if (str == null) return defaultValue;
            str = str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    .Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            decimal result;
            if (decimal.TryParse(str, out result)) return result;
            return defaultValue;
        }

        public static decimal? AsDecimalOrNull(this string str)
        {
            if (str == null) return null;
            str = str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                     .Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            decimal result;
            if (decimal.TryParse(str, out result)) return result;
            return null;
        }
    }
}
