/*
 * Loads the field catalogue from an XML file whose R75Felter root holds Screen elements, each
 * containing Felt entries. It answers lookups by field id across the screens in file order, and
 * the first match wins. Current creates one shared instance on first read, from a path stored in
 * the WPF application properties under "flt", and keeps it afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace R75Viewer.Model.Felter
{
    public class FeltManager
    {
        private static FeltManager current;

        public FeltManager(string path)
        {
            var doc = XDocument.Load(path);
            // The document root must be named R75Felter; otherwise root is null and the loop
            // fails.
            var root = doc.Element("R75Felter");

            foreach (var element in root.Elements("Screen"))
            {
                screens.Add(new Screen(element));
            }
        }

        private List<Screen> screens = new List<Screen>();

        public List<Screen> Screens
        {
            get
            {
                return screens;
            }
        }

        /// <summary>
        /// Matches case-insensitively and returns the id as the catalogue spells it, so "abc" gives
        /// "ABC" when the catalogue holds "ABC"; null means no screen has it.
        /// </summary>
        public string CaseFelt(string id)
        {
            foreach (var screen in screens)
            {
                var res = screen.CaseFelt(id);
                if (res != null)
                {
                    return screen.CaseFelt(id);
                }
            }

            return null;
        }

        public bool FeltExists(string id)
        {
            foreach (var screen in screens)
            {
                if (screen.FeltExists(id))
                {
                    return true;
                }
            }

            return false;
        }

        public static FeltManager Current
        {
            get
            {
                if (current == null)
                {
                    // string.Concat turns a missing property into an empty path, which
                    // XDocument.Load rejects.
                    current = new FeltManager(string.Concat(System.Windows.Application.Current.Properties["flt"]));
                }

                return current;
            }
        }

        /// <summary>
        /// Returns null when no screen has the id.
        /// </summary>
        public Felt GetFelt(string id)
        {
            foreach (var screen in screens)
            {
                var felt = screen.GetFelt(id);
                if (felt != null)
                {
                    return felt;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an empty string when no screen has the id.
        /// </summary>
        public string GetFeltDescription(string id)
        {
            foreach (var screen in screens)
            {
                var desc = screen.GetFeltDescription(id);
                if (desc != null)
                {
                    return desc;
                }
            }

            return "";
        }

        /// <summary>
        /// Returns the ShortName of the first screen that holds the id, or an empty string.
        /// </summary>
        public string GetFeltScreen(string id)
        {
             foreach (var screen in screens)
             {
                 if (screen.ContainsFelt(id))
                 {
                     return screen.ShortName;
                 }
             }

             return "";
        }
    }
}
