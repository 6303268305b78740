/*
 * Holds a date interval read from the DateInterval child of an element, in which start, end and
 * duration are each optional. Each property returns its stored value or derives it from the other
 * two, falling back to DateTime.MinValue, DateTime.MaxValue or zero. Create maps a missing element
 * to null.
 */
using System;
using System.Xml.Linq;

namespace R75Viewer.Model
{
    public class DatoPeriode
    {
        DateTime? startDate;
        DateTime? endDate;
        TimeSpan? duration;

        public DatoPeriode(XElement oplysningsElement)
        {
            // The DateInterval child is required: Element returns null when it is missing, and the
            // next line then throws NullReferenceException. Its three children sit in three
            // different namespaces.
            XElement element = oplysningsElement.Element(R75Document.XkomNS + "DateInterval");

            startDate = element.Element(R75Document.Xkom2006NS + "StartDate").DateTimeOrNull();
            endDate = element.Element(R75Document.Xkom2NS + "EndDate").DateTimeOrNull();
            duration = element.Element(R75Document.XkomNS + "DurationMeasure").TimeSpanOrNull();
        }

        public static DatoPeriode Create(XElement element)
        {
            if (element == null)
                return null;

            return new DatoPeriode(element);
        }

        /// <summary>
        /// Example: an end of 2020-02-01 with a duration of 31 days gives a start of 2020-01-01;
        /// without a start, and without both end and duration, the start is open and reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                if (startDate != null)
                    return startDate.Value;
                else if (endDate != null && duration != null)
                    return endDate.Value - duration.Value;
                else
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// An open end, with no end and not both start and duration, reads as DateTime.MaxValue.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                if (endDate != null)
                    return endDate.Value;
                else if (startDate != null && duration != null)
                    return startDate.Value + duration.Value;
                else
                    return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// A stored duration wins over the difference of the two dates, and the three values are
        /// never checked against each other.
        /// </summary>
        public TimeSpan DurationMeasure
        {
            get
            {
                if (duration != null)
                    return duration.Value;
                else if (startDate != null && endDate != null)
                    return endDate.Value - startDate.Value;
                else
                    return TimeSpan.FromSeconds(0);
            }
        }

        public override string ToString()
        {
            // A start alone is shown alone, as its end is open. The other branches assume the value
            // they format is present; a missing one throws InvalidOperationException.
            if (startDate != null)
            {
                if (endDate != null)
                {
                    return startDate.Value.ToString("yyyy-MM-dd") + "\r\n" + endDate.Value.ToString("yyyy-MM-dd");
                }
                else
                {
                    // The duration format prints days, then hours, minutes and seconds, so 31 days
                    // appears as "31 00:00:00"; the parts are joined by CRLF.
                    return startDate.Value.ToString("yyyy-MM-dd") + (duration != null ? "\r\nog " + duration.Value.ToString(@"d\ hh\:mm\:ss") + " frem" : "");
                }
            }
            else if (duration != null)
            {
                return duration.Value.ToString(@"d\ hh\:mm\:ss") + "\r\nindtil " + endDate.Value.ToString("yyyy-MM-dd");
            }
            else
            {
                return endDate.Value.ToString("yyyy-MM-dd");
            }
        }
    }
}
