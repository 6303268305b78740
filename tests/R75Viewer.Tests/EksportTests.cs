/*
 * Tests EksporterHandler, which takes the selected elements of an R75Document and writes them as
 * R75Import XML in the R75imp namespace. The first test selects three of the four sequences,
 * deselects one amount and exports to a file. It then reads the file back to check merging by ID,
 * the group attribute, the identification text and the summed amounts. The second test builds the
 * export document in memory from an answer whose identifiers were removed.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Eksport;
using Xunit;

namespace R75Viewer.Tests
{
    public class EksportTests
    {
        static readonly XNamespace R75imp = R75Document.R75imp;

        [Fact]
        public void ExportWritesSelectedSequencesMergedAndFolded()
        {
            var doc = TestData.Document("r75-eksport.xml");
            var sekvenser = doc.SekvensIndholdElements.ToList();
            // Selected as the tree does; the last sequence stays unselected.
            foreach (var sekvens in sekvenser.Take(3))
            {
                sekvens.Valgt = true;
            }
            // In the third sequence the UDL amount is deselected, so only its other amount is left
            // to export.
            sekvenser[2].DataElementer.OfType<BeloebData>().Single(b => b.KvalifikatorKode == "UDL").Valgt = false;
            // The test creates no folder for this path, yet the export below is expected to write
            // there.
            var path = Path.Combine(TestData.TempFolder(), "ud", "r75.xml");

            var handler = new EksporterHandler();
            // Only SelectedElements reach the handler, so the unselected fourth sequence never
            // takes part.
            handler.AddRange(doc.SelectedElements);
            handler.Eksporter(path);

            // The file must begin with an XML declaration that names utf-8.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", File.ReadAllText(path));
            var root = XDocument.Load(path).Root;
            Assert.Equal(R75imp + "R75Import", root.Name);
            var ud = root.Elements(R75imp + "Sekvens").ToList();
            // The first two share the SE number, so they share an ID and come out as one.
            Assert.Equal(new[] { sekvenser[0].ID, sekvenser[2].ID }, ud.Select(s => (string)s.Attribute("id")));
            Assert.All(ud, s => Assert.Equal("10", (string)s.Attribute("gruppe")));
            // The identification text is the SE number and the sequence's name, joined by a space.
            Assert.Equal("12345678 Banken A/S", ud[0].Descendants(R75imp + "IdentifikationsText").Single().Value);

            // Both amounts of a sequence go to F110 with the same key: one Felt with the sum of
            // the merged sequences, 100 + 50 + 200 + 25.
            var felt = ud[0].Element(R75imp + "Felter").Elements(R75imp + "Felt").Single();
            Assert.Equal(("F110", ""), ((string)felt.Attribute("navn"), (string)felt.Attribute("spec")));
            // XmlConvert reads the invariant XML number format, so the amount attribute must use
            // that format whatever the culture.
            Assert.Equal(375m, XmlConvert.ToDecimal((string)felt.Element(R75imp + "Beloeb").Attribute("beloeb")));
            // The unselected amount is left out.
            var andet = ud[1].Element(R75imp + "Felter").Elements(R75imp + "Felt").Single();
            // Of the third sequence's amounts only the selected one, 10, is written.
            Assert.Equal(10m, XmlConvert.ToDecimal((string)andet.Element(R75imp + "Beloeb").Attribute("beloeb")));
        }

        [Fact]
        public void IdentificationWithoutIdentifierIsExported()
        {
            var data = XDocument.Load(TestData.PathOf("r75.xml"));
            // Every Identifikator element in the StructNS namespace is removed from the raw answer
            // before it is parsed.
            data.Descendants(R75Document.StructNS + "Identifikator").Remove();
            var doc = new R75Document(TestData.Mapping(), data.ToString());
            TestData.Sekvens(doc, "1001").Valgt = true;

            var handler = new EksporterHandler();
            handler.AddRange(doc.SelectedElements);
            // BuildExportDocument gives the XDocument without writing a file. The exported
            // Identifikator is kept, with an empty type attribute.
            var identifikator = handler.BuildExportDocument().Descendants(R75imp + "Identifikator").Single();
            Assert.Equal("", (string)identifikator.Attribute("type"));
        }
    }
}
