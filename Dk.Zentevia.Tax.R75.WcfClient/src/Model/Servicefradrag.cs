/*
 * Sets default reporting flags on a service-deduction schema after SetIkkeRelevant has run. When
 * "460b" has Rettet "1", "460udlejet" is locked with the not-relevant note instead of being
 * reported. "460b" and "460cpr" are reported, locked and noted as info, and every other unlocked
 * amount field is reported.
 */
using R75Viewer.Client.Properties;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
  public class Servicefradrag : Skema
  {
    public string ServicefradragNummer { get; set; }

    public void SetDefaultIndberet()
    {
      this.SetIkkeRelevant();
      BeloebFelt felt460b = this.FindBeloebFelt("460b");
      bool udlejetIkkeRelevant = felt460b != null && felt460b.Rettet == "1";
      foreach (Felt felt in this.Felter)
      {
        if (felt is BeloebFelt beloebFelt)
        {
          if (udlejetIkkeRelevant && beloebFelt.FeltNummer == "460udlejet")
          {
            beloebFelt.Laast = true;
            beloebFelt.Note = Resources.strIkkeRelevant;
          }
          else if (new[] { "460b", "460cpr" }.Contains(beloebFelt.FeltNummer))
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
