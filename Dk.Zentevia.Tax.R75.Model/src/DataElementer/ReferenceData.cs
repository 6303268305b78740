/*
 * Builds a reference data element from a report element and one reference child element. The index
 * code and name come from the report, and the qualifier and text come from the reference. The
 * constructor fills these fields and then calls Map. The hash, the export element, the
 * identification text and value comparison all derive from these fields, mostly Tekst.
 */
using System.Text;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
    /// <summary>
    /// Indeholder refereceteksten der skal vises senere
    /// </summary>
    public class ReferenceData : DataElement
    {
        public ReferenceData(XElement rapportElement, XElement element)
        {
            IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
            IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();

            // The qualifier code and Tekst use Value directly, so a reference element missing
            // either child throws NullReferenceException; the other fields go through
            // ValueOrDefault.
            KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningReferenceKvalifikatorKode").Value;
            KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningReferenceKvalifikatorNavn").ValueOrDefault();
            Tekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningReferenceTekst").Value;

            // Map is called only after every field above is assigned.
            Map();
        }

        public string Tekst { get; set; }

        public override byte[] Hash()
        {            
            var sb = new StringBuilder();
            // The hash input is "REF" followed by index code, qualifier code and text with no
            // separator, so "12", "3" and "x" give "REF123x", which is then UTF-8 encoded.
            sb.Append("REF");
            sb.Append(IndeksKode);
            sb.Append(KvalifikatorKode);
            sb.Append(Tekst);
            return HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
        }

        public override XElement OpretEksportElement()
        {
            var element = new XElement(R75Document.R75imp + "Reference",
                                       new XAttribute("indeks", IndeksKode),
                                       new XAttribute("kvalifikator", KvalifikatorKode),
                                       new XAttribute("tekst", Tekst),
                                       new XAttribute("tag", Tag));
            return element;
        }

        public override string IdentifikationsText()
        {
            return Tekst;
        }

        public override bool ValueEquals(string value)
        {
            return Tekst == value;
        }

        public override string Value
        {
            // A null Tekst reads as an empty string here, whereas IdentifikationsText returns it
            // unchanged.
            get { return Tekst ?? ""; }
        }

        internal override void Accept(DataElementer.IDataElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
