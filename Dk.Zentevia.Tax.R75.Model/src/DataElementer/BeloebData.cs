/*
 * Represents one amount entry of a report as a data element. The constructor reads the report's
 * index and the amount's qualifier, value and currency from XML, then runs the shared mapping
 * step. The amount feeds the inherited identity hash and the export element, which scales it by
 * the inherited factor and defaults the currency to DKK. Equality compares amounts within 0.00001
 * and currency codes exactly, and visitors reach the element through Accept.
 */
using System;
using System.Xml.Linq;
using System.Text;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
    public class BeloebData : DataElement
    {
        public decimal Beloeb { get; set; }
        public string ValutaKode { get; set; }

        /// <summary>
        /// Index name and number come from the enclosing report element, while qualifier, amount
        /// and currency come from the amount element itself, so the two arguments are expected to
        /// be different elements.
        /// </summary>
        public BeloebData(XElement rapportElement, XElement element)
        {
            IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
            IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();
            // Unlike its neighbours this reads Value directly, so the qualifier code element is
            // required: Element returns null when it is missing, and the access then throws
            // NullReferenceException.
            KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningBeloebKvalifikatorKode").Value;
            KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningBeloebKvalifikatorTekst").ValueOrDefault();
            Beloeb = element.Element(R75Document.PersonSkatNS + "RapportOplysningBeloeb").DecimalValueOrDefault();
            ValutaKode = element.Element(R75Document.AngivelseNS + "ValutaKode").ValueOrDefault();
            // Map runs last because it reads IndeksKode, KvalifikatorKode and, through IsEmpty,
            // Beloeb; run earlier, the mapping lookup and the preselection of non-zero amounts
            // would see unset values.
            Map();
        }

        /// <summary>
        /// Orders the amounts of a sequence by what identifies them in it (structure, index and
        /// qualifier), not by their value, so that equal sequences pair the same amounts.
        /// </summary>
        public string OrderingId
        {
            get { return string.Format("{0:D5}/{1}/{2}", StrukturIndeks, IndeksKode, KvalifikatorKode); }
        }

        /// <summary>
        /// The hashed text is the prefix BLB followed by index code, qualifier code and amount, so
        /// the identity that ID caches as Base64 changes with the amount but not with Factor,
        /// currency or the names.
        /// </summary>
        public override byte[] Hash()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("BLB");
            sb.Append(IndeksKode);
            sb.Append(KvalifikatorKode);
            sb.Append(Beloeb);

            return DataElement.HashAlgorithm.ComputeHash(
                Encoding.UTF8.GetBytes(sb.ToString()));
        }

        /// <summary>
        /// The exported amount is Beloeb times Factor, so a factor of -1 turns 250 into -250 while
        /// the stored Beloeb stays 250.
        /// </summary>
        public override XElement OpretEksportElement()
        {
            XElement beloeb = new XElement(R75Document.R75imp + "Beloeb",
                    new XAttribute("indeks", IndeksKode),
                    new XAttribute("kvalifikator", KvalifikatorKode),
                    new XAttribute("beloeb", Beloeb * Factor),
                    new XAttribute("tag", Tag)
                );

            beloeb.Add(string.IsNullOrEmpty(ValutaKode) ? new XAttribute("valuta", "DKK") : new XAttribute("valuta", ValutaKode));

            return beloeb;
        }

        public override string IdentifikationsText()
        {
            return Beloeb.ToString();
        }

        /// <summary>
        /// An exact comparison, without the tolerance used by AreEqual.
        /// </summary>
        public override bool ValueEquals(string value)
        {
            return Beloeb == value.AsDecimal(0);
        }

        public override string Value
        {
            get
            {
                return Beloeb.ToString();
            }
        }

        public override bool IsEmpty
        {
            get
            {
                return Beloeb == 0;
            }
        }

        private static readonly decimal DeltaDecimal = 0.00001M;
        /// <summary>
        /// Two amounts are equal when they differ by at most DeltaDecimal, bounds included: 1 and
        /// 1.00001 are equal, while 1 and 1.00002 are not.
        /// </summary>
        public static bool AreEqual(decimal left, decimal right)
        {
            // Delta = 0.00001
            // L == R
            // L > R + 0.00001
            // L < R - 0.00001

            if (left > right + DeltaDecimal)
                return false;

            if (left < right - DeltaDecimal)
                return false;

            return true;
        }

        bool BeloebAreEqual(BeloebData other)
        {
            // Currency codes are compared as stored, without the DKK default applied at export.
            return AreEqual(Beloeb, other.Beloeb) && ValutaKode == other.ValutaKode;
        }

        public override string ToString()
        {
            return string.Format("{0}, Beløb [{1}], Valutakode [{2}]", GetType().Name, Beloeb, ValutaKode);
        }

        public override bool AreEqual(DataElement other)
        {
            var baseOk = base.AreEqual(other);
            if (!baseOk)
                return false;

            // Base equality already returned false for null, so only a non-null element of another
            // type whose identity fields match reaches the throw.
            var isBeloebDate = other is BeloebData;
            if (!isBeloebDate)
                throw new InvalidOperationException("!isBeloebDate");

            return BeloebAreEqual(other as BeloebData);
        }

        internal override void Accept(DataElementer.IDataElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
