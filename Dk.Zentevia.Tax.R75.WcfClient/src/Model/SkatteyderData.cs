/*
 * Holds one Selvangivelse and five lists of Virksomhed, Ejendom, Servicefradrag, Renteudgift and
 * Underholdsbidrag entries for one CPR and Navn. Entries come in only through the Add methods,
 * which reject null. They are read back by insertion index, or by a key rebuilt from a display
 * caption with ModelFunc. The header lookups use Single, so the stored key must match exactly one
 * entry. SetDefaultIndberet passes down to every held object, while SetMustIndberet and
 * RemoveMustIndberet change only two Servicefradrag field numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
   public class SkatteyderData
   {
      /// <summary>
      /// Created in the constructor and only grown by the Add methods; the Find*ByIdx methods index
      /// them in insertion order.
      /// </summary>
      private readonly List<Ejendom> _ejendomme;
      private readonly List<Renteudgift> _renteudgifter;
      private readonly List<Servicefradrag> _servicefradrag;
      private readonly List<Underholdsbidrag> _underholdsbidrag;
      private readonly List<Virksomhed> _virksomheder;
      public SkatteyderData()
      {
         // The only assignment of Selvangivelse, so SetDefaultIndberet can call it without a null
         // check.
         Selvangivelse = new Selvangivelse();
         _virksomheder = new List<Virksomhed>();
         _ejendomme = new List<Ejendom>();
         _servicefradrag = new List<Servicefradrag>();
         _renteudgifter = new List<Renteudgift>();
         _underholdsbidrag = new List<Underholdsbidrag>();
      }

      public string CPR { get; set; }
      public string Navn { get; set; }
      public Selvangivelse Selvangivelse { get; private set; }
      public IEnumerable<Virksomhed> Virksomheder
      {
         // Returns the list itself, typed as IEnumerable, so a caller holding it sees entries
         // added later.
         get { return _virksomheder; }
      }
      public IEnumerable<Ejendom> Ejendomme
      {
         get { return _ejendomme; }
      }
      public IEnumerable<Servicefradrag> Servicefradrag
      {
         get { return _servicefradrag; }
      }
      public IEnumerable<Renteudgift> Renteudgifter
      {
         get { return _renteudgifter; }
      }
      public IEnumerable<Underholdsbidrag> Underholdsbidrag
      {
         get { return _underholdsbidrag; }
      }

      /// <summary>
      /// Laast is cleared, Indberet is set, then Laast is set to true. However Laast stood before,
      /// each matching field ends locked with Indberet true. Only the exact numbers "460b" and
      /// "460cpr" are touched.
      /// </summary>
      public void SetMustIndberet()
      {
         foreach (var servicefradrag in _servicefradrag)
         {
            foreach (var felt in servicefradrag.BeloebFelter)
            {
               if (felt.FeltNummer == "460b")
               {
                  felt.Laast = false;
                  felt.Indberet = true;
                  felt.Laast = true;
               }
               else if (felt.FeltNummer == "460cpr")
               {
                  felt.Laast = false;
                  felt.Indberet = true;
                  felt.Laast = true;
               }
            }
         }
      }

      /// <summary>
      /// The opposite of SetMustIndberet: afterwards Indberet is false for 460b and 460cpr.
      /// </summary>
      public void RemoveMustIndberet()
      {
         foreach (var servicefradrag in _servicefradrag)
         {
            foreach (var felt in servicefradrag.BeloebFelter)
            {
               if (felt.FeltNummer == "460b")
               {
                  // As in SetMustIndberet, the field is left locked afterwards whatever its
                  // earlier state.
                  felt.Laast = false;
                  felt.Indberet = false;
                  felt.Laast = true;
               }
               else if (felt.FeltNummer == "460cpr")
               {
                  felt.Laast = false;
                  felt.Indberet = false;
                  felt.Laast = true;
               }
            }
         }
      }

      public void SetDefaultIndberet()
      {
         // The Selvangivelse goes first, then each collection in turn; each object applies its own
         // default rule.
         Selvangivelse.SetDefaultIndberet();
         foreach (var virksomhed in _virksomheder)
         {
            virksomhed.SetDefaultIndberet();
         }
         foreach (var ejendom in _ejendomme)
         {
            ejendom.SetDefaultIndberet();
         }
         foreach (var servicefradrag in _servicefradrag)
         {
            servicefradrag.SetDefaultIndberet();
         }
         foreach (var renteudgift in _renteudgifter)
         {
            renteudgift.SetDefaultIndberet();
         }
         foreach (var underholdsbidrag in _underholdsbidrag)
         {
            underholdsbidrag.SetDefaultIndberet();
         }
      }

      public Virksomhed FindVirksomhedBySeNummer(string virkId, string seNummer)
      {
         // Stored SeNummer values hold the joined key, so virkId "2" and seNummer "123" must match
         // "2,123". Single throws when none or several entries match.
         return _virksomheder.Single(x => x.SeNummer.Equals(virkId + "," + seNummer));
      }

      public Virksomhed FindVirksomhedByIdx(int idx)
      {
         // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
         return _virksomheder[idx];
      }

      public Underholdsbidrag FindUnderholdsbidragByIdx(int idx)
      {
         return _underholdsbidrag[idx];
      }

      public Renteudgift FindRenteudgiftByIdx(int idx)
      {
         return _renteudgifter[idx];
      }

      public Servicefradrag FindServicefradragByIdx(int idx)
      {
         return _servicefradrag[idx];
      }

      public Virksomhed FindVirksomhedByHeader(string header)
      {
         // For the header "Virk 03 (SE: 123)" this gives seNummer "123" and id 3, so the key is
         // "3,123". The leading zero is lost by the numeric round trip.
         var seNummer = ModelFunc.ResolveSeNummerFromCaption(header);
         var id = ModelFunc.ResolveIdFromCaption(header);
         var keyStr = Convert.ToString(id) + "," + Convert.ToString(seNummer);
         return _virksomheder.Single(x => x.SeNummer.Equals(keyStr));
      }

      public Ejendom FindEjendomByHeader(string header)
      {
         // Parses the same way as the Virksomhed lookup, taking the property number from after the
         // colon.
         var ejdNummer = ModelFunc.ResolveSeNummerFromCaption(header);
         var id = ModelFunc.ResolveIdFromCaption(header);
         var keyStr = Convert.ToString(id) + "," + Convert.ToString(ejdNummer);
         return _ejendomme.Single(x => x.EjendomsNummer.Equals(keyStr));
      }

      public Servicefradrag FindServicefradragByHeader(string header)
      {
         // Only the id part is used, and it passes through a short, so "007" becomes "7".
         // ServicefradragNummer must be stored without leading zeros to match.
         var sfNummer = Convert.ToString(ModelFunc.ResolveIdFromCaption(header));
         return _servicefradrag.Single(x => x.ServicefradragNummer.Equals(sfNummer));
      }

      public Renteudgift FindRenteudgiftByHeader(string header)
      {
         var renteudgiftNummer = Convert.ToString(ModelFunc.ResolveIdFromCaption(header));
         return _renteudgifter.Single(x => x.RenteudgiftNummer.Equals(renteudgiftNummer));
      }

      public Underholdsbidrag FindUnderholdsbidragByHeader(string header)
      {
         var underholdsbidragNummer = Convert.ToString(ModelFunc.ResolveIdFromCaption(header));
         return _underholdsbidrag.Single(x => x.UnderholdsbidragsNummer.Equals(underholdsbidragNummer));
      }

      /// <summary>
      /// Expects the whole "id,number" key already joined, unlike FindVirksomhedBySeNummer, which
      /// joins the two parts itself.
      /// </summary>
      public Ejendom FindEjendomBySeNummer(string ejdNummer)
      {
         return _ejendomme.Single(x => x.EjendomsNummer.Equals(ejdNummer));
      }

      public Ejendom FindEjendomByIdx(int idx)
      {
         return _ejendomme[idx];
      }

      public void AddVirksomhed(Virksomhed virksomhed)
      {
         // Only null is rejected. Duplicates are accepted, and a duplicate key later makes the
         // matching header lookup throw from Single.
         if (virksomhed == null)
         {
            throw new InvalidOperationException("VirksomhedsRegnskabsoplysninger == null");
         }
         _virksomheder.Add(virksomhed);
      }

      public void AddEjendom(Ejendom ejendom)
      {
         if (ejendom == null)
         {
            throw new InvalidOperationException("Ejendom == null");
         }
         _ejendomme.Add(ejendom);
      }

      public void AddServicefradrag(Servicefradrag servicefradrag)
      {
         if (servicefradrag == null)
         {
            throw new InvalidOperationException("Servicefradrag == null");
         }
         _servicefradrag.Add(servicefradrag);
      }

      public void AddRenteudgift(Renteudgift renteudgift)
      {
         if (renteudgift == null)
         {
            throw new InvalidOperationException("Renteudgift == null");
         }
         _renteudgifter.Add(renteudgift);
      }

      public void AddUnderholdsbidrag(Underholdsbidrag underholdsbidrag)
      {
         if (underholdsbidrag == null)
         {
            throw new InvalidOperationException("Underholdsbidrag == null");
         }
         _underholdsbidrag.Add(underholdsbidrag);
      }
   }
}
