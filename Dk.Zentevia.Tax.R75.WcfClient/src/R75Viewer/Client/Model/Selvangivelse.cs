using System.Collections.Generic;
using System.Linq;

namespace R75Viewer.Client.Model
{
  public class Selvangivelse : Skema
  {
    public void SetFeltlaastFelter()
    {
      BeloebFelt felt1 = this.FindBeloebFelt("A");
      if (felt1 != null)
      {
        string[] feltNumre = new string[3]{ "2100", "2290", "2470" };
        foreach (Felt felt2 in ((IEnumerable<BeloebFelt>) this.BeloebFelter).Where<BeloebFelt>((System.Func<BeloebFelt, bool>) (x => ((IEnumerable<string>) feltNumre).Contains<string>(x.FeltNummer))))
        {
          if (felt1.Rettet == "Nej")
          {
            felt2.Laast = true;
            felt2.Note = "Feltlåst felt";
          }
        }
      }
      BeloebFelt felt3 = this.FindBeloebFelt("B");
      if (felt3 != null)
      {
        string[] feltNumre = new string[15]{ "202", "210", "243", "204", "229", "256", "416", "477", "247", "489", "458", "439", "412", "447", "448" };
        foreach (Felt felt4 in ((IEnumerable<BeloebFelt>) this.BeloebFelter).Where<BeloebFelt>((System.Func<BeloebFelt, bool>) (x => ((IEnumerable<string>) feltNumre).Contains<string>(x.FeltNummer))))
        {
          if (felt3.Rettet == "Nej")
          {
            felt4.Laast = true;
            felt4.Note = "Feltlåst felt";
          }
        }
      }
      BeloebFelt felt5 = this.FindBeloebFelt("C");
      if (felt5 == null)
        return;
      string[] feltNumre1 = new string[1]{ "433" };
      foreach (Felt felt6 in ((IEnumerable<BeloebFelt>) this.BeloebFelter).Where<BeloebFelt>((System.Func<BeloebFelt, bool>) (x => ((IEnumerable<string>) feltNumre1).Contains<string>(x.FeltNummer))))
      {
        if (felt5.Rettet == "Nej")
        {
          felt6.Laast = true;
          felt6.Note = "Feltlåst felt";
        }
      }
    }
  }
}
