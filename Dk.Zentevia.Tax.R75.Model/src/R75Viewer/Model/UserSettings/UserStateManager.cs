/*
 * Keeps per-user settings in one process-wide XML document. LoadSettings must run first to set the
 * path and the root element. SaveGroup and LoadGroup then record and query deactivated groups as
 * "DeaktiveretGruppe" elements under that root, and SaveSettings writes the document back to the
 * same path. All state is static and shared by every caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace R75Viewer.Model.UserSettings
{
    public static class UserStateManager
    {
        private static string docPath;
        private static XDocument doc;
        private static XElement root;

        /// <summary>
        /// Læs brugerspecifikke indstillinger
        /// </summary>
        public static void LoadSettings(string path)
        {
            docPath = path;
            // With no path, the earlier document and root stay as they were, and SaveSettings will
            // do nothing.
            if (string.IsNullOrEmpty(docPath))
            {
                return;
            }
            try
            {
                if (File.Exists(path))
                    doc = XDocument.Load(path);
                else
                    doc = XDocument.Parse("<?xml version=\"1.0\" encoding=\"utf8-1\"?><UserSettings />");

                root = doc.Element("UserSettings");
            }
            catch (Exception)
            {
                doc = null;
                root = null;
            }
        }

        private static XElement FindGroup(string group)
        {
            // Callers must check root first. A null group matches an id of "".
            return root.Elements("DeaktiveretGruppe").FirstOrDefault(g => (string)g.Attribute("id") == (group ?? ""));
        }

        public static void SaveGroup(string group, bool deactivated)
        {
            if (root != null)
            {
                // Removing the old entry first keeps a single entry for the id when a group is
                // saved as deactivated again.
                XElement e = FindGroup(@group);
                if (e != null)
                {
                    e.Remove();
                }
                if (deactivated)
                {
                    root.Add(new XElement("DeaktiveretGruppe",
                                          new XAttribute("id", @group ?? "")));
                }
            }
        }

        public static bool LoadGroup(string group)
        {
            // True means the group is stored as deactivated.
            return root != null &&
                   FindGroup(@group) != null;
        }

        public static void SaveSettings()
        {
            try
            {
                if (string.IsNullOrEmpty(docPath))
                {
                    return;
                }
                // Creates the folder if needed. Any failure here, including having no loaded
                // document, is swallowed.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(docPath)));
                doc.Save(docPath);
            }
            catch (Exception) {}
        }
    }
}
