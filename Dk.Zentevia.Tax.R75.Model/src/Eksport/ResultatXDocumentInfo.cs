/*
 * Turns the local element names used in R75 result documents into namespace-qualified names, using
 * the namespace that the root element binds to the r75imp prefix. Each property returns the
 * expanded form "{namespace}Name" as a string, which R75Felt compares with
 * XElement.Name.ToString().
 */
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Eksport
{
    internal class ResultatXDocumentInfo
    {
        public const string R75ImpNamespacePrefix = "r75imp";

        public const string SekvensElementName = "Sekvens";
        public const string FeltElementName = "Felt";
        public const string FelterElementName = "Felter";
        public const string BeloebElementName = "Beloeb";
        public const string MarkeringElementName = "Markering";
        public const string ReferenceElementName = "Reference";

        private readonly XDocument _doc;

        public ResultatXDocumentInfo(XDocument doc)
        {
            _doc = doc;
        }

        public string BeloebName
        {
            get { return GetName(BeloebElementName); }
        }

        public string SekvensName
        {
            get { return GetName(SekvensElementName); }
        }

        public string FeltName
        {
            get { return GetName(FeltElementName); }
        }

        public string FelterName
        {
            get { return GetName(FelterElementName); }
        }

        public XDocument Document
        {
            get { return _doc;}
        }

        /// <summary>
        /// The name is recomputed on every call. If the root does not declare r75imp,
        /// GetNamespaceOfPrefix returns null and this call throws NullReferenceException.
        /// </summary>
        private string GetName(string name)
        {
            return _doc.Root.GetNamespaceOfPrefix(R75ImpNamespacePrefix).GetName(name).ToString();
        }
    }
}
