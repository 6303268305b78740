using System.Collections.Generic;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
    /// <summary>
    /// Equals and the hash both use only FeltNummer.
    /// </summary>
    internal class SelvangivelsesFeltComparer : IEqualityComparer<Felt>
    {
        public bool Equals(Felt felt1, Felt felt2)
        {
            return felt1.FeltNummer == felt2.FeltNummer;
        }

        public int GetHashCode(Felt felt)
        {
            return (felt.FeltNummer ?? "").GetHashCode();
        }
    }
}
