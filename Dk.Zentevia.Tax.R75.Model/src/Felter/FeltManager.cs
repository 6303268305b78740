/*
 * Loads a field catalogue from an XML file whose R75Felter root holds Screen elements. Field
 * lookups ask each screen in file order and return the first hit. Current is a lazily created
 * shared instance whose file path comes from the application's "flt" property.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Felter
{
    public class FeltManager
    {
        private static FeltManager current;
        private readonly List<Screen> screens = new List<Screen>();

        public FeltManager(string path)
        {
            var doc = XDocument.Load(path);
            var felter = doc.Element("R75Felter");
            foreach (var screenElement in felter.Elements("Screen"))
                screens.Add(new Screen(screenElement));
        }

        public List<Screen> Screens
        {
            get { return screens; }
        }

        public static FeltManager Current
        {
            get
            {
                if (current == null)
                {
                    // The file is loaded once, on first access. If no "flt" property is set, the
                    // path falls back to an empty string.
                    current = new FeltManager(Application.Current.Properties["flt"]?.ToString() ?? "");
                }
                return current;
            }
        }

        public string CaseFelt(string id)
        {
            // Case-insensitive search that returns the ID as spelled in the file, so "ab1" finds
            // "AB1".
            foreach (var screen in screens)
            {
                if (screen.CaseFelt(id) != null)
                    return screen.CaseFelt(id);
            }
            return null;
        }

        public bool FeltExists(string id)
        {
            foreach (var screen in screens)
            {
                if (screen.FeltExists(id))
                    return true;
            }
            return false;
        }

        public Felt GetFelt(string id)
        {
            foreach (var screen in screens)
            {
                var returner = screen.GetFelt(id);
                if (returner != null)
                    return returner;
            }
            return null;
        }

        /// <summary>
        /// Unlike Screen.GetFeltDescription, an unknown ID gives an empty string, not null.
        /// </summary>
        public string GetFeltDescription(string id)
        {
            foreach (var screen in screens)
            {
                var returner = screen.GetFeltDescription(id);
                if (returner != null)
                    return returner;
            }
            return "";
        }

        /// <summary>
        /// Returns the ShortName of the first screen holding the ID, or an empty string when no
        /// screen holds it.
        /// </summary>
        public string GetFeltScreen(string id)
        {
            foreach (Screen screen in screens)
            {
                if (screen.ContainsFelt(id))
                    return screen.ShortName;
            }
            return "";
        }
    }
}
