/*
 * Lets a type accept a visitor. TVisitor is contravariant, so a visitor of a base type also fits.
 */
namespace Dk.Zentevia.Tax.R75.Model
{
    internal interface IAcceptVisit<in TVisitor>
    {
        void Accept( TVisitor visitor );
    }
}
