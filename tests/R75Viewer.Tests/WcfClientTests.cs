/*
 * Builds service answer objects in code, serializes them to XML through
 * R75Client.SerializeAsXmlAssumingBom, and reads the text back into a new R75Document built on the
 * test mapping. One test fills every kind of report list and checks that each one comes back as
 * the matching data element. Another checks that an error structure in the answer becomes the
 * document's error message. A third checks, without any XML, that SkatteyderData sets and clears
 * the Indberet flag on fields reached through an added Servicefradrag.
 */
using System.Linq;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.WcfClient;
using Dk.Zentevia.Tax.R75.WcfClient.Model;
using R75Viewer.Client;
using Xunit;

namespace R75Viewer.Tests
{
    public class WcfClientTests
    {
        /// <summary>
        /// Checks for the XML declaration before parsing, so a serializer that writes no prolog
        /// fails here rather than deep inside the model.
        /// </summary>
        static R75Document RoundTrip(PersonKontrolOplysningHent_OType answer)
        {
            var xml = R75Client.SerializeAsXmlAssumingBom(answer);
            Assert.StartsWith("<?xml", xml);
            return new R75Document(TestData.Mapping(), xml);
        }

        [Fact]
        public void ServiceAnswerIsReadBackByTheModel()
        {
            // Holds exactly one entry of each list kind, so each data element type below can be
            // fetched with Single. ValutaKodeSpecified is set along with ValutaKode because the
            // test later expects EUR to come back.
            var struktur = new RapportOplysningStrukturType
            {
                RapportOplysningNummerIdentifikator = "1001",
                RapportOplysningNavn = "Indestående i bank",
                IdentifikationListe = new[] { new RapportOplysningIdentifikationStrukturType
                {
                    RapportOplysningIdentifikationKvalifikatorKode = "SE", RapportOplysningIdentifikationNavn = "Banken A/S",
                    Identifikator = new RapportOplysningIdentifikationStrukturTypeIdentifikator
                        { Item = "12345678", ItemElementName = ItemChoiceType.VirksomhedSENummerIdentifikator }
                } },
                ReferenceListe = new[] { new RapportOplysningReferenceStrukturType
                    { RapportOplysningReferenceKvalifikatorKode = "KTO", RapportOplysningReferenceTekst = "1234-567890" } },
                MarkeringListe = new[] { new RapportOplysningMarkeringStrukturType
                    { RapportOplysningMarkeringKvalifikatorKode = "MRK", RapportOplysningMarkeringKode = "J" } },
                BeloebListe = new[] { new RapportOplysningBeloebStrukturType
                    { RapportOplysningBeloebKvalifikatorKode = "REN", RapportOplysningBeloeb = 1234.50m, ValutaKode = ValutaKodeType.EUR, ValutaKodeSpecified = true } },
                KvantumListe = new[] { new RapportOplysningKvantumStrukturType
                    { RapportOplysningKvantumKvalifikatorKode = "ANT", RapportOplysningKvantumMaal = 10m, RapportOplysningKvantumEnhedKode = "STK" } },
                ProcentListe = new[] { new RapportOplysningProcentStrukturType
                    { RapportOplysningProcentKvalifikatorKode = "EJA", RapportOplysningProcent = 50m } },
                DatoListe = new[] { new RapportOplysningPeriodeStrukturType
                    { RapportOplysningPeriodeKvalifikatorKode = "IND", Periode = new RapportOplysningPeriodeStrukturTypePeriode { Item = "2019" } } },
            };
            // Nests the struktur in a sequence list, inside a group, inside the person report. The
            // empty HovedOplysningerSvar carries no error structure.
            var answer = new PersonKontrolOplysningHent_OType
            {
                HovedOplysningerSvar = new HovedOplysningerSvarType(),
                KontrolOplysningPersonRapport = new KontrolOplysningPersonRapportType
                {
                    PersonCivilRegistrationIdentifier = "0101701234", PersonName = "Jens Hansen", AarIdentifikator = "2019",
                    RapportOplysningAdresseStruktur = new RapportOplysningAdresseStrukturType { PostalAddressFirstLineText = "Havnegade 1" },
                    RapportOplysningGruppeStrukturListe = new[] { new RapportOplysningGruppeStrukturType
                    {
                        RapportOplysningGruppeIdentifikator = "G10", RapportOplysningGruppeNavn = "Renteindtægter og indestående",
                        RapportOplysningSekvensListe = new[] { new RapportOplysningSekvensStrukturType { RapportOplysningStrukturListe = new[] { struktur } } }
                    } }
                }
            };

            var doc = RoundTrip(answer);

            // With no FejlStrukturType in the answer, the document must report no error.
            Assert.False(doc.Svar.HasError);
            // The person report must become the one and only top-level element, as a
            // StamdataIndholdElement.
            var stamdata = Assert.IsType<StamdataIndholdElement>(Assert.Single(doc.IndholdElements));
            // The expected Tekst joins PersonName with AarIdentifikator in parentheses, giving the
            // name followed by "(2019)".
            Assert.Equal(("0101701234", "Jens Hansen (2019)", "Havnegade 1"), (stamdata.Cpr, stamdata.Tekst, stamdata.Adresse.FirstAdresseLinje));
            // The group appears as the single child of the person element, and its text comes from
            // RapportOplysningGruppeNavn.
            Assert.Equal("Renteindtægter og indestående", Assert.Single(stamdata.IndholdElements).Tekst);
            var sekvens = Assert.Single(doc.SekvensIndholdElements);
            // The sequence text is expected to be the identification name, not the report name.
            Assert.Equal("Banken A/S", sekvens.Tekst);
            var elementer = sekvens.DataElementer;
            // Only the first IdentifikationData is checked, so the assertion still holds if more
            // than one is produced.
            Assert.Equal("12345678", elementer.OfType<IdentifikationData>().First().Identifikator);
            Assert.Equal("1234-567890", elementer.OfType<ReferenceData>().Single().Tekst);
            Assert.Equal("J", elementer.OfType<MarkeringData>().Single().Kode);
            var beloeb = elementer.OfType<BeloebData>().Single();
            // Felt is not part of the answer, so "F110" is expected to come from the mapping
            // loaded in RoundTrip.
            Assert.Equal((1234.50m, "EUR", "F110"), (beloeb.Beloeb, beloeb.ValutaKode, beloeb.Felt));
            var kvantum = elementer.OfType<KvantumData>().Single();
            Assert.Equal((10m, "STK"), (kvantum.Maal, kvantum.EnhedKode));
            Assert.Equal(50m, elementer.OfType<ProcentData>().Single().Procent);
            // The period Item is the string "2019" and must come back as the integer 2019.
            Assert.Equal(2019, elementer.OfType<PeriodeData>().Single().AarIdentifikator);
        }

        [Fact]
        public void ServiceAnswerWithFejlStrukturHasError()
        {
            // The answer carries only an error structure and has no person report.
            var answer = new PersonKontrolOplysningHent_OType
            {
                HovedOplysningerSvar = new HovedOplysningerSvarType
                {
                    SvarStruktur = new object[] { new FejlStrukturType { FejlIdentifikator = "4711", FejlTekst = "Personen findes ikke" } }
                }
            };

            var doc = RoundTrip(answer);

            Assert.True(doc.Svar.HasError);
            // The message is built as "FEJL ", then the FejlIdentifikator, a colon and the
            // FejlTekst.
            Assert.Equal("FEJL 4711: Personen findes ikke", doc.Svar.GetErrorMessage());
        }

        [Fact]
        public void ServiceDeductionReportingIsSetAndRemoved()
        {
            // The field reaches SkatteyderData only through the deduction's Felter list, so the
            // two calls must walk down into it. SetMustIndberet runs before RemoveMustIndberet so
            // that each state is checked in turn.
            var felt = new BeloebFelt { FeltNummer = "460b" };
            var servicefradrag = new Servicefradrag();
            servicefradrag.Felter.Add(felt);
            var skatteyder = new SkatteyderData();
            skatteyder.AddServicefradrag(servicefradrag);

            skatteyder.SetMustIndberet();
            Assert.True(felt.Indberet);
            skatteyder.RemoveMustIndberet();
            Assert.False(felt.Indberet);
        }
    }
}
