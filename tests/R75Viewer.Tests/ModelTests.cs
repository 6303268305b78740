using System.Linq;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.UserSettings;
using Xunit;

namespace R75Viewer.Tests
{
    public class ModelTests
    {
        [Fact]
        public void NormalAnswerGivesMasterDataGroupsSequencesAndMappedElements()
        {
            var doc = TestData.Document();

            Assert.False(doc.Svar.HasError);
            var stamdata = Assert.IsType<StamdataIndholdElement>(Assert.Single(doc.IndholdElements));
            Assert.Equal("0101701234", stamdata.Cpr);
            Assert.Equal("Jens Hansen (2019)", stamdata.Tekst);
            Assert.Equal("Havnegade 1", stamdata.Adresse.FirstAdresseLinje);
            Assert.Equal(new[] { "Renteindtægter og indestående", "Aktieoplysninger", "Øvrige" },
                stamdata.IndholdElements.Select(g => g.Tekst));

            var sekvens = TestData.Sekvens(doc, "1001");
            Assert.Equal("Banken A/S", sekvens.Tekst);
            Assert.Equal("Indestående i bank", sekvens.GruppeNavn);
            var identifikation = sekvens.DataElementer.OfType<IdentifikationData>().ToList();
            // An SE identification gives two elements: its name and its number.
            Assert.Equal(new[] { IdentifikationMode.Navn, IdentifikationMode.Identifikator }, identifikation.Select(i => i.Mode).ToArray());
            Assert.All(identifikation, i => Assert.Equal("12345678", i.Identifikator));
            Assert.True(identifikation[0].IdentifiesSekvens);

            var renter = TestData.Beloeb(doc, "1001", "REN");
            Assert.Equal(1234.50m, renter.Beloeb);
            Assert.Equal(("F110", true, 2), (renter.Felt, renter.Valgt, renter.Certainty));
            // The Equals rule on the marking J chooses F120, not F121.
            var gebyr = TestData.Beloeb(doc, "1001", "GEB");
            Assert.Equal(("F120", true), (gebyr.Felt, gebyr.Valgt));
        }

        [Fact]
        public void AnswerWithFejlStrukturHasError()
        {
            var doc = TestData.Document("r75-fejl.xml");

            Assert.True(doc.Svar.HasError);
            Assert.Equal("FEJL 4711: Personen findes ikke", doc.Svar.GetErrorMessage());
            Assert.Empty(doc.IndholdElements);
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("V", true)]
        public void SecuritiesNeedTheSecuritiesLicence(string licensType, bool selected)
        {
            Users.CurrentUser.UserData.AnvendLicens = true;
            Users.CurrentUser.UserData.LicensType = licensType;
            try
            {
                var doc = TestData.Document();
                var udbytte = TestData.Beloeb(doc, "4700100", "UDB");
                Assert.Equal(("F470", selected), (udbytte.Felt, udbytte.Valgt));
                var gruppe = doc.IndholdElements[0].IndholdElements.Single(g => g.Tekst == "Aktieoplysninger");
                Assert.Equal(!selected, gruppe.Deactivated);
                Assert.Equal(selected ? 1 : 0, gruppe.UnreadCount);
            }
            finally
            {
                Users.CurrentUser = null;
            }
        }

        [Fact]
        public void NotExistsRuleAndDontMapGroup()
        {
            var doc = TestData.Document();

            // No element 1001/XXX exists, so the NotExists rule chooses F130.
            var udlaeg = TestData.Beloeb(doc, "1001", "UDL");
            Assert.Equal(("F130", true), (udlaeg.Felt, udlaeg.Valgt));

            // Group 99 is not to be mapped: its element gets no field and is not selected.
            var andet = TestData.Beloeb(doc, "9900100", "BEL");
            Assert.True(andet.DontMap);
            Assert.Equal(("", false), (andet.Felt, andet.Valgt));
            Assert.True(TestData.Sekvens(doc, "9900100").DontMap);
        }
    
        [Fact]
        public void ChangesNotifyTheElementAndItsParents()
        {
            var doc = TestData.Document();
            var sekvens = TestData.Sekvens(doc, "1001");
            var gruppe = doc.IndholdElements[0].IndholdElements[0];
            var heard = new System.Collections.Generic.List<string>();
            sekvens.Notifier = new Notifier<IndholdElement.ChangeIn>(c => heard.Add("sekvens " + c));
            gruppe.Notifier = new Notifier<IndholdElement.ChangeIn>(c => heard.Add("gruppe " + c));

            TestData.Beloeb(doc, "1001", "REN").Felt = "F111";
            sekvens.Valgt = !sekvens.Valgt;

            Assert.Contains("sekvens ForbrugUnread", heard);
            Assert.Contains("gruppe ForbrugUnread", heard);
            Assert.Equal("gruppe Valgt", heard.Last());

            // A view model holds one notifier: only a NullNotifier may be replaced.
            SingleNotifyBehaviour.CheckSetterIsValid(new NullNotifier<int>(), new NullNotifier<int>());
            Assert.Throws<System.InvalidOperationException>(() =>
                SingleNotifyBehaviour.CheckSetterIsValid(new Notifier<int>(_ => { }), new NullNotifier<int>()));
        }
    }
}
