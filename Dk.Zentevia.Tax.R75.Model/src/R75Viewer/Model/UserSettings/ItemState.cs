/*
 * Holds one data item's saved user choices (selection, field, spec, factor and warning override)
 * and converts them to and from an "Item" XML element. SekvensState builds these objects from its
 * child elements and writes them back through Element.
 */
using System.Globalization;
using System.Xml.Linq;

namespace R75Viewer.Model.UserSettings
{
    public class ItemState
    {
        public string ID { get; private set; }
        public bool Selected { get; private set; }
        public string Felt { get; private set; }
        public string Spec { get; private set; }
        public decimal Factor { get; private set; }
        public bool OverrideWarning { get; private set; }

        /// <summary>
        /// A null field or spec becomes "", so values built in code never hold null, unlike those
        /// read from XML.
        /// </summary>
        public ItemState(string itemid, bool selected, string felt, string spec, decimal factor, bool overrideWarning)
        {
            ID = itemid;
            Selected = selected;
            Felt = felt??"";
            Spec = spec??"";
            Factor = factor;
            OverrideWarning = overrideWarning;
        }

        /// <summary>
        /// Every attribute except overrideWarning must be present, because reading Value of a
        /// missing attribute throws. A missing overrideWarning leaves the flag false.
        /// </summary>
        public ItemState(XElement itemElement)
        {
            ID = itemElement.Attribute("id").Value;
            // Only the exact text "true" counts as selected. Element writes booleans as "true" or
            // "false", so saved values read back unchanged.
            Selected = itemElement.Attribute("selected").Value == "true";
            Felt = itemElement.Attribute("felt").Value;
            Spec = itemElement.Attribute("spec").Value;
            
            if(itemElement.Attribute("overrideWarning") != null)
            {
                OverrideWarning = itemElement.Attribute("overrideWarning").Value == "true";
            }

            if(Felt == "")
            {
                Felt = null;
            }
            if (Spec == "")
            {
                Spec = null;
            }
            // XAttribute writes decimals with a dot. The dot is swapped for the current culture's
            // separator before parsing with that culture, so "1.5" becomes "1,5" under a comma
            // culture and parses to 1.5.
            Factor = decimal.Parse(itemElement.Attribute("factor").Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
        }

        public XElement Element
        {
            get
            {
                // Values read from XML turn "" into null, which is written back as "".
                XElement el = new XElement("Item",
                                           new XAttribute("id", ID),
                                           new XAttribute("selected", Selected),
                                           new XAttribute("felt", Felt ?? ""),
                                           new XAttribute("spec", Spec ?? ""),
                                           new XAttribute("factor", Factor),
                                           new XAttribute("overrideWarning", OverrideWarning));
                return el;
            }
        }
    }
}
