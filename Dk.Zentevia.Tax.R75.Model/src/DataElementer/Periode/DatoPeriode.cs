using System;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer.Periode
{
    public class DatoPeriode
    {
        private TimeSpan? duration;
        private DateTime? endDate;
        private DateTime? startDate;

        public DatoPeriode( XElement oplysningsElement )
        {
            // DateInterval must exist, or the next lines throw on periode.
            XElement periode = oplysningsElement.Element( R75Document.XkomNS + "DateInterval" );
            startDate = periode.Element( R75Document.Xkom2006NS + "StartDate" ).DateTimeOrNull();
            endDate = periode.Element( R75Document.Xkom2NS + "EndDate" ).DateTimeOrNull();
            duration = periode.Element( R75Document.XkomNS + "DurationMeasure" ).TimeSpanOrNull();
        }

        /// <summary>
        /// Derives a missing start from end minus duration, e.g. end 2020-12-31 and 30 days give
        /// 2020-12-01; with neither, it falls back to MinValue.
        /// </summary>
        public DateTime StartDate => startDate ?? ( endDate.HasValue && duration.HasValue ? endDate.Value - duration.Value : DateTime.MinValue );

        /// <summary>
        /// A missing end is start plus duration, falling back to MaxValue as an open end.
        /// </summary>
        public DateTime EndDate => endDate ?? ( startDate.HasValue && duration.HasValue ? startDate.Value + duration.Value : DateTime.MaxValue );

        /// <summary>
        /// Without a duration or both dates, the duration is zero.
        /// </summary>
        public TimeSpan DurationMeasure => duration ?? ( startDate.HasValue && endDate.HasValue ? endDate.Value - startDate.Value : TimeSpan.FromSeconds( 0 ) );

        public static DatoPeriode Create( XElement element )
        {
            if ( element == null )
                return null;
            return new DatoPeriode( element );
        }

        public override string ToString()
        {
            // This reads the raw fields, not the derived properties. The missing third is shown as
            // "og ... frem" (start plus duration) or "indtil" (duration plus end); a start alone is
            // shown alone, as its end is open.
            return startDate.HasValue
                ? ( endDate.HasValue
                    ? startDate.Value.ToString( "yyyy-MM-dd" ) + "\r\n" + endDate.Value.ToString( "yyyy-MM-dd" )
                    : startDate.Value.ToString( "yyyy-MM-dd" ) + ( duration.HasValue ? "\r\nog " + duration.Value.ToString( @"d\ hh\:mm\:ss" ) + " frem" : "" ) )
                : duration.HasValue
                    ? duration.Value.ToString( @"d\ hh\:mm\:ss" ) + "\r\nindtil " + endDate.Value.ToString( "yyyy-MM-dd" )
                    : endDate.Value.ToString( "yyyy-MM-dd" );
        }
    }
}
