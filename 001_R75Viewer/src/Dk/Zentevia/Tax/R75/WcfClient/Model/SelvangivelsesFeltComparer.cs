using System.Collections.Generic;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
    /// <summary>
    /// Equals compares only FeltNummer, while the hash also mixes in RubrikNummer.
    /// </summary>
    internal class SelvangivelsesFeltComparer : IEqualityComparer<Felt>
    {
        public bool Equals(Felt felt1, Felt felt2)
        {
            return felt1.FeltNummer == felt2.FeltNummer;
        }

        /// <summary>
        /// With the same FeltNummer but a different RubrikNummer, the hashes usually differ, so
        /// hash-based sets and Distinct usually keep both.
        /// </summary>
        public int GetHashCode(Felt felt)
        {
            return (felt.FeltNummer + felt.RubrikNummer).GetHashCode();
        }
    }
}
