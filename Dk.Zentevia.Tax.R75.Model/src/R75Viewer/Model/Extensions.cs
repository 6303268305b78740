/*
 * Provides lenient conversion helpers. Strings become decimals with either "." or "," as decimal
 * mark, and XML element values become typed values, with a default or null for a missing, empty or
 * unparseable value. XML durations become TimeSpans with approximate year and month lengths, and a
 * stream can be read to its end into a byte array.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace R75Viewer.Model
{
    public static class StringExtensions
    {
        /// <summary>
        /// Both "." and "," are replaced by the current culture's decimal mark before
        /// decimal.Parse, so "1.5" and "1,5" both give 1.5. Grouping marks are turned into decimal
        /// marks as well, so "1.000,5" fails to parse; null or unparseable input throws.
        /// </summary>
        public static decimal AsDecimal(this string str)
        {
            return decimal.Parse(str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                                    .Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
        }

        /// <summary>
        /// Accepts the same marks as AsDecimal but returns the default for null or unparseable
        /// input instead of throwing.
        /// </summary>
        public static decimal AsDecimal(this string str, decimal defaultValue)
        {
            if (str == null)
            {
                return defaultValue;
            }

            str = str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                                    .Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);

            decimal result;
            if (decimal.TryParse(str, out result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Accepts the same marks as AsDecimal but returns null for null or unparseable input.
        /// </summary>
        public static decimal? AsDecimalOrNull(this string str)
        {
            if (str == null)
            {
                return null;
            }

            str = str.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                                   .Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);

            decimal result;
            if (decimal.TryParse(str, out result))
            {
                return result;
            }

            return null;
        }
    }

    public static class XElementExtensions
    {
        /// <summary>
        /// A missing element gives an empty string, never null.
        /// </summary>
        public static string ValueOrDefault(this XElement element)
        {
            return element == null ? "" : element.Value ?? "";
        }

        public static string ValueOrNull(this XElement element)
        {
            return element == null ? null : element.Value;
        }

        /// <summary>
        /// Gives 0 for a missing, empty or non-integer value, because TryParse sets the result to 0
        /// when it fails.
        /// </summary>
        public static int Int32ValueOrDefault(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return 0;
            }

            int result = 0;
            int.TryParse(element.Value, out result);
            return result;
        }

        public static int? Int32ValueOrNull(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return null;
            }

            int result;
            if (int.TryParse(element.Value, out result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Uses the lenient decimal parse, so "2,5" and "2.5" both give 2.5; missing, empty or
        /// unparseable values give 0.
        /// </summary>
        public static decimal DecimalValueOrDefault(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return 0m;
            }

            return element.Value.AsDecimal(0);
        }

        public static decimal? DecimalValueOrNull(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return null;
            }
                
            return element.Value.AsDecimalOrNull();
        }

        /// <summary>
        /// Parses with the current culture and gives DateTime.MinValue when the element is missing
        /// or the value cannot be parsed.
        /// </summary>
        public static DateTime DateTimeOrDefault(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return DateTime.MinValue;
            }

            DateTime result = DateTime.MinValue;
            DateTime.TryParse(element.Value, out result);
            return result;
        }

        public static DateTime? DateTimeOrNull(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return null;
            }

            DateTime result;
            if (DateTime.TryParse(element.Value, out result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// A missing, empty or non-matching duration gives zero.
        /// </summary>
        public static TimeSpan TimeSpanOrDefault(this XElement element)
        {
            var result = TimeSpanOrNull(element);  
            return result.HasValue ? result.Value : TimeSpan.FromSeconds(0);
        }

        /// <summary>
        /// Matches an optional leading "-", then "P", then optional year, month and day parts, then
        /// an optional "T" part with hours, minutes and seconds, where seconds may have a fraction.
        /// The "T" separates month "M" from minute "M", and "P" alone matches, giving zero.
        /// </summary>
        private static Regex DurationRegex = new Regex(@"^(?<sign>-)?P(?<year>[0-9]+Y)?(?<month>[0-9]+M)?(?<day>[0-9]+D)?(T(?<hour>[0-9]+H)?(?<minute>[0-9]+M)?(?<second>[0-9]+(\.[0-9]+)?S)?)?$");

        public static TimeSpan? TimeSpanOrNull(this XElement element)
        {
            if (element == null || string.IsNullOrEmpty(element.Value))
            {
                return null;
            }

            var match = DurationRegex.Match(element.Value);

            if (match.Success)
            {
                int years = 0;
                int months = 0;
                int days = 0;

                int hours = 0;
                int minutes = 0;
                int seconds = 0;

                // TrimEnd removes the unit letter before int.Parse; a digit string too large for
                // an int throws OverflowException.
                years = match.Groups["year"].Success ? int.Parse(match.Groups["year"].Value.TrimEnd('Y')) : 0;
                months = match.Groups["month"].Success ? int.Parse(match.Groups["month"].Value.TrimEnd('M')) : 0;
                days = match.Groups["day"].Success ? int.Parse(match.Groups["day"].Value.TrimEnd('D')) : 0;

                hours = match.Groups["hour"].Success ? int.Parse(match.Groups["hour"].Value.TrimEnd('H')) : 0;
                minutes = match.Groups["minute"].Success ? int.Parse(match.Groups["minute"].Value.TrimEnd('M')) : 0;
                // Fractional seconds are truncated, so "12.7S" gives 12 seconds.
                seconds = match.Groups["second"].Success ? (int)decimal.Parse(match.Groups["second"].Value.TrimEnd('S'), CultureInfo.InvariantCulture) : 0;

                if (match.Groups["sign"].Success && match.Groups["sign"].Value == "-")
                {
                    // A year counts as 365 days and a month as 30, with the sign applied to every
                    // part. For example, "-P1Y2M3DT4H" gives minus 428 days and 4 hours.
                    return new TimeSpan(365 * -years + 30 * -months + -days, -hours, -minutes, -seconds);
                }
                else
                {
                    return new TimeSpan(365 * years + 30 * months + days, hours, minutes, seconds);
                }
            }

            return null;
        }
    }

    public static class StreamExtensions
    {
        /// <summary>
        /// Reads from the stream's current position in 25,600-byte chunks until Read returns 0. The
        /// stream is neither rewound nor disposed.
        /// </summary>
        public static byte[] ReadToEnd(this Stream stream)
        {
            using (var buf = new MemoryStream())
            {
                var bytes = new byte[256 * 100];
                while (true)
                {
                    var read = stream.Read(bytes, 0, bytes.Length);
                    if (read == 0)
                    {
                        return buf.ToArray();
                    }
                    else
                    {
                        buf.Write(bytes, 0, read);
                    }
                }
            }
        }
    }
}
