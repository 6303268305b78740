/*
 * Builds the R75 mapping model from the mapping XML file named in the input properties, using
 * objects supplied by a Factory. The constructor asks the factory once for the file system and the
 * input properties and keeps both. A shared default instance is created on first request and
 * reused afterwards.
 */
using System;
using Dk.Zentevia.Tax.Common.Io;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.Mappings;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class AppService
    {
        private readonly Factory _factory;
        private readonly IFileSystem _fileSystem;
        private readonly InputProperties _inputProperties;
        static AppService _appService;

        /// <summary>
        /// Leaves the factory, file system and input properties null, so only overridden members
        /// have what they need.
        /// </summary>
        protected AppService()
        {

        }

        public AppService(Factory factory)
        {
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            _fileSystem = _factory.CreateFileSystem();
            _inputProperties = _factory.CreateInputProperties();
        }


        public InputProperties InputProperties => _inputProperties;
        public Factory Factory => _factory;

        internal static AppService GetOrCreateDefault() => _appService ?? (_appService = new AppService(new Factory()));

        virtual public R75Mapping BuildR75Mapping(InputProperties inputProperties)
        {
            var mappingPath = inputProperties.MappingFilePath;
            var mappingDoc = _fileSystem.LoadXDocFromFile(mappingPath);
            // Without defined mapping types the loaded document is used as it is; otherwise the
            // converter first rewrites its mapping ids using the input properties.
            if (!inputProperties.HasDefinedMappingTypes)
            {
                return _factory.CreateR75Mapping(mappingDoc);
            }

            var docWithConvertedMappingIds = _factory.CreateMappingConverter().Convert(mappingDoc, inputProperties);
            return _factory.CreateR75Mapping(docWithConvertedMappingIds);
        }
    }
}
