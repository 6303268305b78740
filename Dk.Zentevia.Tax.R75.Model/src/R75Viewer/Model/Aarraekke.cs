/*
 * Reads the start and end years of a report period from an XML element. Create maps a missing
 * element to null, and ToString joins them as "2019 - 2021".
 */
using System.Xml.Linq;

namespace R75Viewer.Model
{
    public class Aarraekke
    {
        public int StartAarIndikator { get; set; }
        public int SlutAarIndikator { get; set; }

        public Aarraekke(XElement element)
        {
            StartAarIndikator = element.Element(R75Document.PersonSkatNS + "RapportOplysningPeriodeStartAarIdentifikator").Int32ValueOrDefault();
            SlutAarIndikator = element.Element(R75Document.PersonSkatNS + "RapportOplysningPeriodeSlutAarIdentifikator").Int32ValueOrDefault();
        }

        public override string ToString()
        {
            return StartAarIndikator + " - " + SlutAarIndikator;
        }

        public static Aarraekke Create(XElement element)
        {
            if (element == null)
                return null;

            return new Aarraekke(element);
        }
    }
}
