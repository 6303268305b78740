/*
 * Reads a year and a month number from an XML element. Create returns null for a null element, so
 * a missing child element can be passed straight in. ToString shows the Danish abbreviated month
 * name followed by the year.
 */
using System.Globalization;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer.Periode
{
    public class AarMaaned
    {
        public AarMaaned( XElement element )
        {
            AarIdentifikator = element.Element( R75Document.SchemaNS + "AarIdentifikator" ).Int32ValueOrDefault();
            MaanedKode = element.Element( R75Document.SchemaNS + "MaanedKode" ).Int32ValueOrDefault();
        }

        public int AarIdentifikator{ get; set; }
        public int MaanedKode{ get; set; }

        public static AarMaaned Create( XElement element )
        {
            if ( element == null )
                return null;

            return new AarMaaned( element );
        }

        public override string ToString()
        {
            // A MaanedKode outside 1 to 13 makes GetAbbreviatedMonthName throw
            // ArgumentOutOfRangeException. Month 13 yields an empty name in the Gregorian
            // calendar.
            return new CultureInfo( "da-DK" ).DateTimeFormat.GetAbbreviatedMonthName( MaanedKode ) + " " + AarIdentifikator;
        }
    }
}
