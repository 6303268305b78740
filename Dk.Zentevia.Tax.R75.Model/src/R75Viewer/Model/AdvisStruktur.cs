/*
 * Reads an ID and a text from KontekstNS child elements and compares both for equality. The ID
 * element is required, because reading Value from the null that Element returns for a missing
 * child throws NullReferenceException.
 */
using System.Xml.Linq;

namespace R75Viewer.Model
{   
    public class AdvisStruktur
    {
        public static readonly XName AdvisIdentifikatorXName = R75Document.KontekstNS + "AdvisIdentifikator";
        public static readonly XName AdvisTekstXName = R75Document.KontekstNS + "AdvisTekst";

        public string ID { get; set; }
        public string Text { get; set; }

        public AdvisStruktur(XElement element)
        {
            ID = element.Element(AdvisIdentifikatorXName).Value;
            Text = element.Element(AdvisTekstXName).ValueOrDefault();
        }

        public bool AreEqual(AdvisStruktur other)
        {
            if (other == null)
                return false;

            return other.ID == ID && other.Text == Text;
        }
    }
}
