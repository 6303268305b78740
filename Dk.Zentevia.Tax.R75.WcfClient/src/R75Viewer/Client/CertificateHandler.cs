/*
 * Handles the client certificate kept in the current user's personal store. The user picks one in
 * the Windows selection dialog, its serial number is saved to the LastUsedCertificate setting, and
 * later lookups find the certificate again by that number. The store is opened read-only and
 * closed in a finally block on every path.
 */
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using R75Viewer.Client.Properties;

namespace R75Viewer.Client
{
    public class CertificateHandler
    {
        /// <summary>
        /// For either value of prod, looks up the saved serial number. With validOnly false,
        /// expired or untrusted certificates also match, and null is returned when none matches.
        /// </summary>
        public X509Certificate2 FindCertificate(bool prod)
        {
            X509Certificate2 cert = null;

            var store = new X509Store(StoreLocation.CurrentUser);
            store.Open((OpenFlags.ReadOnly));

            try
            {
                string lastCertSerialNumber;
                if (prod)
                {
                    lastCertSerialNumber = R75Viewer.Client.Properties.Settings.Default.LastUsedCertificate;
                    cert = store.Certificates.Find(X509FindType.FindBySerialNumber, lastCertSerialNumber, false).OfType<X509Certificate2>().FirstOrDefault();
                    return cert;
                }

                var certSerialNumber = R75Viewer.Client.Properties.Settings.Default.LastUsedCertificate;
                cert = store.Certificates.Find(X509FindType.FindBySerialNumber, certSerialNumber, false).OfType<X509Certificate2>().FirstOrDefault();
                return cert;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Shows the selection dialog over all certificates in the store; cancelling leaves the
        /// collection empty, so null is returned.
        /// </summary>
        internal static X509Certificate2 SelectCertificate()
        {
            X509Certificate2 cert = null;
            
            var store = new X509Store(StoreLocation.CurrentUser);
            store.Open((OpenFlags.ReadOnly));
            
            try
            {
                var certificates = store.Certificates;
                certificates = X509Certificate2UI.SelectFromCollection(certificates, "Certifikat", "Vælg et certifikat", X509SelectionFlag.SingleSelection);
                cert = certificates.OfType<X509Certificate2>().FirstOrDefault();
            }
            finally
            {
                store.Close();
            }
            return cert;
        }

        /// <summary>
        /// Saves the chosen serial number for FindCertificate to use; a cancelled dialog leaves the
        /// saved setting as it was.
        /// </summary>
        internal static void SetSelectedCertificateSerialNumber()
        {
            X509Certificate2 cert = SelectCertificate();

            if (cert == null)
            {
                return;
            }

            var certSerialID = cert.SerialNumber ?? "";
            R75Viewer.Client.Properties.Settings.Default.LastUsedCertificate = certSerialID;
            R75Viewer.Client.Properties.Settings.Default.Save();
        }
    }
}
