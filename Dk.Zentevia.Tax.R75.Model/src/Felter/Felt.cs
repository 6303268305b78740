/*
 * Models one field read from a Felt XML element. Its id attribute becomes ID and its text becomes
 * Description, while Name and ShortName are taken from the owning Screen each time they are read.
 */
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Felter
{
    public class Felt
    {
        private readonly Screen parent;

        public Felt(Screen screen, XElement element)
        {
            parent = screen;
            ID = element.Attribute("id").Value;
            Description = element.Value;
        }

        public string ID { get; private set; }

        public string Description { get; private set; }

        public string Name { get { return parent.Name; } }

        public string ShortName { get { return parent.ShortName; } }
    }
}
