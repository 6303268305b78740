using R75Viewer.Client.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
  public class Servicefradrag : Skema
  {
    public string ServicefradragNummer { get; set; }

    public void SetDefaultIndberet()
    {
      this.SetIkkeRelevant();
      BeloebFelt felt = this.FindBeloebFelt("460b");
      bool flag = felt != null && felt.Rettet == "1";
      foreach (Felt felt1 in this.Felter)
      {
        if (felt1 is BeloebFelt)
        {
          BeloebFelt beloebFelt = (BeloebFelt) felt1;
          if (flag && beloebFelt.FeltNummer == "460udlejet")
          {
            beloebFelt.Laast = true;
            beloebFelt.Note = Resources.strIkkeRelevant;
          }
          else if (((IEnumerable<string>) new string[2]
          {
            "460b",
            "460cpr"
          }).Contains<string>(beloebFelt.FeltNummer))
          {
            beloebFelt.Note = "Info";
            beloebFelt.Indberet = true;
            beloebFelt.Laast = true;
          }
          else if (!felt1.Laast)
            felt1.Indberet = true;
        }
      }
    }
  }
}
