/*
 * Keeps a user settings XML document in static state and records deactivated groups as
 * DeaktiveretGruppe elements with an id attribute. LoadSettings must run first to set the path and
 * document. SaveGroup and LoadGroup then edit and query the in-memory document, and SaveSettings
 * writes it back to the same path.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    public static class UserStateManager
    {
        private static string _docPath;
        private static XDocument _doc;
        private static XElement _root;

        public static void LoadSettings(string path)
        {
            _docPath = path;
            // An empty path returns before loading and keeps any earlier document, but it later
            // makes SaveSettings write nothing.
            if (string.IsNullOrEmpty(_docPath)) return;
            // Load errors are swallowed and drop any earlier document, which makes SaveGroup and
            // SaveSettings do nothing and LoadGroup return false.
            try
            {
                // A missing file starts a fresh document with an empty UserSettings root.
                _doc = File.Exists(path) ? XDocument.Load(path) : XDocument.Parse("<?xml version=\"1.0\" encoding=\"utf8-1\"?><UserSettings />");
                _root = _doc.Element("UserSettings");
            }
            catch (Exception)
            {
                _doc = null;
                _root = null;
            }
        }

        private static XElement FindGroup(string group)
        {
            // A null group is matched as an empty id. Callers check _root first, since this method
            // assumes it is set.
            return _root.Elements("DeaktiveretGruppe").FirstOrDefault(e => (string)e.Attribute("id") == (group ?? ""));
        }

        public static void SaveGroup(string group, bool deactivated)
        {
            if (_root != null)
            {
                var itemElement = FindGroup(group);
                // Removing the existing element first means repeated saves do not add copies, and
                // saving false clears the flag.
                if (itemElement != null) itemElement.Remove();
                if (deactivated) _root.Add(new XElement("DeaktiveretGruppe", new XAttribute("id", group ?? "")));
            }
        }

        public static bool LoadGroup(string group)
        {
            if (_root == null) return false;
            var itemElement = FindGroup(group);
            return itemElement != null;
        }

        public static void SaveSettings()
        {
            try
            {
                if (string.IsNullOrEmpty(_docPath)) return;
                // The directory is created first so that a new path can be saved. Any failure,
                // including a missing document, is ignored.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_docPath)));
                _doc.Save(_docPath);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
