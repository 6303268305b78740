/*
 * Models one report sequence in the content tree and links its XML to the user's choices. The
 * constructor picks a display text from the sequence's identification, reference or marking
 * structure. Data elements are parsed lazily on first use of DataElementer or IdentitetsElementer,
 * after which ApplyRules sets fields from each element's mappings. Two hash ids derived from those
 * elements key the state that SaveState and LoadState pass to CustomerStateManager. The certainty,
 * save and mapping properties aggregate over the parsed elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Mappings;
using Dk.Zentevia.Tax.R75.Model.UserSettings;
using System.Security.Cryptography;
using System.Text;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class SekvensIndholdElement : IndholdElement
    {


        /// <summary>
        /// Rules whose Value equals this run after all specific rules of the same mapping.
        /// </summary>
        private const string WildcardSelection = "*";
        /// <summary>
        /// Both lists stay null until FletDataWithMappings first runs. Members that read the fields
        /// directly, such as Certainty, Gruppe and DontMap, need DataElementer to have been read
        /// first.
        /// </summary>
        List<DataElement> _dataElementer;
        List<DataElement> _identitetsElementer;
        private readonly XElement _sekvensElement;
        /// <summary>
        /// The sequence's report name. It is kept apart from Tekst, which FindDisplayTekst may
        /// replace, and is used as that method's last fallback and in AreEqual.
        /// </summary>
        private readonly string _gruppeNavn = "";
        /// <summary>
        /// Base64 ids cached on first read; later edits to data elements do not change them.
        /// </summary>
        private string _id;
        private string _exactId;
        /// <summary>
        /// Makes LoadState apply stored state at most once per instance.
        /// </summary>
        private bool _stateLoaded = false;
        /// <summary>
        /// One hash object shared by all instances, used for both the CPR hash and the combined
        /// hash.
        /// </summary>
        private static readonly SHA256 HashAlgorithm = SHA256.Create();
        /// <summary>
        /// Read flag; it is saved and restored with the state and drives UnreadCount and WillSave.
        /// </summary>
        private bool _read;

        public SekvensIndholdElement(IndholdElement parent, XElement element)
            : base(parent)
        {
            _sekvensElement = element;
            Tekst = element.Descendants(R75Document.PersonSkatNS + "RapportOplysningNavn").FirstOrDefault().ValueOrDefault();
            // Captured before FindDisplayTekst runs, since that method's final fallback reads
            // _gruppeNavn.
            _gruppeNavn = Tekst;
            FindDisplayTekst();
        }

        /// <summary>
        /// Returns false for null and throws for any other element type. Otherwise it compares the
        /// group name, then the data and identity elements pairwise in order, then the base fields.
        /// </summary>
        public override bool AreEqual(IndholdElement other)
        {
            if (other == null)
            {
                return false;
            }

            bool isSekvensIndholdElement = other is SekvensIndholdElement;
            if (!isSekvensIndholdElement)
            {
                throw new InvalidOperationException("!isSekvensIndholdElement");
            }
            SekvensIndholdElement sekvensIndholdElement = other as SekvensIndholdElement;
            if (_gruppeNavn != sekvensIndholdElement._gruppeNavn) return false;

            if (!Lists.IsNullOrHasSameOrderedContent(_dataElementer, sekvensIndholdElement._dataElementer,
                                                         (left, right) => left.AreEqual(right)))
            {
                return false;
            }

            if (!Lists.IsNullOrHasSameOrderedContent(_identitetsElementer, sekvensIndholdElement._identitetsElementer,
                                                         (left, right) => left.AreEqual(right)))
            {
                return false;
            }

            return base.AreEqual(other);
        }

        public override void MarkAsRead()
        {
            _read = true;
        }

        public override void MarkAsUnread()
        {
            _read = false;
        }
        
       
        /// <summary>
        /// Joins several hashes, hashes the result with SHA-256 and stores it as Base64. The normal
        /// id starts with the hash of the CPR number when one is known, then adds the hashes of the
        /// identity elements, or of all data elements if there are none. The exact id skips the CPR
        /// and always uses all data elements. For example, a CPR plus two identity elements whose
        /// hashes are n bytes each gives a buffer of 32 + 2n bytes, and the final 32-byte hash
        /// always gives a 44-character string.
        /// </summary>
        void GenerateId(bool exact = false)
        {
            string pnr = GetCprnr();
            var identElementer = IdentitetsElementer;
            if (identElementer.Count == 0 || exact)
                identElementer = DataElementer;            
            List<byte[]> values = new List<byte[]>();
            int size = 0;

            if (pnr != "" && !exact)
            {
                byte[] pnrBytes = HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(pnr));
                size += pnrBytes.Length;
                values.Add(pnrBytes);
            }
            // The element hashes are joined in list order, so element order feeds into the id.
            foreach (DataElement el in identElementer)
            {
                byte[] hash = el.Hash();
                size += hash.Length;
                values.Add(hash);
            }

            // size was summed above, so each block is copied right after the previous one with no
            // gap.
            byte[] combined = new byte[size];
            int offset = 0;
            foreach (byte[] value in values)
            {
                Buffer.BlockCopy(value, 0, combined, offset, value.Length);
                offset += value.Length;
            }
            byte[] combinedHash = HashAlgorithm.ComputeHash(combined);
            if (exact)
            {
                _exactId = Convert.ToBase64String(combinedHash);
            }
            else
            {
                _id = Convert.ToBase64String(combinedHash);
            }
            
        }

        /// <summary>
        /// Does nothing before parsing. It writes the same content twice, under ID and under
        /// ExactID, recording only elements the user changed. LoadState reads back only the ExactID
        /// copy.
        /// </summary>
        public override void SaveState()
        {
            if (_dataElementer != null)
            {
                var state = new SekvensState(ID, Valgt, _read);
                var state_exact = new SekvensState(ExactID, Valgt, _read);

                foreach (var de in _dataElementer)
                {
                    if (de.UserChanged)
                    {                        
                        state.AddState(de.ID, de.Valgt, de.Felt, de.Spec, de.Factor, de.OverrideWarning);
                        state_exact.AddState(de.ID, de.Valgt, de.Felt, de.Spec, de.Factor, de.OverrideWarning);
                    }
                }
                CustomerStateManager.Save(state);
                CustomerStateManager.Save(state_exact);
            }
        }

        public override void LoadState()
        {
            if (!_stateLoaded)
            {
                // Reading ExactID here forces parsing of the data elements if that has not
                // happened yet.
                var state = CustomerStateManager.Load(ExactID);

                if (state != null)
                {
                    // Goes through the Valgt setter, so a changed selection raises OnChanged.
                    Valgt = state.Selected;
                    _read = state.Read;

                    // Each stored item is applied to the first element with the same ID; items
                    // with no matching element are ignored.
                    foreach (var item in state.ItemStates)
                    {
                        foreach (DataElement dataelement in DataElementer)
                        {
                            if (dataelement.ID == item.ID)
                            {
                                dataelement.Valgt = item.Selected;
                                dataelement.Felt = item.Felt;
                                dataelement.Spec = item.Spec;
                                dataelement.Factor = item.Factor;
                                dataelement.OverrideWarning = item.OverrideWarning;
                                break;
                            }
                        }
                    }
                }
                // Set even when nothing was stored, so later calls do not look again.
                _stateLoaded = true;
            }
        }

        /// <summary>
        /// Reads only one structure: the identification structure if present, otherwise the
        /// reference one, otherwise the marking one. Within it, later elements overwrite earlier
        /// values of the same kind. The text is then chosen by priority: name, identifier type with
        /// number, marking code plus text, qualifier text plus text, qualifier text, qualifier
        /// code, and finally the group name. For example, a reference structure with only a
        /// qualifier name "Konto" and a reference text "123" gives "Konto 123".
        /// </summary>
        private void FindDisplayTekst()
        {
            XElement identEl = _sekvensElement.Descendants(R75Document.StructNS + "RapportOplysningIdentifikationStruktur").FirstOrDefault();
            string navn = "", replace = "", kkode = "", ktekst = "", ident = "", idtype = "";
            if (identEl != null)
            {
                // Searches all descendants here, whereas the reference and marking branches look
                // only at direct children.
                foreach (XElement idel in identEl.Descendants())
                {
                    switch (idel.Name.LocalName)
                    {
                        case "RapportOplysningIdentifikationKvalifikatorKode":
                            kkode = idel.Value;
                            break;
                        case "RapportOplysningIdentifikationKvalifikatorTekst":
                            ktekst = idel.Value;
                            break;
                        case "RapportOplysningIdentifikationNavn":
                            navn = idel.Value;
                            break;
                        case "VirksomhedSENummerIdentifikator":
                            idtype = "SE nr. " + idel.Value;
                            break;
                        case "CVRnumberIdentifier":
                            idtype = "CVR nr. " + idel.Value;
                            break;
                        case "AuthorityCode":
                            idtype = "Myndighed " + idel.Value;
                            break;
                        case "PersonCivilRegistrationIdentifier":
                            idtype = "CPR nr. " + idel.Value;
                            break;
                        case "SkattecenterKodeIdentifikator":
                            idtype = "Skattecenter " + idel.Value;
                            break;
                    }
                }
            }
            else
            {
                XElement referenceEl = _sekvensElement.Descendants(R75Document.StructNS + "RapportOplysningReferenceStruktur").FirstOrDefault();
                if (referenceEl != null)
                {
                    foreach (XElement refel in referenceEl.Elements())
                    {
                        switch (refel.Name.LocalName)
                        {
                            case "RapportOplysningReferenceKvalifikatorKode":
                                kkode = refel.Value;
                                break;
                            case "RapportOplysningReferenceKvalifikatorNavn":
                                ktekst = refel.Value;
                                break;
                            case "RapportOplysningReferenceNavn":
                                navn = refel.Value;
                                break;
                            case "RapportOplysningReferenceTekst":
                                replace = refel.Value;
                                break;
                        }
                    }
                }
                else
                {
                    XElement markeringEl = _sekvensElement.Descendants(R75Document.StructNS + "RapportOplysningMarkeringStruktur").FirstOrDefault();
                    if (markeringEl != null)
                    {
                        foreach (XElement markel in markeringEl.Elements())
                        {
                            switch (markel.Name.LocalName)
                            {
                                case "RapportOplysningMarkeringKvalifikatorKode":
                                    kkode = markel.Value;
                                    break;
                                case "RapportOplysningMarkeringKvalifikatorTekst":
                                    ktekst = markel.Value;
                                    break;
                                case "RapportOplysningMarkeringKode":
                                    // A code of "-" is treated as absent, so the text falls
                                    // through to the next rule.
                                    if (markel.Value != "-")
                                        ident = markel.Value;
                                    break;
                                case "RapportOplysningMarkeringTekst":
                                    replace = markel.Value;
                                    break;
                            }
                        }
                    }
                }
            }

            if (navn != "")
            {
                Tekst = navn;
                return;
            }
            if (idtype != "")
            {
                Tekst = idtype;
                return;
            }
            if (ident != "")
            {
                // For example, marking code "X1" with marking text "abc" gives "X1 abc".
                Tekst = ident + " " + replace;
                return;
            }
            if (replace != "")
            {
                Tekst = ktekst + " " + replace;
                return;
            }
            if (ktekst != "")
            {
                Tekst = ktekst;
                return;
            }
            if (kkode != "")
            {
                Tekst = kkode;
                return;
            }
            Tekst = _gruppeNavn;
        }

        /// <summary>
        /// Walks each RapportOplysningStruktur and turns every entry of its seven lists into a data
        /// element tagged with the structure's position, counted from 0. All seven list elements
        /// must exist, since HasElements is read on each without a null check. Elements are added
        /// in a fixed order (identification, reference, marking, amount, quantity, percent, date),
        /// and that order later feeds the ids and AreEqual.
        /// </summary>
        private void ParseDataElementer()
        {
            IEnumerable<XElement> sekvenser = _sekvensElement.Descendants(R75Document.StructNS + "RapportOplysningStruktur");
            int indeksCounter = 0;
            foreach (XElement element in sekvenser)
            {
                var ident             = element.Element(R75Document.StructNS + "IdentifikationListe");
                var refer             = element.Element(R75Document.StructNS + "ReferenceListe");
                var marking           = element.Element(R75Document.StructNS + "MarkeringListe");
                var belobListe        = element.Element(R75Document.StructNS + "BeloebListe");
                var kvantumListe      = element.Element(R75Document.StructNS + "KvantumListe");
                var procentListe      = element.Element(R75Document.StructNS + "ProcentListe");
                var datoListe         = element.Element(R75Document.StructNS + "DatoListe");
                           
                if (ident.HasElements)
                {
                    foreach (XElement identEl in ident.Elements())
                    {
                        IdentifikationData data = new IdentifikationData(element, identEl, IdentifikationMode.Alle);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);
                        // An SE or CVR identifier yields two elements: an extra one in
                        // Identifikator mode, and the original switched to Navn mode. Only the
                        // original is considered for the identity list.
                        if (data.IdentifikationsType == "VirksomhedSENummerIdentifikator" || data.IdentifikationsType == "CVRnumberIdentifier")
                        {
                            _dataElementer.Add(new IdentifikationData(element, identEl, IdentifikationMode.Identifikator) { StrukturIndeks = indeksCounter });
                            data.Mode = IdentifikationMode.Navn; //Ensure that "Both" do not mark the element as not to be mapped.
                        }

                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }

                if (refer.HasElements)
                {
                    foreach (XElement referEl in refer.Elements())
                    {
                        ReferenceData data = new ReferenceData(element, referEl);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);
                        
                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }
                if (marking.HasElements)
                {
                    foreach (XElement markEl in marking.Elements())
                    {
                        MarkeringData data = new MarkeringData(element, markEl);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);

                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }
                if (belobListe.HasElements)
                {
                    foreach (XElement belobElement in belobListe.Elements())
                    {
                        BeloebData data = new BeloebData(element, belobElement);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);

                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }

                if (kvantumListe.HasElements)
                {
                    foreach (XElement kvantumElement in kvantumListe.Elements())
                    {
                        KvantumData data = new KvantumData(element, kvantumElement);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);

                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }

                if (procentListe.HasElements)
                {
                    foreach (XElement procentElement in procentListe.Elements())
                    {
                        ProcentData data = new ProcentData(element, procentElement);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);

                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }

                if (datoListe.HasElements)
                {
                    foreach (XElement datoElement in datoListe.Elements())
                    {
                        PeriodeData data = new PeriodeData(element, datoElement);
                        data.StrukturIndeks = indeksCounter;
                        _dataElementer.Add(data);

                        if (data.IdentifiesSekvens)
                        {
                            _identitetsElementer.Add(data);
                        }
                    }
                }                
                indeksCounter++;
            }
            // Rules run only once every element exists, because they look up other elements across
            // the whole sequence.
            ApplyRules();

            // Handlers are attached after ApplyRules, so values set by rules raise no change
            // notifications here.
            foreach (var de in _dataElementer)
            {
                de.Changed += DataElementChanged;   
            }
        }

        private void DataElementChanged(object sender, string property)
        {
            // Any data element change is passed on as OnChanged(true), while a selection change on
            // the sequence uses OnChanged(false).
            OnChanged(true);
        }

        /// <summary>
        /// Handles every mapping in each element's set by its field. SYS05 is skipped, SYS07 copies
        /// a field from a matching SFE element, and SYS04 and SYS06 link matching elements. Any
        /// other field is tested against its rules. Each element then fixes its valid rules and
        /// original values, including when it has no mapping set.
        /// </summary>
        private void ApplyRules()
        {
            foreach (DataElement element in _dataElementer)
            {
                if (element.MappingSet != null)
                {
                    foreach (Mapping m in element.MappingSet.Mappings)
                    {
                        if (m.Felt == "SYS05")
                        {
                            continue;
                        }
                        if (m.Felt == "SYS07")
                        {
                            SetSys07Values(element);
                        }
                        else if (m.Felt == "SYS04" || m.Felt == "SYS06") //SYS06 meget tæt på kun SYS04.
                        {
                            bool foundElement = false;
                            foreach (Rule r in m.Rules)
                            {
                                foreach (DataElement el in _dataElementer)
                                {
                                    // An element matches a rule when both its index code and its
                                    // qualifier code equal the rule's; every match is linked, not
                                    // only the first.
                                    if (el.IndeksKode == r.Indeks && el.KvalifikatorKode == r.Kvalifikator)
                                    {
                                        element.AddElementToMatch(el);
                                        foundElement = true;
                                    }
                                }
                            }
                            //if we found other elements then SYS06 elements alternative mapping ignored.
                            if (foundElement)
                            {
                                // Leaves the mapping loop for this element, so its later mappings
                                // are not processed; DetermineValidRules still runs below.
                                break;
                            }
                        }
                        else
                        {
                            bool hasNegative = false;
                            // A NotEquals rule that comes out Negative vetoes the whole mapping,
                            // both its specific and its wildcard rules.
                            foreach (Rule r in m.Rules.Where(r => r.Comparison == "NotEquals"))
                            {
                                if (r.Applies(DataElementer) == RuleAplliance.Negative)
                                {
                                    hasNegative = true;
                                }
                            }
                            if (!hasNegative)
                            {
                                // Specific rules run before wildcard rules. A later Choose
                                // overwrites Felt, so across mappings the last matching Choose
                                // wins.
                                foreach (Rule r in m.Rules.Where(r => r.Value != WildcardSelection))
                                {
                                    RuleAplliance result = r.Applies(DataElementer);
                                    if (result == RuleAplliance.Positive)
                                    {
                                        if (r.Action == "Choose")
                                        {
                                            element.Felt = m.Felt;
                                            // An empty element gets the field but stays
                                            // unselected.
                                            if (!element.IsEmpty)
                                            {
                                                element.Valgt = true;
                                            }
                                            element.Certainty = 2;
                                            element.AddChosenByRule(m.Felt);
                                        }
                                        else if (r.Action == "Allow")
                                        {

                                            element.AddValidByRule(m.Felt);
                                        }
                                    }
                                }
                                foreach (Rule r in m.Rules.Where(r => r.Value == WildcardSelection))
                                {
                                    RuleAplliance result = r.Applies(DataElementer);
                                    if (result == RuleAplliance.Positive)
                                    {
                                        if (r.Action == "Choose")
                                        {
                                            element.Felt = m.Felt;
                                            if (!element.IsEmpty)
                                            {
                                                element.Valgt = true;
                                            }
                                            element.Certainty = 2;
                                            element.AddChosenByWildcardRule(m.Felt);
                                        }
                                        else if (r.Action == "Allow")
                                        {
                                            element.AddValidByRule(m.Felt);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                element.DetermineValidRules();
                element.RegisterOriginalValues();
            }
        }

        private void SetSys07Values(DataElement element)
        {
            // Takes the Value of the first element with qualifier "SFE" and the same index code as
            // this element's field, then marks the element chosen with certainty 2 and valid for
            // that field. With no such element, only the original values are registered.
            foreach (DataElement e in _dataElementer)
            {
                if (e.KvalifikatorKode == "SFE" && e.IndeksKode == element.IndeksKode)
                {
                    element.Felt = e.Value;
                    element.Valgt = true;
                    element.Certainty = 2;
                    element.AddChosenByRule(e.Value);
                    element.AddValidByRule(e.Value);
                    break;
                }
            }
            element.RegisterOriginalValues();
        }

        /// <summary>
        /// Reading either list triggers parsing on first use.
        /// </summary>
        public List<DataElement> DataElementer
        {
            get
            {
                FletDataWithMappings();
                return _dataElementer;
            }
        }

        public List<DataElement> IdentitetsElementer
        {
            get
            {
                FletDataWithMappings();
                return _identitetsElementer;
            }
        }

        private void FletDataWithMappings()
        {
            if (_dataElementer == null)
            {
                // The lists are created before parsing, so reads of DataElementer during
                // ApplyRules return the partly built list instead of starting parsing again.
                _dataElementer = new List<DataElement>();
                _identitetsElementer = new List<DataElement>();
                ParseDataElementer();
            }
        }

        public string GruppeNavn
        {
            get {return _gruppeNavn;}
        }

        /// <summary>
        /// Index code of the first identity element, or "" when there is none.
        /// </summary>
        public string IdentitetsIndeks
        {
            get
            {
                if (IdentitetsElementer.Count > 0)
                {
                    return IdentitetsElementer[0].IndeksKode;
                }
                else
                {
                    return "";
                }
            }
        }

        public string ID
        {
            get
            {
                if (_id == null)
                {
                    GenerateId(false);
                }
                return _id;
            }
        }

        /// <summary>
        /// Same caching pattern as ID, but over all data elements and without the CPR.
        /// </summary>
        public string ExactID
        {
            get
            {
                if (_exactId == null)
                {
                    GenerateId(true);
                }
                return _exactId;
            }
        }

        public override int UnreadCount
        {
            // A sequence counts as one unread item until it is marked read.
            get { return _read ? 0 : 1; }
        }

        public override void Accept(IIndholdElementVisitor visitor)
        {
            // Visits this element before its children, depth first.
            visitor.Visit(this);
            foreach (IndholdElement el in IndholdElements)
            {
                el.Accept(visitor);
            }
        }

        /// <summary>
        /// Zero when not selected. Otherwise it is the smallest non-zero value among the base value
        /// and the data elements, with zeros ignored. For example, base 0 and elements 3, 0 and 2
        /// give 2, while base 1 and an element of 2 give 1. Requires parsed elements.
        /// </summary>
        public override int RawCertainty
        {
            get
            {
                if (!Valgt)
                {
                    return 0;
                }

                int certainty = base.RawCertainty;
                foreach (DataElement element in _dataElementer)
                {
                    if (element.RawCertainty != 0)
                    {
                       if (certainty == 0 || element.RawCertainty < certainty)
                       {
                           certainty = element.RawCertainty;
                       }
                    }
                }
                return certainty;
            }
        }

        /// <summary>
        /// Applies the same rule as RawCertainty to the Certainty values.
        /// </summary>
        public override int Certainty
        {
            get
            {
                if (!Valgt)
                {
                    return 0;
                }

                int certainty = base.Certainty;
                foreach (DataElement element in _dataElementer)
                {
                    if (element.Certainty != 0)
                    {
                        if (certainty == 0 || element.Certainty < certainty)
                        {
                            certainty = element.Certainty;
                        }
                    }
                }
                return certainty;
            }
        }

        /// <summary>
        /// False before parsing. Afterwards it is true when the sequence is selected, has been
        /// read, or has any user-changed element.
        /// </summary>
        public override bool WillSave
        {
            get
            {
                if (_dataElementer != null)
                {
                    if (Valgt)
                    {
                        return true;
                    }

                    if (_read)
                    {
                        return true;
                    }

                    foreach (DataElement el in _dataElementer)
                    {
                        if (el.UserChanged)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public override bool Valgt
        {
            get
            {
                return base.Valgt;
            }
            set
            {
                // OnChanged fires only on a real change, so setting the same value twice is
                // silent.
                if (base.Valgt != value)
                {
                    base.Valgt = value;
                    OnChanged(false);
                }
            }
        }


        /// <summary>
        /// First two characters of the first element's index code, such as "12" from "1203", or
        /// "00" when there are no elements. Requires parsed elements and an index code of at least
        /// two characters.
        /// </summary>
        public string Gruppe
        {
            get
            {
                foreach (DataElement el in _dataElementer)
                {
                    return el.IndeksKode.Substring(0, 2);
                }
                return "00"; 
            }
        }

        /// <summary>
        /// Cached result of DontMap; computed once and not refreshed.
        /// </summary>
        private bool? _dontMap = null;

        public override bool DontMap
        {
            get
            {
                if (_dontMap == null)
                {
                    // Starts from the base value and becomes false as soon as one element is
                    // mappable. The result is therefore true only if the base is true and every
                    // element has DontMap set.
                    _dontMap = base.DontMap;
                    foreach (DataElement el in _dataElementer)
                    {
                        if (!el.DontMap)
                        {
                            _dontMap = false;
                            break;
                        }
                    }
                }
                return _dontMap.Value;
            }
        }


        /// <summary>
        /// Reads DataElementer, so parsing happens first if needed, then passes the visitor to each
        /// element in list order.
        /// </summary>
        internal void AcceptDataVisitor(IDataElementVisitor visitor)
        {
            foreach (var de in DataElementer)
            {
                de.Accept(visitor);
            }   
        }
    }
}
