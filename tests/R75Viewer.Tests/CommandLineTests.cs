/*
 * Tests the start-up argument check and the registry decorator. Validate builds a full list of
 * name=value arguments with one of them replaced by the test's pair. It parses the list through
 * CommandlineArgs and runs R75CommandLineValidator over AppLogicParameterValidatorDecorator,
 * CommandLineValidator and the real file system. Each test then counts the errors and warnings it
 * gets. The last test wraps a registry that throws in RegistryErrorLoggingDecorator.
 */
using System;
using System.IO;
using System.Linq;
using Dk.Zentevia.Tax.Common;
using Dk.Zentevia.Tax.Common.Io;
using Dk.Zentevia.Tax.Common.Registry;
using Dk.Zentevia.Tax.R75.R75Viewer;
using Dk.Zentevia.Tax.R75.R75Viewer.Registry;
using log4net;
using Xunit;

namespace R75Viewer.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// The test assembly's own path is a file that surely exists, so every file argument passes
        /// its existence check unless a test replaces it.
        /// </summary>
        static readonly string Existing = typeof(CommandLineTests).Assembly.Location;

        static System.Activities.Validation.ValidationResults Validate(string name, string value)
        {
            // Any default whose text starts with "name=" is dropped and the test's pair is added,
            // so each name has one value. With ("aar", "2019") the list equals the defaults.
            var values = new[]
            {
                "last_used_certificate_registry_path=Software\\R75Test", "cpr=0101011234", "aar=2019",
                "map=" + Existing, "out=out.xml", "flt=" + Existing, "ucfg=" + Existing, "ccfg=" + Existing
            }.Where(x => !x.StartsWith(name + "=")).Concat(new[] { name + "=" + value });
            var args = new CommandlineArgs();
            args.ParseArgs(values.ToArray());
            var validator = new R75CommandLineValidator(args,
                new AppLogicParameterValidatorDecorator(new CommandLineValidator(), new FileSystem()));
            return validator.Validate();
        }

        [Fact]
        public void CompleteArgumentsGiveNoError()
        {
            var result = Validate("aar", "2019");
            Assert.Empty(result.Errors);
            Assert.Empty(result.Warnings);
        }

        /// <summary>
        /// An empty cpr gives "cpr=", which CommandlineArgs stores as "", the same value its
        /// indexer returns for a name that was never given.
        /// </summary>
        [Theory]
        [InlineData("cpr", "", "cpr")]
        [InlineData("map", "no-such-mapping.xml", "map")]
        [InlineData("aar", "20x9", "aar")]
        public void WrongArgumentStopsTheStart(string name, string value, string named)
        {
            // Exactly one error is expected, and its message must name the wrong argument.
            var error = Assert.Single(Validate(name, value).Errors);
            Assert.Contains(named, error.Message);
        }

        [Fact]
        public void MissingUserStateFileIsOnlyAWarning()
        {
            // A user state file that does not exist gives a warning but no error, so the start is
            // not stopped.
            var result = Validate("ucfg", Path.Combine(Path.GetTempPath(), "no-such.ucfg"));
            Assert.Empty(result.Errors);
            Assert.Contains("ucfg", Assert.Single(result.Warnings).Message);
        }

        /// <summary>
        /// Both accessors throw, so any value the decorator returns can only come from its own
        /// handling of the failure.
        /// </summary>
        class FailingRegistry : IRegistry
        {
            public string LastUsedCertificate
            {
                get => throw new InvalidOperationException("read");
                set => throw new InvalidOperationException("write");
            }
        }

        [Fact]
        public void RegistryFailuresAreLoggedNotThrown()
        {
            var registry = new RegistryErrorLoggingDecorator(new FailingRegistry(), LogManager.GetLogger(typeof(CommandLineTests)));
            registry.LastUsedCertificate = "ABC";
            // The failed write does not escape, and the failed read comes back as "".
            Assert.Equal("", registry.LastUsedCertificate);
        }
    }
}
