/*
 * Holds one mapping rule read from an XML element's indeks, kvalifikator, comparison, value and
 * action attributes. Applies tests the rule against the data elements whose index and qualifier
 * codes match it. It returns Positive, Negative or NotApplicable depending on the comparison kind
 * and the values found.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace R75Viewer.Model.Mappings
{
    public class Rule
    {
        public string Indeks { get; private set; }
        public string Kvalifikator { get; private set; }
        public string Comparison { get; private set; }
        public string Value { get; private set; }
        public string Action { get; private set; }

        public Rule(XElement element)
        {
            // Each attribute is read with Value directly, so an element missing any of the five
            // throws NullReferenceException.
            Indeks = element.Attribute("indeks").Value;
            Kvalifikator = element.Attribute("kvalifikator").Value;
            Comparison = element.Attribute("comparison").Value;
            Value = element.Attribute("value").Value;
            Action = element.Attribute("action").Value;
        }

        public RuleAplliance Applies(IEnumerable<DataElement> dataElementer)
        {
            // NotExists ignores Value: it is Positive only when no data element has the same index
            // and qualifier, otherwise NotApplicable.
            if (Comparison == "NotExists")
            {
                foreach (var element in dataElementer)
                {
                    if (element.IndeksKode==Indeks && element.KvalifikatorKode==Kvalifikator)
                    {
                        return RuleAplliance.NotApplicable;
                    }
                }
                return RuleAplliance.Positive;
            }

            var result = RuleAplliance.NotApplicable;

            // NotEquals starts Positive, so it passes when no element matches; any other
            // unrecognised comparison stays NotApplicable.
            if (Comparison == "NotEquals")
                result = RuleAplliance.Positive;
            

            foreach (var element in dataElementer)
            {
                if (element.IndeksKode == Indeks && element.KvalifikatorKode == Kvalifikator)
                {
                    // Value is a comma-separated list with each entry trimmed. For Equals, "A, *"
                    // is Positive for any matching element because of "*", while "A, B" needs text
                    // A or B.
                    var vals = Value.Split(',');
                    foreach (var val in vals.Select(v => v.Trim()))
                    {
                        if (Comparison == "Equals")
                        {
                            if (val == "*" || element.ValueEquals(val))
                            {
                                result = RuleAplliance.Positive;
                                continue;
                            }
                        }
                        if (Comparison == "NotEquals")
                        {
                            if (element.ValueEquals(val))
                            {
                                // For NotEquals, one listed value equal to any matching element's
                                // value ends the search with Negative.
                                return RuleAplliance.Negative;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
