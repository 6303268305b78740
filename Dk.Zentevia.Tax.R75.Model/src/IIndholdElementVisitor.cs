/*
 * A visitor with one overload for each of the three content element kinds and one for R75Document
 * itself.
 */
namespace Dk.Zentevia.Tax.R75.Model
{
    public interface IIndholdElementVisitor
    {
        void Visit( GruppeIndholdElement gruppeIndholdElement );

        void Visit( SekvensIndholdElement sekvensIndholdElement );

        void Visit( StamdataIndholdElement stamdataIndholdElement );

        void Visit( R75Document r75Document );
    }
}
