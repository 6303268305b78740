/*
 * Parses a mapping configuration. A MappingSet reads its indeks and kvalifikator attributes and
 * builds one Mapping per Mapping child, and each Mapping reads its felt attribute and builds one
 * Rule per Rule child, keeping document order. The attributes are read with .Value, so each must
 * be present.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Mappings
{
	public class Mapping
	{
		private readonly List<Rule> _rules = new List<Rule>();

		public string Felt { get; private set; }

		public Mapping(XElement element)
		{
			Felt = element.Attribute("felt").Value;

			foreach (var regelElement in element.Elements("Rule"))
			{
				var rule = new Rule(regelElement);
				_rules.Add(rule);
			}
		}

		internal IEnumerable<Rule> Rules
		{
			get
			{
				return _rules;
			}
		}
	}

	public class MappingSet
	{
		private readonly List<Mapping> _mappings = new List<Mapping>();

		public string Indeks { get; private set; }
		public string Kvalifikator { get; private set; }

		public MappingSet(XElement element)
		{
			Indeks = element.Attribute("indeks").Value;
			Kvalifikator = element.Attribute("kvalifikator").Value;

			foreach (var mappingElement in element.Elements("Mapping"))
			{
				var mapping = new Mapping(mappingElement);
				_mappings.Add(mapping);
			}
		}

		public IEnumerable<Mapping> Mappings
		{
			get
			{
				return _mappings;
			}
		}
	}
}
