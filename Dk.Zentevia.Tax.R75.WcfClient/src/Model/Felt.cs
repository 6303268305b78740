/*
 * Models the rows of a tax form. Felt holds one field's number, text and flags and raises change
 * notifications, BeloebFelt adds amount columns and the corrected value Rettet, and Skema owns the
 * ordered list of fields and decides which of them are to be reported. Locking drives most rules:
 * once Laast is true, the Indberet setter ignores writes, so methods clear Indberet before they
 * lock a field and only touch unlocked fields after that. SetIkkeRelevant locks every amount field
 * that is missing from the data XML, and it runs first in SetIndberet and in
 * Ejendom.SetDefaultIndberet. Ejendom replaces the base default rule with a simpler one driven by
 * the fields EjReg and 735.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
    // ReSharper disable InconsistentNaming
    public class Felt : INotifyPropertyChanged
    {
        /// <summary>
        /// Each setter compares before it assigns, so change events are raised only on real
        /// changes.
        /// </summary>
        private bool _cbvisible;
        private bool _laast;
        private bool _bold;
        private bool _indberet;
        private bool _isOpenForEditing;

        public string FeltNummer { get; set; }
        public string RubrikNummer { get; set; }
        public string Tekst { get; set; }

        /// <summary>
        /// Marks the field for reporting. A write is dropped while Laast is true, and setting the
        /// current value raises no event.
        /// </summary>
        public bool Indberet
        {
            get { return _indberet; }
            set
            {
                if (Laast)
                {
                    return;
                }
                if (value == _indberet)
                {
                    return;
                }
                _indberet = value;
                OnPropertyChanged("Indberet");
            }
        }

        /// <summary>
        /// Locking raises change events for both Laast and the derived IsOpenForEditing, because
        /// IsOpenForEditing has no setter of its own to notify bindings.
        /// </summary>
        public bool Laast
        {
            get { return _laast; }
            set
            {
                if (_laast == value)
                {
                    return;
                }
                _laast = value;
                OnPropertyChanged("Laast");
                OnPropertyChanged("IsOpenForEditing");
            }
        }

        /// <summary>
        /// The change event names IsCbVisible, the read-only mirror of this field, rather than
        /// CbVisible.
        /// </summary>
        public bool CbVisible
        {
            get { return _cbvisible; }
            set
            {
                if (_cbvisible == value)
                {
                    return;
                }
                _cbvisible = value;
                OnPropertyChanged("IsCbVisible");
            }
        }

        /// <summary>
        /// Read-only inverse of Laast; its change event is raised by the Laast setter.
        /// </summary>
        public bool IsOpenForEditing
        {
            get { return !Laast; }
        }

        public bool IsCbVisible
        {
            get { return CbVisible; }
        }

        public bool Bold
        {
            get { return _bold; }
            set
            {
                if (value == _bold)
                {
                    return;
                }
                _bold = value;
                OnPropertyChanged("Bold");
            }
        }

        /// <summary>
        /// Note, like FeltNummer, RubrikNummer and Tekst, raises no change event when set.
        /// </summary>
        public string Note { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Amount row: SidsteAar, TidligereSelvangivet and Konteret are text columns, Rettet is the
    /// value the default rules inspect, and InDataXml tells whether the field was present in the
    /// data XML.
    /// </summary>
    public class BeloebFelt : Felt
    {
        private string _rettet;

        public string SidsteAar { get; set; }
        public string TidligereSelvangivet { get; set; }
        public string Konteret { get; set; }
        public bool InDataXml { get; set; }

        /// <summary>
        /// Unlike the Felt flags, Rettet raises no change event when set.
        /// </summary>
        public string Rettet
        {
            get { return _rettet; }
            set { _rettet = value; }
        }
    }

    public abstract class Skema 
    {
        /// <summary>
        /// Felter starts empty and is never null after construction; only derived types can replace
        /// it.
        /// </summary>
        protected Skema()
        {
            Felter = new List<Felt>();
        }

        public List<Felt> Felter { get; protected set; }

        // collection of parts of Felter that inherit from BeloebFelt
        public List<BeloebFelt> BeloebFelter
        {
            get
            {
                var beloebFelter = new List<BeloebFelt>();
                foreach (Felt felt in Felter)
                {
                    if (felt is BeloebFelt)
                    {
                        beloebFelter.Add((BeloebFelt)felt);
                    }
                }
                return beloebFelter;
            }
        }

        /// <summary>
        /// Counts amount fields marked for reporting but leaves out 460b, 460cpr and 485type; e.g.
        /// fields 100 and 460b, both with Indberet true, give 1.
        /// </summary>
        public int CountFelterToIndberet()
        {
            int count = 0;
            foreach (Felt felt in Felter)
            {
                if (!(felt is BeloebFelt))
                {
                    continue;
                }

                var beloebFelt = (BeloebFelt)felt;

                if (!(beloebFelt.Indberet))
                {
                    continue;
                }
                
                if (!new[] { "460b", "460cpr", "485type" }.Contains(beloebFelt.FeltNummer))
                {
                    ++count;
                }
            }
            return count;
        }
        
        /// <summary>
        /// True when at least one amount field has Indberet set; plain Felt entries are ignored,
        /// and the loop always scans the whole list.
        /// </summary>
        public bool NogetAtIndberette()
        {
            var isNogetAtIndberette = false;
            foreach (Felt felt in Felter)
            {
                if (!(felt is BeloebFelt))
                {
                    continue;
                }

                if (felt.Indberet)
                {
                    isNogetAtIndberette = true;
                }
            }
            return isNogetAtIndberette;
        }
        
        /// <summary>
        /// Applies the default reporting rules to each amount field, and the first matching branch
        /// wins. The listed fields get a note and are locked, fields that are already locked or
        /// numbered Skift are left alone, 722 with A or B is locked, and A, B and C are locked as
        /// info. For all other fields reporting is chosen from Rettet, Konteret and InDataXml.
        /// </summary>
        public void SetDefaultIndberet()
        {
            bool defaultIndberetWasSet;
            
            foreach (Felt felt in Felter)
            {
                if (!(felt is BeloebFelt))
                {
                    continue;
                }
                
                var beloebFelt = (BeloebFelt)felt;
                // Reset for each field so one field's decision does not carry over to the next.
                defaultIndberetWasSet = false;
                
                // Rettet is cleared and the field is locked, so later SetIndberet calls skip it.
                if (new[] { "411", "411aft", "460", "485", "485stu", "485stp", "485to" }.Contains(beloebFelt.FeltNummer))
                {
                    beloebFelt.Note = "Se separat node";
                    beloebFelt.Rettet = "";
                    beloebFelt.Laast = true;
                }
                else if (beloebFelt.Laast || beloebFelt.FeltNummer == "Skift")
                {
                    // do nothing
                }
                else if (beloebFelt.FeltNummer == "722" && new[] { "A", "B" }.Contains(beloebFelt.Rettet))
                {
                    beloebFelt.Note = "A & B kan ikke indberettes elektronisk";
                    beloebFelt.Laast = true;
                }
                else if (new[] { "A", "B", "C" }.Contains(beloebFelt.FeltNummer))
                {
                    beloebFelt.Note = "Info";
                    beloebFelt.Laast = true;
                }
                else if (!string.IsNullOrEmpty(beloebFelt.Rettet) && beloebFelt.InDataXml) // Edited fields
                {
                    if ((beloebFelt.Konteret != null) && (beloebFelt.Konteret != beloebFelt.Rettet)) // for konterede felter
                    {
                        defaultIndberetWasSet = true;
                    }
                    else if (beloebFelt.Konteret == null && !(("0" == beloebFelt.Rettet || "Nej" == beloebFelt.Rettet)))
                    {
                        defaultIndberetWasSet = true;
                    }
                }
                else if (null != beloebFelt.Rettet && (beloebFelt.Rettet == "0") && (beloebFelt.Konteret != null && beloebFelt.Konteret != beloebFelt.Rettet))
                {
                    defaultIndberetWasSet = true;
                }
                else if (null != beloebFelt.Rettet && (beloebFelt.Konteret == null) && !new[] { "", "0", "Nej" }.Contains(beloebFelt.Rettet))
                {
                    defaultIndberetWasSet = true;
                }

                // Because the Indberet setter ignores locked fields, this step changes only
                // unlocked ones; a field locked earlier in this pass keeps its previous Indberet
                // value.
                if (defaultIndberetWasSet)
                {
                    felt.Indberet = true;
                }
                else if (felt.Indberet)
                {
                    felt.Indberet = false;
                }
            }
        }

        // finder felt med angivet id (f.eks. "371")
        public BeloebFelt FindBeloebFelt(string id)
        {
            Felt result = Felter.FirstOrDefault(felt => felt.FeltNummer == id);
            return (BeloebFelt)result;
        }
        
        /// <summary>
        /// Locks every amount field absent from the data XML and sets the resource text as its
        /// note. Indberet is cleared before Laast is set, because the setter ignores writes once
        /// the field is locked.
        /// </summary>
        public void SetIkkeRelevant()
        {
            foreach (Felt felt in Felter)
            {
                if (!(felt is BeloebFelt))
                {
                    continue;
                }
 
                var beloebfelt = (BeloebFelt)felt;
 
                if (beloebfelt.InDataXml)
                {
                    continue;
                }

                beloebfelt.Indberet = false;
                beloebfelt.Note = global::R75Viewer.Client.Properties.Resources.strIkkeRelevant;
                beloebfelt.Laast = true;
            }
        }

        /// <summary>
        /// Runs SetIkkeRelevant first so fields absent from the data are locked, then sets value on
        /// each remaining unlocked amount field that is present in the data XML.
        /// </summary>
        public void SetIndberet(bool value)
        {
            SetIkkeRelevant();

            foreach (Felt felt in Felter)
            {
                if ((!(felt is BeloebFelt)) || felt.Laast)
                {
                    continue;
                }

                var beloebfelt = (BeloebFelt)felt;
                if (!beloebfelt.IsOpenForEditing || !(beloebfelt.InDataXml))
                {
                    continue;
                }

                beloebfelt.Indberet = value;
            }
        }

    }

    public class Ejendom : Skema
    {
        public string EjendomsNummer { get; set; }
        
        /// <summary>
        /// Returns 1 when field 411bt holds 3 and any field is marked for reporting, otherwise 0.
        /// </summary>
        public int CountAftaegtydelser()
        {
            int count = 0;
            BeloebFelt felt411Bt = FindBeloebFelt("411bt");
            if (null != felt411Bt && felt411Bt.Rettet == "3" && NogetAtIndberette())
            {
                ++count;
            }
            return count;
        }
        
        /// <summary>
        /// Declared with new, so it runs only when called through an Ejendom reference; a call
        /// through a Skema reference runs the base rules instead.
        /// </summary>
        public new void SetDefaultIndberet()
        {
            SetIkkeRelevant();

            BeloebFelt beloebFeltEjReg = FindBeloebFelt("EjReg");
            BeloebFelt beloebFelt735 = FindBeloebFelt("735");

            // A property with EjReg set to Ja, or with 735 equal to 0, has reporting cleared;
            // otherwise every unlocked field is marked.
            bool skipCheck = (beloebFeltEjReg != null && beloebFeltEjReg.Rettet == "Ja") || (beloebFelt735 != null && beloebFelt735.Rettet == "0");

            foreach (Felt felt in Felter)
            {
                if (!(felt is BeloebFelt))
                {
                    continue;
                }

                // EjReg is locked as info and skipped whatever skipCheck says.
                if (felt.FeltNummer == "EjReg")
                {
                    felt.Note = "Info";
                    felt.Laast = true;
                    continue;
                }

                // Clearing takes effect only on unlocked fields, because the Indberet setter
                // ignores locked ones.
                if (skipCheck)
                {
                    felt.Indberet = false;
                }
                else if (!(felt.Laast))
                {
                    felt.Indberet = true;
                }
            }
        }
    }
}
