/*
 * Reads one mapping rule from the attributes of an XML element and tests it against a set of data
 * elements. Applies looks only at elements whose index and qualifier codes both equal the rule's.
 * It treats Value as a comma-separated list of trimmed values, and the comparison decides how
 * matches turn into RuleAplliance results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;

namespace Dk.Zentevia.Tax.R75.Model.Mappings
{
    internal class Rule
    {
        public Rule(XElement element)
        {
            Indeks = element.Attribute("indeks")?.Value;
            ThrowIfNull(Indeks, "Indeks");
            Kvalifikator = element.Attribute("kvalifikator")?.Value;
            ThrowIfNull(Kvalifikator, "Kvalifikator");
            Comparison = element.Attribute("comparison")?.Value;
            ThrowIfNull(Comparison, "Comparison");
            Value = element.Attribute("value")?.Value;
            ThrowIfNull(Value, "Value");
            Action = element.Attribute("action")?.Value;
            ThrowIfNull(Action, "Action");
            // The attribute is optional, and only the exact lowercase text "true" sets
            // IsNearestParentSearch.
            NearestParentSearch = element.Attribute("nearestParentSearch")?.Value ?? "false";
            IsNearestParentSearch = NearestParentSearch == "true";
        }

        private static void ThrowIfNull(string value, string nameOfProperty)
        {
            if (value == null)
            {
                // If any of the five required attributes is absent, construction stops with this
                // exception, which names the type and the property.
                throw new NullReferenceException(typeof(Rule).FullName + ", "  + nameOfProperty);
            }
        }

        public string Indeks { get; }

        public string Kvalifikator { get; }

        public string Comparison { get; }

        public string Value { get; }

        public string Action { get; }

        public string NearestParentSearch { get; }

        public bool IsNearestParentSearch { get; }

        public RuleAplliance Applies(IEnumerable<DataElement> dataElementer)
        {
            var result = RuleAplliance.NotApplicable;
            // For NotExists, any matching element gives NotApplicable and no match gives Positive;
            // the listed values are not consulted.
            if (Comparison == "NotExists")
            {
                foreach (var dataElement in dataElementer)
                {
                    if (dataElement.IndeksKode == Indeks && dataElement.KvalifikatorKode == Kvalifikator)
                    {
                        return RuleAplliance.NotApplicable;
                    }
                }
                return RuleAplliance.Positive;
            }

            if (Comparison == "NotEquals")
            {
                // NotEquals starts as Positive, so it also stays Positive when no element matches.
                result = RuleAplliance.Positive;
            }
            
            foreach (var dataElement in dataElementer)
            {
                if (dataElement.IndeksKode == Indeks && dataElement.KvalifikatorKode == Kvalifikator)
                {
                    // For example, a Value of "A, B" is checked as "A" and then "B".
                    foreach (string value in Value.Split(',').Select(v => v.Trim()))
                    {
                        if (Comparison == "Equals")
                        {
                            // "*" accepts any matching element. A hit sets Positive but the loop
                            // keeps going, so Equals yields Positive if any value matches and
                            // NotApplicable otherwise.
                            if (value == "*" || dataElement.ValueEquals(value))
                            {
                                result = RuleAplliance.Positive;
                                continue;
                            }
                        }
                        if (Comparison == "NotEquals" && dataElement.ValueEquals(value))
                        {
                            // One forbidden value on any matching element ends the check with
                            // Negative.
                            return RuleAplliance.Negative;
                        }
                    }
                }
            }
            // A comparison text other than the three known ones falls through to here as
            // NotApplicable.
            return result;
        }
    }
}
