/*
 * Holds one period entry of an R75 report, where the period is given in one of several forms: a
 * year, a quarter, a month, a date period, a range of years or a single date. Every form is
 * parsed, and ToString, StartDate and EndDate each use the first present form in that same order.
 * The export reduces any form to a start and an end date, and Hash uses ToString. Duration is
 * derived from the start and end unless a date period supplies its own measure.
 */
using System;
using System.Text;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer.Periode;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
	public class PeriodeData : DataElement
	{
		/// <summary>
		/// Date format shared by the single-date text, the export attributes and
		/// IdentifikationsText.
		/// </summary>
		private const string DefaultDateFormat = "yyyy-MM-dd";

		public int AarIdentifikator { get; set; }
		public AarKvartal AarKvartal { get; set; }
		public AarMaaned AarMaaned { get; set; }
		public DatoPeriode DatoPeriode { get; set; }
		public Aarraekke Aarraekke { get; set; }

		private DateTime? _oplysningPeriodeDato;

		public PeriodeData(XElement rapportElement, XElement element)
		{
			IndeksTekst = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNavn").ValueOrDefault();
			IndeksKode = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningNummerIdentifikator").ValueOrDefault();
			KvalifikatorKode = element.Element(R75Document.PersonSkatNS + "RapportOplysningPeriodeKvalifikatorKode").Value;
			KvalifikatorTekst = element.Element(R75Document.PersonSkatNS + "RapportOplysningPeriodeKvalifikatorTekst").ValueOrDefault();

			// ParsePeriode reads children of this element directly, so the entry must contain a
			// Periode element.
			var periodeElement = element.Element(R75Document.StructNS + "Periode");
			ParsePeriode(periodeElement);
			Map();
		}

		public override byte[] Hash()
		{
			var sb = new StringBuilder();
			sb.Append("PER");
			sb.Append(IndeksKode);
			sb.Append(KvalifikatorKode);
			sb.Append(ToString());

			return HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		private void ParsePeriode(XElement periodeElement)
		{
			AarIdentifikator = periodeElement.Element(R75Document.SchemaNS + "AarIdentifikator").Int32ValueOrDefault();
			AarKvartal = AarKvartal.Create(periodeElement.Element(R75Document.StructNS + "AarKvartal"));
			AarMaaned = AarMaaned.Create(periodeElement.Element(R75Document.StructNS + "AarMaaned"));
			DatoPeriode = DatoPeriode.Create(periodeElement.Element(R75Document.StructNS + "DatoPeriode"));
			Aarraekke = Aarraekke.Create(periodeElement.Element(R75Document.StructNS + "Aarraekke"));
			_oplysningPeriodeDato = periodeElement.Element(R75Document.PersonSkatNS + "RapportOplysningPeriodeDato").DateTimeOrNull();
		}

		public override string ToString()
		{
			// A year of 0 or less counts as absent, so the other forms are tried next; with no
			// form at all the text is empty.
			if (AarIdentifikator > 0)
			{
				return AarIdentifikator.ToString();
			}
			if (AarKvartal != null)
			{
				return AarKvartal.ToString();
			}
			if (AarMaaned != null)
			{
				return AarMaaned.ToString();
			}
			if (DatoPeriode != null)
			{
				return DatoPeriode.ToString();
			}
			if (Aarraekke != null)
			{
				return Aarraekke.ToString();
			}
			if (_oplysningPeriodeDato.HasValue)
			{
				return _oplysningPeriodeDato.Value.ToString(DefaultDateFormat);
			}
			return "";
		}

		public DateTime StartDate
		{
			get
			{
				if (AarIdentifikator > 0)
				{
					return new DateTime(AarIdentifikator, 1, 1);
				}
				if (AarKvartal != null)
				{
					// Quarter code 3 gives (3 - 1) * 3 + 1 = 7, so that quarter starts on the
					// first of July.
					int startMaaned = (AarKvartal.KvartalKode - 1)*3 + 1;
					return new DateTime(AarKvartal.AarIdentifikator, startMaaned, 1);
				}
				if (AarMaaned != null)
				{
					return new DateTime(AarMaaned.AarIdentifikator, AarMaaned.MaanedKode, 1);
				}
				if (DatoPeriode != null)
				{
					return DatoPeriode.StartDate;
				}
				if (Aarraekke != null)
				{
					return new DateTime(Aarraekke.StartAarIndikator, 1, 1);
				}
				if (_oplysningPeriodeDato.HasValue)
				{
					return _oplysningPeriodeDato.Value;
				}
				// With no form present the period starts at DateTime.MinValue and, in EndDate,
				// ends at DateTime.MaxValue, so it spans the whole range.
				return DateTime.MinValue;
			}
		}

		public DateTime EndDate
		{
			get
			{
				if (AarIdentifikator > 0)
				{
					return new DateTime(AarIdentifikator, 12, 31);
				}
				if (AarKvartal != null)
				{
					int startMaaned = (AarKvartal.KvartalKode - 1)*3 + 1;
					// The quarter ends on the last day of its third month: quarter 1 ends on
					// 31 March, since startMaaned + 2 = 3.
					return new DateTime(AarKvartal.AarIdentifikator, startMaaned + 2, DateTime.DaysInMonth(AarKvartal.AarIdentifikator, startMaaned + 2));
				}
				if (AarMaaned != null)
				{
					// DaysInMonth gives the last day of the month, for example 29 for February of
					// a leap year.
					return new DateTime(AarMaaned.AarIdentifikator, AarMaaned.MaanedKode, DateTime.DaysInMonth(AarMaaned.AarIdentifikator, AarMaaned.MaanedKode));
				}
				if (DatoPeriode != null)
				{
					return DatoPeriode.EndDate;
				}
				if (Aarraekke != null)
				{
					return new DateTime(Aarraekke.SlutAarIndikator, 12, 31);
				}
				if (_oplysningPeriodeDato.HasValue)
				{
					// A single date is both start and end, so Duration for it is zero.
					return _oplysningPeriodeDato.Value;
				}
				return DateTime.MaxValue;
			}
		}

		/// <summary>
		/// End dates are midnight at the start of the last day, so a whole non-leap year gives 364
		/// days, not 365.
		/// </summary>
		public TimeSpan Duration
		{
			get
			{
				if (DatoPeriode != null)
				{
					return DatoPeriode.DurationMeasure;
				}
				return EndDate - StartDate;
			}
		}

		public override XElement OpretEksportElement()
		{
			var element = new XElement(R75Document.R75imp + "Dato",
				new XAttribute("indeks", IndeksKode),
				new XAttribute("kvalifikator", KvalifikatorKode),
				new XAttribute("tag", Tag)
				);

			// Der benyttes DatoPeriode som repriæsentation af alle periodetyper
			element.Add(new XAttribute("dato", StartDate.ToString(DefaultDateFormat)));
			element.Add(new XAttribute("slutDato", EndDate.ToString(DefaultDateFormat)));

			return element;
		}

		public override string IdentifikationsText()
		{
			// Start and end are concatenated without a separator, giving a 20-character text.
			return StartDate.ToString(DefaultDateFormat) + EndDate.ToString(DefaultDateFormat);
		}

		public override bool ValueEquals(string value)
		{
			// Only the qualifier code IND, compared case-insensitively, can match, and then only
			// against the year as text; any other qualifier never matches.
			if ("IND".Equals(KvalifikatorKode, StringComparison.OrdinalIgnoreCase))
			{
				string indeksText = AarIdentifikator + "";
				return indeksText.Equals(value);
			}
			return false;
		}

		public override string Value
		{
			get { return ""; }
		}

		internal override void Accept(IDataElementVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
