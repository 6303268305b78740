/*
 * Locks chosen amount fields of the return according to three marker fields, looked up by the keys
 * "A", "B" and "C". When a marker exists and its Rettet is exactly "Nej", each field in that
 * marker's number list is locked and gets the note "Feltlåst felt".
 */
using System;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
   public class Selvangivelse : Skema
   {
      public void SetFeltlaastFelter()
      {
         // A missing marker, or any Rettet other than "Nej", leaves the fields unchanged. Nothing
         // here ever unlocks a field, so an earlier lock stays in place.
         var feltA = FindBeloebFelt("A");
         if (feltA != null)
            foreach (var beloebFelterA in BeloebFelter.Where(x => new[] {"2100", "2290", "2470"}.Contains(x.FeltNummer)))
            {
               if (feltA.Rettet == "Nej")
               {
                  beloebFelterA.Laast = true;
                  beloebFelterA.Note = "Feltlåst felt";
               }
            }

         var feltB = FindBeloebFelt("B");
         if (feltB != null)
         {
            foreach (var beloebFelterB in BeloebFelter.Where(x => new[]
                                                                  {
                                                                     "202", "210", "243", "204", "229", "256", "416", "477", "247", "489", "458", "439",
                                                                     "412", "447", "448"
                                                                  }.Contains(x.FeltNummer)))
               if (feltB.Rettet == "Nej")
               {
                  beloebFelterB.Laast = true;
                  beloebFelterB.Note = "Feltlåst felt";
               }
         }

         // Field numbers match only as exact strings, so a FeltNummer of "0433" would not match
         // "433".
         var feltC = FindBeloebFelt("C");
         if (feltC != null)
            foreach (var beloebFelterC in BeloebFelter.Where(x => new[]
                                                                  {
                                                                     "433"
                                                                  }.Contains(x.FeltNummer)))
            {
               if (feltC.Rettet == "Nej")
               {
                  beloebFelterC.Laast = true;
                  beloebFelterC.Note = "Feltlåst felt";
               }
            }


      }
   }
}
