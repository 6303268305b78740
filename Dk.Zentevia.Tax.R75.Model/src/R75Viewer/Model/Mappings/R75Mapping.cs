/*
 * Loads the mapping configuration and indexes it for lookup. Each MappingSet is stored under the
 * key indeks + "#" + kvalifikator. DontMap excludes an index either by its first two characters,
 * matched against the Group names, or by its full value, matched against the Indeks names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace R75Viewer.Model.Mappings
{
	public class R75Mapping
	{
		private static XDocument LoadFromFile(string filePath)
		{
			try
			{
				return XDocument.Load(filePath);
			}
			catch
			{
				// Any failure of the plain XML load, not only a parse error, sends the path to
				// EncryptionHandler.LoadEncryptedDoc instead.
				return EncryptionHandler.LoadEncryptedDoc(filePath);
			}
		}

		private readonly Dictionary<string, MappingSet> _mappingSets = new Dictionary<string, MappingSet>();
		private readonly HashSet<string> _dontMapGroups = new HashSet<string>();
		private readonly HashSet<string> _dontMapIndecies = new HashSet<string>();

		public R75Mapping(XContainer doc)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			var root = doc.Element("R75Mappings");
			foreach (var set in root.Elements("MappingSet"))
			{
				var mappingSet = new MappingSet(set);
				// Dictionary.Add throws on a duplicate key, so two sets with the same indeks and
				// kvalifikator make the constructor fail.
				_mappingSets.Add(mappingSet.Indeks + "#" + mappingSet.Kvalifikator, mappingSet);
			}
			var dontMapElement = root.Element("DontMap");
			if (dontMapElement == null)
			{
				return;
			}
			foreach (var group in dontMapElement.Elements("Group"))
			{
				_dontMapGroups.Add(group.Attribute("name").Value);
			}
			foreach (var indeks in dontMapElement.Elements("Indeks"))
			{
				_dontMapIndecies.Add(indeks.Attribute("name").Value);
			}
		}

		public R75Mapping(string filePath)
			: this(LoadFromFile(filePath))
		{
		}

		public Dictionary<string, MappingSet> MappingSets
		{
			get { return _mappingSets; }
		}

		public MappingSet GetMappingSet(string indeks, string kvalifikator)
		{
			var key = indeks + "#" + kvalifikator;
			if (_mappingSets.ContainsKey(key))
			{
				return _mappingSets[key];
			}
			return null;
		}

		public bool DontMap(string indeks)
		{
			// The index must be at least two characters long for Substring; "AB123" is checked as
			// group "AB".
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
