/*
 * Loads mapping sets and exclusion lists from an XML document with an R75Mappings root. Mapping
 * sets are stored under the key "Indeks#Kvalifikator" and looked up the same way by GetMappingSet.
 * DontMap checks an index against excluded two-character groups and excluded full indexes, both
 * read from an optional DontMap element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Mappings
{
    internal class R75Mapping : IR75Mapping
    {
        private readonly HashSet<string> _dontMapGroups = new HashSet<string>();
        private readonly HashSet<string> _dontMapIndecies = new HashSet<string>();
        private readonly Dictionary<string, MappingSet> _mappingSets = new Dictionary<string, MappingSet>();

        public R75Mapping(XContainer doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            var mappingsElement = doc.Element("R75Mappings");
            foreach (var mappingDocumentElement in mappingsElement.Elements("MappingSet"))
            {
                var mappingSet = new MappingSet(mappingDocumentElement);
                // Two sets with the same index and qualifier make Dictionary.Add throw
                // ArgumentException, so each pair must be unique in the file.
                _mappingSets.Add(mappingSet.Indeks + "#" + mappingSet.Kvalifikator, mappingSet);
            }

            var dontMapElement = mappingsElement.Element("DontMap");
            // Hvis der ikke findes et DontMap element i mapping filen, returner da bare.
            if (dontMapElement == null) return;

            // Læs den "Konto" der ikke må konverteres.
            foreach (var dontMapGroupElement in dontMapElement.Elements("Group"))
            {
                _dontMapGroups.Add(dontMapGroupElement.Attribute("name").Value);
            }
            foreach (var dontMapIndeksElement in dontMapElement.Elements("Indeks"))
            {
                _dontMapIndecies.Add(dontMapIndeksElement.Attribute("name").Value);
            }
        }

        /// <summary>
        /// Reads the file with XDocument.Load and passes the document to the constructor above.
        /// </summary>
        public R75Mapping(string filePath) : this(LoadFromFile(filePath))
        {
        }

        private static XDocument LoadFromFile(string filePath)
        {
            return XDocument.Load(filePath);
        }

        public MappingSet GetMappingSet(string indeks, string kvalifikator)
        {
            var key = indeks + "#" + kvalifikator;
            if (_mappingSets.ContainsKey(key))
            {
                return _mappingSets[key];
            }
            // Returns null when no set exists for the pair.
            return null;
        }

        public bool DontMap(string indeks)
        {
            // The group is the first two characters, so "1234" is excluded when group "12" is
            // listed. An index shorter than two characters makes Substring throw.
            if (_dontMapGroups.Contains(indeks.Substring(0, 2)))
            {
                return true;
            }

            if (_dontMapIndecies.Contains(indeks))
            {
                return true;
            }
            return false;
        }
    }
}
