/*
 * Derives counts and default reporting flags for an interest-expense schema from its "485type"
 * field. Each Count method returns 1 only when that field exists, its Rettet equals the method's
 * code and NogetAtIndberette returns true; otherwise it returns 0. SetDefaultIndberet first calls
 * SetIkkeRelevant, then locks "485type" as an info field and marks the other unlocked amount
 * fields for reporting.
 */
using System.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
  public class Renteudgift : Skema
  {
    public string RenteudgiftNummer { get; set; }

    /// <summary>
    /// The codes are "1" here and "2", "3" and "4" in the next three methods, so a field with any
    /// other Rettet counts in none of them. NogetAtIndberette runs only once the code matches.
    /// </summary>
    public int CountStudielaan()
    {
      int count = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "1" && this.NogetAtIndberette())
        ++count;
      return count;
    }

    public int CountStiftelseProvision()
    {
      int count = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "2" && this.NogetAtIndberette())
        ++count;
      return count;
    }

    public int CountLaanMedToEjere()
    {
      int count = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "3" && this.NogetAtIndberette())
        ++count;
      return count;
    }

    public int CountGaeldTilPrivate()
    {
      int count = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "4" && this.NogetAtIndberette())
        ++count;
      return count;
    }

    public void SetDefaultIndberet()
    {
      this.SetIkkeRelevant();
      foreach (Felt felt in this.Felter)
      {
        if (felt is BeloebFelt beloebFelt)
        {
          // "485type" is reported and locked even if it was already locked. Every other field
          // keeps its Indberet once it is locked.
          if (new[] { "485type" }.Contains(beloebFelt.FeltNummer))
          {
            beloebFelt.Note = "Info";
            beloebFelt.Indberet = true;
            beloebFelt.Laast = true;
          }
          else if (!felt.Laast)
            felt.Indberet = true;
        }
      }
    }
  }
}
