// Stand-in for the maker's common library (Dk.Zentevia.Tax.Common), which is not in the repository.
using System;
using System.Collections.Generic;

namespace Dk.Zentevia.Tax.Common
{
    public interface ICommandlineArgs
    {
        /// <summary>The value of a name=value argument; "" when the name was not given.</summary>
        string this[string name] { get; }
    }

    public class CommandlineArgs : ICommandlineArgs
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>Takes the arguments without the program's path; each is split at its first '='.</summary>
        public void ParseArgs(string[] args)
        {
            foreach (var arg in args ?? Array.Empty<string>())
            {
                var at = arg.IndexOf('=');
                if (at > 0)
                {
                    _values[arg.Substring(0, at)] = arg.Substring(at + 1);
                }
            }
        }

        public string this[string name] => _values.TryGetValue(name, out var value) ? value : "";
    }
}
