/*
 * Tests R75Document as it is built from test answers and the test mapping. They check the tree of
 * master data, groups, sequences and data elements, and the rules that choose a field for each
 * amount. They also check dates and periods, answers that carry an error, licence gating of
 * securities, groups that are not mapped, and change notifications. One test writes to the shared
 * Users.CurrentUser and clears it in finally, because other tests build documents under that same
 * user.
 */
using System;
using System.Linq;
using System.Xml.Linq;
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
            // A normal answer has one top element, the master data, and the groups hang beneath
            // it.
            var stamdata = Assert.IsType<StamdataIndholdElement>(Assert.Single(doc.IndholdElements));
            Assert.Equal("0101701234", stamdata.Cpr);
            Assert.Equal("Jens Hansen (2019)", stamdata.Tekst);
            Assert.Equal("Havnegade 1", stamdata.Adresse.FirstAdresseLinje);
            // The groups must come in this order.
            Assert.Equal(new[] { "Renteindtægter og indestående", "Aktieoplysninger", "Øvrige" },
                stamdata.IndholdElements.Select(g => g.Tekst));

            var sekvens = TestData.Sekvens(doc, "1001");
            Assert.Equal("Banken A/S", sekvens.Tekst);
            Assert.Equal("Indestående i bank", sekvens.GruppeNavn);
            var identifikation = sekvens.DataElementer.OfType<IdentifikationData>().ToList();
            // An SE identification gives two elements: its name and its number.
            Assert.Equal(new[] { IdentifikationMode.Navn, IdentifikationMode.Identifikator }, identifikation.Select(i => i.Mode).ToArray());
            Assert.All(identifikation, i => Assert.Equal("12345678", i.Identifikator));
            // The name element, the first of the two, is the one marked as identifying the
            // sequence.
            Assert.True(identifikation[0].IdentifiesSekvens);

            var renter = TestData.Beloeb(doc, "1001", "REN");
            Assert.Equal(1234.50m, renter.Beloeb);
            Assert.Equal(("F110", true, 2), (renter.Felt, renter.Valgt, renter.Certainty));
            // The Equals rule on the marking J chooses F120, not F121.
            var gebyr = TestData.Beloeb(doc, "1001", "GEB");
            // Both the F120 field and the default selection are checked, because a rule could pick
            // the field and still leave the amount unselected.
            Assert.Equal(("F120", true), (gebyr.Felt, gebyr.Valgt));
        }

        [Fact]
        public void PeriodsAndLaterStructuresAreParsed()
        {
            // A new list with two structures, both numbered 2000100, is added to the last group of
            // the answer. This shows that structures added after the existing ones are parsed and
            // joined into one sequence.
            var data = XDocument.Load(TestData.PathOf("r75.xml"));
            var sekvens = XElement.Parse(@"<RapportOplysningStrukturListe xmlns='urn:oio:skat:personskat:ws:1.0.0' xmlns:ps='urn:oio:skat:personskat:1.0.0'
                xmlns:x='http://rep.oio.dk/xkom.dk/xml/schemas/2007/09/01/' xmlns:x6='http://rep.oio.dk/xkom.dk/xml/schemas/2006/09/01/'
                xmlns:v='http://rep.oio.dk/skat.dk/motor/class/virksomhed/xml/schemas/20080401/'>
              <RapportOplysningStruktur><ps:RapportOplysningNummerIdentifikator>2000100</ps:RapportOplysningNummerIdentifikator>
                <IdentifikationListe/><ReferenceListe/><MarkeringListe/><BeloebListe/><KvantumListe/><ProcentListe/>
                <DatoListe>
                  <P><ps:RapportOplysningPeriodeKvalifikatorKode>AAA</ps:RapportOplysningPeriodeKvalifikatorKode>
                    <Periode><DatoPeriode><x:DateInterval><x6:StartDate>2019-03-01</x6:StartDate></x:DateInterval></DatoPeriode></Periode></P>
                  <P><ps:RapportOplysningPeriodeKvalifikatorKode>BBB</ps:RapportOplysningPeriodeKvalifikatorKode>
                    <Periode><DatoPeriode><x:DateInterval><x6:StartDate>2019-03-01</x6:StartDate><x:DurationMeasure>P40DT90M</x:DurationMeasure></x:DateInterval></DatoPeriode></Periode></P>
                </DatoListe></RapportOplysningStruktur>
              <RapportOplysningStruktur><ps:RapportOplysningNummerIdentifikator>2000100</ps:RapportOplysningNummerIdentifikator>
                <IdentifikationListe><I><ps:RapportOplysningIdentifikationKvalifikatorKode>SE</ps:RapportOplysningIdentifikationKvalifikatorKode>
                  <Identifikator><v:VirksomhedSENummerIdentifikator>87654321</v:VirksomhedSENummerIdentifikator></Identifikator></I></IdentifikationListe>
                <ReferenceListe/><MarkeringListe/><BeloebListe/><KvantumListe/><ProcentListe/><DatoListe/></RapportOplysningStruktur>
            </RapportOplysningStrukturListe>");
            data.Descendants(R75Document.StructNS + "RapportOplysningGruppeStruktur").Last().Add(sekvens);

            // The document is built from the changed XML as a string, not from the test file.
            var doc = new R75Document(TestData.Mapping(), data.ToString());

            var elementer = TestData.Sekvens(doc, "2000100").DataElementer;
            var perioder = elementer.OfType<PeriodeData>().ToList();
            // A start alone has an open end; a duration may pass a month, a day or an hour.
            Assert.Equal(("2019-03-01", DateTime.MaxValue), (perioder[0].ToString(), perioder[0].EndDate));
            // 2019-03-01 plus 40 days is 2019-04-10, since March has 31 days, and 90 more minutes
            // give 01:30.
            Assert.Equal(new DateTime(2019, 4, 10, 1, 30, 0), perioder[1].EndDate);
            // Both identification elements come from the second structure, which is index 1, so
            // the index counts structures from 0 within a sequence.
            Assert.Equal(new[] { 1, 1 }, elementer.OfType<IdentifikationData>().Select(i => i.StrukturIndeks));
        }

        [Fact]
        public void AnswerWithFejlStrukturHasError()
        {
            var doc = TestData.Document("r75-fejl.xml");

            Assert.True(doc.Svar.HasError);
            // The message is built from the answer's FejlStruktur.
            Assert.Equal("FEJL 4711: Personen findes ikke", doc.Svar.GetErrorMessage());
            // An answer with an error gives no master data and no groups.
            Assert.Empty(doc.IndholdElements);
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("V", true)]
        public void SecuritiesNeedTheSecuritiesLicence(string licensType, bool selected)
        {
            // AnvendLicens turns the licence check on. LicensType then decides whether securities
            // count: null leaves them out and "V" lets them in.
            Users.CurrentUser.UserData.AnvendLicens = true;
            Users.CurrentUser.UserData.LicensType = licensType;
            try
            {
                var doc = TestData.Document();
                var udbytte = TestData.Beloeb(doc, "4700100", "UDB");
                // Without the licence the F470 field is still chosen, but the amount is not
                // selected.
                Assert.Equal(("F470", selected), (udbytte.Felt, udbytte.Valgt));
                var gruppe = doc.IndholdElements[0].IndholdElements.Single(g => g.Tekst == "Aktieoplysninger");
                // Without the licence the securities group is deactivated and shows no unread
                // sequences. With "V" it stays active with one unread.
                Assert.Equal(!selected, gruppe.Deactivated);
                Assert.Equal(selected ? 1 : 0, gruppe.UnreadCount);
            }
            finally
            {
                // Clears the shared user the licence settings were written to, even when an
                // assertion fails.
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
            // Both the amount and its sequence carry DontMap. The amount has no field and stays
            // unselected even though it is an amount like the others.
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
            // Each notifier records the element and the kind of change. Only these two elements
            // listen at first.
            sekvens.Notifier = new Notifier<IndholdElement.ChangeIn>(c => heard.Add("sekvens " + c));
            gruppe.Notifier = new Notifier<IndholdElement.ChangeIn>(c => heard.Add("gruppe " + c));

            // Changing an amount's field reports ForbrugUnread to its sequence and to the group
            // above it.
            TestData.Beloeb(doc, "1001", "REN").Felt = "F111";
            sekvens.Valgt = !sekvens.Valgt;

            Assert.Contains("sekvens ForbrugUnread", heard);
            Assert.Contains("gruppe ForbrugUnread", heard);
            // The group's Valgt is the last entry, so the selection change reaches the group after
            // anything the sequence heard.
            Assert.Equal("gruppe Valgt", heard.Last());

            // A change climbs past an element that nobody listens to, and any element may be
            // selected.
            var stamdata = doc.IndholdElements[0];
            stamdata.Notifier = new Notifier<IndholdElement.ChangeIn>(c => heard.Add("stamdata " + c));
            var udbytte = TestData.Sekvens(doc, "4700100");
            udbytte.Valgt = !udbytte.Valgt;
            // The securities sequence lies in another group that has no notifier, yet the master
            // data still hears Valgt.
            Assert.Equal("stamdata Valgt", heard.Last());
            stamdata.Valgt = true;
            Assert.True(stamdata.Valgt);

            // A view model holds one notifier: only a NullNotifier may be replaced.
            SingleNotifyBehaviour.CheckSetterIsValid(new NullNotifier<int>(), new NullNotifier<int>());
            Assert.Throws<System.InvalidOperationException>(() =>
                SingleNotifyBehaviour.CheckSetterIsValid(new Notifier<int>(_ => { }), new NullNotifier<int>()));
        }
    }
}
