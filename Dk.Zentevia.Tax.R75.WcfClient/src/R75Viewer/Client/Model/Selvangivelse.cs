/*
 * Locks dependent fields of a tax return according to the control fields "A", "B" and "C". When a
 * control field exists and its Rettet is exactly "Nej", each amount field whose number is in its
 * list gets Laast set and the note "Feltlåst felt". Any other value, or a missing control field,
 * changes nothing, and no field is ever unlocked here.
 */
using System.Linq;

namespace R75Viewer.Client.Model
{
  public class Selvangivelse : Skema
  {
    public void SetFeltlaastFelter()
    {
      BeloebFelt feltA = this.FindBeloebFelt("A");
      if (feltA != null)
      {
        string[] feltNumre = new string[3]{ "2100", "2290", "2470" };
        foreach (Felt beloebFeltA in this.BeloebFelter.Where(x => feltNumre.Contains(x.FeltNummer)))
        {
          if (feltA.Rettet == "Nej")
          {
            beloebFeltA.Laast = true;
            beloebFeltA.Note = "Feltlåst felt";
          }
        }
      }
      BeloebFelt feltB = this.FindBeloebFelt("B");
      if (feltB != null)
      {
        string[] feltNumre = new string[15]{ "202", "210", "243", "204", "229", "256", "416", "477", "247", "489", "458", "439", "412", "447", "448" };
        foreach (Felt beloebFeltB in this.BeloebFelter.Where(x => feltNumre.Contains(x.FeltNummer)))
        {
          if (feltB.Rettet == "Nej")
          {
            beloebFeltB.Laast = true;
            beloebFeltB.Note = "Feltlåst felt";
          }
        }
      }
      BeloebFelt feltC = this.FindBeloebFelt("C");
      // Returning here skips only the "C" step, because the "A" and "B" steps have already run.
      if (feltC == null)
        return;
      string[] feltNumreC = new string[1]{ "433" };
      foreach (Felt beloebFeltC in this.BeloebFelter.Where(x => feltNumreC.Contains(x.FeltNummer)))
      {
        if (feltC.Rettet == "Nej")
        {
          beloebFeltC.Laast = true;
          beloebFeltC.Note = "Feltlåst felt";
        }
      }
    }
  }
}
