/*
 * Reads one percentage entry from a report element into a typed record. The record can be hashed
 * under a "PCT" prefix, exported as a single Procent element, shown as text with a percent sign,
 * and compared with a string value.
 */
using System.Text;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
	public class ProcentData : DataElement
	{
		public decimal Procent { get; set; }

		public ProcentData(XElement rapportElement, XElement element)
		{
			IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
			IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();
			// The qualifier is required, so a missing element throws.
			KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningProcentKvalifikatorKode").Value;
			KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningProcentKvalifikatorTekst").ValueOrDefault();

			// The percentage is read with DecimalValueOrDefault rather than .Value, unlike the
			// required qualifier above.
			Procent = element.Element(R75Document.PersonSkatNS + "RapportOplysningProcent").DecimalValueOrDefault();
			// Map() runs last, so it sees every parsed field.
			Map();
		}

		public override byte[] Hash()
		{
			var sb = new StringBuilder();
			sb.Append("PCT");
			sb.Append(IndeksKode);
			sb.Append(KvalifikatorKode);
			// The percentage is formatted with the current culture when hashed, so the hash can
			// change with culture.
			sb.Append(Procent);

			return HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		public override XElement OpretEksportElement()
		{
			// The percentage is written as stored, without the Factor scaling that KvantumData
			// applies to its amount.
			XElement procentElement = new XElement(R75Document.R75imp + "Procent",
				new XAttribute("indeks", IndeksKode),
				new XAttribute("kvalifikator", KvalifikatorKode),
				new XAttribute("procent", Procent),
				new XAttribute("tag", Tag)
				);
			return procentElement;
		}

		public override string IdentifikationsText()
		{
			// A Procent of 25 gives "25%", with the number formatted by the current culture.
			return Procent + "%";
		}

		public override bool ValueEquals(string value)
		{
			// Uses the single-argument AsDecimal, unlike the zero default used in KvantumData.
			return Procent == value.AsDecimal();
		}

		public override string Value
		{
			get { return Procent + ""; }
		}

		internal override void Accept(IDataElementVisitor visitor)
		{
			visitor.Visit(this);
		}

	}
}
