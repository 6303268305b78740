/*
 * Reads a year from SchemaNS and a quarter code from Schema1NS. Create maps a missing element to
 * null, and ToString gives text such as "3. kvartal 2020".
 */
using System.Xml.Linq;

namespace R75Viewer.Model
{
    public class AarKvartal
    {
        public int AarIdentifikator { get; set; }
        public int KvartalKode { get; set; }

        public AarKvartal(XElement element)
        {
            AarIdentifikator = element.Element(R75Document.SchemaNS + "AarIdentifikator").Int32ValueOrDefault();
            KvartalKode = element.Element(R75Document.Schema1NS + "KvartalKode").Int32ValueOrDefault();
        }

        public static AarKvartal Create(XElement element)
        {
            if (element == null)
                return null;

            return new AarKvartal(element);
        }

        public override string ToString()
        {
            return KvartalKode + ". kvartal " + AarIdentifikator;
        }
    }
}
