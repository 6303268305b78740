/*
 * Tracks which certificate has been chosen and how it was chosen, through a selection state that
 * starts as InConclusive. A certificate comes either from trying thumbprints in order against an
 * adapter passed in by the caller, or from a user pick in a dialog. Both paths set the certificate
 * and the state together. The dialog path creates a fresh adapter from the supplied function and
 * closes it afterwards.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class CertificateSelector
    {
        /// <summary>
        /// Called once per dialog, so each dialog works on a newly opened store.
        /// </summary>
        private readonly Func<CertificateAdapter> _createAdapter;

        X509Certificate2 _certificate;
        private CertificateSelectionStateEnum _certificateSelectionState;

        public CertificateSelector(Func<CertificateAdapter> createAdapter)
        {
            _createAdapter = createAdapter ?? throw new ArgumentNullException(nameof(createAdapter));
            _certificateSelectionState = CertificateSelectionStateEnum.InConclusive;
        }

        public bool IsValidCertificate
        {
            get
            {
                // Only InConclusive and NotSelected count as invalid. Every other named state
                // means a certificate was found or picked, and an enum value not listed here
                // throws.
                switch (_certificateSelectionState)
                {
                    case CertificateSelectionStateEnum.InConclusive:
                        return false;
                    case CertificateSelectionStateEnum.CallerRequestCertMatchedThumbprint:
                        return true;
                    case CertificateSelectionStateEnum.CustomerStateMatchedThumbprint:
                        return true;
                    case CertificateSelectionStateEnum.SettingsDefaultCertificate:
                        return true;
                    case CertificateSelectionStateEnum.SettingsLastUsedCertificate:
                        return true;
                    case CertificateSelectionStateEnum.NewCertificateSelected:
                        return true;
                    case CertificateSelectionStateEnum.NotSelected:
                        return false;
                    case CertificateSelectionStateEnum.SetByUserSelection:
                        return true;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public X509Certificate2 SelectedCertificate
        {
            get { return _certificate; }
            private set { _certificate = value; }
        }

        public CertificateSelectionStateEnum SelectionState => _certificateSelectionState;

        /// <summary>
        /// Tries each thumbprint in order, and the first one present in the store sets both the
        /// certificate and the state paired with it. If none match, the state becomes InConclusive
        /// while any earlier certificate is left in place.
        /// </summary>
        bool CanResolveState(CertificateAdapter adapter, in System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, CertificateSelectionStateEnum>> namedStates)
        {
            foreach (var certificateState in namedStates)
            {
                var certificate = adapter.FindByThumbPrintOrNull(certificateState.Key);
                if (certificate != null)
                {
                    _certificate = certificate;
                    _certificateSelectionState = certificateState.Value;
                    return true;
                }
            }

            _certificateSelectionState = CertificateSelectionStateEnum.InConclusive;
            return false;
        }

        public void ShowCertificateSelectionDialog()
        {
            var adapter = _createAdapter();
            try
            {
                _certificate = adapter.ChooseCertificateOrNull();
                _certificateSelectionState = _certificate == null
                    ? CertificateSelectionStateEnum.NotSelected
                    : CertificateSelectionStateEnum.NewCertificateSelected;
            }
            finally
            {
                // Runs even when the dialog throws, so the adapter's store is closed either way.
                adapter.Close();
            }
        }
    }
}
