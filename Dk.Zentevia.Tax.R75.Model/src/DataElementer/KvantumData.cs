/*
 * Holds one quantity entry of an R75 report: a measure with a unit code, plus the index and
 * qualifier codes, all read in the constructor before the base Map is called. Hash, export,
 * display text and comparison all build on Maal and EnhedKode.
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
	public class KvantumData : DataElement
	{
		public decimal Maal { get; set; }
		public string EnhedKode { get; set; }

		public KvantumData(XElement rapportElement, XElement element)
		{
			IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
			IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();
			// The qualifier code and the unit code are read with .Value, so both elements must be
			// present in the entry.
			KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningKvantumKvalifikatorKode").Value;
			KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningKvantumKvalifikatorTekst").ValueOrDefault();

			Maal = element.Element(R75Document.PersonSkatNS + "RapportOplysningKvantumMaal").DecimalValueOrDefault();
			EnhedKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningKvantumEnhedKode").Value;
			Map();
		}

		public override byte[] Hash()
		{
			var sb = new StringBuilder();
			sb.Append("KVT");
			sb.Append(IndeksKode);
			sb.Append(KvalifikatorKode);
			sb.Append(EnhedKode);
			// Maal is appended in the current culture's number format.
			sb.Append(Maal);

			return HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		public override XElement OpretEksportElement()
		{
			// The exported measure is scaled by the base Factor, while Hash, Value and
			// IdentifikationsText use the unscaled Maal.
			XElement kvantumElement = new XElement(R75Document.R75imp + "Kvantum",
				new XAttribute("indeks", IndeksKode),
				new XAttribute("kvalifikator", KvalifikatorKode),
				new XAttribute("maal", Maal * Factor),
				new XAttribute("enhed", EnhedKode),
				new XAttribute("tag", Tag)
				);
			return kvantumElement;
		}

		public override string IdentifikationsText()
		{
			return Maal + " " + EnhedKode;
		}

		public override bool ValueEquals(string value)
		{
			// The value is converted with AsDecimal, given 0m as its fallback, before the decimal
			// comparison.
			return Maal == value.AsDecimal(0m);
		}

		public override string Value
		{
			get { return Maal + ""; }
		}

		internal override void Accept(IDataElementVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
