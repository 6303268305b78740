/*
 * Holds the saved state of one sequence: its selected and read flags and its item states. It
 * converts to and from a Sekvens XML element with Item children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    public class SekvensState
    {
        private readonly List<ItemState> itemStates = new List<ItemState>();

        public SekvensState(string sekvensid, bool selected, bool read)
        {
            ID = sekvensid;
            Selected = selected;
            Read = read;
        }

        public SekvensState(XElement element)
        {
            ID = element.Attribute("id").Value;
            Selected = element.Attribute("selected").Value == "true";
            Read = element.Attribute("read").Value == "true";
            // Each Item child becomes an ItemState in document order, and the flags need the exact
            // text "true".
            itemStates.AddRange(element.Elements("Item").Select(itemElement => new ItemState(itemElement)));
        }

        public string ID { get; private set; }

        public bool Selected { get; private set; }

        public bool Read { get; private set; }

        public XElement Element
        {
            get 
            { 
                // A new element is built on every read, so edits to the returned element do not
                // change this state.
                var element = new XElement("Sekvens", 
                    new XAttribute("id", ID), 
                    new XAttribute("selected", Selected), new XAttribute("read", Read));
                foreach (var itemState in itemStates) element.Add(itemState.Element);
                return element;
            }
        }

        public List<ItemState> ItemStates
        {
            get { return itemStates; }
        }

        /// <summary>
        /// Appends without checking for an existing item with the same ID.
        /// </summary>
        public void AddState(string itemid, bool selected, string felt, string spec, decimal factor, bool overrideWarning)
        {
            itemStates.Add(new ItemState(itemid, selected, felt, spec, factor, overrideWarning));
        }
    }
}
