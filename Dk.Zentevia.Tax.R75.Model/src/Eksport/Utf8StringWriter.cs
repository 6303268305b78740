/*
 * Collects text in the caller's StringBuilder but reports UTF-8, so XML writers declare utf-8
 * rather than utf-16.
 */
using System.IO;
using System.Text;

namespace Dk.Zentevia.Tax.R75.Model.Eksport
{
    public class Utf8StringWriter : StringWriter
    {
        public Utf8StringWriter(StringBuilder builder)
            : base(builder)
        {
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
