/*
 * Three xUnit tests of the viewer's start-up pieces, each undoing what it changes in a finally
 * block. A certificate is put into the current user's store for a moment and looked up by
 * thumbprint through the adapter from Factory. FeltManager reads a fields file into screens and
 * field lookups. Program.SetupLog4Net is run with the temp environment variable pointed at a fresh
 * folder, and the log file written there is read back.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Dk.Zentevia.Tax.R75.Model.Felter;
using Dk.Zentevia.Tax.R75.R75Viewer;
using Xunit;

namespace R75Viewer.Tests
{
    public class AppTests
    {
        [Fact]
        public void CertificateIsFoundByThumbprintInTheUsersStore()
        {
            var certificate = new X509Certificate2(TestData.PathOf("test.cer"));
            var store = new X509Store(StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            // The certificate must be in the store before the adapter is created and searched. The
            // finally block removes it even when an assertion fails, so the user's store is left
            // as it was.
            store.Add(certificate);
            try
            {
                var adapter = new Factory().CreateCertificateAdapter();
                Assert.Equal(certificate.Thumbprint, adapter.FindByThumbPrintOrNull(certificate.Thumbprint)?.Thumbprint);
                // A blank thumbprint gives null instead of throwing.
                Assert.Null(adapter.FindByThumbPrintOrNull(" "));
                Assert.Null(adapter.FindByThumbPrintOrNull(new string('0', 40)));
                adapter.Close();
            }
            finally
            {
                store.Remove(certificate);
                store.Close();
            }
        }

        [Fact]
        public void FieldsFileGivesScreensAndFieldDescriptions()
        {
            var felter = new FeltManager(TestData.PathOf("felter.flt"));

            Assert.Equal(new[] { "RG", "AK" }, felter.Screens.Select(s => s.ShortName).ToArray());
            Assert.Equal("Udbytte af aktier", felter.GetFeltDescription("F470"));
            Assert.Equal("AK", felter.GetFeltScreen("F470"));
            // CaseFelt gives the stored spelling of a field name, so "f120" becomes "F120".
            Assert.Equal("F120", felter.CaseFelt("f120"));
            // An unknown field gives "" from both string lookups but null from GetFelt, so only
            // GetFelt's result needs a null check.
            Assert.Equal(("", "", null), (felter.GetFeltDescription("F999"), felter.GetFeltScreen("F999"), felter.GetFelt("F999")));
        }
    
        [Fact]
        public void LogGoesToTheTempFolderAtErrorLevel()
        {
            var folder = TestData.TempFolder();
            System.IO.Directory.CreateDirectory(folder);
            var temp = Environment.GetEnvironmentVariable("temp");
            // The log folder is taken from the temp variable when SetupLog4Net runs, so the
            // variable is changed before the call. The old value is put back in finally.
            Environment.SetEnvironmentVariable("temp", folder);
            try
            {
                Program.SetupLog4Net();
                var log = log4net.LogManager.GetLogger(typeof(AppTests));
                log.Error("fejl i testen");
                log.Debug("detalje i testen");
            }
            finally
            {
                Environment.SetEnvironmentVariable("temp", temp);
                // Resetting removes the appenders set up above, so later tests in the same process
                // do not write into this folder.
                log4net.LogManager.ResetConfiguration();
            }

            // No argument of the test run ends with "debug", so only errors are written.
            var text = System.IO.File.ReadAllText(folder + "\\R75Viewer.log");
            Assert.Contains("fejl i testen", text);
            Assert.DoesNotContain("detalje i testen", text);
        }
    }
}
