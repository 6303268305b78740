/*
 * Holds the saved state of one sequence: its id, its selection and read flags, and the ItemState
 * of each recorded item. It converts that state to and from a "Sekvens" XML element whose children
 * are "Item" elements.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace R75Viewer.Model.UserSettings
{
    public class SekvensState
    {
        public string ID { get; private set; }
        public bool Selected { get; private set; }
        public bool Read { get; private set; }
        private List<ItemState> itemStates = new List<ItemState>();
        
        public SekvensState(string sekvensid, bool selected, bool read)
        {
            ID = sekvensid;
            Selected = selected;
            Read = read;
        }

        /// <summary>
        /// Requires the id, selected and read attributes. Each "Item" child becomes an ItemState,
        /// kept in document order.
        /// </summary>
        public SekvensState(XElement element)
        {
            ID = element.Attribute("id").Value;
            Selected = element.Attribute("selected").Value == "true";
            Read = element.Attribute("read").Value == "true";
            foreach(XElement itemElement in element.Elements("Item"))
            {
                itemStates.Add(new ItemState(itemElement));
            }
        }

        /// <summary>
        /// Items are appended without checking for an existing entry with the same id.
        /// </summary>
        public void AddState(string itemid, bool selected, string felt, string spec, decimal factor, bool overrideWarning)
        {
            itemStates.Add(new ItemState(itemid, selected, felt, spec, factor, overrideWarning));
        }

        public XElement Element
        {
            get
            {
                // Builds a fresh element on each read and nests every item's own Element in list
                // order.
                XElement el = new XElement("Sekvens",
                                   new XAttribute("id", ID),
                                   new XAttribute("selected", Selected),
                                   new XAttribute("read", Read));
                foreach(var st in itemStates)
                {
                    el.Add(st.Element);
                }
                return el;
            }
        }

        public List<ItemState> ItemStates
        {
            // Returns the live list, so changes a caller makes to it alter this state.
            get { return itemStates; }
        }
    }
}
