/*
 * Static helpers that pull keys out of display captions and comma-joined id strings, sort captions
 * by substring, and find layout and data elements in an XDocument. SkatteyderData's header lookups
 * use the caption parsing to rebuild an "id,number" key from a caption. Each layout getter
 * requires exactly one SkemaGruppe with a given name attribute. Each data getter either filters
 * Section elements or returns the Spec children of one Felt element, chosen by id, person and
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.WcfClient.Model
{
	public static class ModelFunc
	{
		/// <summary>
		/// Takes the text between the first and second colon and trims spaces and closing
		/// parentheses from both ends, so for "Virk 3 (SE: 123)" the segment " 123)" becomes "123".
		/// A caption with no colon throws IndexOutOfRangeException.
		/// </summary>
		public static string ResolveSeNummerFromCaption(string caption)
		{
			return caption.Split(new[] {':'})[1].Trim(new[] {' ', ')'});
		}

		/// <summary>
		/// Reads the second space-separated token as a 16-bit number, so "Virk 3 (SE: 123)" and
		/// "Virk 03 (SE: 123)" both give 3. A non-numeric or empty token, such as the one a double
		/// space produces, throws FormatException, and a value above 32767 throws
		/// OverflowException.
		/// </summary>
		public static int ResolveIdFromCaption(string caption)
		{
			return Convert.ToInt16(caption.Split(new[] {' '})[1]);
		}

		/// <summary>
		/// Returns everything after the last comma, so "1,123,45" gives "45". With no comma the
		/// result is the empty string, not the input.
		/// </summary>
		public static string ResolveVirkFeltFromId(string seAndId)
		{
			var idx = seAndId.LastIndexOf(",");
			var feltNo = "";
			if (idx != -1)
			{
				feltNo = seAndId.Substring(idx + 1);
			}
			return feltNo;
		}

		public static string ResolveLastIdFromId(string id)
		{
			var idx = id.LastIndexOf(",");
			var lastId = "";
			if (idx != -1)
			{
				lastId = id.Substring(idx + 1);
			}
			return lastId;
		}

		/// <summary>
		/// True only for exactly three comma-separated parts: "1,123,45" passes, while "1,123" and
		/// "1,2,3,4" fail. The ResolveVirk*FromKey methods below read parts 0 to 2 and need this
		/// shape.
		/// </summary>
		public static bool ValidVirkKey(string virkKey)
		{
			return virkKey.Split(new[] {','}).Length == 3;
		}
		public static int ResolveVirkIdFromKey(string virkKey)
		{
			return Convert.ToInt16(virkKey.Split(new[] {','})[0]);
		}

		public static string ResolveVirkSenrFromKey(string virkKey)
		{
         return virkKey.Split(new[] { ',' })[1];
		}

      public static string ResolveVirkFeltnrFromKey(string virkKey)
      {
         return virkKey.Split(new[] {','})[2];
      }

      /// <summary>
      /// Case-sensitive substring tests. A caption that holds several markers satisfies each
      /// predicate whose marker it contains.
      /// </summary>
      public static bool CaptionIsVirk(string caption)
		{
			return caption.Contains("(SE");
		}

		public static bool CaptionIsEjd(string caption)
		{
			return caption.Contains("(nr");
		}

		public static bool CaptionIsServicefradrag(string caption)
		{
			return caption.Contains("Servicefradrag");
		}

		public static bool CaptionIsRenteudgift(string caption)
		{
			return caption.Contains("Renteudgift");
		}

		public static bool CaptionIsUnderholdsbidrag(string caption)
		{
			return caption.Contains("Bidrag");
		}

		public static XElement GetVirksomhedLayoutXml(XDocument doc)
		{
			// Single throws InvalidOperationException when no group, or more than one group,
			// carries this name. The SingleOrDefault test only makes sure the attribute exists
			// before Attribute(...).Value is read.
			return doc.Descendants("SkemaGruppe")
				.Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null
				             && e.Attribute("name").Value == "Virksomheder (regnskabsoplysninger)");
		}

		public static IEnumerable<XElement> GetVirksomhedDataXml(XDocument doc, short person)
		{
			// The query is lazy: it runs each time the result is enumerated and returns every
			// matching Section. Person is compared as the short's decimal text, so a stored "01"
			// does not match person 1.
			return doc.Descendants("Section")
				.Where(e => e.HasAttributes &&
				            e.Attributes("id").SingleOrDefault() != null &&
				            e.Attribute("id").Value == "VirksomhedsRegnskabsoplysninger" &&
				            e.Attributes("person").SingleOrDefault() != null &&
				            e.Attribute("person").Value == Convert.ToString(person));
		}

		public static XElement GetEjendomLayoutXml(XDocument doc)
		{
			return doc.Descendants("SkemaGruppe")
				.Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null
				             && e.Attribute("name").Value == "Ejendomme");
		}

		public static IEnumerable<XElement> GetEjendommeDataXml(XDocument doc)
		{
			return doc.Descendants("Section")
				.Where(e => e.HasAttributes &&
				            e.Attributes("id").SingleOrDefault() != null &&
				            e.Attribute("id").Value == "Ejendom");
		}

		public static XElement GetServiceFradragLayoutXml(XDocument doc)
		{
			return doc.Descendants("SkemaGruppe")
				.Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null
				             && e.Attribute("name").Value == "Servicefradrag");
		}

		public static IEnumerable<XElement> GetServiceFradragDataXml(XDocument doc, short person)
		{
			// SingleOrDefault gives null when no Felt matches, which becomes an empty sequence
			// below, but it throws InvalidOperationException if two Felt elements share the same
			// id, person and type.
			var feltEl = doc.Descendants("Felt")
				.SingleOrDefault(e => e.HasAttributes &&
				                      e.Attributes("id").SingleOrDefault() != null &&
				                      e.Attribute("id").Value == "0460" &&
				                      e.Attributes("person").SingleOrDefault() != null &&
				                      e.Attribute("person").Value == Convert.ToString(person) &&
				                      e.Attributes("type").SingleOrDefault() != null &&
				                      e.Attribute("type").Value == "P");
			return feltEl != null ? feltEl.Descendants("Spec") : Enumerable.Empty<XElement>();
		}

		public static XElement GetRenteudgifterLayoutXml(XDocument doc)
		{
			return doc.Descendants("SkemaGruppe")
				.Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null
				             && e.Attribute("name").Value == "Renteudgifter af anden gæld");
		}

		public static IEnumerable<XElement> GetRenteudgifterDataXml(XDocument doc, short person)
		{
			var feltEl = doc.Descendants("Felt")
				.SingleOrDefault( e => e.HasAttributes &&
				                       e.Attributes("id").SingleOrDefault() != null &&
				                       e.Attribute("id").Value == "0485" &&
				                       e.Attributes("person").SingleOrDefault() != null &&
				                       e.Attribute("person").Value == Convert.ToString(person) &&
				                       e.Attributes("type").SingleOrDefault() != null &&
				                       e.Attribute("type").Value == "P");
			return feltEl != null ? feltEl.Descendants("Spec") : Enumerable.Empty<XElement>();
		}

		public static XElement GetUnderholdsbidragLayoutXml(XDocument doc)
		{
			return doc.Descendants("SkemaGruppe")
				.Single(e => e.HasAttributes && e.Attributes("name").SingleOrDefault() != null
				             && e.Attribute("name").Value == "Underholdsbidrag");
		}

		public static IEnumerable<XElement> GetUnderholdsbidragDataXml(XDocument doc,
		                                                                       short person)
		{
			var feltEl = doc.Descendants("Felt")
				.SingleOrDefault(e => e.HasAttributes &&
				                      e.Attributes("id").SingleOrDefault() != null &&
				                      e.Attribute("id").Value == "0411" &&
				                      e.Attributes("person").SingleOrDefault() != null &&
				                      e.Attribute("person").Value == Convert.ToString(person) &&
				                      e.Attributes("type").SingleOrDefault() != null &&
				                      e.Attribute("type").Value == "P");
			return feltEl != null ? feltEl.Descendants("Spec") : Enumerable.Empty<XElement>();
		}
	}
}
