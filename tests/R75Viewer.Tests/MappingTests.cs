/*
 * Tests narrowing a mapping file to one tax type, SA or PR. MappingConverter.Convert is checked
 * directly on a small document. BuildR75Mapping of the shared AppService is checked with the same
 * choice taken from InputProperties. Both throw ArgumentException for a type they do not know.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.Mappings;
using Dk.Zentevia.Tax.R75.R75Viewer;
using Xunit;

namespace R75Viewer.Tests
{
    public class MappingTests
    {
        [Fact]
        public void ConvertKeepsTheGivenTaxTypeWithoutItsMarkAndDropsTheOther()
        {
            var doc = XDocument.Parse(
                "<R75Mappings><MappingSet indeks='1' kvalifikator='0'>" +
                "<Mapping felt='A' SAPRType='SA'/><Mapping felt='B' SAPRType='PR'/><Mapping felt='C'/>" +
                "</MappingSet></R75Mappings>");

            // For "SA", mapping A (marked SA) is kept and mapping B (marked PR) is dropped.
            // Mapping C, which has no mark, is kept. The result is A and C, with no SAPRType left
            // on them.
            var converted = new MappingConverter().Convert(doc, "SA");

            var mappings = converted.Descendants("Mapping").ToList();
            Assert.Equal(new[] { "A", "C" }, mappings.Select(m => (string)m.Attribute("felt")));
            Assert.All(mappings, m => Assert.Null(m.Attribute("SAPRType")));
            Assert.Throws<ArgumentException>(() => new MappingConverter().Convert(doc, "XX"));
        }
    
        /// <summary>
        /// Builds the mapping from the test mapping.xml and returns the fields of the set for
        /// sequence 1001 and qualifier SKA.
        /// </summary>
        static string[] SkatFelter(string saprType, string vpType)
        {
            var input = new InputProperties
            {
                MappingFilePath = TestData.PathOf("mapping.xml"), TaxMappingType = saprType, VaerdiPapirMappingType = vpType
            };
            var mapping = AppService.GetOrCreateDefault().BuildR75Mapping(input);
            return mapping.GetMappingSet("1001", "SKA").Mappings.Select(m => m.Felt).ToArray();
        }

        [Fact]
        public void BuildR75MappingUsesTheTaxTypeOfTheArguments()
        {
            // PR keeps only F141 and SA keeps only F140. Together with the case of no type below,
            // this shows the SKA set of 1001 holds one field of each type.
            Assert.Equal(new[] { "F141" }, SkatFelter("PR", "SA"));
            Assert.Equal(new[] { "F140" }, SkatFelter("SA", ""));
            // Absent arguments read as "": the file is used as it is.
            Assert.Equal(new[] { "F140", "F141" }, SkatFelter("", ""));
            Assert.Throws<ArgumentException>(() => SkatFelter("XX", ""));
        }
    }
}
