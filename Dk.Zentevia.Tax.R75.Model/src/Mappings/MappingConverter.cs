using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Mappings
    {
    /// <summary>
    ///     Converts an xml mapping to the subset that belongs to one tax type
    /// </summary>
    public class MappingConverter
        {
        public const string TaxTypePersonligtRegnskab = "PR";
        public const string TaxTypeSelvangivelse = "SA";
        public const string TaxTypeAttributeName = "SAPRType";
        
        /// <summary>
        ///     Check if the xelement has valid taxtype attribute
        /// </summary>
        /// <param name="x">The element to check</param>
        /// <returns>true if has taxtype attribute</returns>
        internal static bool HasTaxTypeAttribute (XElement x)
            {
            // Cheap early exit for elements with no attributes at all.
            if (!x.HasAttributes)
                {
                return false;
                }
            var xAttribute = x.Attribute (TaxTypeAttributeName);
            return xAttribute != null;
            }


        /// <summary>
        ///     Create a new xml document holding the subset of the mapping for the given tax type
        /// </summary>
        /// <param name="newXmlMapping">The new doc</param>
        /// <param name="taxType">the type you want to generate</param>
        /// <returns>new document subset defined by tax type</returns>
        public XDocument Convert (XDocument newXmlMapping, string taxType)
            {
            // Works on a copy so the caller's document is left unchanged.
            var ret = new XDocument(newXmlMapping); 

            // Only "PR" and "SA" are accepted; a null taxType fails here and throws
            // ArgumentException.
            var validType = TaxTypePersonligtRegnskab.Equals (taxType) ||
                            TaxTypeSelvangivelse.Equals (taxType);
            if (!validType)
                {
                throw new System.ArgumentException (string.Format ("Taxtype not recognized {0}", taxType));
                }
            // ToArray snapshots the matches before any removal; removing nodes while lazily
            // enumerating Descendants would break the iteration.
            var nodesWithTypes = ret.Descendants ().Where (HasTaxTypeAttribute).ToArray();

                {
                foreach (var node in nodesWithTypes)
                    {
                    var xAttribute = node.Attribute (TaxTypeAttributeName);
                    if (xAttribute == null)
                        {
                        throw new System.InvalidOperationException ("xAttribute==null");
                        }
                    // The comparison is ordinal and case-sensitive, so "pr" counts as the other
                    // type and its element is dropped.
                    if (xAttribute.Value.Equals (taxType))
                        {
                        xAttribute.Remove ();
                        }
                    else
                        {
                        // Removing an element also drops its descendants, including marked ones
                        // still in the array; they are then processed detached and do not affect
                        // the result.
                        node.Remove ();
                        }
                    }
                }
            return ret;
            }

        /// <summary>
        ///     Converts to the subset of the input's tax type; without a tax type the mapping is
        ///     used as it is. The securities type selects nothing in a mapping file.
        /// </summary>
        internal XDocument Convert (XDocument newXmlMapping, InputProperties inputProperties)
            {
            return inputProperties.HasTaxMappingTypeSet ? Convert (newXmlMapping, inputProperties.TaxMappingType) : newXmlMapping;
            }
        }
    }
