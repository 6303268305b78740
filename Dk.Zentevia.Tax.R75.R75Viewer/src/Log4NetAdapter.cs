using log4net;
using log4net.Core;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    /// <summary>
    /// In order to use SimpleInjector to resolve
    /// this type, all it needs to do is to use
    /// log4net's LogManager.GetLogger(System.Type type).
    /// This type does exactly this.
    /// In order to log with this instance,
    /// just use the base class methods.
    /// </summary>
    /// <typeparam name="T">In practice this is the type to log from</typeparam>
    public sealed class Log4NetAdapter<T> : LogImpl
    {
        /// <summary>
        /// Binds the logger to the type T, so every log line is attributed to the class that
        /// consumes the logger.
        /// </summary>
        public Log4NetAdapter() : base(LogManager.GetLogger(typeof(T)).Logger)
        {
        }
    }
}
