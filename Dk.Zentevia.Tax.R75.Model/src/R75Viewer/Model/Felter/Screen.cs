/*
 * Represents one screen of the field catalogue, with its name and short name attributes and its
 * Felt children in document order. Every lookup scans the fields linearly and compares ids
 * exactly, except CaseFelt, which ignores case. When ids repeat, the first field in document order
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace R75Viewer.Model.Felter
{
    public class Screen
    {
        public string Name { get; private set; }
        public string ShortName { get; private set; }

        private List<Felt> felter = new List<Felt>();

        public Screen(XElement element)
        {
            // Both the name and shortName attributes are required; a missing one throws here.
            Name = element.Attribute("name").Value;
            ShortName = element.Attribute("shortName").Value;
            foreach (var felt_element in element.Elements("Felt"))
            {
                felter.Add(new Felt(this, felt_element));
            }
        }

        /// <summary>
        /// Uses the same exact id comparison as ContainsFelt.
        /// </summary>
        public bool FeltExists(string id)
        {
            foreach (var felt in felter)
            {
                if (felt.ID == id)
                {
                    return true;
                }
            }

            return false;
        }

        public List<Felt> Felter
        {
            get
            {
                return felter;
            }
        }

        /// <summary>
        /// Both sides are lowered with the current culture; a null id throws.
        /// </summary>
        public string CaseFelt(string id)
        {
            foreach (var felt in felter)
            {
                if (felt.ID.ToLower() == id.ToLower())
                {
                    return felt.ID;
                }
            }

            return null;
        }

        public Felt GetFelt(string id)
        {
            foreach (var felt in felter)
            {
                if (felt.ID == id)
                {
                    return felt;
                }
            }

            return null;
        }

        public bool ContainsFelt(string id)
        {
            foreach (var felt in felter)
            {
                if (felt.ID == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when the id is absent, which FeltManager turns into an empty string.
        /// </summary>
        public string GetFeltDescription(string id)
        {
            foreach (var felt in felter)
            {
                if (felt.ID == id)
                {
                    return felt.Description;
                }
            }

            return null;
        }
    }
}
