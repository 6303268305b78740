/*
 * Turns one identification entry of an R75 report into a data element and back into an export
 * element. The constructor reads index and qualifier codes from the report element and names from
 * the entry. It then takes the identifier from whichever of five recognised child elements comes
 * first, builds the address, and only then calls the base Map. Hash, OpretEksportElement,
 * IdentifikationsText, ValueEquals and Value all read the fields set here, and the identifier is
 * the value used for comparison.
 */
using System.Text;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
	public class IdentifikationData : DataElement
	{
		public AdresseOplysning Adresse { get; set; }
		public string IdentifikationsType { get; set; }
		public string IdentifikationsNavn { get; set; }
		public string IdentifikationsBoNavn { get; set; }
		public string Identifikator { get; set; }
		public IdentifikationMode Mode { get; set; }

		public IdentifikationData(XElement rapportElement, XElement element, IdentifikationMode mode)
		{
			Mode = mode;
			IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
			IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();
			KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningIdentifikationKvalifikatorKode").ValueOrDefault();
			KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningIdentifikationKvalifikatorTekst").ValueOrDefault();
			IdentifikationsNavn = element.Element(R75Document.PersonSkatNS + "RapportOplysningIdentifikationNavn").ValueOrDefault();
			IdentifikationsBoNavn = element.Element(R75Document.PersonSkatNS + "RapportOplysningIdentifikationBoNavn").ValueOrDefault();

			// The identifier kinds are tried in a fixed order and the first present one wins; when
			// none is present, or the Identifikator element is absent, IdentifikationsType and
			// Identifikator stay null.
			var identifikatorElement = element.Element(R75Document.StructNS + "Identifikator");
			if (identifikatorElement != null)
			{
				if (identifikatorElement.Element(R75Document.VirksomhedNS + "VirksomhedSENummerIdentifikator") != null)
				{
					IdentifikationsType = "VirksomhedSENummerIdentifikator";
					Identifikator = identifikatorElement.Element(R75Document.VirksomhedNS + "VirksomhedSENummerIdentifikator").Value;
				}
				else if (identifikatorElement.Element(R75Document.CvrNS + "CVRnumberIdentifier") != null)
				{
					IdentifikationsType = "CVRnumberIdentifier";
					Identifikator = identifikatorElement.Element(R75Document.CvrNS + "CVRnumberIdentifier").Value;
				}
				else if (identifikatorElement.Element(R75Document.CoreNS + "AuthorityCode") != null)
				{
					IdentifikationsType = "AuthorityCode";
					Identifikator = identifikatorElement.Element(R75Document.CoreNS + "AuthorityCode").Value;
				}
				else if (identifikatorElement.Element(R75Document.N1NS + "PersonCivilRegistrationIdentifier") != null)
				{
					IdentifikationsType = "PersonCivilRegistrationIdentifier";
					Identifikator = identifikatorElement.Element(R75Document.N1NS + "PersonCivilRegistrationIdentifier").Value;
				}
				else if (identifikatorElement.Element(R75Document.PersonSkatNS + "SkattecenterKodeIdentifikator") != null)
				{
					IdentifikationsType = "SkattecenterKodeIdentifikator";
					Identifikator = identifikatorElement.Element(R75Document.PersonSkatNS + "SkattecenterKodeIdentifikator").Value;
				}
			}

			// The address is read from the same entry element whether or not an identifier was
			// found.
			Adresse = new AdresseOplysning(element);
			// Map runs last so it sees every property filled in above.
			Map();
		}

		/// <summary>
		/// The prefix "ID" sets these hashes apart from the other element kinds' prefixes, and null
		/// parts add nothing to the builder. Names and address are left out, so two entries that
		/// differ only there hash alike.
		/// </summary>
		public override byte[] Hash()
		{
			var sb = new StringBuilder();
			sb.Append("ID");
			sb.Append(IndeksKode);
			sb.Append(KvalifikatorKode);
			sb.Append(Identifikator);

			return HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		public override XElement OpretEksportElement()
		{
			var identifikationElement = new XElement(R75Document.R75imp + "Identifikation",
				new XAttribute("indeks", IndeksKode),
				new XAttribute("kvalifikator", KvalifikatorKode),
				new XAttribute("formaal", Mode),
				new XAttribute("tag", Tag)
				);

			// A missing identifier kind becomes an empty type attribute, and a null Identifikator
			// leaves the element without text.
			identifikationElement.Add(new XElement(R75Document.R75imp + "Identifikator", Identifikator, new XAttribute("type", IdentifikationsType ?? "")));

			// Empty Navn, BoNavn, Land and Anvendelse elements are still written, so every export
			// carries the same child elements whether or not the values exist.
			if (!string.IsNullOrEmpty(IdentifikationsNavn))
			{
				identifikationElement.Add(new XElement(R75Document.R75imp + "Navn", IdentifikationsNavn));
			}
			else
			{
				identifikationElement.Add(new XElement(R75Document.R75imp + "Navn"));
			}

			if (!string.IsNullOrEmpty(IdentifikationsBoNavn))
			{
				identifikationElement.Add(new XElement(R75Document.R75imp + "BoNavn", IdentifikationsBoNavn));
			}
			else
			{
				identifikationElement.Add(new XElement(R75Document.R75imp + "BoNavn"));
			}

			var adresseElement = new XElement(R75Document.R75imp + "Adresse");
			identifikationElement.Add(adresseElement);

			if (!string.IsNullOrEmpty(Adresse.CountryidentificationCode))
			{
				adresseElement.Add(new XElement(R75Document.R75imp + "Land", Adresse.CountryidentificationCode));
			}
			else
			{
				adresseElement.Add(new XElement(R75Document.R75imp + "Land"));
			}
			if (!string.IsNullOrEmpty(Adresse.AlternativAdresseAnvendelsesKode))
			{
				adresseElement.Add(new XElement(R75Document.R75imp + "Anvendelse", Adresse.AlternativAdresseAnvendelsesKode));
			}
			else
			{
				adresseElement.Add(new XElement(R75Document.R75imp + "Anvendelse"));
			}
			var linjerElement = new XElement(R75Document.R75imp + "Linjer");
			adresseElement.Add(linjerElement);
			// One Linje is written per address line, in the order AdresseLinjer yields them.
			foreach (string linje in Adresse.AdresseLinjer)
			{
				linjerElement.Add(new XElement(R75Document.R75imp + "Linje", linje));
			}

			return identifikationElement;
		}

		/// <summary>
		/// Joins the identifier with the name and the estate name, each preceded by a space and
		/// skipped when empty; identifier "12345678" with name "Navn" and no estate name gives
		/// "12345678 Navn".
		/// </summary>
		public override string IdentifikationsText()
		{
			var text = Identifikator;
			if (!string.IsNullOrEmpty(IdentifikationsNavn))
			{
				text = text + " " + IdentifikationsNavn;
			}
			if (!string.IsNullOrEmpty(IdentifikationsBoNavn))
			{
				text = text + " " + IdentifikationsBoNavn;
			}
			return text;
		}

		public override bool ValueEquals(string value)
		{
			// Plain ordinal string equality, so a null identifier matches only a null value.
			return Identifikator == value;
		}

		public override string Value
		{
			// A null identifier is reported as an empty string.
			get { return Identifikator ?? ""; }
		}

		internal override void Accept(IDataElementVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
