// Stand-in for the .NET Framework assembly System.Activities, which Mono lacks. Only the tests
// load it; the app keeps its framework reference.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Activities.Validation
{
    public class ValidationError
    {
        public ValidationError(string message) : this(message, false)
        {
        }

        public ValidationError(string message, bool isWarning)
        {
            Message = message;
            IsWarning = isWarning;
        }

        public string Message { get; }
        public bool IsWarning { get; }
    }

    public class ValidationResults
    {
        public ValidationResults(IList<ValidationError> results)
        {
            Errors = new ReadOnlyCollection<ValidationError>(results.Where(x => !x.IsWarning).ToList());
            Warnings = new ReadOnlyCollection<ValidationError>(results.Where(x => x.IsWarning).ToList());
        }

        public ReadOnlyCollection<ValidationError> Errors { get; }
        public ReadOnlyCollection<ValidationError> Warnings { get; }
    }
}
