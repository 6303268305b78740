using System.Activities.Validation;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    /// <summary>
    /// Records where the active certificate choice came from.
    /// </summary>
    internal enum CertificateSelectionStateEnum
    {
        /// <summary>
        /// Inconclusive
        /// </summary>
        InConclusive = 0,

        /// <summary>
        /// Caller override by setting thumbprint as argument
        /// </summary>
        CallerRequestCertMatchedThumbprint = 1,

        /// <summary>
        /// State refreshed from customerstate hal file succesfully
        /// </summary>
        CustomerStateMatchedThumbprint = 2,

        /// <summary>
        /// Default settings for Certificate as expressed by Show Message property of settings file
        /// </summary>
        SettingsDefaultCertificate = 3,

        /// <summary>
        /// Settings initialised from LastUsed selection
        /// </summary>
        SettingsLastUsedCertificate = 4,

        /// <summary>
        /// A new certificate has been selected for the first time
        /// </summary>
        NewCertificateSelected = 5,

        /// <summary>
        /// No certificate selected
        /// </summary>
        NotSelected = 6,

        /// <summary>
        /// The invoker has given a thumbprint and the user has overriden it by selecting a certificate from the UI
        /// </summary>
        SetByUserSelection = 7
    }

    internal interface IR75CommandLineValidator
    {
        /// <summary>
        /// Returns the collected results rather than throwing, so callers can report every problem.
        /// </summary>
        ValidationResults Validate();
    }
}
