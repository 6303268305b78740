/*
 * Collects the postal address lines of a report element together with its alternative-address
 * usage code and country code. The two codes come from the first matching descendant at any depth
 * below the report element. The lines are read only inside a direct
 * RapportOplysningAdresseStruktur child, and without that child the list stays empty. Equality
 * compares only the lines, in order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using R75Viewer.Model.DataElementer;
using System.Security.Cryptography;

namespace R75Viewer.Model
{
    public class AdresseOplysning
    {
        private List<string> adresseLinjer = new List<string>();
        public string AlternativAdresseAnvendelsesKode { get; set; }
        public string CountryidentificationCode { get; set; }

        public AdresseOplysning(XElement rapportElement)
        {
            AlternativAdresseAnvendelsesKode = rapportElement.Descendants(R75Document.AlternativAdresseNS + "AlternativAdresseAnvendelsesKode").FirstOrDefault().ValueOrDefault();
            CountryidentificationCode = rapportElement.Descendants(R75Document.Dkcc1NS + "CountryidentificationCode").FirstOrDefault().ValueOrDefault();

            XElement rapportOplysningAdresseStruktur = rapportElement.Element(R75Document.StructNS + "RapportOplysningAdresseStruktur");
            if (rapportOplysningAdresseStruktur != null)
            {
                ParseAddress(rapportOplysningAdresseStruktur);
            }
        }

        /// <summary>
        /// Lines are added in this fixed order and only when present, so positions shift: if only
        /// the first and third lines exist, the list holds two entries. The sixth line is looked up
        /// under three names, and each one found adds its own entry.
        /// </summary>
        private void ParseAddress(XElement element)
        {
            AddAddressLine(element, R75Document.DkccNS + "PostalAddressFirstLineText");
            AddAddressLine(element, R75Document.DkccNS + "PostalAddressSecondLineText");
            AddAddressLine(element, R75Document.DkccNS + "PostalAddressThirdLineText");
            AddAddressLine(element, R75Document.DkccNS + "PostalAddressFourthLineText");
            AddAddressLine(element, R75Document.DkccNS + "PostalAddressFifthLineText");
            AddAddressLine(element, R75Document.DkccNS + "PostalAddressSixthLineText");
            AddAddressLine(element, R75Document.PersonSkatNS + "PostalAddressSixthLineText");
            AddAddressLine(element, R75Document.PersonSkatNS + "PosttAdresseSjetteLinjeTekst");
        }

        /// <summary>
        /// Searches at any depth and takes only the first element with that name.
        /// </summary>
        private void AddAddressLine(XElement rapportElement, XName name)
        {
            XElement adresseLinje = rapportElement.Descendants(name).FirstOrDefault();
            if (adresseLinje != null)
            {
                adresseLinjer.Add(adresseLinje.ValueOrDefault());
            }
        }

        /// <summary>
        /// Gives an empty string when no line was found.
        /// </summary>
        public string FirstAdresseLinje
        {
            get
            {
                if (adresseLinjer.Count > 0)
                    return adresseLinjer[0];
                else
                    return "";
            }
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by callers also affect
        /// FirstAdresseLinje and equality.
        /// </summary>
        public List<string> AdresseLinjer
        {
            get
            {
                return adresseLinjer;
            }
        }

        /// <summary>
        /// Two nulls are equal, and a null left against a non-null right is not.
        /// </summary>
        public static bool AreEqual(AdresseOplysning left, AdresseOplysning right)
        {
            if (left == null)
                return right == null;

            return left.AreEqual(right);
        }

        /// <summary>
        /// Usage code and country code are not compared, and the lambda matches each pair of lines
        /// with ordinal string equality.
        /// </summary>
        public bool AreEqual(AdresseOplysning other)
        {
            if (other == null)
                return false;

            return Lists.HasSameOrderedContent(AdresseLinjer, other.AdresseLinjer,
                (left, right) =>
                    {
                        return left == right;
                    }
            );
        }
    }
}
