/*
 * Creates the file system, mapping converter, input properties, R75 mapping and certificate
 * adapter. Every method is virtual, so a subclass can return other implementations.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Dk.Zentevia.Tax.Common.Io;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.Mappings;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class Factory
    {
        virtual internal IFileSystem CreateFileSystem() => new FileSystem();
        virtual internal MappingConverter CreateMappingConverter() => new MappingConverter();
        virtual internal InputProperties CreateInputProperties() => new InputProperties();
        virtual internal R75Mapping CreateR75Mapping(XDocument doc) => new R75Mapping(doc);
        /// <summary>
        /// Uses the current user's personal store, which is the default store name when only a
        /// location is given.
        /// </summary>
        internal virtual CertificateAdapter CreateCertificateAdapter() => new CertificateAdapter(new X509Store(StoreLocation.CurrentUser));
    }
}
