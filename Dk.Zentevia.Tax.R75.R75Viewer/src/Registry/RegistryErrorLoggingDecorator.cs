/*
 * Wraps another IRegistry so that failures reading or writing the last used certificate are logged
 * instead of propagated. Each access is forwarded to the wrapped instance; a failed read returns
 * an empty string, and a failed write is dropped after logging.
 */
using System;
using Dk.Zentevia.Tax.Common.Registry;
using log4net;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Registry
{
    internal class RegistryErrorLoggingDecorator : IRegistry
    {
        private readonly IRegistry _decoratee;
        private readonly ILog _log;

        public RegistryErrorLoggingDecorator(IRegistry decoratee, ILog log)
        {
            // Both dependencies are required when the object is built, so the accessors below can
            // use them without null checks.
            _decoratee = decoratee ?? throw new ArgumentNullException(nameof(decoratee));
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public string LastUsedCertificate
        {
            get
            {
                try
                {   
                    return _decoratee.LastUsedCertificate;
                }
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
                return "";
            }
            set
            {
                try
                {
                    _decoratee.LastUsedCertificate = value;
                }
                catch (Exception ex)
                {
                    _log.Error(ex);
                }
            }
        }
    }
}
