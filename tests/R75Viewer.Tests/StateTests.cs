/*
 * Tests state kept outside the answer, in the static CustomerStateManager (a .ccfg file per
 * customer) and UserStateManager (a .ucfg file per user). The settings file has to be loaded
 * before a fresh document's LoadState reads from it. SaveState copies the tree back into the
 * manager, and SaveSettings writes the file. The tests share the static managers, so the user test
 * sets its manager to a file that does not exist when it ends.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.UserSettings;
using Xunit;

namespace R75Viewer.Tests
{
    public class StateTests
    {
        [Fact]
        public void CustomerStateMarksSequenceReadAndSelectedAndAmountWithField()
        {
            var folder = TestData.TempFolder();
            Directory.CreateDirectory(folder);
            var first = TestData.Document();
            var sekvens = TestData.Sekvens(first, "1001");
            var gebyr = TestData.Beloeb(first, "1001", "GEB");
            var ccfg = Path.Combine(folder, "customer.ccfg");
            // The file is written by hand with IDs from a first parse of the same answer. It can
            // only apply to the second document because the IDs come out the same. It marks the
            // sequence as read and selected, and moves the GEB amount from its default F120 to
            // F121 with spec S.
            new XElement("UserSettings",
                new XElement("Sekvens", new XAttribute("id", sekvens.ExactID), new XAttribute("selected", "true"), new XAttribute("read", "true"),
                    new XElement("Item", new XAttribute("id", gebyr.ID), new XAttribute("selected", "true"), new XAttribute("felt", "F121"),
                        new XAttribute("spec", "S"), new XAttribute("factor", "1"), new XAttribute("overrideWarning", "false")))).Save(ccfg);

            CustomerStateManager.LoadSettingsFrom(ccfg);
            var doc = TestData.Document();
            ((IndholdElement)doc).LoadState();

            var loaded = TestData.Sekvens(doc, "1001");
            Assert.True(loaded.Valgt);
            // The read flag brings the unread count from 1 down to 0.
            Assert.Equal(0, loaded.UnreadCount);
            var loadedGebyr = TestData.Beloeb(doc, "1001", "GEB");
            Assert.Equal(("F121", "S", true), (loadedGebyr.Felt, loadedGebyr.Spec, loadedGebyr.Valgt));
        }

        [Fact]
        public void NewCustomerStateFileStartsEmptyAndKeepsChanges()
        {
            var ccfg = Path.Combine(TestData.TempFolder(), "new.ccfg");
            // The file does not exist, so loading starts with no saved state. The sequence then
            // stays unread.
            CustomerStateManager.LoadSettingsFrom(ccfg);
            var doc = TestData.Document();
            ((IndholdElement)doc).LoadState();
            Assert.Equal(1, TestData.Sekvens(doc, "1001").UnreadCount);

            TestData.Beloeb(doc, "1001", "REN").Valgt = false;
            // Both changes are made in the tree before SaveState copies them into the manager, and
            // SaveSettings writes the file.
            TestData.Sekvens(doc, "1001").MarkAsRead();
            ((IndholdElement)doc).SaveState();
            CustomerStateManager.SaveSettings();

            // Loading the file again and parsing a new document shows that the changes went
            // through the file, not just memory.
            CustomerStateManager.LoadSettingsFrom(ccfg);
            var fresh = TestData.Document();
            ((IndholdElement)fresh).LoadState();
            Assert.False(TestData.Beloeb(fresh, "1001", "REN").Valgt);
            // GEB was not touched and keeps its default selection.
            Assert.True(TestData.Beloeb(fresh, "1001", "GEB").Valgt);
            Assert.Equal(0, TestData.Sekvens(fresh, "1001").UnreadCount);
        }

        [Fact]
        public void UserStateDeactivatesGroup()
        {
            var folder = TestData.TempFolder();
            Directory.CreateDirectory(folder);
            var ucfg = Path.Combine(folder, "user.ucfg");
            var cwd = Directory.GetCurrentDirectory();
            // The file deactivates group G10, which the assertions below tie to the interest and
            // deposits group.
            File.WriteAllText(ucfg, "<UserSettings><DeaktiveretGruppe id=\"G10\"/></UserSettings>");
            UserStateManager.LoadSettings(ucfg);
            try
            {
                var doc = TestData.Document();
                ((IndholdElement)doc).LoadState();
                var grupper = doc.IndholdElements[0].IndholdElements;
                Assert.True(grupper.Single(g => g.Tekst == "Renteindtægter og indestående").UserDeactivated);
                Assert.False(grupper.Single(g => g.Tekst == "Aktieoplysninger").UserDeactivated);

                // A corrupt file loaded after a good one is neither read nor overwritten.
                var corrupt = Path.Combine(folder, "corrupt.ucfg");
                File.WriteAllText(corrupt, "<UserSettings>");
                UserStateManager.LoadSettings(corrupt);
                // After the corrupt load, G10 is no longer deactivated, so the good file's
                // settings are dropped.
                Assert.False(UserStateManager.LoadGroup("G10"));
                UserStateManager.SaveSettings();
                // Saving does not replace the corrupt file's content.
                Assert.Equal("<UserSettings>", File.ReadAllText(corrupt));

                // A bare file name is saved in the current folder.
                Directory.SetCurrentDirectory(folder);
                // The current folder is changed before the bare name is loaded, and the save below
                // lands in that folder.
                UserStateManager.LoadSettings("bare.ucfg");
                UserStateManager.SaveGroup("G47", true);
                UserStateManager.SaveSettings();
                Assert.Contains("G47", File.ReadAllText(Path.Combine(folder, "bare.ucfg")));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                // Leaves the shared manager loaded from a file that does not exist, not from this
                // test's files.
                UserStateManager.LoadSettings(Path.Combine(folder, "none.ucfg"));
            }
        }
    }
}
