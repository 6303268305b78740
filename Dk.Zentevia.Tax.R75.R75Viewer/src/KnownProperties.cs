/*
 * Reads a fixed set of keys from the supplied dictionary once, at construction, and wraps each one
 * as a named ReadOnlyProperty that has no value when its entry converts to an empty string.
 */
using System;
using System.Collections;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
	internal class KnownProperties
	{
		private const string seNummerPropertyName = "se_nummer";
		private readonly IDictionary _currentProperties;
		
		private readonly ReadOnlyProperty<string> _seNummer;
		private ReadOnlyProperty<string> _cprNummer;
		private ReadOnlyProperty<string> _map;
		private ReadOnlyProperty<string> _taxMappingType;

		private ReadOnlyProperty<string> _aar;

		public KnownProperties(IDictionary currentProperties)
		{
			if (currentProperties == null)
			{
				throw new ArgumentNullException("currentProperties");
			}

			_currentProperties = currentProperties;

			// The values are copied here, so later changes to the dictionary are not seen by these
			// properties.
			_seNummer = FromStringValueOrEmpty(seNummerPropertyName);
			_cprNummer = FromStringValueOrEmpty("cpr");
			_aar = FromStringValueOrEmpty("aar");
			_map = FromStringValueOrEmpty("map");
			_taxMappingType = FromStringValueOrEmpty("SAPRType");
		}

		public ReadOnlyProperty<string> SeNummer
		{
			get { return _seNummer; }
		}

		private ReadOnlyProperty<string> FromStringValueOrEmpty(string name)
		{
			// string.Concat turns a null entry into "" and any other object into its ToString
			// text, so the number 2019 becomes "2019".
			var retval = string.Concat(_currentProperties[name]);
			return retval == "" ?
				new ReadOnlyProperty<string>(name) : new ReadOnlyProperty<string>(name, retval);
		}

	}
}
