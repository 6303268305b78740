/*
 * Holds one error entry read from an element in the given namespace. FejlIdentifikator is
 * required, since reading Value from a missing element throws, while a missing FejlTekst gives "".
 * AreEqual compares both values.
 */
using System.Xml.Linq;

namespace R75Viewer.Model
{
    public class FejlStruktur
    {
        public string ID { get; set; }
        public string Text { get; set; }

        public FejlStruktur(XNamespace ns, XElement element)
        {
            ID = element.Element(ns + "FejlIdentifikator").Value;
            Text = element.Element(ns + "FejlTekst").ValueOrDefault();
        }

        public bool AreEqual(FejlStruktur other)
        {
            if (other == null)
            {
                return false;
            }

            return this.ID == other.ID && this.Text == other.Text;
        }
    }
}
