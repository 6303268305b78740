/*
 * Builds the WCF pieces a derived client needs to call a SOAP gateway over HTTPS with
 * mutual-certificate message security. A subclass supplies the service path segment through
 * GetPort. GetUri joins it with the production or test host, and GetEndpointAddress wraps that URI
 * with the DNS identity the gateway's certificate must match. CreateCustomBinding puts the
 * security, encoding and transport elements together, taking the receive limit from a virtual
 * property at the moment it is called. The two embedded gateway certificates are parsed from PEM
 * text on each call to GetTestCert or GetProdCert.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Text;
using log4net;

namespace R75Viewer.Client
{
    public abstract class SKATClient
    {
        #region init

        /// <summary>
        /// One static logger shared by every instance and subclass, named after the base type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SKATClient));

        protected Uri prodUri;
        protected Uri testUri;

        /// <summary>
        /// Receive limit in bytes that CreateCustomBinding copies onto the HTTPS transport element.
        /// </summary>
        private int _maxReceivedMessageSize;
        protected SKATClient()
        {
            // 0x400000 is 4,194,304 bytes (4 MiB), the default every constructor starts from.
            _maxReceivedMessageSize = 0x400000;
        }


        /// <summary>
        /// Returns the last path segment of the service URL. GetUri calls it each time a URI is
        /// built, so it must be ready before GetUri or GetEndpointAddress runs.
        /// </summary>
        protected abstract string GetPort();

        /// <summary>
        /// Chains to the parameterless constructor first, so the default 4 MiB is set and then
        /// overwritten by maxMessageSize.
        /// </summary>
        protected SKATClient(X509Certificate2 certificate, bool isProductionEnvironment, int maxMessageSize)
            : this()
        {
            _maxReceivedMessageSize = maxMessageSize;
        }
        /// <summary>
        /// Virtual so a subclass can supply its own limit. CreateCustomBinding reads it only while
        /// building a binding, so a later change leaves bindings already built untouched.
        /// </summary>
        protected virtual int MaxReceivedMessageSize
        {
            get { return _maxReceivedMessageSize; }
            set { _maxReceivedMessageSize = value; }
        }

        /// <summary>
        /// Uses the 4 MiB default as maxMessageSize.
        /// </summary>
        protected SKATClient(X509Certificate2 certificate, bool isProductionEnvironment)
            : this(certificate, isProductionEnvironment, 0x400000)
        {
        }

        /// <summary>
        /// Runs once, before the type is first used. The callback is process-wide: it replaces any
        /// callback set earlier, affects every HTTPS connection that goes through
        /// ServicePointManager, and accepts a server certificate only when no SSL policy errors
        /// were reported.
        /// </summary>
        static SKATClient()
        {
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion init

        /// <summary>
        /// Each call returns a new binding holding three elements in order: message security, text
        /// encoding, then HTTPS transport. WCF requires the transport element to come last.
        /// </summary>
        protected CustomBinding CreateCustomBinding()
        {
            var customBinding = new CustomBinding();

            // Mutual certificate: the client signs with its own certificate and encrypts to the
            // service certificate. The WS-Security 1.0 / Basic Security Profile 1.0 version fixes
            // the header format the gateway receives.
            var asymmetricSecurity = (AsymmetricSecurityBindingElement)SecurityBindingElement.CreateMutualCertificateBindingElement(MessageSecurityVersion.WSSecurity10WSTrustFebruary2005WSSecureConversationFebruary2005WSSecurityPolicy11BasicSecurityProfile10);
            // The body is signed first and then encrypted, so the signature covers the plaintext.
            asymmetricSecurity.MessageProtectionOrder = MessageProtectionOrder.SignBeforeEncrypt;
            // These settings let the client accept a reply without a security header or one that
            // carries its own signing token. They also skip checking a signature confirmation,
            // allow the security element to sit on any transport, and add a timestamp to each
            // request.
            asymmetricSecurity.EnableUnsecuredResponse = true;
            asymmetricSecurity.AllowSerializedSigningTokenOnReply = true;
            asymmetricSecurity.RequireSignatureConfirmation = false;
            asymmetricSecurity.AllowInsecureTransport = true;
            asymmetricSecurity.IncludeTimestamp = true;
            // The binding is new, so clearing only guarantees the security element becomes the
            // first element.
            customBinding.Elements.Clear();
            customBinding.Elements.Add(asymmetricSecurity);

            // Turning key derivation off makes messages use the certificate keys directly rather
            // than keys derived from them.
            asymmetricSecurity.SetKeyDerivation(false);
            // Fixes encryption to Triple DES with RSA PKCS#1 v1.5 key wrapping, the suite the
            // security header will name.
            asymmetricSecurity.DefaultAlgorithmSuite = SecurityAlgorithmSuite.TripleDesRsa15;
            // The timestamp must be the last element of the security header, while the other
            // elements may come in any order.
            asymmetricSecurity.SecurityHeaderLayout = SecurityHeaderLayout.LaxTimestampLast;
            // Adds a signed X.509 supporting token to every operation, referenced by its subject
            // key identifier.
            asymmetricSecurity.EndpointSupportingTokenParameters.Signed.Add(new X509SecurityTokenParameters(X509KeyIdentifierClauseType.SubjectKeyIdentifier));

            // SOAP 1.1 with no WS-Addressing headers, so no To/Action addressing elements are
            // written. The text is encoded as UTF-8.
            customBinding.Elements.Add(new TextMessageEncodingBindingElement { MessageVersion = MessageVersion.CreateVersion(EnvelopeVersion.Soap11, AddressingVersion.None), WriteEncoding = new UTF8Encoding() });

            var httpsTransport = new HttpsTransportBindingElement();
            // The transport asks for no TLS client certificate and no HTTP authentication. The
            // client's identity travels only in the message signature.
            httpsTransport.RequireClientCertificate = false;
            httpsTransport.AuthenticationScheme = System.Net.AuthenticationSchemes.Anonymous;
            httpsTransport.MaxReceivedMessageSize = MaxReceivedMessageSize;

            customBinding.Elements.Add(httpsTransport);
            return customBinding;
        }

        /// <summary>
        /// The DNS identity is the subject name WCF expects in the service's certificate. The
        /// production and test branches differ only in that name and in the host GetUri picks.
        /// </summary>
        protected EndpointAddress GetEndpointAddress(bool prod)
        {
            if (prod)
            {
                var subjectName = "Skatteministeriet - SKAT OIO Gateway";
                var dnsEI = new DnsEndpointIdentity(subjectName);

                Log.Debug("SKATClient.DnsEndpointIdentity (SKAT public prod certifikat): " + subjectName);

                var address = new EndpointAddress(GetUri(prod), dnsEI, new AddressHeaderCollection());
                Log.Debug("SKATClient.GetEndpointAddress.address: " + address);
                return address;
            }
            else
            {
                var subjectName = "Skatteministeriet - Test OIO Gateway";
                var dnsEI = new DnsEndpointIdentity(subjectName);
                Log.Debug("SKATClient.DnsEndpointIdentity (SKAT public test certifikat): " + subjectName);
                var address = new EndpointAddress(GetUri(prod), dnsEI, new AddressHeaderCollection());
                Log.Debug("SKATClient.GetEndpointAddress.address: " + address);
                return address;
            }
        }
        /// <summary>
        /// Host comes from GetServer(prod) and the last segment from GetPort. For example, a
        /// subclass returning "Abc" gets a path ending in /vericert/services/Abc.
        /// </summary>
        protected Uri GetUri(bool prod)
        {
            var uri = string.Format("https://{0}/vericert/services/{1}", GetServer(prod), GetPort());
            return new Uri(uri);
        }

        private string GetServer(bool prod)
        {
            if (prod)
            {
                return "services.extranet.skat.dk";
            }
            else
            {
                return "services.extranet.demo.skat.dk";
            }
        }

        /// <summary>
        /// Each call builds a new certificate from embedded PEM text. The text holds only a
        /// certificate block, so the result carries a public key and no private key.
        /// </summary>
        protected X509Certificate2 GetTestCert()
        {
            var cert = new X509Certificate2();
            var encoding = new UTF8Encoding();

            Log.Debug("GetTestCert: Skatteministeriet - Test OIO Gateway_public.cer");

            var testCert = "-----BEGIN CERTIFICATE-----\r\nMIIGGzCCBQOgAwIBAgIETBJRwTANBgkqhkiG9w0BAQsFADBIMQswCQYDVQQGEwJE\r\nSzESMBAGA1UECgwJVFJVU1QyNDA4MSUwIwYDVQQDDBxUUlVTVDI0MDggU3lzdGVt\r\ndGVzdCBWSUlJIENBMB4XDTE0MDIwNTA5MzUwNloXDTE3MDIwNTA5MzMwM1owgYox\r\nCzAJBgNVBAYTAkRLMSowKAYDVQQKDCFTa2F0dGVtaW5pc3RlcmlldCAvLyBDVlI6\r\nMTk1NTIxMDExTzAgBgNVBAUTGUNWUjoxOTU1MjEwMS1VSUQ6NzAyODYxOTIwKwYD\r\nVQQDDCRTa2F0dGVtaW5pc3RlcmlldCAtIFRlc3QgT0lPIEdhdGV3YXkwggEiMA0G\r\nCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQC2ijCmfGpdEc8e+ScVMIam902bTZRN\r\nD3l/SjWbUKeW9Ayp+TOfrWHSS37o4w98W9YP+3aj671h6NNymaT8IHLbiYOIBJja\r\nPEcNKs239PFU+N5zwixSfutdco2j4pW3wUQgG9tecSYGMLs1OGinNHUmPCpuUG3y\r\nQWDC7965Q1Tre8JF/cE1qHAVwQ2st9CT6SZAVOTK0dn2oVbW1UwheyjSSa1AcKqe\r\nIVlsHkr1jajDKdxJ/A20/MVax9vMnbE2gQzX9f/3z8zEKLuxZpRAv07X7o0zMUW5\r\npzrJ+2GQbaHF7exHcYaD7n6vSiVE+dj4iJ1J/1eU313Id2X9Sfo8h52jAgMBAAGj\r\nggLIMIICxDAOBgNVHQ8BAf8EBAMCBLAwgZQGCCsGAQUFBwEBBIGHMIGEMDsGCCsG\r\nAQUFBzABhi9odHRwOi8vb2NzcC5zeXN0ZW10ZXN0OC50cnVzdDI0MDguY29tL3Jl\r\nc3BvbmRlcjBFBggrBgEFBQcwAoY5aHR0cDovL3YuYWlhLnN5c3RlbXRlc3Q4LnRy\r\ndXN0MjQwOC5jb20vc3lzdGVtdGVzdDgtY2EuY2VyMIIBIAYDVR0gBIIBFzCCARMw\r\nggEPBg0rBgEEAYH0UQIEBgMEMIH9MC8GCCsGAQUFBwIBFiNodHRwOi8vd3d3LnRy\r\ndXN0MjQwOC5jb20vcmVwb3NpdG9yeTCByQYIKwYBBQUHAgIwgbwwDBYFRGFuSUQw\r\nAwIBARqBq0RhbklEIHRlc3QgY2VydGlmaWthdGVyIGZyYSBkZW5uZSBDQSB1ZHN0\r\nZWRlcyB1bmRlciBPSUQgMS4zLjYuMS40LjEuMzEzMTMuMi40LjYuMy40LiBEYW5J\r\nRCB0ZXN0IGNlcnRpZmljYXRlcyBmcm9tIHRoaXMgQ0EgYXJlIGlzc3VlZCB1bmRl\r\nciBPSUQgMS4zLjYuMS40LjEuMzEzMTMuMi40LjYuMy40LjCBqwYDVR0fBIGjMIGg\r\nMDqgOKA2hjRodHRwOi8vY3JsLnN5c3RlbXRlc3Q4LnRydXN0MjQwOC5jb20vc3lz\r\ndGVtdGVzdDguY3JsMGKgYKBepFwwWjELMAkGA1UEBhMCREsxEjAQBgNVBAoMCVRS\r\nVVNUMjQwODElMCMGA1UEAwwcVFJVU1QyNDA4IFN5c3RlbXRlc3QgVklJSSBDQTEQ\r\nMA4GA1UEAwwHQ1JMMTY2MjAfBgNVHSMEGDAWgBSWGzYTOyIpwj355/mT68bLPhJf\r\nBDAdBgNVHQ4EFgQU4ras5HKuYMYLWLWF9ZxZ98e6jOQwCQYDVR0TBAIwADANBgkq\r\nhkiG9w0BAQsFAAOCAQEAUQsLw5tH50AHxgHNdPw5H+qo1Jv52RK8e5nWfAzFUoep\r\nBQB3mPB0G1bDO3X9u8w6hFnm7MwWPYdX6/79QSuZjOq21W0axup0Hxv7OfFuLvmt\r\nugDDbKdEAZZEEa5hRSvoOTjRAEMIgYp+5d6F9mRtiR1Tpe1nuPQYJLnRtNFkDZzq\r\nCy52cRNzaMBoEFmfEF2fOuTt61yMU84Ikl3p6oCD68/pWSlwehg136GrkerErBY4\r\ntfT7cvflyQjw8MoSbmgViSrD1ThFFhUGiKou6N72U8Mjr7fZq9Bfk++mJCbjnXvQ\r\ne7pYM4XR2vy302LYAc7LX0HJSSydcE6tigjeD9EG9Q==\r\n-----END CERTIFICATE-----\r\n";

            var test = encoding.GetBytes(testCert);
            // Import takes the UTF-8 bytes of the Base64 PEM text and fills the empty certificate
            // created above.
            cert.Import(test);
            return cert;
        }
        /// <summary>
        /// Same steps as GetTestCert, using the production gateway's embedded certificate.
        /// </summary>
        protected X509Certificate2 GetProdCert()
        {
            var cert = new X509Certificate2();
            var encoding = new UTF8Encoding();

            Log.Debug("GetProdCert: Skatteministeriet - SKAT OIO Gateway_public.cer");

            var prodCert = "-----BEGIN CERTIFICATE-----\r\nMIIGMzCCBRugAwIBAgIETOFrIzANBgkqhkiG9w0BAQsFADA/MQswCQYDVQQGEwJE\r\nSzESMBAGA1UECgwJVFJVU1QyNDA4MRwwGgYDVQQDDBNUUlVTVDI0MDggT0NFUyBD\r\nQSBJMB4XDTE0MDIwNTA5MzEwNFoXDTE3MDIwNTA5MjgwN1owgYoxCzAJBgNVBAYT\r\nAkRLMSowKAYDVQQKDCFTa2F0dGVtaW5pc3RlcmlldCAvLyBDVlI6MTk1NTIxMDEx\r\nTzAgBgNVBAUTGUNWUjoxOTU1MjEwMS1VSUQ6MjUxMDQ3MTkwKwYDVQQDDCRTa2F0\r\ndGVtaW5pc3RlcmlldCAtIFNLQVQgT0lPIEdhdGV3YXkwggEiMA0GCSqGSIb3DQEB\r\nAQUAA4IBDwAwggEKAoIBAQCboKya96daXcgLbd85zaf5JN47K7AtF4oOuBYMjOjH\r\nteGVHG6VCIjRGhCZgAb8B+D9XQPPt3tPgI8RKwvY+6Gu67tRZ8eprliWYtdNOL//\r\nrGoLZjIbUgEC1oy0bn2Y7yeb2uA31XWIgGZ62s1Eh1KbKHMZ2Fq3QaWOpu2PPtdM\r\npuMNq0+gG0lCxgj50DtCk3bxETlwk21SD9Ul0rzZF+XIxlD8mYPYrVXhW3P95Mv6\r\nqZZ+8udavLNqL80Tx5UjQ9+EWMne2fXRB5pHvLtjaAwLIqKox8/Y6PeFtapY/nkr\r\nSkuCUtGhkkuIzV/mKFkVU9qvdQyW8yYME4iZTh0Gg/y7AgMBAAGjggLpMIIC5TAO\r\nBgNVHQ8BAf8EBAMCA7gwgZ0GCCsGAQUFBwEBBIGQMIGNMD4GCCsGAQUFBzABhjJo\r\ndHRwOi8vb2NzcC5vY2VzLWlzc3VpbmcwMS50cnVzdDI0MDguY29tL3Jlc3BvbmRl\r\ncjBLBggrBgEFBQcwAoY/aHR0cDovL3YuYWlhLm9jZXMtaXNzdWluZzAxLnRydXN0\r\nMjQwOC5jb20vb2Nlcy1pc3N1aW5nMDEtY2EuY2VyMIIBQwYDVR0gBIIBOjCCATYw\r\nggEyBgoqgVCBKQEBAQMEMIIBIjAvBggrBgEFBQcCARYjaHR0cDovL3d3dy50cnVz\r\ndDI0MDguY29tL3JlcG9zaXRvcnkwge4GCCsGAQUFBwICMIHhMBAWCVRSVVNUMjQw\r\nODADAgEBGoHMRm9yIGFudmVuZGVsc2UgYWYgY2VydGlmaWthdGV0IGfmbGRlciBP\r\nQ0VTIHZpbGvlciwgQ1BTIG9nIE9DRVMgQ1AsIGRlciBrYW4gaGVudGVzIGZyYSB3\r\nd3cudHJ1c3QyNDA4LmNvbS9yZXBvc2l0b3J5LiBCZW3mcmssIGF0IFRSVVNUMjQw\r\nOCBlZnRlciB2aWxr5XJlbmUgaGFyIGV0IGJlZ3LmbnNldCBhbnN2YXIgaWZ0LiBw\r\ncm9mZXNzaW9uZWxsZSBwYXJ0ZXIuMIGgBgNVHR8EgZgwgZUwOKA2oDSGMmh0dHA6\r\nLy9jcmwub2Nlcy1pc3N1aW5nMDEudHJ1c3QyNDA4LmNvbS9pY2EwMTEuY3JsMFmg\r\nV6BVpFMwUTELMAkGA1UEBhMCREsxEjAQBgNVBAoMCVRSVVNUMjQwODEcMBoGA1UE\r\nAwwTVFJVU1QyNDA4IE9DRVMgQ0EgSTEQMA4GA1UEAwwHQ1JMOTY1OTAfBgNVHSME\r\nGDAWgBTcPiA5BFF1Chj9v4nVrqWlKktydzAdBgNVHQ4EFgQUO9XlEDK6RzGackyp\r\nR4AE18zhn14wCQYDVR0TBAIwADANBgkqhkiG9w0BAQsFAAOCAQEAqC8ZqoFqQK/s\r\nGC43PLO0xQVg6lUTMcYHwJv0GSB4Ll0mnVMyIc5jV9QpLH1YVPlk0rqlWfsniZzD\r\n/4ns3Bm/kUKwKpJReD7A80PTsfI7UVVtk2MpVxWOY34vTLhDttA0UxzXRAeSabek\r\nbmGFJ61aWLVByuCChoyM+leK/JLXGJ0LkHQJAUXRGlepY9vwu3Vtat425XbX4DPR\r\nnd1d0TEJKV/pi2s+uyXAaIT9KAB9ZPBBGZU0sRI+9X11/cUF92VWMfWLATcp37Ho\r\nZg7avxuF/ZEoxi2Q5fZ0iHvJp5+El9jmFhTf9RrR8dpxOOyXZY3qV6bAC/agly9m\r\nAmdMPsHCqg==\r\n-----END CERTIFICATE-----\r\n";

            var prod = encoding.GetBytes(prodCert);
            cert.Import(prod);
            return cert;
        }
    }
}
