/*
 * Calls the PersonKontrolOplysningHent operation over WCF and maps its answer onto plain objects.
 * A caller passes an input object to the client's public getPersonKontrolOplysningHent, which
 * wraps it in a request message, sends it through the channel that ClientBase manages, and unwraps
 * the body of the response. The answer holds a header with advis and error items, and a person
 * report of groups, each holding sequences of report lines with typed value lists. XmlSerializer
 * reads and writes purely by the names, namespaces, orders and choice enums given here, so they
 * must match the service's schema exactly.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace R75Viewer.Client
{
  // WCF proxy of the PersonKontrolOplysningHent service (document/literal, bare messages,
  // XmlSerializerFormat), with the answer's data classes that the client and the model's parser read.

  [ServiceContract(Namespace = "urn:oio:skat:personskat:ws:1.0.0", ConfigurationName = "R75Viewer.Client.PersonKontrolOplysningHentServicePortType")]
  public interface PersonKontrolOplysningHentServicePortType
  {
    /// <summary>
    /// ReplyAction "*" accepts a reply whatever its SOAP action. SupportFaults makes XmlSerializer
    /// read fault details as well as normal replies.
    /// </summary>
    [OperationContract(Action = "urn:getPersonKontrolOplysningHent", ReplyAction = "*")]
    [XmlSerializerFormat(SupportFaults = true)]
    getPersonKontrolOplysningHentResponse getPersonKontrolOplysningHent(getPersonKontrolOplysningHentRequest request);
  }

  /// <summary>
  /// Not wrapped, so the input element itself is the SOAP body, with no operation element around
  /// it.
  /// </summary>
  [MessageContract(IsWrapped = false)]
  public class getPersonKontrolOplysningHentRequest
  {
    /// <summary>
    /// Order 0 on the only body member; the namespace is the one the service expects on the input
    /// element.
    /// </summary>
    [MessageBodyMember(Namespace = "urn:oio:skat:personskat:ws:1.0.0", Order = 0)]
    public PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I;

    /// <summary>
    /// Lets the message be created empty and its body field set afterwards.
    /// </summary>
    public getPersonKontrolOplysningHentRequest()
    {
    }

    /// <summary>
    /// Used by the public typed call to wrap the caller's input in one step.
    /// </summary>
    public getPersonKontrolOplysningHentRequest(PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I)
    {
      this.PersonKontrolOplysningHent_I = PersonKontrolOplysningHent_I;
    }
  }

  /// <summary>
  /// Also unwrapped: the output element is read straight from the SOAP body.
  /// </summary>
  [MessageContract(IsWrapped = false)]
  public class getPersonKontrolOplysningHentResponse
  {
    /// <summary>
    /// If the reply body lacks this element, the field stays null and the typed call returns null.
    /// </summary>
    [MessageBodyMember(Namespace = "urn:oio:skat:personskat:ws:1.0.0", Order = 0)]
    public PersonKontrolOplysningHent_OType PersonKontrolOplysningHent_O;
  }

  /// <summary>
  /// Joins the service contract and IClientChannel, so a channel made from a factory can both call
  /// the service and be opened, closed or aborted.
  /// </summary>
  public interface PersonKontrolOplysningHentServicePortTypeChannel : PersonKontrolOplysningHentServicePortType, IClientChannel
  {
  }

  /// <summary>
  /// ClientBase owns the channel's lifetime; callers should close or abort the client when done
  /// with it.
  /// </summary>
  public class PersonKontrolOplysningHentServicePortTypeClient : ClientBase<PersonKontrolOplysningHentServicePortType>, PersonKontrolOplysningHentServicePortType
  {
    /// <summary>
    /// The only constructor, so binding and address always come from code, never from a
    /// configuration endpoint.
    /// </summary>
    public PersonKontrolOplysningHentServicePortTypeClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
    {
    }

    getPersonKontrolOplysningHentResponse PersonKontrolOplysningHentServicePortType.getPersonKontrolOplysningHent(getPersonKontrolOplysningHentRequest request)
    {
      // Forwards the message unchanged to the channel, which serializes it and waits for the
      // reply.
      return this.Channel.getPersonKontrolOplysningHent(request);
    }

    /// <summary>
    /// Typed entry point that hides the message classes from callers.
    /// </summary>
    public PersonKontrolOplysningHent_OType getPersonKontrolOplysningHent(PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I)
    {
      getPersonKontrolOplysningHentRequest request = new getPersonKontrolOplysningHentRequest(PersonKontrolOplysningHent_I);
      // The cast is needed because the message-based method is implemented explicitly and is
      // reachable only through the interface.
      return ((PersonKontrolOplysningHentServicePortType) this).getPersonKontrolOplysningHent(request).PersonKontrolOplysningHent_O;
    }
  }

  /// <summary>
  /// Anonymous, so the type is written inline under its PersonAar element, not as a named schema
  /// type.
  /// </summary>
  [Serializable]
  [XmlType(AnonymousType = true, Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class PersonKontrolOplysningHent_ITypePersonAar
  {
    /// <summary>
    /// Once a member of a type sets Order, XmlSerializer requires every serialized member of that
    /// type to set it, so all members here carry one.
    /// </summary>
    [XmlElement(Namespace = "http://rep.oio.dk/cpr.dk/xml/schemas/core/2005/03/18/", Order = 0)]
    public string PersonCivilRegistrationIdentifier { get; set; }

    /// <summary>
    /// Held as a string; the gYear data type only labels it in XML, so the caller supplies the year
    /// text in that form.
    /// </summary>
    [XmlElement(DataType = "gYear", Namespace = "http://rep.oio.dk/oib/dato.tid.maal/xml.schema/", Order = 1)]
    public string AarIdentifikator { get; set; }
  }

  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class PersonKontrolOplysningHent_OType
  {
    /// <summary>
    /// The header of the answer, in the shared context namespace.
    /// </summary>
    [XmlElement(Namespace = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/", Order = 0)]
    public HovedOplysningerSvarType HovedOplysningerSvar { get; set; }

    /// <summary>
    /// Without its own namespace this element takes the type's namespace.
    /// </summary>
    [XmlElement(Order = 1)]
    public KontrolOplysningPersonRapportType KontrolOplysningPersonRapport { get; set; }
  }

  /// <summary>
  /// Header of the answer; the array initializer means an absent list reads as empty, not null.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/")]
  public class HovedOplysningerSvarType
  {
    /// <summary>Advis and error items; always written, since the parser requires the element.</summary>
    [XmlArray(Order = 0)]
    [XmlArrayItem("AdvisStruktur", typeof (AdvisStrukturType), IsNullable = false)]
    [XmlArrayItem("FejlStruktur", typeof (FejlStrukturType), IsNullable = false)]
    public object[] SvarStruktur { get; set; } = new object[0];
  }

  /// <summary>
  /// One advisory message: an identifier and its text.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/")]
  public class AdvisStrukturType
  {
    /// <summary>
    /// Identifier first, then text; the order is fixed by the schema.
    /// </summary>
    [XmlElement(Order = 0)]
    public string AdvisIdentifikator { get; set; }

    [XmlElement(Order = 1)]
    public string AdvisTekst { get; set; }
  }

  /// <summary>
  /// One error returned by the service, with the same shape as an advis.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/")]
  public class FejlStrukturType
  {
    /// <summary>
    /// Error identifier, read before its text.
    /// </summary>
    [XmlElement(Order = 0)]
    public string FejlIdentifikator { get; set; }

    [XmlElement(Order = 1)]
    public string FejlTekst { get; set; }
  }

  /// <summary>
  /// The report for one person and year: identity, name, year, address, then the groups.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class KontrolOplysningPersonRapportType
  {
    /// <summary>
    /// Person identifier as the service returns it, in the civil-registration namespace.
    /// </summary>
    [XmlElement(Namespace = "http://rep.oio.dk/cpr.dk/xml/schemas/core/2005/03/18/", Order = 0)]
    public string PersonCivilRegistrationIdentifier { get; set; }

    [XmlElement(Namespace = "http://rep.oio.dk/itst.dk/xml/schemas/2006/01/17/", Order = 1)]
    public string PersonName { get; set; }

    /// <summary>
    /// Year of the report as text, in the same gYear form as the request.
    /// </summary>
    [XmlElement(DataType = "gYear", Namespace = "http://rep.oio.dk/oib/dato.tid.maal/xml.schema/", Order = 2)]
    public string AarIdentifikator { get; set; }

    /// <summary>
    /// Address block; stays null if the service sends none.
    /// </summary>
    [XmlElement(Order = 3)]
    public RapportOplysningAdresseStrukturType RapportOplysningAdresseStruktur { get; set; }

    /// <summary>
    /// Group list; the empty initializer keeps readers safe when the element is missing.
    /// </summary>
    [XmlArray(Order = 4)]
    [XmlArrayItem("RapportOplysningGruppeStruktur", IsNullable = false)]
    public RapportOplysningGruppeStrukturType[] RapportOplysningGruppeStrukturListe { get; set; } = new RapportOplysningGruppeStrukturType[0];
  }

  /// <summary>
  /// Postal address as six free-text lines; any of them may be null.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class RapportOplysningAdresseStrukturType
  {
    /// <summary>
    /// Each line is in the dkcc address namespace; the order follows the schema.
    /// </summary>
    [XmlElement(Namespace = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/", Order = 0)]
    public string PostalAddressFirstLineText { get; set; }

    [XmlElement(Namespace = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/", Order = 1)]
    public string PostalAddressSecondLineText { get; set; }

    [XmlElement(Namespace = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/", Order = 2)]
    public string PostalAddressThirdLineText { get; set; }

    [XmlElement(Namespace = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/", Order = 3)]
    public string PostalAddressFourthLineText { get; set; }

    [XmlElement(Namespace = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/", Order = 4)]
    public string PostalAddressFifthLineText { get; set; }

    [XmlElement(Namespace = "http://rep.oio.dk/ebxml/xml/schemas/dkcc/2005/05/19/", Order = 5)]
    public string PostalAddressSixthLineText { get; set; }
  }

  /// <summary>
  /// A named group of report data; its sequences hold the report lines.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class RapportOplysningGruppeStrukturType
  {
    /// <summary>
    /// Group identifier in the personskat data namespace, not the service namespace.
    /// </summary>
    [XmlElement(Namespace = "urn:oio:skat:personskat:1.0.0", Order = 0)]
    public string RapportOplysningGruppeIdentifikator { get; set; }

    [XmlElement(Namespace = "urn:oio:skat:personskat:1.0.0", Order = 1)]
    public string RapportOplysningGruppeNavn { get; set; }

    /// <summary>
    /// Sequences in this group, read in document order.
    /// </summary>
    [XmlArray(Order = 2)]
    [XmlArrayItem("RapportOplysningSekvensStruktur", IsNullable = false)]
    public RapportOplysningSekvensStrukturType[] RapportOplysningSekvensListe { get; set; } = new RapportOplysningSekvensStrukturType[0];
  }

  /// <summary>
  /// One sequence, a run of report lines that belong together.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class RapportOplysningSekvensStrukturType
  {
    /// <summary>
    /// Empty by default, so a sequence without lines yields an empty array.
    /// </summary>
    [XmlArray(Order = 0)]
    [XmlArrayItem("RapportOplysningStruktur", IsNullable = false)]
    public RapportOplysningStrukturType[] RapportOplysningStrukturListe { get; set; } = new RapportOplysningStrukturType[0];
  }

  /// <summary>
  /// One report line. The parser reads all seven lists without a null check, so they are always
  /// written, empty when there is nothing.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class RapportOplysningStrukturType
  {
    /// <summary>
    /// Number of the report line, used to identify it.
    /// </summary>
    [XmlElement(Namespace = "urn:oio:skat:personskat:1.0.0", Order = 0)]
    public string RapportOplysningNummerIdentifikator { get; set; }

    [XmlElement(Namespace = "urn:oio:skat:personskat:1.0.0", Order = 1)]
    public string RapportOplysningNavn { get; set; }

    /// <summary>
    /// Identification entries; each carries one identifier of a chosen kind.
    /// </summary>
    [XmlArray(Order = 2)]
    [XmlArrayItem("RapportOplysningIdentifikationStruktur", IsNullable = false)]
    public RapportOplysningIdentifikationStrukturType[] IdentifikationListe { get; set; } = new RapportOplysningIdentifikationStrukturType[0];

    [XmlArray(Order = 3)]
    [XmlArrayItem("RapportOplysningReferenceStruktur", IsNullable = false)]
    public RapportOplysningReferenceStrukturType[] ReferenceListe { get; set; } = new RapportOplysningReferenceStrukturType[0];

    [XmlArray(Order = 4)]
    [XmlArrayItem("RapportOplysningMarkeringStruktur", IsNullable = false)]
    public RapportOplysningMarkeringStrukturType[] MarkeringListe { get; set; } = new RapportOplysningMarkeringStrukturType[0];

    /// <summary>
    /// Amount entries of the line.
    /// </summary>
    [XmlArray(Order = 5)]
    [XmlArrayItem("RapportOplysningBeloebStruktur", IsNullable = false)]
    public RapportOplysningBeloebStrukturType[] BeloebListe { get; set; } = new RapportOplysningBeloebStrukturType[0];

    [XmlArray(Order = 6)]
    [XmlArrayItem("RapportOplysningKvantumStruktur", IsNullable = false)]
    public RapportOplysningKvantumStrukturType[] KvantumListe { get; set; } = new RapportOplysningKvantumStrukturType[0];

    [XmlArray(Order = 7)]
    [XmlArrayItem("RapportOplysningProcentStruktur", IsNullable = false)]
    public RapportOplysningProcentStrukturType[] ProcentListe { get; set; } = new RapportOplysningProcentStrukturType[0];

    /// <summary>
    /// Period entries; the property name differs from the XML item name, which is what the service
    /// sends.
    /// </summary>
    [XmlArray(Order = 8)]
    [XmlArrayItem("RapportOplysningPeriodeStruktur", IsNullable = false)]
    public RapportOplysningPeriodeStrukturType[] DatoListe { get; set; } = new RapportOplysningPeriodeStrukturType[0];
  }

  /// <summary>The identifier of an identification: exactly one of the kinds below.</summary>
  [Serializable]
  [XmlType(AnonymousType = true, Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  public class RapportOplysningIdentifikationStrukturTypeIdentifikator
  {
    /// <summary>
    /// The single Item is written under whichever of these element names ItemElementName selects,
    /// and on reading, ItemElementName records which one arrived.
    /// </summary>
    [XmlElement("AuthorityCode", typeof (string), Namespace = "http://rep.oio.dk/cpr.dk/xml/schemas/core/2002/06/28/")]
    [XmlElement("CVRnumberIdentifier", typeof (string), Namespace = "http://rep.oio.dk/cvr.dk/xml/schemas/2005/03/22/")]
    [XmlElement("PersonCivilRegistrationIdentifier", typeof (string), Namespace = "http://rep.oio.dk/cpr.dk/xml/schemas/core/2005/03/18/")]
    [XmlElement("SkattecenterKodeIdentifikator", typeof (string), Namespace = "urn:oio:skat:personskat:1.0.0")]
    [XmlElement("VirksomhedSENummerIdentifikator", typeof (string), Namespace = "http://rep.oio.dk/skat.dk/motor/class/virksomhed/xml/schemas/20080401/")]
    [XmlChoiceIdentifier("ItemElementName")]
    public string Item { get; set; }

    /// <summary>
    /// Ignored, because the choice is shown by the element's name, not by an element of its own.
    /// </summary>
    [XmlIgnore]
    public ItemChoiceType ItemElementName { get; set; }
  }

  /// <summary>
  /// Kept out of the schema, since it only tells the serializer which element name goes with Item.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0", IncludeInSchema = false)]
  public enum ItemChoiceType
  {
    /// <summary>
    /// The "namespace:name" form lets the serializer match both the namespace and the local name of
    /// the element.
    /// </summary>
    [XmlEnum("http://rep.oio.dk/cpr.dk/xml/schemas/core/2002/06/28/:AuthorityCode")]
    AuthorityCode,
    [XmlEnum("http://rep.oio.dk/cvr.dk/xml/schemas/2005/03/22/:CVRnumberIdentifier")]
    CVRnumberIdentifier,
    [XmlEnum("http://rep.oio.dk/cpr.dk/xml/schemas/core/2005/03/18/:PersonCivilRegistrationIdentifier")]
    PersonCivilRegistrationIdentifier,
    [XmlEnum("urn:oio:skat:personskat:1.0.0:SkattecenterKodeIdentifikator")]
    SkattecenterKodeIdentifikator,
    [XmlEnum("http://rep.oio.dk/skat.dk/motor/class/virksomhed/xml/schemas/20080401/:VirksomhedSENummerIdentifikator")]
    VirksomhedSENummerIdentifikator,
  }

  /// <summary>Which element of a DateIntervalType each of its items is.</summary>
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/xkom.dk/xml/schemas/2007/09/01/", IncludeInSchema = false)]
  public enum ItemsChoiceType
  {
    /// <summary>
    /// No XmlEnum is needed, because the DurationMeasure element has no namespace of its own,
    /// unlike the two dates.
    /// </summary>
    DurationMeasure,
    [XmlEnum("http://rep.oio.dk/xkom.dk/xml/schemas/2007/04/15/:EndDate")]
    EndDate,
    [XmlEnum("http://rep.oio.dk/xkom.dk/xml/schemas/2006/09/01/:StartDate")]
    StartDate,
  }

  /// <summary>
  /// Quarter code; the enum names cannot start with a digit, so XmlEnum maps each to its digit.
  /// </summary>
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/oib/oekonomi.skat/xml.schema/")]
  public enum KvartalKodeType
  {
    /// <summary>
    /// Item1 is written as "1", and reading "1" gives Item1.
    /// </summary>
    [XmlEnum("1")] Item1,
    [XmlEnum("2")] Item2,
    [XmlEnum("3")] Item3,
    [XmlEnum("4")] Item4,
  }

  /// <summary>ISO 4217 currency codes.</summary>
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/skat.dk/TSE/angivelse/xml/schemas/2006/09/01/")]
  public enum ValutaKodeType
  {
    /// <summary>
    /// Member names are the serialized values, so renaming one changes the XML that is written and
    /// accepted.
    /// </summary>
    AED, AFN, ALL, AMD, ANG, AOA, ARS, AUD, AWG, AZN, BAM, BBD, BDT, BGN, BHD, BIF, BMD, BND, BOB, BRL,
    BSD, BTN, BWP, BYN, BZD, CAD, CDF, CHF, CLP, CNY, COP, CRC, CUP, CVE, CZK, DJF, DKK, DOP, DZD, EGP,
    ERN, ETB, EUR, FJD, FKP, GBP, GEL, GHS, GIP, GMD, GNF, GTQ, GYD, HKD, HNL, HRK, HTG, HUF, IDR, ILS,
    INR, IQD, IRR, ISK, JMD, JOD, JPY, KES, KGS, KHR, KMF, KPW, KRW, KWD, KYD, KZT, LAK, LBP, LKR, LRD,
    LSL, LYD, MAD, MDL, MGA, MKD, MMK, MNT, MOP, MRU, MUR, MVR, MWK, MXN, MYR, MZN, NAD, NGN, NIO, NOK,
    NPR, NZD, OMR, PAB, PEN, PGK, PHP, PKR, PLN, PYG, QAR, RON, RSD, RUB, RWF, SAR, SBD, SCR, SDG, SEK,
    SGD, SHP, SLL, SOS, SRD, SSP, STN, SYP, SZL, THB, TJS, TMT, TND, TOP, TRY, TTD, TWD, TZS, UAH, UGX,
    USD, UYU, UZS, VES, VND, VUV, WST, XAF, XCD, XOF, XPF, YER, ZAR, ZMW, ZWL,
  }
}
