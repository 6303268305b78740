/*
 * Holds one field definition read from a Felt element of a screen. The id attribute is required,
 * and Description is the element's text. Name and ShortName come from the owning Screen, so all
 * fields of one screen share them.
 */
using System;
using System.Xml.Linq;

namespace R75Viewer.Model.Felter
{
    public class Felt
    {
        private Screen parent;

        public string ID { get; private set; }
        public string Description { get; private set; }
        
        public Felt(Screen screen, XElement element)
        {
            parent = screen;
            ID = element.Attribute("id").Value;
            Description = element.Value;
        }

        public string Name
        {
            get
            {
                return parent.Name;
            }
        }

        public string ShortName
        {
            get
            {
                return parent.ShortName;
            }
        }
    }
}
