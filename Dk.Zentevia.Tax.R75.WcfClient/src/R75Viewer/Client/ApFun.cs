/*
 * Static helpers for the viewer: formatting numbers with German-culture thousands grouping,
 * reading column positions and widths stored as resource strings, testing an indicator against
 * excluded values, and reading one field's text out of an XML section.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using R75Viewer.Client.Properties;

namespace R75Viewer.Client
{
    // ReSharper disable InconsistentNaming
    public static class ApFun
    {
        /// <summary>
        /// Parses with the current culture and formats again with de-DE N0, which means no
        /// decimals, rounding, and a period as group separator. Under an invariant culture
        /// 1234567.8 becomes 1.234.568, and text that does not parse is returned unchanged.
        /// </summary>
        public static string DecimalSeparator(string value)
        {
            try
            {
                double d = 0;
                if (double.TryParse(value, out d))
                {
                    return string.Format(new CultureInfo("de-DE"), "{0:N0}", d);
                }
                else
                {
                    return value;
                }
            }
            catch (Exception ex)
            {
                // The new message carries both the input value and the inner exception's text.
                throw new Exception(value + " kan ikke behandles i DecimalSeparator (Exception: " + ex + ")");
            }
        }

        /// <summary>
        /// The resource strings must hold integers, otherwise Convert.ToInt32 throws
        /// FormatException; the three getters below follow the same rule.
        /// </summary>
        public static int GetColumnTidligereSelvangivet()
        {
            return Convert.ToInt32(global::R75Viewer.Client.Properties.Resources.columnTidligereSelvangivet);
        }

        public static int GetColumnKonteret()
        {
            return Convert.ToInt32(global::R75Viewer.Client.Properties.Resources.columnKonteret);
        }

        public static int GetColumnKonteretWidth()
        {
            return Convert.ToInt32(global::R75Viewer.Client.Properties.Resources.columnKonteretWidts);
        }

        public static int GetColumnTidligereSelvangivetWidth()
        {
            return Convert.ToInt32(global::R75Viewer.Client.Properties.Resources.columnTidligereSelvangivetWidth);
        }

        /// <summary>
        /// Returns false when intIndikator equals any entry of falseValues, otherwise true, and an
        /// empty array gives true; e.g. (0, {0, -1}) is false and (5, {0, -1}) is true.
        /// </summary>
        public static bool ValueSpecified(int intIndikator, int[] falseValues)
        {
            var isFalseValue = false;

            foreach (int i in falseValues)
            {
                if (intIndikator == i)
                {
                    isFalseValue = true;
                }
            }

            if (isFalseValue)
            {
                // ValueSpecified false
                return false;
            }

            // ValueSpecified true
            return true;
        }

        /// <summary>
        /// Returns the text of the Felt descendant with id 0602, or an empty string when there is
        /// none. Every Felt descendant must carry an id attribute, and more than one match makes
        /// Single throw.
        /// </summary>
        public static string GetVirkSeNr(XElement virksomhed)
        {
            if ((virksomhed.Descendants("Felt").Any(e => e.Attribute("id").Value == "0602")))
            {
                return virksomhed.Descendants("Felt").Where(e => e.Attribute("id").Value == "0602").Single().Value;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup as GetVirkSeNr, using the id EjendomsNr.
        /// </summary>
        public static string GetEjdNr(XElement ejendom)
        {
            if ((ejendom.Descendants("Felt").Any(e => e.Attribute("id").Value == "EjendomsNr")))
            {
                return ejendom.Descendants("Felt").Where(e => e.Attribute("id").Value == "EjendomsNr").Single().Value;
            }
            else
            {
                return "";
            }
        }
    }
}
