using System.Collections.Generic;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
  public class Renteudgift : Skema
  {
    public string RenteudgiftNummer { get; set; }

    public int CountStudielaan()
    {
      int num = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "1" && this.NogetAtIndberette())
        ++num;
      return num;
    }

    public int CountStiftelseProvision()
    {
      int num = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "2" && this.NogetAtIndberette())
        ++num;
      return num;
    }

    public int CountLaanMedToEjere()
    {
      int num = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "3" && this.NogetAtIndberette())
        ++num;
      return num;
    }

    public int CountGaeldTilPrivate()
    {
      int num = 0;
      BeloebFelt felt = this.FindBeloebFelt("485type");
      if (felt != null && felt.Rettet == "4" && this.NogetAtIndberette())
        ++num;
      return num;
    }

    public void SetDefaultIndberet()
    {
      this.SetIkkeRelevant();
      foreach (Felt felt in this.Felter)
      {
        if (felt is BeloebFelt)
        {
          BeloebFelt beloebFelt = (BeloebFelt) felt;
          if (((IEnumerable<string>) new string[1]
          {
            "485type"
          }).Contains<string>(beloebFelt.FeltNummer))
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
