/*
 * Holds one advisory, an identifier and a text read from an XML element, and compares advisories
 * by value on both fields.
 */
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class AdvisStruktur
    {
        public static readonly XName AdvisIdentifikatorXName = R75Document.KontekstNS + "AdvisIdentifikator";
        public static readonly XName AdvisTekstXName = R75Document.KontekstNS + "AdvisTekst";

        public AdvisStruktur(XElement element)
        {
            // The identifier child is required: if it is missing, Element returns null and reading
            // Value throws, whereas the text goes through ValueOrDefault.
            this.ID = element.Element(AdvisIdentifikatorXName).Value;

            this.Text = element.Element(AdvisTekstXName).ValueOrDefault();
        }

        public string ID { get; set; }

        public string Text { get; set; }

        public bool AreEqual(AdvisStruktur other)
        {
            if (other == null)
            {
                return false;
            }

            return other.ID == this.ID && other.Text == this.Text;
        }
    }
}
