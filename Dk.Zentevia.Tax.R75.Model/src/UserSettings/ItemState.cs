/*
 * Holds the saved choices for one item: selection, field, spec, factor and warning override. It is
 * built either from values or from an Item XML element, and Element writes it back in the same
 * attribute form.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    public class ItemState
    {
        public ItemState(string itemid, bool selected, string felt, string spec, decimal factor, bool overrideWarning)
        {
            ID = itemid;
            Selected = selected;
            // Null field and spec are stored as empty strings here, while the XML constructor
            // stores empty text as null; Element writes both as empty.
            Felt = felt ?? "";
            Spec = spec ?? "";
            Factor = factor;
            OverrideWarning = overrideWarning;
        }

        public ItemState(XElement itemElement)
        {
            ID = itemElement.Attribute("id").Value;
            Selected = itemElement.Attribute("selected").Value == "true";
            Felt = itemElement.Attribute("felt").Value;
            Spec = itemElement.Attribute("spec").Value;
            if (itemElement.Attribute("overrideWarning") != null)
                OverrideWarning = itemElement.Attribute("overrideWarning").Value == "true";
            if (Felt == "") Felt = null;
            if (Spec == "") Spec = null;
            // Element writes the factor with "." as the separator, which is turned into the
            // current separator before parsing; under a "," culture, "1.5" becomes "1,5" and reads
            // back as 1.5.
            Factor = decimal.Parse(itemElement.Attribute("factor").Value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
        }

        public string ID { get; private set; }

        public bool Selected { get; private set; }

        public string Felt { get; private set; }

        public string Spec { get; private set; }

        public decimal Factor { get; private set; }

        public bool OverrideWarning { get; private set; }

        public XElement Element
        {
            get 
            { 
                // Booleans are written as "true" or "false", which matches the exact checks the
                // XML constructor makes.
                return new XElement("Item", 
                    new XAttribute("id", ID), 
                    new XAttribute("selected", Selected), 
                    new XAttribute("felt", Felt ?? ""), 
                    new XAttribute("spec", Spec ?? ""),
                    new XAttribute("factor", Factor),
                    new XAttribute("overrideWarning", OverrideWarning));
            }
        }
    }
}
