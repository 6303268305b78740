/*
 * Builds an R75Import XML file from the sequence elements collected on one instance. Callers fill
 * the list with Add or AddRange, then call Eksporter, which calls BuildExportDocument and writes
 * the result to disk. For each merged sequence, BuildExportDocument writes a Sekvens node with its
 * identification parts sorted into four containers, one joined identification text, and the
 * selected data fields. FoldBeloeb then runs on that sequence's Felter node, so the folding of
 * amounts stays inside one sequence.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.DataElementer;

namespace Dk.Zentevia.Tax.R75.Model.Eksport
{
    public class EksporterHandler
    {
        /// <summary>
        /// Elements build up here and are never cleared, so every export from the same instance
        /// includes everything added so far.
        /// </summary>
        private readonly List<SekvensIndholdElement> _elementer = new List<SekvensIndholdElement>();

        public void AddRange(IEnumerable<SekvensIndholdElement> elements)
        {
            _elementer.AddRange(elements);
        }

        public void Add(SekvensIndholdElement element)
        {
            _elementer.Add(element);
        }

        internal XDocument BuildExportDocument()
        {
            //Opbyg XML
            var document = XDocument.Parse(
            "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
            "<r75imp:R75Import version=\"1.0\"" +
            " xmlns:r75imp=\"" + R75Document.R75imp.NamespaceName + "\"" +
            " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"" +
            " xsi:schemaLocation=\"" + R75Document.R75imp.NamespaceName + " R75Import.xsd\"/>");
            // The root is found with R75Document.R75imp, the same namespace whose NamespaceName
            // went into the parsed literal, so the lookup matches the root that was just parsed.
            var root = document.Element(R75Document.R75imp + "R75Import");

            // Sequences that share an ID are exported as one, their chosen amounts added up.
            foreach (var sekvens in new SekvensIndholdElementMerger().Merge(_elementer))
            {
                // Each merged sequence gets an id and a gruppe attribute.
                var sekvensNode = new XElement(R75Document.R75imp + "Sekvens",
                                               new XAttribute("id", sekvens.ID),
                                               new XAttribute("gruppe", sekvens.Gruppe)
                );

                root.Add(sekvensNode);

                // The five children of SekvensIdentifikation are added in a fixed order, which is
                // their order in the output, and they are written even when they stay empty.
                var sekvensIdentifikation = new XElement(R75Document.R75imp + "SekvensIdentifikation");
                sekvensNode.Add(sekvensIdentifikation);

                var identifikationsText = new XElement(R75Document.R75imp + "IdentifikationsText");
                sekvensIdentifikation.Add(identifikationsText);

                var identifikationer = new XElement(R75Document.R75imp + "Identifikationer");
                sekvensIdentifikation.Add(identifikationer);

                var referencer = new XElement(R75Document.R75imp + "Referencer");
                sekvensIdentifikation.Add(referencer);

                var markeringer = new XElement(R75Document.R75imp + "Markeringer");
                sekvensIdentifikation.Add(markeringer);

                var datoer = new XElement(R75Document.R75imp + "Datoer");
                sekvensIdentifikation.Add(datoer);

                // Collects the identification texts of the matched identity elements in the order
                // they are met, joined by single spaces; an identification "A" followed by a
                // period "B" gives "A B". An element that is none of the four types is left out of
                // both the containers and the text.
                var identifikationer_text = new StringBuilder();

                foreach (var element in sekvens.IdentitetsElementer)
                {
                    if (element is IdentifikationData)
                    {
                        identifikationer.Add(element.OpretEksportElement());
                        // A separator is added only when something has already been written, so
                        // the text never starts with a space.
                        if (identifikationer_text.Length > 0)
                        {
                            identifikationer_text.Append(" ");
                        }
                        identifikationer_text.Append(element.IdentifikationsText());
                    }
                    if (element is ReferenceData)
                    {
                        referencer.Add(element.OpretEksportElement());
                        if (identifikationer_text.Length > 0)
                        {
                            identifikationer_text.Append(" ");
                        }
                        identifikationer_text.Append(element.IdentifikationsText());
                    }
                    if (element is MarkeringData)
                    {
                        markeringer.Add(element.OpretEksportElement());
                        if (identifikationer_text.Length > 0)
                        {
                            identifikationer_text.Append(" ");
                        }
                        identifikationer_text.Append(element.IdentifikationsText());
                    }
                    if (element is PeriodeData)
                    {
                        datoer.Add(element.OpretEksportElement());
                        if (identifikationer_text.Length > 0)
                        {
                            identifikationer_text.Append(" ");
                        }
                        identifikationer_text.Append(element.IdentifikationsText());
                    }
                }

                // Set after the loop so the text covers all parts of the sequence.
                identifikationsText.Value = identifikationer_text.ToString();

                var felter = new XElement(R75Document.R75imp + "Felter");
                sekvensNode.Add(felter);

                foreach (var element in sekvens.DataElementer.Where(elm => elm.Valgt))
                {
                    if (element.Valgt)
                    {
                        // A null Felt or Spec is written as an empty attribute, so both attributes
                        // are always present.
                        var eksportFelt = new XElement(R75Document.R75imp + "Felt",
                                                       new XAttribute("navn", element.Felt ?? ""),
                                                       new XAttribute("spec", element.Spec ?? ""));
                        eksportFelt.Add(element.OpretEksportElement());
                        felter.Add(eksportFelt);
                    }
                }
                // Runs once per sequence on that sequence's own Felter node, so fields with the
                // same key in different sequences are never added together.
                FoldBeloeb(new ResultatXDocumentInfo(document), felter);
            }

            return document;
        }

        /// <summary>
        /// Felt elements with the same key and a beloeb attribute are folded into the first, their
        /// amounts added up.
        /// </summary>
        private static void FoldBeloeb(ResultatXDocumentInfo info, XElement felter)
        {
            // Maps each key to the first field seen with it. The elements are copied with ToList
            // before any removal, so removing later duplicates does not disturb the enumeration.
            // Example: two fields with one key and amounts 100.50 and 20 leave one field with
            // 120.50.
            var first = new Dictionary<string, R75Felt>();
            foreach (var felt in felter.Elements().Select(e => new R75Felt(info, e)).Where(f => f.IsBeloebWithBeloebAttribute).ToList())
            {
                if (first.TryGetValue(felt.Key, out var to))
                {
                    // XmlConvert reads and writes the XML decimal form with "." as decimal mark; a
                    // raw amount that is not a valid decimal throws FormatException.
                    to.UpdateBeloeb(XmlConvert.ToString(XmlConvert.ToDecimal(to.RawBeloeb) + XmlConvert.ToDecimal(felt.RawBeloeb)));
                    felt.XElement.Remove();
                }
                else
                {
                    first.Add(felt.Key, felt);
                }
            }
        }

        /// <summary>
        /// The path must contain a directory part, because that part is passed to
        /// Directory.CreateDirectory before anything is built.
        /// </summary>
        public void Eksporter(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var document = BuildExportDocument();
            var builder = new StringBuilder();
            // The document is saved into a StringBuilder through Utf8StringWriter and then written
            // with File.WriteAllText, which uses UTF-8 when no encoding is given.
            using (var writer = new Utf8StringWriter(builder))
            {
                document.Save(writer);
            }
            File.WriteAllText(path, builder.ToString());
        }
    }
}
