/*
 * Exposes mapping data as an XContainer, so either a document or an element can serve.
 */
using System.Xml.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Mappings
{
    internal interface IMappingData
    {
        XContainer Document{ get; }
    }
}
