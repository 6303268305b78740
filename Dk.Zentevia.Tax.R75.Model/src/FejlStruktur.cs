/*
 * Holds one error's identifier and text, read from XML and compared by value.
 */
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class FejlStruktur
    {
        /// <summary>
        /// The namespace is a parameter so the same parsing serves error elements from different
        /// namespaces; the identifier child must exist or reading Value throws.
        /// </summary>
        public FejlStruktur(XNamespace ns, XElement element)
        {
            this.ID = element.Element(ns + "FejlIdentifikator").Value;

            this.Text = element.Element(ns + "FejlTekst").ValueOrDefault();
        }

        public string ID { get; set; }

        public string Text { get; set; }

        public bool AreEqual(FejlStruktur other)
        {
            if (other == null)
            {
                return false;
            }

            return this.ID == other.ID &&
                   this.Text == other.Text;
        }
    }
}
