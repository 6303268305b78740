/*
 * Holds one marking entry of an R75 report: a code with its text, plus index and qualifier codes
 * read before the base Map is called. The code identifies the entry for hashing and Value, while
 * ValueEquals accepts a match on either the code or the text.
 */
using System.Text;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
	public class MarkeringData : DataElement
	{
		public string Tekst { get; set; }
		public string Kode { get; set; }

		public MarkeringData(XElement rapportElement, XElement element)
		{
			IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
			IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();
			// The qualifier code is read with .Value, so that element must be present; the others
			// may be missing.
			KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningMarkeringKvalifikatorKode").Value;
			KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningMarkeringKvalifikatorTekst").ValueOrDefault();

			Kode = element.Element(R75Document.PersonSkatNS + "RapportOplysningMarkeringKode").ValueOrDefault();
			Tekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningMarkeringTekst").ValueOrDefault();
			Map();
		}

		public override byte[] Hash()
		{
			var sb = new StringBuilder();
			sb.Append("MRK");
			sb.Append(IndeksKode);
			sb.Append(KvalifikatorKode);
			// Only the code goes into the hash, so two markings that differ only in text hash
			// alike.
			sb.Append(Kode);

			return HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		public override XElement OpretEksportElement()
		{
			XElement markeringElement = new XElement(R75Document.R75imp + "Markering",
				new XAttribute("indeks", IndeksKode),
				new XAttribute("kvalifikator", KvalifikatorKode),
				new XAttribute("kode", Kode),
				new XAttribute("tekst", Tekst),
				new XAttribute("tag", Tag)
				);
			return markeringElement;
		}

		public override string IdentifikationsText()
		{
			// Display uses the text, not the code.
			return Tekst;
		}

		public override bool ValueEquals(string value)
		{
			// Accepts the value if it equals either the code or the text exactly.
			return Kode == value || Tekst == value;
		}

		public override string Value
		{
			get { return Kode ?? ""; }
		}

		internal override void Accept(IDataElementVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
