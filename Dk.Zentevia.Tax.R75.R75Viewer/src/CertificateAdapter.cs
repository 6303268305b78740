/*
 * Wraps an X509 certificate store that is opened read-only at construction, and offers lookup by
 * thumbprint, an interactive selection dialog and closing of the store. Close is the explicit way
 * to release the store; the finalizer also closes it when one was given, ignoring any exception.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class CertificateAdapter
    {
        readonly X509Store _store;

        protected CertificateAdapter()
        {
            _store = null;
        }

        public CertificateAdapter(X509Store store)
        {
            _store = store ?? throw new ArgumentNullException(nameof(store));
            _store.Open(OpenFlags.ReadOnly);
        }

        public virtual X509Certificate2 FindByThumbPrintOrNull(string thumbPrint)
        {
            // A null, empty or whitespace thumbprint returns null without touching the store.
            if (string.IsNullOrWhiteSpace(thumbPrint))
                return null;

            // The comparison is exact and case-sensitive, so a thumbprint in lower case or with
            // spaces finds nothing; the first match wins.
            return _store.Certificates.Cast<X509Certificate2>().FirstOrDefault(x => x.Thumbprint == thumbPrint);

        }


        internal virtual X509Certificate2 ChooseCertificateOrNull() => ChooseCertificate(_store.Certificates);

        static X509Certificate2 ChooseCertificate(X509Certificate2Collection storecollection)
        {
            const string DialogTitle = "Certifikat";
            const string DialogMsg = "Vælg et certifikat";
            storecollection = X509Certificate2UI.SelectFromCollection(storecollection,
                DialogTitle, DialogMsg, X509SelectionFlag.SingleSelection);
            // Cancelling the dialog yields an empty collection, which becomes null here.
            if (storecollection.Count != 1) return null;
            return storecollection[0];
        }

        public virtual void Close()
        {
            _store.Close();
        }

        ~CertificateAdapter()
        {
            if (_store == null) return;
            try
            {
                _store.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
