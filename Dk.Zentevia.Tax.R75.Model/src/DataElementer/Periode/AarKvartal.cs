/*
 * Reads a year and a quarter number from an XML element. Create returns null for a null element
 * instead of throwing. ToString renders KvartalKode 3 with year Y as "3. kvartal Y".
 */
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer.Periode
{
    public class AarKvartal
    {
        public AarKvartal( XElement element )
        {
            AarIdentifikator = element.Element( R75Document.SchemaNS + "AarIdentifikator" ).Int32ValueOrDefault();
            // The quarter is read from Schema1NS, while the year comes from SchemaNS.
            KvartalKode = element.Element( R75Document.Schema1NS + "KvartalKode" ).Int32ValueOrDefault();
        }

        public int AarIdentifikator{ get; set; }
        public int KvartalKode{ get; set; }

        public static AarKvartal Create( XElement element )
        {
            if ( element == null )
                return null;

            return new AarKvartal( element );
        }

        public override string ToString()
        {
            return KvartalKode + ". kvartal " + AarIdentifikator;
        }
    }
}
