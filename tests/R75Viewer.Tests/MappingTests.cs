using System;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Mappings;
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

            var converted = new MappingConverter().Convert(doc, "SA");

            var mappings = converted.Descendants("Mapping").ToList();
            Assert.Equal(new[] { "A", "C" }, mappings.Select(m => (string)m.Attribute("felt")));
            Assert.All(mappings, m => Assert.Null(m.Attribute("SAPRType")));
            Assert.Throws<ArgumentException>(() => new MappingConverter().Convert(doc, "XX"));
        }
    }
}
