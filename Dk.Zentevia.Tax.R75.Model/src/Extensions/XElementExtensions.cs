/*
 * Reads typed values from XML elements that may be missing. In each OrDefault/OrNull pair, a null
 * element and empty text are treated alike, giving either a fallback (empty string, 0,
 * DateTime.MinValue, a zero TimeSpan) or null. Decimals go through the string helpers, so "." and
 * "," both count as the decimal point. Dates use DateTime.TryParse with the current culture.
 * Durations are matched against an xs:duration pattern and folded into a TimeSpan.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Extensions
{
    public static class XElementExtensions
    {
        public static string ValueOrDefault(this XElement element)
        {
            return element?.Value ?? "";
        }

        public static string ValueOrNull(this XElement element)
        {
            return element?.Value;
        }

        public static int Int32ValueOrDefault(this XElement element)
        {
            // Unparsable or out-of-range text also yields 0, since TryParse leaves the out value
            // at 0 when it fails.
            if (element == null || String.IsNullOrEmpty(element.Value)) return 0;
            int result = 0;
            Int32.TryParse(element.Value, out result);
            return result;
        }

        public static int? Int32ValueOrNull (this XElement element)
        {
            if (element == null || String.IsNullOrEmpty(element.Value)) return null;
            int result;
            if(Int32.TryParse(element.Value, out result)) return result;
            return null;
        }

        public static decimal DecimalValueOrDefault(this XElement element)
        {
            if (element == null || String.IsNullOrEmpty(element.Value)) return 0m;
            return element.Value.AsDecimal(0m);
        }

        public static decimal? DecimalValueOrNull (this XElement element)
        {
            if (element == null || String.IsNullOrEmpty(element.Value)) return null;
            return element.Value.AsDecimalOrNull();
        }

        public static DateTime DateTimeOrDefault(this XElement element)
        {
            // When the parse fails, TryParse sets result to default(DateTime), which equals
            // DateTime.MinValue, so empty and bad text both give MinValue.
            if (element == null || String.IsNullOrEmpty(element.Value)) return DateTime.MinValue;
            var result = DateTime.MinValue;
            DateTime.TryParse(element.Value, out result);
            return result;
        }

        public static DateTime? DateTimeOrNull (this XElement element)
        {
            if (element == null || String.IsNullOrEmpty(element.Value)) return null;
            DateTime result;
            if (DateTime.TryParse(element.Value, out result)) return result;
            return null;
        }

        /// <summary>
        /// This follows the xs:duration form: the whole text must match, each part is a whole
        /// number of any size, and seconds may carry decimals.
        /// </summary>
        private static readonly Regex DurationRegex = new Regex(@"^(?<sign>-)?P(?<year>[0-9]+Y)?(?<month>[0-9]+M)?(?<day>[0-9]+D)?(T(?<hour>[0-9]+H)?(?<minute>[0-9]+M)?(?<second>[0-9]+(\.[0-9]+)?S)?)?$");

        public static TimeSpan TimeSpanOrDefault(this XElement element)
        {
            // A missing, empty or non-matching duration gives a zero TimeSpan.
            return TimeSpanOrNull(element) ?? new TimeSpan(0);
        }

        public static TimeSpan? TimeSpanOrNull(this XElement element)
        {
            if (element == null 
                || String.IsNullOrEmpty(element.Value)) 
                return null;
            // Docs: http://www.w3.org/TR/xmlschema-2/#duration
            // Er der behov for en klokkeslætsangivelse indsættes et T og til sidst kommer de tilhørende klokkeslætsangivelser (H, M, S) i streng efterfulgt af bogstavs betegnelsen.
            // P[positiv heltal][heltalsbetegelse]T[positiv heltal][heltalsbetegelse]
            var match = DurationRegex.Match(element.Value);
            // A bare "P" or "PT" also matches, since every part is optional, and yields a zero
            // span.
            if (match.Success)
            {
                int yearsInDays = 0, monthsInDays = 0, days = 0, hours = 0, minutes = 0, seconds = 0;
                // Each group keeps its unit letter, which is trimmed before parsing. A number
                // beyond Int32 range makes Int32.Parse throw OverflowException instead of
                // returning null.
                yearsInDays = match.Groups["year"].Success ? Int32.Parse(match.Groups["year"].Value.TrimEnd('Y')) : 0;
                monthsInDays = match.Groups["month"].Success ? Int32.Parse(match.Groups["month"].Value.TrimEnd('M')) : 0;
                days = match.Groups["day"].Success ? Int32.Parse(match.Groups["day"].Value.TrimEnd('D')) : 0;
                hours = match.Groups["hour"].Success ? Int32.Parse(match.Groups["hour"].Value.TrimEnd('H')) : 0;
                minutes = match.Groups["minute"].Success ? Int32.Parse(match.Groups["minute"].Value.TrimEnd('M')) : 0;
                // Seconds are parsed with the invariant culture and the cast drops the fraction,
                // so "6.7S" gives 6 seconds.
                seconds = match.Groups["second"].Success ? (int)Decimal.Parse(match.Groups["second"].Value.TrimEnd('S'), CultureInfo.InvariantCulture) : 0;

                if (match.Groups["sign"].Success && match.Groups["sign"].Value == "-")
                {
                    // The sign negates every part, so "-P1DT2H" gives minus one day and two hours.
                    return new TimeSpan(365 * -yearsInDays + 30 * -monthsInDays + -days, -hours, -minutes, -seconds);
                }
                // Years count as 365 days and months as 30, so "P1Y2M3DT4H5M6.7S" gives 365 + 60 +
                // 3 = 428 days, 4 hours, 5 minutes and 6 seconds.
                return new TimeSpan(365 * yearsInDays + 30 * monthsInDays + days, hours, minutes, seconds);
            }
            return null;
        }
    }
}
