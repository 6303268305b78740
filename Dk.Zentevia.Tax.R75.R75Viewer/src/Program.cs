/*
 * Starts the viewer by setting up file logging, building the dependency container and validating
 * the command line. The WPF main window opens only when no errors are found. Errors are logged and
 * shown in a message box, and the program then returns; warnings are only logged. The log4net
 * error hook is attached before logging is configured, and the container is verified before any
 * instance is taken.
 */
using System;
using System.Linq;
using System.Configuration;
using SimpleInjector;
using Dk.Zentevia.Tax.Common;
using Dk.Zentevia.Tax.Common.Io;
using Dk.Zentevia.Tax.Common.Registry;
using System.Windows;
using Dk.Zentevia.Tax.R75.R75Viewer.Properties;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Util;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class Program
    {
        /// <summary>
        /// WPF requires the main thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static internal void Main()
        {
            var program = new Program();
            program.Run();
        }

        internal Container BuildContainer()
        {
            // The first element is the executable path, so it is dropped before parsing.
            var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            var container = new Container();
            container.RegisterConditional(
                typeof(ILog),
                (TypeFactoryContext c) => typeof(Log4NetAdapter<>).MakeGenericType(c.Consumer?.ImplementationType ?? typeof(object)),
                Lifestyle.Singleton,
                (PredicateContext c) => true);
            container.RegisterSingleton<IFileSystem, FileSystem>();
            container.Register<ICommandlineArgs, CommandlineArgs>();
            // CommandlineArgs is transient, so every instance created is parsed from the same
            // captured argument array.
            container.RegisterInitializer<CommandlineArgs>(x =>
            {
                x.ParseArgs(args);
            });
            container.Register<ICommandLineValidator, CommandLineValidator>();
            // The decorator wraps CommandLineValidator, so the mandatory-name checks run before
            // the file and number checks.
            container.RegisterDecorator<ICommandLineValidator, AppLogicParameterValidatorDecorator>();
            container.Register<IR75CommandLineValidator, R75CommandLineValidator>();
            container.Register<IRegistry, Dk.Zentevia.Tax.Common.Registry.Registry>();
            container.RegisterDecorator<IRegistry, Registry.RegistryErrorLoggingDecorator>();
            container.Register<IWinMessages, WinMessages>();
            container.Register<MainWindow>();
            return container;
        }

        internal static void SetupLog4Net()
        {
            static bool IsDebugRequestedInCommandLine(System.Collections.Generic.IEnumerable<string> args) =>
                args.Any(arg => arg.Trim().EndsWith("debug", StringComparison.OrdinalIgnoreCase));

            // Any argument ending in debug, ignoring case and surrounding spaces (for example
            // -debug or /DEBUG), lowers the threshold to Debug. The executable path is included in
            // this check.
            var logLevel = IsDebugRequestedInCommandLine(Environment.GetCommandLineArgs())
                ? Level.Debug
                : Level.Error;


            var tempFolder = Environment.GetEnvironmentVariable("temp");
            var layout = new PatternLayout("%date %-5level %message%newline");
            // Writes to R75Viewer.log in the folder named by the temp variable and rolls at 10 MB;
            // a backup count of -1 keeps every rolled file.
            var appender = new RollingFileAppender
            {
                Layout = layout,
                File = tempFolder + "\\R75Viewer.log",
                AppendToFile = true,
                MaximumFileSize = "10MB",
                MaxSizeRollBackups = -1,
                Threshold = logLevel
            };
            appender.ActivateOptions();

            BasicConfigurator.Configure(appender);
        }

        private void Run()
        {
            // Turns internal log4net error reports into exceptions, so a broken logging setup
            // stops startup. It is attached before SetupLog4Net so errors raised while configuring
            // are caught.
            LogLog.LogReceived += (s, logReceivedEventArgs) =>
            {
                if (logReceivedEventArgs.LogLog.Prefix.Contains("ERROR"))
                    throw new ConfigurationErrorsException(logReceivedEventArgs.LogLog.Message,
                        logReceivedEventArgs.LogLog.Exception);
            };

            SetupLog4Net();

            var log = LogManager.GetLogger(typeof(Program));

            var container = BuildContainer();
            // Verify builds every registration once, so a wiring problem fails here rather than on
            // first use.
            container.Verify();

            var validator = container.GetInstance<IR75CommandLineValidator>();
            var messages = container.GetInstance<IWinMessages>();
            var validationResults = validator.Validate();
            if (validationResults.Errors.Any())
            {
                foreach (var error in validationResults.Errors)
                {
                    log.Error(error.Message);
                }

                messages.ShowError(
                    Resources.CopyTextToClipBoardMessage
                    + Environment.NewLine
                    + Environment.NewLine
                    + string.Join(Environment.NewLine, validationResults.Errors.Select(x => x.Message)),
                    Resources.R75FatalErrorCaption);
                return;
            }

            if (validationResults.Warnings.Any())
            {
                foreach (var warning in validationResults.Warnings)
                {
                    log.Warn(warning.Message);
                }
            }
            var app = new R75ViewerApp();
            var commandLineArgs = container.GetInstance<ICommandlineArgs>();
            // The flt value is stored in the application properties before the XAML is initialised
            // and the main window is built.
            app.Properties["flt"] = commandLineArgs["flt"];
            app.InitializeComponent();
            var mainWindow = container.GetInstance<MainWindow>();
            app.Run(mainWindow);
        }
    }
}
