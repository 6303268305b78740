/*
 * Reports an error for each mandatory command-line parameter that is missing, empty or whitespace,
 * in the order the names are listed. It produces errors only, never warnings, and leaves file and
 * number checks to the decorator registered around it.
 */
using System.Linq;
using System.Activities.Validation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dk.Zentevia.Tax.Common;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class CommandLineValidator : ICommandLineValidator
    {
        /// <summary>
        /// Names of parameters that may be absent; Validate does not check them.
        /// </summary>
        internal static readonly ReadOnlyCollection<string> OptionalParameterNames = new ReadOnlyCollection<string>(new[]
        {
            "ccfg",
            "ucfg",
            "cache",
            "production",
            "se_nummer",
            "SAPRType",
            "VPType"
        });

        /// <summary>
        /// Each of these names must have a non-blank value, or Validate reports it.
        /// </summary>
        internal static readonly ReadOnlyCollection<string> MandatoryParameters = new ReadOnlyCollection<string>(new[]
        {
            "last_used_certificate_registry_path",
            "cpr",
            "aar",
            "map",
            "out",
            "flt",
        });


        public ValidationResults Validate(ICommandlineArgs args)
        {
            var foundErrors = new List<ValidationError>();
            var unassignedMandatoryNames = MandatoryParameters.Where(x => string.IsNullOrWhiteSpace(args[x]));
            foreach (var unassignedMandatoryName in unassignedMandatoryNames)
            {
                foundErrors.Add(new ValidationError(Dk.Zentevia.Tax.R75.R75Viewer.Properties.Resources.MandatorParameterNotFoundPrefixText + ": " + unassignedMandatoryName));
            }
            return new ValidationResults(foundErrors);
        }
    }
}
