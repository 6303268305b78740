/*
 * Treats two Felt values as equal when their FeltNummer strings match, ignoring every other
 * property.
 */
using System.Collections.Generic;

namespace R75Viewer.Client.Model
{
  internal class SelvangivelsesFeltComparer : IEqualityComparer<Felt>
  {
    public bool Equals(Felt felt1, Felt felt2)
    {
      return felt1.FeltNummer == felt2.FeltNummer;
    }

    public int GetHashCode(Felt felt)
    {
      // A null FeltNummer hashes like "", so two fields with null numbers, which Equals calls
      // equal, share a hash.
      return (felt.FeltNummer ?? "").GetHashCode();
    }
  }
}
