/*
 * Gives the MappingSet for an indeks and kvalifikator, and says whether an indeks is left
 * unmapped.
 */
namespace Dk.Zentevia.Tax.R75.Model.Mappings
{
    internal interface IR75Mapping
    {
        MappingSet GetMappingSet( string indeks, string kvalifikator );

        bool DontMap( string indeks );
    }
}
