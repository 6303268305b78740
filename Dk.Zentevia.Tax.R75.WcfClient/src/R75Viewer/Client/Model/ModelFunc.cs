/*
 * Parses captions and comma-separated keys and finds layout groups and data sections in the form
 * XML. Caption helpers classify a caption by substrings and extract its numbers, key helpers split
 * keys of the form id,SE number,field number, and the XML helpers return one named SkemaGruppe
 * layout element or the matching data elements for a person.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace R75Viewer.Client.Model
{
    public static class ModelFunc
    {
        /// <summary>
        /// Takes the part after the first colon, up to any second colon, and trims spaces and
        /// closing parentheses: "Firma (SE: 12345678)" gives "12345678". A caption without a colon
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static string ResolveSeNummerFromCaption(string caption)
        {
            return caption.Split(':')[1].Trim(new[] { ' ', ')' });
        }

        /// <summary>
        /// Reads the second space-separated word as a 16-bit number: "Ejendom 3 (nr 1)" gives 3.
        /// Non-numeric text throws FormatException, and values above 32767 throw OverflowException.
        /// </summary>
        public static int ResolveIdFromCaption(string caption)
        {
            return Convert.ToInt16(caption.Split(' ')[1]);
        }

        /// <summary>
        /// Returns the text after the last comma, e.g. "5,12345678,0602" gives "0602", or an empty
        /// string when there is no comma.
        /// </summary>
        public static string ResolveVirkFeltFromId(string seAndId)
        {
            int pos = seAndId.LastIndexOf(",");
            var result = "";
            if (pos != -1)
            {
                result = seAndId.Substring(pos + 1);
            }
            return result;
        }

        /// <summary>
        /// Same rule as ResolveVirkFeltFromId.
        /// </summary>
        public static string ResolveLastIdFromId(string id)
        {
            int pos = id.LastIndexOf(",");
            var result = "";

            if (pos != -1)
            {
                result = id.Substring(pos + 1);
            }
            return result;
        }

        /// <summary>
        /// A key is valid only with exactly three comma-separated parts; the three resolvers below
        /// index those parts and throw on shorter keys.
        /// </summary>
        public static bool ValidVirkKey(string virkKey)
        {
            var virkSplit = virkKey.Split(',');
            if (virkSplit.Length == 3)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// First part as a 16-bit number, with the same exceptions as ResolveIdFromCaption.
        /// </summary>
        public static int ResolveVirkIdFromKey(string virkKey)
        {
            return Convert.ToInt16(virkKey.Split(',')[0]);
        }

        public static string ResolveVirkSenrFromKey(string virkKey)
        {
            return virkKey.Split(',')[1];
        }

        public static string ResolveVirkFeltnrFromKey(string virkKey)
        {
            return virkKey.Split(',')[2];
        }

        /// <summary>
        /// Case-sensitive substring test on "(SE"; the CaptionIs helpers below use the same form
        /// with their own markers.
        /// </summary>
        public static bool CaptionIsVirk(string caption)
        {
            if (caption.Contains("(SE"))
            {
                return true;
            }
            return false;
        }

        public static bool CaptionIsEjd(string caption)
        {
            if (caption.Contains("(nr"))
            {
                return true;
            }
            return false;
        }

        public static bool CaptionIsServicefradrag(string caption)
        {
            if (caption.Contains("Servicefradrag"))
            {
                return true;
            }
            return false;
        }

        public static bool CaptionIsRenteudgift(string caption)
        {
            if (caption.Contains("Renteudgift"))
            {
                return true;
            }
            return false;
        }

        public static bool CaptionIsUnderholdsbidrag(string caption)
        {
            if (caption.Contains("Bidrag"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Single throws unless exactly one SkemaGruppe has this name; the other layout getters
        /// share this rule.
        /// </summary>
        public static XElement GetVirksomhedLayoutXml(XDocument doc)
        {
            return doc.Descendants("SkemaGruppe").Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null && e.Attribute("name").Value == "Virksomheder (regnskabsoplysninger)");
        }

        /// <summary>
        /// Lazily yields each VirksomhedsRegnskabsoplysninger Section whose person attribute equals
        /// the number as text, e.g. person 1 matches person="1"; sections without an id or person
        /// attribute are skipped.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<XElement> GetVirksomhedDataXml(XDocument doc, short person)
        {
            return doc.Descendants("Section").Where(e => e.HasAttributes && e.Attributes("id").SingleOrDefault() != null && e.Attribute("id").Value == "VirksomhedsRegnskabsoplysninger" && (e.Attributes("person").SingleOrDefault() != null && e.Attribute("person").Value == Convert.ToString(person)));
        }

        public static XElement GetEjendomLayoutXml(XDocument doc)
        {
            return doc.Descendants("SkemaGruppe").Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null && e.Attribute("name").Value == "Ejendomme");
        }

        /// <summary>
        /// Unlike the other data getters, this one does not filter by person.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<XElement> GetEjendommeDataXml(XDocument doc)
        {
            return doc.Descendants("Section").Where(e => e.HasAttributes && e.Attributes("id").SingleOrDefault() != null && e.Attribute("id").Value == "Ejendom");
        }

        public static XElement GetServiceFradragLayoutXml(XDocument doc)
        {
            return doc.Descendants("SkemaGruppe").Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null && e.Attribute("name").Value == "Servicefradrag");
        }

        /// <summary>
        /// Finds the one Felt with id 0460, type P and this person and returns its Spec
        /// descendants, or an empty sequence when there is none; more than one such Felt throws.
        /// The Renteudgifter and Underholdsbidrag getters do the same for 0485 and 0411.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<XElement> GetServiceFradragDataXml(XDocument doc, short person)
        {
            var felt = doc.Descendants("Felt").SingleOrDefault(e => e.HasAttributes && e.Attributes("id").SingleOrDefault() != null && e.Attribute("id").Value == "0460" && ((e.Attributes("person").SingleOrDefault() != null && e.Attribute("person").Value == Convert.ToString(person)) && e.Attributes("type").SingleOrDefault() != null && e.Attribute("type").Value == "P"));
            if (felt != null)
            {
                return felt.Descendants("Spec");
            }
            return Enumerable.Empty<XElement>();
        }

        public static XElement GetRenteudgifterLayoutXml(XDocument doc)
        {
            return doc.Descendants("SkemaGruppe").Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null && e.Attribute("name").Value == "Renteudgifter af anden gæld");
        }

        public static System.Collections.Generic.IEnumerable<XElement> GetRenteudgifterDataXml(XDocument doc, short person)
        {
            var felt = doc.Descendants("Felt").SingleOrDefault(e => e.HasAttributes && e.Attributes("id").SingleOrDefault() != null && e.Attribute("id").Value == "0485" && ((e.Attributes("person").SingleOrDefault() != null && e.Attribute("person").Value == Convert.ToString(person)) && e.Attributes("type").SingleOrDefault() != null && e.Attribute("type").Value == "P"));
            if (felt != null)
            {
                return felt.Descendants("Spec");
            }
            return Enumerable.Empty<XElement>();
        }
        
        public static XElement GetUnderholdsbidragLayoutXml(XDocument doc)
        {
            return doc.Descendants("SkemaGruppe").Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null && e.Attribute("name").Value == "Underholdsbidrag");
        }

        public static System.Collections.Generic.IEnumerable<XElement> GetUnderholdsbidragDataXml(XDocument doc, short person)
        {
            var felt = doc.Descendants("Felt").SingleOrDefault(e => e.HasAttributes && e.Attributes("id").SingleOrDefault() != null && e.Attribute("id").Value == "0411" && ((e.Attributes("person").SingleOrDefault() != null && e.Attribute("person").Value == Convert.ToString(person)) && e.Attributes("type").SingleOrDefault() != null && e.Attribute("type").Value == "P"));
            if (felt != null)
            {
                return felt.Descendants("Spec");
            }
            return Enumerable.Empty<XElement>();
        }
    }
}
