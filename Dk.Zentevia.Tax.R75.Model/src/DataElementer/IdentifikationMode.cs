/*
 * Three modes; Alle comes first, so it is the default value.
 */
namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
    public enum IdentifikationMode
    {
        Alle,
        Navn,
        Identifikator
    }
}
