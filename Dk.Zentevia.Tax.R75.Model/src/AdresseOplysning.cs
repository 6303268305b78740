/*
 * Reads an address record out of an XML report element. Two single codes come from the first
 * matching descendant anywhere in the report, and the postal lines come from an optional
 * RapportOplysningAdresseStruktur child, collected in a fixed order into a list. FirstAdresseLinje
 * and AdresseLinjer expose that list. Equality compares only the lines, so two records that differ
 * just in the codes still count as equal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class AdresseOplysning
    {
        private readonly List<string> adresseLinjer = new List<string>();

        public AdresseOplysning(XElement rapportElement)
        {
            this.AlternativAdresseAnvendelsesKode =
                rapportElement.Descendants(R75Document.AlternativAdresseNS + "AlternativAdresseAnvendelsesKode")
                    .FirstOrDefault()
                    .ValueOrDefault();

            this.CountryidentificationCode =
                rapportElement.Descendants(R75Document.Dkcc1NS + "CountryidentificationCode").FirstOrDefault().ValueOrDefault();

            // Element looks only at direct children, unlike the Descendants searches above; when
            // this structure is absent the line list stays empty and FirstAdresseLinje returns an
            // empty string.
            var rapportOplysningAdresseStruktur = rapportElement.Element(R75Document.StructNS + "RapportOplysningAdresseStruktur");

            if (rapportOplysningAdresseStruktur != null)
            {
                ParseAddress(rapportOplysningAdresseStruktur);
            }
        }

        /// <summary>
        /// Tries eight element names in order and appends only those found, so list positions do
        /// not match line numbers: if only the second and fourth lines exist, the list has two
        /// entries and index 0 holds the second line.
        /// </summary>
        private void ParseAddress(XElement element)
        {
            this.AddAddressLine(element, R75Document.DkccNS + "PostalAddressFirstLineText");
            this.AddAddressLine(element, R75Document.DkccNS + "PostalAddressSecondLineText");
            this.AddAddressLine(element, R75Document.DkccNS + "PostalAddressThirdLineText");
            this.AddAddressLine(element, R75Document.DkccNS + "PostalAddressFourthLineText");
            this.AddAddressLine(element, R75Document.DkccNS + "PostalAddressFifthLineText");
            this.AddAddressLine(element, R75Document.DkccNS + "PostalAddressSixthLineText");
            this.AddAddressLine(element, R75Document.PersonSkatNS + "PostalAddressSixthLineText");
            this.AddAddressLine(element, R75Document.PersonSkatNS + "PosttAdresseSjetteLinjeTekst");
        }

        public string AlternativAdresseAnvendelsesKode { get; set; }

        public string CountryidentificationCode { get; set; }

        public string FirstAdresseLinje
        {
            get
            {
                if (this.adresseLinjer.Count > 0)
                {
                    return this.adresseLinjer[0];
                }

                return "";
            }
        }

        public List<string> AdresseLinjer => this.adresseLinjer;

        /// <summary>
        /// Takes only the first match at any depth under the given element; a name with no match
        /// adds nothing to the list.
        /// </summary>
        private void AddAddressLine(XElement rapportElement, XName name)
        {
            var addressLine = rapportElement.Descendants(name).FirstOrDefault();

            if (addressLine != null)
            {
                this.adresseLinjer.Add(addressLine.ValueOrDefault());
            }
        }

        public static bool AreEqual(AdresseOplysning left, AdresseOplysning right)
        {
            if (left != null)
            {
                return left.AreEqual(right);
            }

            return right == null;
        }

        public bool AreEqual(AdresseOplysning other)
        {
            if (other == null)
            {
                return false;
            }

            return Lists.HasSameOrderedContent(
                this.AdresseLinjer,
                other.AdresseLinjer,
                (left, right) => { return left == right; });
        }
    }
}
