/*
 * Parses a response element's SvarStruktur child into a list of advisories and a list of errors.
 * It then reports whether either list has entries, joins both into one message, and compares two
 * responses. Errors are read in two passes, first from NS1 and then from KontekstNS. That order
 * carries through both the message and the equality check.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class KontrolOplysningerSvar
    {
        public static readonly XName SvarStrukturXName = R75Document.KontekstNS + "SvarStruktur";
        private readonly List<AdvisStruktur> _adviser = new List<AdvisStruktur>();
        private readonly List<FejlStruktur> _fejl = new List<FejlStruktur>();
        private const string SvarStrukturName = "SvarStruktur";

        public KontrolOplysningerSvar(XElement element)
        {
            // SvarStruktur must be present: Element returns null otherwise and the Elements calls
            // below throw.
            XElement svarStruktur = element.Element(SvarStrukturXName);

            foreach (var rapportAdvisStruktur in svarStruktur.Elements(R75Document.KontekstNS + "AdvisStruktur"))
            {
                _adviser.Add(new AdvisStruktur(rapportAdvisStruktur));
            }

            foreach (var rapportFejlStruktur in svarStruktur.Elements(R75Document.NS1 + "FejlStruktur"))
            {
                _fejl.Add(new FejlStruktur(R75Document.NS1, rapportFejlStruktur));
            }

            foreach (var elementFejlStruktur in svarStruktur.Elements(R75Document.KontekstNS + "FejlStruktur"))
            {
                _fejl.Add(new FejlStruktur(R75Document.KontekstNS, elementFejlStruktur));
            }
        }

        public bool HasError => _fejl.Count > 0;

        public bool HasWarning => _adviser.Count > 0;

        /// <summary>
        /// Errors come before advisories, one per line, joined by CRLF with no trailing separator;
        /// for error 1 with text x and advisory 2 with text y the result is FEJL 1: x, a CRLF, then
        /// ADVIS 2: y, and with neither it is empty.
        /// </summary>
        public string GetErrorMessage()
        {
            var message = "";

            foreach (var fejlStruktur in _fejl)
            {
                if (message.Length > 0)
                {
                    message += "\r\n";
                }

                message += "FEJL " + fejlStruktur.ID + ": " + fejlStruktur.Text;
            }

            foreach (var advisStruktur in _adviser)
            {
                if (message.Length > 0)
                {
                    message += "\r\n";
                }

                message += "ADVIS " + advisStruktur.ID + ": " + advisStruktur.Text;
            }

            return message;
        }

        /// <summary>
        /// Both lists must match item by item in the same order, so the same errors parsed in a
        /// different order compare unequal.
        /// </summary>
        public bool AreEqual(KontrolOplysningerSvar other)
        {
            if (other == null)
            {
                return false;
            }

            if (!this.HasSameAdviser(other))
            {
                return false;
            }

            return this.HasSameFejl(other);
        }

        private bool HasSameFejl(KontrolOplysningerSvar other)
        {
            if (Lists.HasSameOrderedContent(this._fejl, other._fejl, (left, right) => left.AreEqual(right)))
            {
                return true;
            }

            return false;
        }

        private bool HasSameAdviser(KontrolOplysningerSvar other)
        {
            if (Lists.HasSameOrderedContent(this._adviser, other._adviser, (left, right) => left.AreEqual(right)))
            {
                return true;
            }

            return false;
        }
    }
}
