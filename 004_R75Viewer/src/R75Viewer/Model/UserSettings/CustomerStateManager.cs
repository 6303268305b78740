#region

using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using R75Viewer.Model;

#endregion

namespace R75Viewer.Model.UserSettings
{
  /// <summary>
  /// Holds one settings document per process. Every read and write does nothing until LoadSettings
  /// has produced a root element.
  /// </summary>
  public static class CustomerStateManager
  {
    private static string certificateThumbPrint = "";
    private static string docPath;
    private static XDocument doc;
    private static XElement root;

    public static void LoadSettings(string path)
    {
      docPath = path;
      // An empty path leaves any earlier document in place, and SaveSettings will never write.
      if (String.IsNullOrEmpty(docPath)) return;
      try
      {
        if (File.Exists(path))
          doc = XDocument.Load(path);
        else
          doc = XDocument.Parse("<?xml version=\"1.0\" encoding=\"utf8-1\"?><UserSettings />");
        root = doc.Element("UserSettings");
      } catch (Exception) { }
    }

    public static void Save(SekvensState state)
    {
      if (root != null)
      {
        // IDs are compared as strings. A null ID concatenates to "", which matches the null
        // handling in Load.
        var elem = root.Elements("Sekvens").FirstOrDefault(e => (string)e.Attribute("id") == string.Concat(state.ID));
        if (elem != null) 
          elem.Remove();
        // Removing first keeps each ID at most once. A state with no items that is neither
        // selected nor read is dropped.
        if (state.ItemStates.Count > 0 || state.Selected || state.Read)
          root.Add(state.Element);
      }
    }

    public static SekvensState Load(string id)
    {
      if (root != null)
      {
        var elem = root.Elements("Sekvens").FirstOrDefault(e => (string)e.Attribute("id") == (id ?? ""));
        if (elem != null)
          return new SekvensState(elem);
      }
      return null;
    }

    public static void SaveGroup(string group, bool deactivated)
    {
      if (root != null)
      {
        var elem = root.Elements("DeaktiveretGruppe").FirstOrDefault(e => (string)e.Attribute("id") == (group ?? ""));
        if (elem != null)
          elem.Remove();
        // The element's presence means deactivated, so re-enabling only removes it.
        if (deactivated)
          root.Add(new XElement("DeaktiveretGruppe", new XAttribute("id", group)));
      }
    }

    public static bool LoadGroup(string group)
    {
      return root != null && root.Elements("DeaktiveretGruppe").Any(e => (string)e.Attribute("id") == (group ?? ""));
    }

    public static string CertificateThumbprint
    {
      get
      {
        // Before loading, this falls back to the value held in memory.
        return root != null && root.Attribute("certificateThumbprint") != null ? root.Attribute("certificateThumbprint").Value : CustomerStateManager.certificateThumbPrint;
      }
      set
      {
        if (root != null)
        {
          if (root.Attribute("certificateThumbprint") != null) 
            root.Attribute("certificateThumbprint").Value = value;
          else
            root.Add(new XAttribute("certificateThumbprint", value));
          // Thumbprint changes are written at once, while section and group changes wait for an
          // explicit SaveSettings.
          SaveSettings();
        }
        CustomerStateManager.certificateThumbPrint = value;
      }
    }

    public static void SaveSettings()
    {
      try
      {
        if (String.IsNullOrEmpty(docPath)) return;
        // Creates the folder so that the first save to a new location succeeds.
        Directory.CreateDirectory(Path.GetDirectoryName(docPath));
        doc.Save(docPath);
      } catch (Exception) { } 
    }

  }
}
