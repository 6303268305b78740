// Stand-in for the maker's common library (Dk.Zentevia.Tax.Common), which is not in the repository.
using System;

namespace Dk.Zentevia.Tax.Common.Registry
{
    public interface IRegistry
    {
        string LastUsedCertificate { get; set; }
    }

    /// <summary>
    /// Keeps the last used certificate's thumbprint in the current user's registry, under the key
    /// given by the argument last_used_certificate_registry_path.
    /// </summary>
    public class Registry : IRegistry
    {
        private const string ValueName = "LastUsedCertificate";
        private readonly string _keyPath;

        public Registry(ICommandlineArgs args)
        {
            _keyPath = (args ?? throw new ArgumentNullException(nameof(args)))["last_used_certificate_registry_path"];
        }

        public string LastUsedCertificate
        {
            get
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_keyPath))
                {
                    return key?.GetValue(ValueName) as string ?? "";
                }
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_keyPath))
                {
                    key.SetValue(ValueName, value ?? "");
                }
            }
        }
    }
}
