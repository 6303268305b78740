/*
 * Represents one screen read from XML: its name and shortName attributes, plus one Felt per Felt
 * child, each pointing back to this screen. Lookups scan the fields in file order and compare IDs
 * exactly, except CaseFelt, which ignores case.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Felter
{
    public class Screen
    {
        private readonly List<Felt> _felter = new List<Felt>();

        public Screen(XElement element)
        {
            // A missing name or shortName attribute throws NullReferenceException before any field
            // is read.
            Name = element.Attribute("name").Value;
            ShortName = element.Attribute("shortName").Value;
            foreach (var feltElm in element.Elements("Felt"))
            {
                _felter.Add(new Felt(this, feltElm));
            }
        }

        public string Name { get; private set; }

        public string ShortName { get; private set; }

        /// <summary>
        /// Get the list of Felters
        /// </summary>
        public List<Felt> Felter
        {
            // Returns the live list, so changes made by callers affect every lookup on this
            // screen.
            get { return _felter; }
        }

        public bool FeltExists(string id)
        {
            foreach (var felt in _felter)
            {
                if (felt.ID == id)
                    return true;
            }
            return false;
        }

        public string CaseFelt(string id)
        {
            foreach (var felt in _felter)
            {
                // Both sides are lowered with the current culture, and a null id throws
                // NullReferenceException.
                if (felt.ID.ToLower() == id.ToLower())
                    return felt.ID;
            }
            return null;
        }

        public Felt GetFelt(string id)
        {
            foreach (var felt in _felter)
            {
                if (felt.ID == id)
                    return felt;
            }
            return null;
        }

        /// <summary>
        /// Uses the same exact, case-sensitive test as FeltExists.
        /// </summary>
        public bool ContainsFelt(string id)
        {
            foreach (var felt in _felter)
            {
                if (felt.ID == id)
                    return true;
            }
            return false;
        }

        public string GetFeltDescription(string id)
        {
            foreach (var felt in _felter)
            {
                if (felt.ID == id)
                    return felt.Description;
            }
            // Returns null, not empty, when the ID is absent; FeltManager relies on this to keep
            // searching the next screen.
            return null;
        }
    }
}
