/*
 * Holds the mapping state shared by report data elements: the field (Felt) an element maps to,
 * whether it is chosen (Valgt), a certainty level that the code sets to -1, 0, 1 or 2, a spec text
 * and a factor. Subclass constructors fill the identity codes and then call Map, which looks the
 * element up in R75Document.Mapping, sets flags from SYS codes and may preselect a rule-less
 * field. Rule results arrive through the Add methods and are merged by DetermineValidRules.
 * RegisterOriginalValues reads that list and snapshots Felt, Spec and Valgt for UserChanged.
 * Elements linked by AddElementToMatch follow a master through its Changed event, copying field,
 * factor and choice when their own mapping set carries SYS06.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Mappings;
using System.Security.Cryptography;
using Dk.Zentevia.Tax.R75.Model.UserSettings;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
    /// <summary>
    /// Raised with the name of the changed property, or with null when a matcher element only
    /// recomputed its state.
    /// </summary>
    public delegate void ChangedHandler(object sender, string property);

    public abstract class DataElement : IAcceptVisit<IDataElementVisitor>
    {
        /// <summary>
        /// Global switch read by ForceFelt; while it is false, no element reports a forced field,
        /// whatever Map decided.
        /// </summary>
        public static bool AllowForceFelt = false;
        /// <summary>
        /// A single SHA256 instance shared by all elements and used by the subclasses' Hash
        /// overrides.
        /// </summary>
        protected static SHA256 HashAlgorithm = SHA256.Create();

        public event ChangedHandler Changed;

        public string KvalifikatorKode { get; set; }
        public string KvalifikatorTekst { get; set; }
        public string IndeksTekst { get; set; }
        public string IndeksKode { get; set; }

        /// <summary>
        /// These four flags are set by Map from the SYS00 to SYS03 codes of the mapping set;
        /// NotMapped is also set when the index is excluded from mapping.
        /// </summary>
        public bool IdentifiesSekvens { get; set; }
        public bool NoPreselection { get; set; }
        public bool NotMapped { get; set; }
        public bool Hidden { get; set; }

        /// <summary>
        /// Part of AreEqual, and the leading, zero-padded part of BeloebData.OrderingId.
        /// </summary>
        public int StrukturIndeks { get; set; }

        public abstract XElement OpretEksportElement();

        public abstract string IdentifikationsText();

        /// <summary>
        /// Field ids allowed for this element: filled from chosen masters and rule results by
        /// DetermineValidRules, rebuilt when a master changes, and used by RegisterOriginalValues
        /// to pick a field when none is set.
        /// </summary>
        private readonly List<String> _validByRule = new List<string>();
        /// <summary>
        /// Field ids chosen by explicit rules and by wildcard rules; the wildcard ones count only
        /// when no explicit rule chose anything.
        /// </summary>
        private readonly List<String> _chosenByRule = new List<string>();
        private readonly List<String> _chosenByWildcardRule = new List<string>();

        /// <summary>
        /// Masters this element follows; a non-empty list makes it a matcher element and changes
        /// how its certainty is computed.
        /// </summary>
        private readonly List<DataElement> _elementsToMatch = new List<DataElement>();
        /// <summary>
        /// Elements that follow this one, added through their AddElementToMatch; read only by the
        /// visibility checks.
        /// </summary>
        private readonly List<DataElement> _slaves = new List<DataElement>();
        private bool _mapped = false;
        /// <summary>
        /// Raw certainty; the Certainty getter reports 2 instead while OverrideWarning is set.
        /// </summary>
        private int _certainty = 0;
        private bool _valgt = false;
        /// <summary>
        /// An empty string means no field, and the checks below compare against "" rather than
        /// null.
        /// </summary>
        private string _felt = "";
        /// <summary>
        /// Multiplier applied to the exported amount; any value other than 1 counts as a user
        /// change.
        /// </summary>
        private decimal _factor = 1;
        private string _spec = "";
        private bool _overrideWarning = false;
        /// <summary>
        /// Counts the non-SYS mappings seen by Map; SYS04 and SYS07 are skipped and not counted,
        /// and a count of one lets a field be forced.
        /// </summary>
        private int _mappingCount = 0;
        private bool _isSlave = false;
        private bool _dontMap;

        /// <summary>
        /// Snapshot taken by RegisterOriginalValues; until then the two strings are null, so
        /// UserChanged is only meaningful after that call.
        /// </summary>
        private string _feltOrig;
        private string _specOrig;
        private bool _valgtOrig;

        /// <summary>
        /// Taken from the first rule of a SYS05 mapping and written as the tag attribute on export.
        /// </summary>
        protected string Tag = "";
        private readonly Constants _constants = new Constants();
        /// <summary>
        /// Set by Map when the element has exactly one counted mapping and that mapping is
        /// rule-less.
        /// </summary>
        private bool _forceFelt;

        public MappingSet MappingSet { get; private set; }

        protected DataElement()
        {
        }

        public void OnChanged(string property)
        {
            if (Changed != null)
            {
                Changed(this, property);
            }
        }

        protected void Map()
        {
            // A second call returns at once, so mappings are never counted twice.
            if (_mapped)
                return;
            _mapped = true;

            // An index excluded from mapping gets no mapping set at all, and MappingSet stays
            // null.
            _dontMap = R75Document.Mapping.DontMap(IndeksKode);
            if (_dontMap)
            {
                NotMapped = true;
                return;
            }

            MappingSet = R75Document.Mapping.GetMappingSet(IndeksKode, KvalifikatorKode);

            // Without a mapping set, Felt stays empty, Valgt false and certainty 0.
            if (MappingSet == null)
                return;

            // SYS codes set flags or a tag, and every other entry is a candidate field; only the
            // first rule-less candidate becomes Felt, while later candidates and those with rules
            // are only counted.
            foreach (Mapping map in MappingSet.Mappings)
            {
                if (map.Felt == "SYS00")
                {
                    this.IdentifiesSekvens = true;
                }
                else if (map.Felt == "SYS01")
                {
                    NoPreselection = true;
                }
                else if (map.Felt == "SYS02")
                {
                    NotMapped = true;
                }
                else if (map.Felt == "SYS03")
                {
                    Hidden = true;
                }
                else if (map.Felt == "SYS04")
                {
                    continue;
                }
                else if (map.Felt == "SYS06")
                {
                    _isSlave = true;
                }
                else if (map.Felt == "SYS07")
                {
                    continue;
                }
                else if (map.Felt == "SYS05")
                {
                    // A SYS05 entry without rules leaves Tag empty, and a null rule value also
                    // becomes an empty tag.
                    if (map.Rules.Any())
                        Tag = map.Rules.First().Value ?? "";
                }

                else
                {
                    if (_felt == "" && !map.Rules.Any())
                    {
                        // For index codes in the three Constants lists, when the current user has
                        // UseLicense but not HasLicenseToVaerdiPapir, the field is taken but not
                        // preselected, and the continue skips the preselecting branch below.
                        if (_constants.AktieIndekser.Contains(IndeksKode) ||
                            _constants.InvesteringsforeningIndekser.Contains(IndeksKode) ||
                            _constants.ObligationIndekser.Contains(IndeksKode))
                        {
                            if (Users.CurrentUser.UseLicense && !Users.CurrentUser.HasLicenseToVaerdiPapir)
                            {
                                _felt = map.Felt;
                                if (!IsEmpty)
                                    _valgt = false;
                                Certainty = 1;
                                _mappingCount++;
                                continue;
                            }
                        }
                    }
                    // The first rule-less candidate becomes the field and is preselected unless
                    // the element is empty, which for BeloebData means a zero amount.
                    if (_felt == "" && !map.Rules.Any())
                    {
                        // Exact match, no rule so we set this to be the field.
                        _felt = map.Felt;
                        if (!IsEmpty)
                            _valgt = true;
                        Certainty = 1;
                        _mappingCount++;
                    }
                    else
                    {
                        _mappingCount++;
                    }
                }
            }
            
            // Example: a set with one rule-less field F plus SYS entries gives Felt F, count 1,
            // certainty 2 and the force flag; adding a second candidate G with a rule makes the
            // count 2, and certainty stays 1.
            if (Certainty == 1 && _mappingCount == 1)
            {
                Certainty = 2;
                _forceFelt = true;
            }
        }

        private void AddSlave(DataElement element)
        {
            _slaves.Add(element);
        }

        /// <summary>
        /// Fixes the state that UserChanged later compares against, so the rule lists should be
        /// filled before this call.
        /// </summary>
        public void RegisterOriginalValues()
        {
            // With no field from Map, the first valid field is taken; going through the Felt
            // setter clears Spec, recomputes certainty and raises Changed, so followers see it.
            if (_felt == "" && _validByRule.Count > 0)
            {
                Certainty = 2;
                Felt = _validByRule[0];
            }

            // A matcher keeps a choice only if some chosen master maps to the same field; the
            // first such master sets certainty 2 and copies its Valgt, which is true.
            if (_elementsToMatch.Any())
            {
                foreach (var match in _elementsToMatch)
                {
                    if (match.Valgt && match.Felt == _felt)
                    {
                        Certainty = 2;
                        Valgt = match.Valgt;
                        break;
                    }
                }
            }
            else if (_isSlave)
            {
                // Slave elements without masters cannot act as slaves, so we reset the boolean here
                _isSlave = false;
            }
            _feltOrig = _felt;
            _specOrig = _spec;
            _valgtOrig = _valgt;
        }

        /// <summary>
        /// Resets this element's own field, choice and certainty by writing the fields directly, so
        /// no Changed event is raised. It then links both ways: the master records this element as
        /// a slave, and this element listens to the master's changes.
        /// </summary>
        internal void AddElementToMatch(DataElement element)
        {
            _certainty = 0;
            _felt = "";
            _valgt = false;
            element.AddSlave(this);
            _elementsToMatch.Add(element);
            element.Changed += MatchElementChanged;
        }

        /// <summary>
        /// Mirroring happens only when the own mapping set contains SYS06, and the setters used
        /// raise this element's own Changed, so a change travels down chains of followers.
        /// </summary>
        private void MatchElementChanged(object sender, string property)
        {
            foreach (Mapping map in MappingSet.Mappings)
            {
                if (map.Felt == "SYS06")
                {
                    DataElement s = sender as DataElement;
                    if (property == "Felt")
                    {
                        Felt = s.Felt;
                    }
                    if (property == "Factor")
                    {
                        Factor = s.Factor;
                    }
                    if (property == "Valgt")
                    {
                        Valgt = s.Valgt;
                    }
                }
            }

            // Uses a looser test than UpdateCertainty: any master with the same field gives 2,
            // chosen or not. With no chosen master and no own field it falls back to -1 if this
            // element is chosen, and to 0 if not.
            if (_elementsToMatch.Count > 0)
            {
                _certainty = -1;
                bool valgt = false;
                foreach (var element in _elementsToMatch)
                {
                    if (element.Valgt)
                    {
                        valgt = true;
                    }
                    if (element.Felt == _felt)
                    {
                        Certainty = 2;
                    }
                }
                if (!valgt && _felt == "")
                    _certainty = _valgt ? -1 : 0;

                // The valid list is rebuilt from the fields of chosen masters without duplicates,
                // which also drops entries added from rules.
                _validByRule.Clear();
                foreach (var element in _elementsToMatch)
                {
                    if (element.Valgt && !_validByRule.Contains(element.Felt))
                    {
                        _validByRule.Add(element.Felt);
                    }
                }

                // A null property makes followers skip the mirroring and only recompute their
                // state.
                OnChanged(null);
            }

        }

        public void AddValidByRule(string feltid)
        {
            if (!_validByRule.Contains(feltid))
                _validByRule.Add(feltid);
        }

        /// <summary>
        /// Merges into the valid list without duplicates: fields of chosen masters, then fields
        /// chosen by explicit rules, then wildcard fields only when no explicit rule chose any.
        /// Example: explicit [A] and wildcard [B] give [A]; explicit [] and wildcard [B, B] give
        /// [B].
        /// </summary>
        public void DetermineValidRules()
        {
            foreach (var element in _elementsToMatch)
            {
                if (element.Valgt && !_validByRule.Contains(element.Felt))
                {
                    _validByRule.Add(element.Felt);
                }
            }
            foreach (var cbr in _chosenByRule)
            {
                if (!_validByRule.Contains(cbr))
                {
                    _validByRule.Add(cbr);
                }
            }
            if (_chosenByRule.Count == 0)
            {
                foreach (var cbr in _chosenByWildcardRule)
                {
                    if (!_validByRule.Contains(cbr))
                    {
                        _validByRule.Add(cbr);
                    }
                }
            }
        }

        /// <summary>
        /// Duplicates are kept here and the wildcard list works the same way; they are dropped when
        /// DetermineValidRules merges the lists.
        /// </summary>
        public void AddChosenByRule(string feltid)
        {
            _chosenByRule.Add(feltid);
        }

        public void AddChosenByWildcardRule(string feltid)
        {
            _chosenByWildcardRule.Add(feltid);
        }

        private string _id = null;
        /// <summary>
        /// Base64 of Hash, computed on first read and cached, so later changes to the hashed values
        /// do not change it.
        /// </summary>
        public string ID
        {
            get
            {
                if (_id == null)
                {
                    _id = Convert.ToBase64String(Hash());
                }
                return _id;
            }
        }

        /// <summary>
        /// True only when the global AllowForceFelt is set and Map found exactly one counted
        /// mapping, which was rule-less.
        /// </summary>
        public bool ForceFelt
        {
            get
            {
                return AllowForceFelt && _forceFelt;
            }
        }

        public bool IsMatcherElement
        {
            get
            {
                return _elementsToMatch.Count > 0;
            }
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by callers are seen by
        /// RegisterOriginalValues and by the matching logic.
        /// </summary>
        public List<string> ValidByRule
        {
            get
            {
                return _validByRule;
            }
        }

        /// <summary>
        /// Example for an element without masters whose set has rule-less F and G chosen by rule
        /// (count 2): Felt G gives 2, Felt F gives 1, Felt X gives -1, and an empty, unchosen Felt
        /// ends at 0 through the final reset.
        /// </summary>
        private void UpdateCertainty()
        {
            Certainty = 0;
            // For a matcher, only a chosen master with the same field gives 2; otherwise the
            // result is -1, or, with no chosen master and no own field, 0 unless this element is
            // chosen.
            if (_elementsToMatch.Count > 0)
            {
                Certainty = -1;
                bool valgt = false;
                foreach (var element in _elementsToMatch)
                {
                    if (element.Valgt)
                    {
                        valgt = true;
                        if (element.Felt == _felt)
                        {
                            Certainty = 2;
                        }
                    }
                }
                if (!valgt && _felt == "")
                    _certainty = _valgt ? -1 : 0;
            }
            else if (MappingSet != null && _mappingCount > 0)
            {
                // Without masters, a field counts as valid when it equals any entry of the mapping
                // set, SYS entries included.
                bool valid = false;
                foreach (Mapping map in MappingSet.Mappings)
                {
                    if (_felt == map.Felt)
                        valid = true;
                }
                if (valid)
                {
                    Certainty = 1;
                    // Certainty 2 needs one of three things: an explicit rule chose this field, it
                    // is the only counted mapping, or a wildcard rule chose it while no explicit
                    // rule chose anything.
                    if (_chosenByRule.Contains(_felt)
                        || _mappingCount == 1
                        || (_chosenByRule.Count == 0 && _chosenByWildcardRule.Contains(_felt)))
                    {
                        Certainty = 2;
                    }
                }
                else
                {
                    Certainty = -1;
                }
            }

            if (Felt == "" && !Valgt && Certainty == -1)
            {
                Certainty = 0;
            }
        }

        public string Felt
        {
            get
            {
                return _felt;
            }
            // Only a real change has an effect. Spec is cleared first and raises its own Changed
            // if it held text, then certainty is recomputed, and then the Felt change is raised
            // for slaves to copy.
            set
            {
                if (_felt != value)
                {
                    _felt = value;
                    Spec = "";
                    UpdateCertainty();
                    OnChanged("Felt");
                }
            }
        }

        public string FeltOrig
        {
            get
            {
                return _feltOrig;
            }
        }

        public bool Valgt
        {
            get
            {
                return _valgt;
            }
            set
            {
                if (_valgt != value)
                {
                    _valgt = value;
                    UpdateCertainty();
                    OnChanged("Valgt");
                }
            }
        }

        public decimal Factor
        {
            get
            {
                return _factor;
            }
            // Raises Changed but leaves certainty alone; followers copy the new factor.
            set
            {
                if (_factor != value)
                {
                    _factor = value;
                    OnChanged("Factor");
                }
            }
        }

        public string Spec
        {
            get
            {
                return _spec;
            }
            // Followers do not copy Spec, but its Changed still makes them recompute their state.
            set
            {
                if (_spec != value)
                {
                    _spec = value;
                    OnChanged("Spec");
                }
            }
        }

        /// <summary>
        /// Compares against the snapshot from RegisterOriginalValues; a factor other than 1 or a
        /// set override also counts as a change.
        /// </summary>
        public bool UserChanged
        {
            get
            {
                return Spec != _specOrig || Felt != _feltOrig || Valgt != _valgtOrig || Factor != 1 || OverrideWarning;
            }
        }

        /// <summary>
        /// The getter reports 2 while OverrideWarning is set; the setter writes the raw value and
        /// raises no event.
        /// </summary>
        public int Certainty
        {
            get
            {
                if (OverrideWarning)
                    return 2;

                return _certainty;
            }
            set
            {
                _certainty = value;
            }
        }

        public int RawCertainty
        {
            get
            {
                return _certainty;
            }
        }

        /// <summary>
        /// Also counts as a user change and lifts the reported certainty to 2.
        /// </summary>
        public bool OverrideWarning
        {
            get
            {
                return _overrideWarning;
            }
            set
            {
                if (_overrideWarning != value)
                {
                    _overrideWarning = value;
                    OnChanged("OverrideWarning");
                }
            }
        }

        public bool IsSlave
        {
            get
            {
                return _isSlave;
            }
        }

        /// <summary>
        /// The base treats every element as non-empty; BeloebData overrides this to mean a zero
        /// amount.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { return false; }
        }

        /// <summary>
        /// True when any master is both visible and non-empty.
        /// </summary>
        public bool HasNonEmptyMaster
        {
            get
            {
                return _elementsToMatch.Exists(e => !e.Hidden && !e.IsEmpty);
            }
        }

        /// <summary>
        /// An empty element whose slaves all have a non-empty master has nothing to show. Otherwise
        /// it is true when any slave is visible and either non-empty or itself has visible slaves,
        /// recursing down the chain: an empty master with a visible slave that holds a value gives
        /// true.
        /// </summary>
        public bool HasVisibleSlaves
        {
            get
            {
                if (IsEmpty)
                {
                    var slavesWithoutMaster = _slaves.Exists(e => !e.HasNonEmptyMaster);

                    if (!slavesWithoutMaster)
                        return false;
                }

                return _slaves.Exists(e => !e.Hidden && (!e.IsEmpty || e.HasVisibleSlaves));
            }
        }

        public bool DontMap
        {
            get { return _dontMap; }
        }

        /// <summary>
        /// Compares only identity: qualifier code and text, index code and text, structure index
        /// and the sequence flag; values and mapping state are ignored.
        /// </summary>
        public virtual bool AreEqual(DataElement other)
        {
            if (other == null)
                return false;

            if (KvalifikatorKode != other.KvalifikatorKode)
                return false;
            if (KvalifikatorTekst != other.KvalifikatorTekst)
                return false;
            if (IdentifiesSekvens != other.IdentifiesSekvens)
                return false;
            if (IndeksKode != other.IndeksKode)
                return false;
            if (IndeksTekst != other.IndeksTekst)
                return false;
            if (StrukturIndeks != other.StrukturIndeks)
                return false;

            return true;
        }

        public abstract byte[] Hash();
        public abstract bool ValueEquals(string value);
        public abstract string Value { get; }

        internal abstract void Accept(IDataElementVisitor visitor);

        /// <summary>
        /// Forwards the interface member to the internal Accept, so visitors can dispatch through
        /// IAcceptVisit.
        /// </summary>
        void IAcceptVisit<IDataElementVisitor>.Accept(IDataElementVisitor visitor) => Accept(visitor);
    }
}
