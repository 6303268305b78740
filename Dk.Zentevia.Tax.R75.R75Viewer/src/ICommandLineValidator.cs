/*
 * Declares how parsed command-line arguments are checked into ValidationResults.
 */
using System.Activities.Validation;
using Dk.Zentevia.Tax.Common;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal interface ICommandLineValidator
    {
        ValidationResults Validate(ICommandlineArgs args);
    }
}
