/*
 * Keeps settings in an in-memory XML tree under a UserSettings root: Save and SaveGroup edit it,
 * Load and LoadGroup query it, and SaveSettings writes it back to the loaded path. Entries are
 * keyed by an id attribute, and each save removes the first entry with a matching id before it may
 * add a new one.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.Common.Io;

#endregion

namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
  /// <summary>
  /// Holds one settings document. Every read and write does nothing until LoadSettingsFrom has
  /// produced a root element. The file work goes through the given file system.
  /// </summary>
  internal class XmlCustomerStateManager : ICustomerStateManager
  {
    private readonly IFileSystem fileSystem;
    private string docPath;
    private XDocument doc;
    private XElement root;

    public XmlCustomerStateManager(IFileSystem fileSystem)
    {
      this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
    }

    public void LoadSettingsFrom(string path)
    {
      docPath = path;
      // A null or empty path leaves doc and root unchanged, but docPath is still overwritten, so
      // SaveSettings then skips writing.
      if (String.IsNullOrEmpty(docPath)) return;
      try
      {
        // A missing file gives an empty root in memory that reaches disk only when SaveSettings
        // runs.
        if (fileSystem.FileExists(path))
          doc = fileSystem.LoadXDocFromFile(path);
        else
          doc = XDocument.Parse("<?xml version=\"1.0\" encoding=\"utf8-1\"?><UserSettings />");
        // If the top element is not UserSettings, root is null and all reads and writes do
        // nothing; any load or parse failure clears both fields.
        root = doc.Element("UserSettings");
      } catch (Exception) { doc = null; root = null; }
    }

    public void Save(SekvensState state)
    {
      if (root != null)
      {
        // string.Concat gives the string form of ID, or an empty string for null, so it can be
        // compared with the attribute text.
        var elem = root.Elements("Sekvens").FirstOrDefault(e => (string)e.Attribute("id") == string.Concat(state.ID));
        if (elem != null) 
          elem.Remove();
        // A state with no item states that is neither Selected nor Read is only removed, so
        // default entries are never stored.
        if (state.ItemStates.Count > 0 || state.Selected || state.Read)
          root.Add(state.Element);
      }
    }

    public SekvensState Load(string id)
    {
      if (root != null)
      {
        // An element without an id attribute casts to null, which never equals the id or an empty
        // string, so it is skipped; a null id is matched as an empty string.
        var elem = root.Elements("Sekvens").FirstOrDefault(e => (string)e.Attribute("id") == (id ?? ""));
        if (elem != null)
          return new SekvensState(elem);
      }
      return null;
    }

    public void SaveGroup(string group, bool deactivated)
    {
      if (root != null)
      {
        var elem = root.Elements("DeaktiveretGruppe").FirstOrDefault(e => (string)e.Attribute("id") == (group ?? ""));
        if (elem != null)
          elem.Remove();
        // Only deactivated groups are stored; reactivating a group deletes its entry, which
        // LoadGroup then reports as false.
        if (deactivated)
          root.Add(new XElement("DeaktiveretGruppe", new XAttribute("id", group ?? "")));
      }
    }

    public bool LoadGroup(string group)
    {
      return root != null && root.Elements("DeaktiveretGruppe").Any(e => (string)e.Attribute("id") == (group ?? ""));
    }

    public void SaveSettings()
    {
      try
      {
        if (String.IsNullOrEmpty(docPath)) return;
        // Creates the target folder first so that a save into a new directory can succeed; any
        // exception from this method is caught and ignored.
        fileSystem.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(docPath)));
        fileSystem.WriteAllText(docPath, doc.ToString());
      } catch (Exception) { } 
    }

  }
}
