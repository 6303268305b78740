/*
 * Wraps one field element of an R75 result XML document. The field name comes from the wrapper's
 * navn attribute. The first child is the value element: its expanded name is the type, and its
 * attributes hold indeks, kvalifikator, tag, valuta and beloeb. Missing attributes read as empty
 * strings. UpdateBeloeb edits the value element in place.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Eksport
{
    internal class R75Felt
    {
        public const string BeloebAttributeName = "beloeb";

        /// <summary>
        /// Held by reference, so reads always reflect the current XML and UpdateBeloeb changes the
        /// shared document.
        /// </summary>
        private readonly XElement _element;
        private readonly ResultatXDocumentInfo _info;

        public R75Felt(ResultatXDocumentInfo info, XElement element)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            _info = info;
            _element = element;
        }

        /// <summary>
        /// The first child element holds the typed value. First() throws InvalidOperationException
        /// when the field has no child elements.
        /// </summary>
        private XElement ValueElement
        {
            get { return _element.Elements().First(); }
        }

        public bool IsBeloebWithBeloebAttribute
        {
            get
            {
                // True only for an amount field that actually carries an amount. Both names are
                // compared as expanded strings such as "{ns}Beloeb", so a Beloeb child in another
                // namespace does not match.
                return TypeName.Equals(_info.BeloebName) && ValueElement.Attribute(BeloebAttributeName) != null;
            }
        }


        public string FeltName
        {
            get { return ValueOrEmpty(_element, "navn"); }
        }

        public string Indeks
        {
            get { return ValueOrEmpty(ValueElement, "indeks"); }
        }

        public string Kvalifikator
        {
            get { return ValueOrEmpty(ValueElement, "kvalifikator"); }
        }

        public string RawBeloeb
        {
            get { return ValueOrEmpty(ValueElement, BeloebAttributeName); }
        }

        public string Tag
        {
            get { return ValueOrEmpty(ValueElement, "tag"); }
        }

        public string Valuta
        {
            get { return ValueOrEmpty(ValueElement, "valuta"); }
        }

        public XElement XElement
        {
            get { return _element; }
        }

        public string Key
        {
            get
            {
                return CreateKey(this);
            }
        }

        public string TypeName
        {
            get
            {
                if (ValueElement == null)
                {
                    return "";
                }
                return ValueElement.Name.ToString();
            }
        }

        private static string ValueOrEmpty(XElement element, string attributeName)
        {
            var attribute = element.Attribute(attributeName);
            if (attribute != null)
            {
                return attribute.Value;
            }
            return "";
        }

        public void UpdateBeloeb(string value)
        {
            // Attribute names are unique per element, so SingleOrDefault finds at most one.
            XAttribute beloeb = ValueElement.Attributes(R75Felt.BeloebAttributeName).SingleOrDefault();
            if (beloeb == null)
            {
                // Add new beloeb attribute
                XAttribute newbeloeb = new XAttribute(R75Felt.BeloebAttributeName, value);
                ValueElement.Add(newbeloeb);
            }
            else
            {
                // Update existing value
                beloeb.Value = value;
            }
        }

        /// <summary>
        /// Builds an identity from six parts joined by "/", and empty parts are kept. For example,
        /// navn "A" on a Beloeb value with no other attributes gives "A/{ns}Beloeb////".
        /// </summary>
        internal static string CreateKey(R75Felt r75Felt)
        {
            return string.Join("/",
                r75Felt.FeltName,
                r75Felt.TypeName,
                r75Felt.Indeks,
                r75Felt.Kvalifikator,
                r75Felt.Tag,
                r75Felt.Valuta);
        }
    }
}
