/*
 * Checks command-line values against the file system and number format, on top of whatever the
 * wrapped validator reports. The wrapped validator runs first, and its errors and warnings are
 * merged into one list. Missing map or flt files then add errors, a non-integer aar adds an error,
 * and missing ucfg or ccfg files add warnings. The merged list is returned as a new
 * ValidationResults, which sorts entries into errors and warnings by each entry's warning flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Activities.Validation;
using Dk.Zentevia.Tax.Common;
using Dk.Zentevia.Tax.Common.Io;
using Dk.Zentevia.Tax.R75.R75Viewer.Properties;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class AppLogicParameterValidatorDecorator : ICommandLineValidator
    {
        readonly IFileSystem _fileSystem;
        readonly ICommandLineValidator _decoratee;

        public AppLogicParameterValidatorDecorator(ICommandLineValidator decoratee, IFileSystem fileSystem)
        {
            _decoratee = decoratee ?? throw new ArgumentNullException(nameof(decoratee));
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public ValidationResults Validate(ICommandlineArgs args)
        {
            // Puts a placeholder message in place of a null, empty or whitespace path, so the
            // error text never ends in a blank value.
            static string AsMessage(string maybeFilePath)
            {
                if (string.IsNullOrWhiteSpace(maybeFilePath))
                    return Resources.EmptyFilePathMessage;
                return maybeFilePath;
            };

            var result = _decoratee.Validate(args);
            // Each merged entry keeps its own warning flag, so earlier warnings stay warnings in
            // the returned results.
            var foundErrors = new List<ValidationError>(result.Errors.Concat(result.Warnings));
            foreach (var name in new[] {"map", "flt"})
            {
                var filePath = args[name];
                if (!_fileSystem.FileExists(filePath))
                {
                    foundErrors.Add(new ValidationError(Resources.FileNotFoundPrefixText + ". " + Resources.ExpectedNamePrefixText + ": " + name + ", " +
                                                        Resources.ValueText + " " + AsMessage(filePath)));
                }
            }

            var aarValue = args["aar"];
            try
            {
                // Only whether parsing succeeds matters. A null value converts to 0 without
                // throwing, while text such as "20x" or a number beyond the Int32 range throws and
                // is recorded as an error.
                Convert.ToInt32(aarValue);
            }
            catch (Exception)
            {
                foundErrors.Add(new ValidationError(Resources.NaNErrorPrefixText + ": aar, " +
                                                    Resources.ValueText + " " + aarValue));
            }

            foreach (var name in new[] {"ucfg", "ccfg"})
            {
                var filePath = args[name];
                if (filePath.Length <= 0 || !_fileSystem.FileExists(filePath))
                {
                    // The true argument marks these entries as warnings, so a missing config file
                    // is reported but does not count as an error.
                    foundErrors.Add(new ValidationError(Resources.FileNotFoundPrefixText + " ." + Resources.ExpectedNamePrefixText + ": " + name + ", " +
                                                        Resources.ValueText + " " + AsMessage(filePath), true));
                }
            }

            return new ValidationResults(foundErrors);
        }
    }
}
