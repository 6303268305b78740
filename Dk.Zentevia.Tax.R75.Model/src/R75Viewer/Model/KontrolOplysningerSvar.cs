/*
 * Reads a control response: warnings from AdvisStruktur and errors from FejlStruktur under the
 * SvarStruktur element, with errors accepted in two namespaces. HasError and HasWarning report
 * whether either list is non-empty, and GetErrorMessage formats both lists. AreEqual compares two
 * responses list by list, in order, through Lists.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace R75Viewer.Model
{
	public class KontrolOplysningerSvar
	{
		private const string SvarStrukturName = "SvarStruktur";
		public static readonly XName SvarStrukturXName = R75Document.KontekstNS + "SvarStruktur";
		private readonly List<AdvisStruktur> _adviser = new List<AdvisStruktur>();
		private readonly List<FejlStruktur> _fejl = new List<FejlStruktur>();

		public KontrolOplysningerSvar(XElement element)
		{
			// The element must contain a SvarStruktur child, since its children are read without a
			// null check.
			var svarStruktur = element.Element(SvarStrukturXName);
			foreach (var advisElement in svarStruktur.Elements(R75Document.KontekstNS + "AdvisStruktur"))
			{
				_adviser.Add(new AdvisStruktur(advisElement));
			}
			// Errors in NS1 are added before those in KontekstNS, and that order counts in
			// AreEqual.
			foreach (var fejlElement in svarStruktur.Elements(R75Document.NS1 + "FejlStruktur"))
			{
				_fejl.Add(new FejlStruktur(R75Document.NS1, fejlElement));
			}
			// For compatibility with earlier messages
			foreach (var fejlElement in svarStruktur.Elements(R75Document.KontekstNS + "FejlStruktur"))
			{
				_fejl.Add(new FejlStruktur(R75Document.KontekstNS, fejlElement));
			}
		}

		public bool HasError { get { return _fejl.Count > 0; } }
		public bool HasWarning { get { return _adviser.Count > 0; } }

		public string GetErrorMessage()
		{
			// Errors come first, then warnings, one per line joined by CRLF; one error 1 "a" and
			// one warning 2 "b" give "FEJL 1: a", a line break, then "ADVIS 2: b".
			string txt = "";
			foreach (var fejl in _fejl)
			{
				if (txt.Length > 0)
				{
					txt += "\r\n";
				}
				txt += "FEJL " + fejl.ID + ": " + fejl.Text;
			}
			foreach (var advis in _adviser)
			{
				if (txt.Length > 0)
				{
					txt += "\r\n";
				}
				txt += "ADVIS " + advis.ID + ": " + advis.Text;
			}
			return txt;
		}

		public bool AreEqual(KontrolOplysningerSvar other)
		{
			if (other == null)
			{
				return false;
			}

			if (!HasSameAdviser(other))
			{
				return false;
			}
			if (!HasSameFejl(other))
			{
				return false;
			}
			return true;
		}

		private bool HasSameFejl(KontrolOplysningerSvar other)
		{
			if (Lists.HasSameOrderedContent(_fejl, other._fejl, (left, right) => left.AreEqual(right)))
			{
				return true;
			}
			return false;
		}

		private bool HasSameAdviser(KontrolOplysningerSvar other)
		{
			if (Lists.HasSameOrderedContent(_adviser, other._adviser, (left, right) => left.AreEqual(right)))
			{
				return true;
			}
			return false;
		}

	}
}
