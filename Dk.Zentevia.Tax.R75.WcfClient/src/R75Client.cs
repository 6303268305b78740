/*
 * Fetches one person's control information for one year from a WCF service and either returns the
 * reply as XML or merges its amounts into a taxpayer's field list. The constructor builds _client
 * once, with the client certificate and a service certificate chosen by environment. Each fetch
 * builds a new request into _request through BuildHovedOplysningerType,
 * BuildPersonKontrolOplysningHentITypePersonAar and SetupRequest, stores the reply in _response
 * and closes _client. A closed WCF client can't send again, so a second fetch on the same instance
 * fails once the first has closed _client. HentR75 turns call failures into a returned message,
 * while HentR75AsXml logs them and rethrows.
 */
using R75Viewer.Client;
using Dk.Zentevia.Tax.R75.WcfClient.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Dk.Zentevia.Tax.R75.WcfClient
{
  public class R75Client : SKATClient
  {
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof (R75Client));
    /// <summary>
    /// The UTF-8 byte order mark (EF BB BF), compared against the start of serialized output in
    /// RemoveUtf8ByteOrdermarkIfFound.
    /// </summary>
    private static readonly byte[] Preamble = Encoding.UTF8.GetPreamble();
    private readonly PersonKontrolOplysningHentServicePortTypeClient _client;
    /// <summary>
    /// The request and the reply are kept in fields between SetupRequest, the service call and the
    /// processing that follows.
    /// </summary>
    private PersonKontrolOplysningHent_IType _request;
    private PersonKontrolOplysningHent_OType _response;

    /// <summary>
    /// The default message size limit is 4194304 bytes, which is 4 × 1024 × 1024, or 4 MiB, and it
    /// is passed to the base class.
    /// </summary>
    public R75Client(X509Certificate2 certificate, bool isProductionEnvironment) : this(certificate, isProductionEnvironment, 4194304)
    {
    }

    public R75Client(X509Certificate2 certificate, bool isProductionEnvironment, int maxMessageSize) : base(certificate, isProductionEnvironment, maxMessageSize)
    {
      // This check runs after the base constructor, so the base class has already received a null
      // certificate by the time it throws.
      if (certificate == null)
        throw new InvalidOperationException("certificate==null");
      // The binding and the endpoint address come from the base class, and the address depends on
      // the environment flag.
      this._client = new PersonKontrolOplysningHentServicePortTypeClient(this.CreateCustomBinding(), this.GetEndpointAddress(isProductionEnvironment));
      this._client.ClientCredentials.ClientCertificate.Certificate = certificate;
      LogClientCertificateStateIfNotNull(this._client);
      this._client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.None;
      if (isProductionEnvironment)
        this._client.ClientCredentials.ServiceCertificate.DefaultCertificate = this.GetProdCert();
      else
        this._client.ClientCredentials.ServiceCertificate.DefaultCertificate = this.GetTestCert();
      LogServerDefaultCertificateStateIfNotNull(this._client);
      // The behavior is added last, after all credentials are set.
      this._client.Endpoint.Behaviors.Add(new MyEndpointBehavior());
    }

    private static void LogServerDefaultCertificateStateIfNotNull(PersonKontrolOplysningHentServicePortTypeClient client)
    {
      X509Certificate2 certificate = client.ClientCredentials.ServiceCertificate.DefaultCertificate;
      if (certificate == null)
        return;
      R75Client.Log.Info("DefaultCertifikat.FriendlyName: " + certificate.FriendlyName);
      R75Client.Log.Info("DefaultCertifikat.ToString: " + certificate.ToString());
      R75Client.Log.Info("DefaultCertifikat.SerialNumber: " + certificate.SerialNumber);
      R75Client.Log.Info("DefaultCertifikat.PublicKey: " + certificate.PublicKey);
      R75Client.Log.Info("DefaultCertifikat.GetExpirationDateString: " + certificate.GetExpirationDateString());
    }

    private static void LogClientCertificateStateIfNotNull(PersonKontrolOplysningHentServicePortTypeClient client)
    {
      X509Certificate2 certificate = client.ClientCredentials.ClientCertificate.Certificate;
      if (certificate == null)
        return;
      R75Client.Log.Info("R75Client X509Certificate2");
      R75Client.Log.Info("Endpoint: " + client.Endpoint);
      R75Client.Log.Info("Certifikat.FriendlyName: " + certificate.FriendlyName);
      R75Client.Log.Info("Certifikat.ToString: " + certificate.ToString());
      R75Client.Log.Info("Certifikat.SerialNumber: " + certificate.SerialNumber);
      R75Client.Log.Info("Certifikat.PublicKey: " + certificate.PublicKey);
      R75Client.Log.Info("Certifikat.GetExpirationDateString: " + certificate.GetExpirationDateString());
    }

    /// <summary>
    /// Sends one request for cpr and year, with cvr_se as an optional SE number, and returns the
    /// reply as XML. A failure of the call is logged and rethrown unchanged. _client is closed in
    /// the finally block whether the call succeeded or not.
    /// </summary>
    public string HentR75AsXml(int year, string cvr_se, string cpr, SkatteyderData skatteyder, DateTime appStarted, string logPath)
    {
      HovedOplysningerType ho = R75Client.BuildHovedOplysningerType();
      PersonKontrolOplysningHent_ITypePersonAar paar = R75Client.BuildPersonKontrolOplysningHentITypePersonAar(year, cpr);
      this.SetupRequest(cvr_se, ho, paar);
      try
      {
        try
        {
          this._response = this._client.getPersonKontrolOplysningHent(this._request);
        }
        catch (Exception ex)
        {
          R75Client.Log.Error(ex);
          throw;
        }
        // The UTF-8 writer emits a BOM, and this variant strips it, so the returned string doesn't
        // start with U+FEFF.
        string data = R75Client.SerializeAsXmlAssumingBom(this._response);
        R75Client.LogRawXml(data);
        return data;
      }
      finally
      {
        this._client.Close();
      }
    }

    private static void LogRawXml(string hentR75AsXml)
    {
      R75Client.Log.Debug("R75AsXml, begin");
      R75Client.Log.Debug(hentR75AsXml);
      R75Client.Log.Debug("R75AsXml, end");
    }

    private static HovedOplysningerType BuildHovedOplysningerType()
    {
      // Each request gets a new GUID transaction id and the current UTC time.
      // TransaktionTidSpecified must be true, or XmlSerializer leaves TransaktionTid out of the
      // message.
      return new HovedOplysningerType()
      {
        TransaktionIdentifikator = Guid.NewGuid().ToString(),
        TransaktionTid = DateTime.UtcNow,
        TransaktionTidSpecified = true
      };
    }

    /// <summary>
    /// Merges the reply into skatteyder by copying in the CPR and name and writing each item of
    /// group "20" onto the field of skatteyder.Selvangivelse.Felter with the same number. A field
    /// is created when none has that number. The method returns "" on success; otherwise it returns
    /// a message built from the caught exception or from the first error in the reply. A failed
    /// service call does not throw.
    /// </summary>
    public string HentR75(int year, string cvr_se, string cpr, SkatteyderData skatteyder, DateTime appStarted, string logPath)
    {
      string errorMessage = "";
      // The caller's list is changed in place, so fields added below show up in
      // skatteyder.Selvangivelse.
      List<Felt> felter = skatteyder.Selvangivelse.Felter;
      HovedOplysningerType ho = R75Client.BuildHovedOplysningerType();
      PersonKontrolOplysningHent_ITypePersonAar paar = R75Client.BuildPersonKontrolOplysningHentITypePersonAar(year, cpr);
      this.SetupRequest(cvr_se, ho, paar);
      try
      {
        R75Client.Log.Info("getPersonKontrolOplysningHent(request), params:");
        R75Client.Log.Info("HovedOplysninger.TransaktionIdentifikator: " + this._request.HovedOplysninger.TransaktionIdentifikator);
        R75Client.Log.Info("HovedOplysninger.TransaktionTid: " + this._request.HovedOplysninger.TransaktionTid);
        R75Client.Log.Info("HovedOplysninger.transaktionTidFieldSpecified: " + Convert.ToString(this._request.HovedOplysninger.TransaktionTidSpecified));
        R75Client.Log.Info("PersonAar.PersonCivilRegistrationIdentifier: " + this._request.PersonAar.PersonCivilRegistrationIdentifier);
        R75Client.Log.Info("PersonAar.AarIdentifikator: " + this._request.PersonAar.AarIdentifikator);
        R75Client.Log.Info("PersonAar.VirksomhedSENummerIdentifikator: " + this._request.VirksomhedSENummerIdentifikator);
        // Close runs only after a successful call. When the call throws, the handlers below run
        // and _client is not closed.
        this._response = this._client.getPersonKontrolOplysningHent(this._request);
        this._client.Close();
      }
      catch (FaultException ex)
      {
        R75Client.Log.Error("HentR75 FaultException cpr: " + cpr);
        R75Client.Log.Error("SOAPFault->");
        R75Client.Log.Error("Code: " + ex.Code);
        R75Client.Log.Error("Message: " + ex.Message);
        R75Client.Log.Error("Reason: " + ex.Reason);
        // Inside this handler, _response holds a reply only if an earlier fetch on this instance
        // stored one. Otherwise the message falls back to ex.Message.
        if (this._response != null)
        {
          R75Client.Log.Error("SvarStruktur: " + this._response.HovedOplysningerSvar.SvarStruktur);
          errorMessage = "FaultException: " + this._response.HovedOplysningerSvar.SvarStruktur;
        }
        else
        {
          R75Client.Log.Error("Hent R75 fejlede med følgende fejl: " + ex.Message);
          errorMessage = "HentR75 fejlede med følgende fejl: " + ex.Message;
        }
      }
      catch (MessageSecurityException ex)
      {
        R75Client.Log.Error("HentR75, MessageSecurityException: " + ex.Message);
        errorMessage = "HentR75 MessageSecurityException: " + ex.Message;
      }
      catch (Exception ex)
      {
        R75Client.Log.Error("HentR75, Exception: " + ex.Message);
        errorMessage = "HentR75 Exception: " + ex.Message;
      }
      // Error entries take precedence. If SvarStruktur has any, errorMessage becomes the first
      // one's identifier and text (for example, 12 with text T gives "12 T") and no fields are
      // touched.
      if (this._response != null)
      {
        int svarStrukturCount = this._response.HovedOplysningerSvar.SvarStruktur.Count<object>();
        R75Client.Log.Info("HentR75, respons SvarStruktur.Count: " + svarStrukturCount);
        bool hasFejl = false;
        if (svarStrukturCount > 0)
        {
          foreach (FejlStrukturType fejlStrukturType in this._response.HovedOplysningerSvar.SvarStruktur.Cast<FejlStrukturType>())
            R75Client.Log.Error("HentR75, respons FejlIdentifikator: " + fejlStrukturType.FejlIdentifikator + ": " + fejlStrukturType.FejlTekst);
          hasFejl = true;
          // Every entry is treated as a FejlStrukturType, both in the logging loop and here.
          FejlStrukturType firstFejl = (FejlStrukturType) this._response.HovedOplysningerSvar.SvarStruktur[0];
          errorMessage = firstFejl.FejlIdentifikator + " " + firstFejl.FejlTekst;
        }
        if (!hasFejl)
        {
          // The CPR and name from the reply replace whatever the caller had put in skatteyder.
          skatteyder.CPR = this._response.KontrolOplysningPersonRapport.PersonCivilRegistrationIdentifier;
          skatteyder.Navn = this._response.KontrolOplysningPersonRapport.PersonName;
          R75Client.Log.Info("HentR75 OK, skatteyder.CPR: " + skatteyder.CPR);
          R75Client.Log.Info("HentR75 OK, skatteyder.Navn: " + skatteyder.Navn);
          // Only group "20" is merged. A reply without a report, or without that group, changes
          // only CPR and name.
          RapportOplysningGruppeStrukturType selvangivelser = this.FindSelvangivelser(this._response);
          if (selvangivelser != null)
          {
            foreach (RapportOplysningSekvensStrukturType oplysningSekvensStruktur in selvangivelser.RapportOplysningSekvensListe)
            {
              foreach (RapportOplysningStrukturType oplysningStruktur in oplysningSekvensStruktur.RapportOplysningStrukturListe)
              {
                BeloebFelt felt = null;
                // An item with no "SFE" reference gets the number "", so all such items in one
                // reply merge into a single field with an empty number.
                string feltNummer = this.GetFeltNummer(oplysningStruktur);
                // This foreach casts every element of felter to BeloebFelt. The scan doesn't stop
                // at a match, so with duplicate numbers the last matching field is the one
                // updated.
                foreach (BeloebFelt existingFelt in felter)
                {
                  if (existingFelt.FeltNummer == feltNummer)
                    felt = existingFelt;
                }
                // The new field is appended to felter, so a later item with the same number in
                // this reply finds and updates it instead of adding a second one.
                if (felt == null)
                {
                  felt = new BeloebFelt();
                  felt.FeltNummer = feltNummer;
                  felter.Add(felt);
                }
                // The field is updated in place, and the returned reference is not needed.
                this.OverfoerStrukturTilFelt(oplysningStruktur, felt);
              }
            }
          }
        }
      }
      R75Client.Log.Info("HentR75 (END)");
      return errorMessage;
    }

    private void SetupRequest(string cvr_se, HovedOplysningerType ho, PersonKontrolOplysningHent_ITypePersonAar paar)
    {
      this._request = new PersonKontrolOplysningHent_IType();
      this._request.HovedOplysninger = ho;
      this._request.PersonAar = paar;
      // An empty SE number becomes null. XmlSerializer leaves a null element out, so "" and null
      // produce the same request.
      if (string.IsNullOrEmpty(cvr_se))
        this._request.VirksomhedSENummerIdentifikator = null;
      else
        this._request.VirksomhedSENummerIdentifikator = cvr_se;
    }

    private static PersonKontrolOplysningHent_ITypePersonAar BuildPersonKontrolOplysningHentITypePersonAar(int year, string cpr)
    {
      return new PersonKontrolOplysningHent_ITypePersonAar()
      {
        PersonCivilRegistrationIdentifier = cpr,
        AarIdentifikator = Convert.ToString(year)
      };
    }

    /// <summary>
    /// Returns the first group whose identifier is "20", or null when the reply has no report or no
    /// such group.
    /// </summary>
    private RapportOplysningGruppeStrukturType FindSelvangivelser(PersonKontrolOplysningHent_OType response)
    {
      if (response.KontrolOplysningPersonRapport != null)
      {
        foreach (RapportOplysningGruppeStrukturType oplysningGruppeStruktur in response.KontrolOplysningPersonRapport.RapportOplysningGruppeStrukturListe)
        {
          if (oplysningGruppeStruktur.RapportOplysningGruppeIdentifikator == "20")
            return oplysningGruppeStruktur;
        }
      }
      return null;
    }

    /// <summary>
    /// Copies one item into felt. The "HFS" marking sets RubrikNummer, and it sets Tekst only while
    /// Tekst is still empty. Amounts with the qualifiers "SIB", "SAB" and "KTB" go to SidsteAar,
    /// TidligereSelvangivet and Konteret. When several entries share a qualifier, the last one
    /// wins. Other qualifiers leave the existing values as they are.
    /// </summary>
    private Felt OverfoerStrukturTilFelt(RapportOplysningStrukturType struktur, BeloebFelt felt)
    {
      foreach (RapportOplysningMarkeringStrukturType oplysningMarkeringStrukturType in struktur.MarkeringListe)
      {
        if (oplysningMarkeringStrukturType.RapportOplysningMarkeringKvalifikatorKode == "HFS")
        {
          felt.RubrikNummer = oplysningMarkeringStrukturType.RapportOplysningMarkeringKode;
          if (string.IsNullOrEmpty(felt.Tekst))
            felt.Tekst = oplysningMarkeringStrukturType.RapportOplysningMarkeringTekst;
        }
      }
      foreach (RapportOplysningBeloebStrukturType oplysningBeloebStrukturType in struktur.BeloebListe)
      {
        if (oplysningBeloebStrukturType.RapportOplysningBeloebKvalifikatorKode == "SIB")
        {
          // An amount whose currency is specified and isn't DKK gets the currency code appended,
          // so an EUR amount becomes the value from DecimalSeparator followed by " EUR".
          felt.SidsteAar = ApFun.DecimalSeparator(oplysningBeloebStrukturType.RapportOplysningBeloeb.ToString());
          if (oplysningBeloebStrukturType.ValutaKodeSpecified && oplysningBeloebStrukturType.ValutaKode != ValutaKodeType.DKK)
            felt.SidsteAar = felt.SidsteAar + " " + oplysningBeloebStrukturType.ValutaKode.ToString();
        }
        if (oplysningBeloebStrukturType.RapportOplysningBeloebKvalifikatorKode == "SAB")
        {
          felt.TidligereSelvangivet = ApFun.DecimalSeparator(oplysningBeloebStrukturType.RapportOplysningBeloeb.ToString());
          if (oplysningBeloebStrukturType.ValutaKodeSpecified && oplysningBeloebStrukturType.ValutaKode != ValutaKodeType.DKK)
            felt.TidligereSelvangivet = felt.TidligereSelvangivet + " " + oplysningBeloebStrukturType.ValutaKode.ToString();
        }
        if (oplysningBeloebStrukturType.RapportOplysningBeloebKvalifikatorKode == "KTB")
        {
          felt.Konteret = ApFun.DecimalSeparator(oplysningBeloebStrukturType.RapportOplysningBeloeb.ToString());
          if (oplysningBeloebStrukturType.ValutaKodeSpecified && oplysningBeloebStrukturType.ValutaKode != ValutaKodeType.DKK)
            felt.Konteret = felt.Konteret + " " + oplysningBeloebStrukturType.ValutaKode.ToString();
        }
      }
      this.SetIndberet(felt);
      return felt;
    }

    private void SetIndberet(BeloebFelt felt)
    {
    }

    /// <summary>
    /// The field number is the text of the first reference with qualifier "SFE", or "" when there
    /// is none.
    /// </summary>
    private string GetFeltNummer(RapportOplysningStrukturType struktur)
    {
      foreach (RapportOplysningReferenceStrukturType oplysningReferenceStrukturType in struktur.ReferenceListe)
      {
        if (oplysningReferenceStrukturType.RapportOplysningReferenceKvalifikatorKode == "SFE")
          return oplysningReferenceStrukturType.RapportOplysningReferenceTekst;
      }
      return "";
    }

    /// <summary>
    /// The port name supplied to the base class.
    /// </summary>
    protected override string GetPort()
    {
      return "PersonKontrolOplysningHentServicePort";
    }

    public static string UTF8ByteArrayToString(byte[] characters)
    {
      return Encoding.UTF8.GetString(characters);
    }

    /// <summary>
    /// Serializes any object with XmlSerializer into UTF-8 bytes and decodes them. GetString keeps
    /// the BOM written by the UTF-8 writer, so the string starts with U+FEFF.
    /// </summary>
    public static string SerializeAsXml(object pObject)
    {
      using (XmlTextWriter xmlTextWriter = new XmlTextWriter(new MemoryStream(), Encoding.UTF8))
      {
        new XmlSerializer(pObject.GetType()).Serialize(xmlTextWriter, pObject);
        // This cast holds because the writer was created over a MemoryStream above.
        return R75Client.UTF8ByteArrayToString(((MemoryStream) xmlTextWriter.BaseStream).ToArray());
      }
    }

    /// <summary>
    /// Drops a leading UTF-8 BOM, so the bytes EF BB BF 3C 61 become 3C 61. An array no longer than
    /// the BOM, such as exactly EF BB BF, is returned unchanged. So is an array whose first bytes
    /// differ from the BOM.
    /// </summary>
    private static byte[] RemoveUtf8ByteOrdermarkIfFound(byte[] characters)
    {
      if (characters.Length <= R75Client.Preamble.Length)
        return characters;
      for (int index = 0; index < R75Client.Preamble.Length; ++index)
      {
        if (characters[index] != R75Client.Preamble[index])
          return characters;
      }
      return characters.Skip(R75Client.Preamble.Length).ToArray();
    }

    /// <summary>
    /// Works the same as SerializeAsXml but strips the BOM before decoding, so the string doesn't
    /// begin with U+FEFF.
    /// </summary>
    public static string SerializeAsXmlAssumingBom(object pObject)
    {
      using (XmlTextWriter xmlTextWriter = new XmlTextWriter(new MemoryStream(), Encoding.UTF8))
      {
        new XmlSerializer(pObject.GetType()).Serialize(xmlTextWriter, pObject);
        return R75Client.UTF8ByteArrayToString(R75Client.RemoveUtf8ByteOrdermarkIfFound(((MemoryStream) xmlTextWriter.BaseStream).ToArray()));
      }
    }
  }
}
