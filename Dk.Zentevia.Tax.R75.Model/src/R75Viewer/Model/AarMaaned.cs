/*
 * Reads a year and a month code from an XML element, and Create maps a missing element to null.
 * ToString puts the abbreviated da-DK month name before the year, and GetAbbreviatedMonthName
 * throws ArgumentOutOfRangeException for a month code outside 1 to 13.
 */
using System.Xml.Linq;
using System.Globalization;

namespace R75Viewer.Model
{
    public class AarMaaned
    {
        public int AarIdentifikator {get ; set;}
        public int MaanedKode { get; set; }

        public AarMaaned(XElement element)
        {
            AarIdentifikator = element.Element(R75Document.SchemaNS + "AarIdentifikator").Int32ValueOrDefault();
            MaanedKode = element.Element(R75Document.SchemaNS + "MaanedKode").Int32ValueOrDefault();
        }

        public static AarMaaned Create(XElement element)
        {
            if (element == null)
                return null;

            return new AarMaaned(element);
        }

        public override string ToString()
        {
            var cultureInfo = new CultureInfo("da-DK");
            return cultureInfo.DateTimeFormat.GetAbbreviatedMonthName(MaanedKode) + " " + AarIdentifikator;
        }
    }
}
