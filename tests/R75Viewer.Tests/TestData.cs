/*
 * Helpers that load the mapping and sample data files from a Data folder beside the test assembly,
 * build an R75Document from them, and pick out one sequence or amount by index and qualifier code.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Mappings;
using Xunit;

// The model keeps its mapping, user and state managers in static members.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace R75Viewer.Tests
{
    internal static class TestData
    {
        /// <summary>
        /// The path comes from the app domain's base directory, so the data files must be copied to
        /// the test output folder.
        /// </summary>
        internal static string PathOf(string name) =>
            Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", name);

        internal static R75Mapping Mapping() => new R75Mapping(XDocument.Load(PathOf("mapping.xml")));

        /// <summary>Builds the document as the window does: the mapping, then the data.</summary>
        internal static R75Document Document(string data = "r75.xml") =>
            new R75Document(Mapping(), File.ReadAllText(PathOf(data)));

        /// <summary>
        /// Single throws when no sequence, or more than one, holds an element with this index code,
        /// so such data fails the test.
        /// </summary>
        internal static SekvensIndholdElement Sekvens(R75Document doc, string indeks) =>
            doc.SekvensIndholdElements.Single(s => s.DataElementer.Any(d => d.IndeksKode == indeks));

        internal static BeloebData Beloeb(R75Document doc, string indeks, string kvalifikator) =>
            Sekvens(doc, indeks).DataElementer.OfType<BeloebData>().Single(b => b.KvalifikatorKode == kvalifikator);

        /// <summary>
        /// This only builds a fresh random path under a shared R75Tests temp folder and does not
        /// create it.
        /// </summary>
        internal static string TempFolder() =>
            Path.Combine(Path.GetTempPath(), "R75Tests", Path.GetRandomFileName());
    }
}
