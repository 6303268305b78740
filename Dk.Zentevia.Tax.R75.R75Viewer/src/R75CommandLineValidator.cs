/*
 * Binds the injected command-line arguments to the injected validator, so callers can validate
 * without passing arguments. In the container, that validator is the decorated chain.
 */
using System;
using System.Activities.Validation;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class R75CommandLineValidator : IR75CommandLineValidator
    {
        readonly Common.ICommandlineArgs _args;
        readonly ICommandLineValidator _validator;

        public R75CommandLineValidator(Common.ICommandlineArgs args, ICommandLineValidator validator)
        {
            _args = args ?? throw new ArgumentNullException(nameof(args));
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        public ValidationResults Validate()
        {
            return _validator.Validate(_args);
        }
    }
}
