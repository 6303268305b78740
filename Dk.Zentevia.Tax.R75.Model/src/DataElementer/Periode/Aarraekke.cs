/*
 * Reads the start and end years of a report period from two PersonSkatNS elements, and shows them
 * as "start - end".
 */
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer.Periode
{
    public class Aarraekke
    {
        public Aarraekke( XElement element )
        {
            // Calling the constructor directly with a null element throws here, because Element is
            // called on it. Use Create for optional input.
            StartAarIndikator = element.Element( R75Document.PersonSkatNS + "RapportOplysningPeriodeStartAarIdentifikator" ).Int32ValueOrDefault();
            SlutAarIndikator = element.Element( R75Document.PersonSkatNS + "RapportOplysningPeriodeSlutAarIdentifikator" ).Int32ValueOrDefault();
        }

        public int StartAarIndikator{ get; set; }
        public int SlutAarIndikator{ get; set; }

        public override string ToString()
        {
            return StartAarIndikator + " - " + SlutAarIndikator;
        }

        /// <summary>
        /// XContainer.Element returns null for an absent child, so Create(parent.Element(...))
        /// gives null rather than an exception.
        /// </summary>
        public static Aarraekke Create( XElement element )
        {
            if ( element == null )
                return null;

            return new Aarraekke( element );
        }
    }
}
