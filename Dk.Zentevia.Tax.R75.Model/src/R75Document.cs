/*
 * Parses an R75 XML string into a document tree. The first HovedOplysningerSvar element becomes
 * the Svar object, and a KontrolOplysningPersonRapport element, if present, becomes a single
 * stamdata child that holds the rest of the content. Equality compares Svar first and then the
 * child tree through the base class. Sequence elements are found recursively among the children,
 * and they can be listed, filtered by selection, forced to parse their data or walked by a data
 * visitor. The data visitor needs the static Mapping, which the internal constructor sets for all
 * instances.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Extensions;
using Dk.Zentevia.Tax.R75.Model.Mappings;
using log4net;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class R75Document : IndholdElement
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(R75Document));

        /// <summary>
        /// Mapping is static, so the mapping given to the internal constructor is shared by every
        /// document, including ones created later with the other constructors.
        /// </summary>
        internal static R75Mapping Mapping { get; set; }

        /// <summary>
        /// This constructor parses nothing, so Svar stays null and the document has no children.
        /// </summary>
        public R75Document()
            : base(null)
        {
        }

        /// <summary>
        /// The document's data elements are mapped with the given mapping.
        /// </summary>
        internal R75Document(R75Mapping mapping, string xml)
            : base(null)
        {
            // Mapping is assigned before Initialize, so it is already set while the child elements
            // are built.
            Mapping = mapping;
            _xmlData = xml;
            Initialize();
        }

        public R75Document(string xml)
            : base(null)
        {
            _xmlData = xml;
            Initialize();
        }

        private void Initialize()
        {
            _doc = XDocument.Parse(_xmlData);

            // XDocument.Parse throws on malformed XML, and First throws InvalidOperationException
            // when there is no HovedOplysningerSvar element in the kontekst namespace.
            _svarElement = _doc.Descendants(KontekstNS + Hovedoplysningersvar).First();

            _svar = new KontrolOplysningerSvar(_svarElement);

            // The report element is optional: without it the document has a Svar but no stamdata
            // child and therefore no sequences.
            _rapportElement = _doc.Descendants(StructNS + "KontrolOplysningPersonRapport").FirstOrDefault();

            if (_rapportElement != null)
            {
                var stamdataIndholdElement = new StamdataIndholdElement(this, _rapportElement);
                AddElement(stamdataIndholdElement);
            }
        }

        /// <summary>
        /// StructNS and NS1 hold the same URI, so names built from either match the same elements.
        /// </summary>
        public static XNamespace StructNS = "urn:oio:skat:personskat:ws:1.0.0";
        public static XNamespace KontekstNS = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/";
        public static XNamespace PersonSkatNS = "urn:oio:skat:personskat:1.0.0";

        //Andre Namespaces som indeholder data i forskellige dele af xml filen
        public static XNamespace AlternativAdresseNS = "http://rep.oio.dk/skat.dk/eindkomst/class/alternativadresse/xml/schemas/20071202/";
        public static XNamespace VirksomhedNS = "http://rep.oio.dk/skat.dk/motor/class/virksomhed/xml/schemas/20080401/";
        public static XNamespace CvrNS = "http://rep.oio.dk/cvr.dk/xml/schemas/2005/03/22/";
        public static XNamespace N1NS = "http://rep.oio.dk/cpr.dk/xml/schemas/core/2005/03/18/";
        public static XNamespace ItstNS = "http://rep.oio.dk/itst.dk/xml/schemas/2006/01/17/";
        public static XNamespace DkccNS = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/";
        public static XNamespace Dkcc1NS = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2003/02/13/";
        public static XNamespace CoreNS = "http://rep.oio.dk/cpr.dk/xml/schemas/core/2002/06/28/";
        public static XNamespace XkomNS = "http://rep.oio.dk/xkom.dk/xml/schemas/2007/09/01/";
        public static XNamespace Xkom2NS = "http://rep.oio.dk/xkom.dk/xml/schemas/2007/04/15/";
        public static XNamespace Xkom2006NS = "http://rep.oio.dk/xkom.dk/xml/schemas/2006/09/01/";
        public static XNamespace SchemaNS = "http://rep.oio.dk/oib/dato.tid.maal/xml.schema/";
        public static XNamespace Schema1NS = "http://rep.oio.dk/oib/oekonomi.skat/xml.schema/";
        public static XNamespace AngivelseNS = "http://rep.oio.dk/skat.dk/TSE/angivelse/xml/schemas/2006/09/01/";
        public static XNamespace R75imp = "http://www.vendor.example/xsd/r75import";
        public static XNamespace NS1 = "urn:oio:skat:personskat:ws:1.0.0";

        /// <summary>
        /// Static fields are initialized in textual order, so this field depends on KontekstNS
        /// being declared above it; moved higher, it would run before KontekstNS is assigned.
        /// </summary>
        public static readonly XName HovedoplysningersvarXName = KontekstNS + Hovedoplysningersvar;
        public const string Hovedoplysningersvar = "HovedOplysningerSvar";
        private readonly string _xmlData;

        private XDocument _doc;
        private XElement _rapportElement;
        private XElement _svarElement;
        private KontrolOplysningerSvar _svar;

        public KontrolOplysningerSvar Svar
        {
            get { return _svar; }
        }

        public override bool AreEqual(IndholdElement otherElement)
        {
            if (otherElement == null)
            {
                return false;
            }

            // A null argument returns false, but a non-null element of another type throws
            // instead.
            if (!(otherElement is R75Document))
                throw new System.InvalidOperationException("!isR75Document");

            var doc = otherElement as R75Document;
            // Svar is compared first, and the stamdata check runs only when the Svar objects
            // match.
            if (!_svar.AreEqual(doc._svar))
            {
                return false;
            }

            return HasSameStamdata(doc);
        }

        public override void Accept(IIndholdElementVisitor visitor)
        {
            // The document itself is visited before its direct children, and each child then
            // passes the visitor on through its own Accept.
            visitor.Visit(this);
            foreach (var element in IndholdElements)
            {
                element.Accept(visitor);
            }
        }

        public bool HasSameStamdata(R75Document other)
        {
            // base.AreEqual is called explicitly to skip this class's override, which would also
            // compare Svar.
            return base.AreEqual(other);
        }

        /// <summary>
        /// Find alle indholdselementer af typen sekvens som are child af dette element. 
        /// </summary>
        public IEnumerable<SekvensIndholdElement> SekvensIndholdElements
        {
            get
            {
                // Model.IndholdElements names the helper type in the Model namespace, which keeps
                // it apart from this instance's IndholdElements property passed as the argument.
                return Model.IndholdElements.FindSekvensIndholdElementsRecursive(IndholdElements);
            }
        }

        /// <summary>
        /// Hver type af SekvensIndholdElement har en liste med DataElementer. Denne skal ikke
        /// beregnes før det er nødvendigt, da dette er en meget dyr operation.
        /// </summary>
        public void ForceParseDataOnSekvenser()
        {
            // these have a lazy dataparser, that doesn't allocate data elements before set desired   
            var sekvenser = SekvensIndholdElements.ToList(); 
            foreach (var elementSekvens in sekvenser)
            {
                // Reading Count is what triggers each sequence's lazy data parse; the result only
                // decides whether a debug line is logged.
                bool sekvenserDefindesUdFraValgtDato = elementSekvens.DataElementer.Count > 0;
                if (sekvenserDefindesUdFraValgtDato == false)
                {
                    Log.Debug("Not important, but we need to ensure that we invoke Data parse ");
                }
            }
        }

        /// <summary>
        /// Find alle valgte indholdselementer af typen sekvens som are child af dette element
        /// </summary>
        public IEnumerable<SekvensIndholdElement> SelectedElements
        {
            get
            {
                // The filter is deferred, so Valgt is read anew each time the result is
                // enumerated.
                return SekvensIndholdElements.Where(x => x.Valgt);
            }
        }
        public IEnumerable<IndholdElement> AllChildElementsRecursive
        {
            // The predicate accepts every element, so nothing is filtered out.
            get { return Model.IndholdElements.FindElements(IndholdElements, element => true); }
        }

        internal void AcceptDataVisitor(IDataElementVisitor visitor)
        {
            // This guards only the static Mapping; a mapping set by another document's constructor
            // also passes.
            if (Mapping == null)
            {
                throw new System.InvalidOperationException("R75Document.Mapping==null");
            }
            // The sequences are copied into a list before visiting, so the visitor runs over a
            // fixed set.
            var children = SekvensIndholdElements.ToList();
            foreach (var child in children)
            {
                child.AcceptDataVisitor(visitor);
            }
        }
    }
}
