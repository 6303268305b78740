/*
 * Declares one Visit overload for each of the seven data element kinds, so an implementation
 * handles each kind through compile-time overload selection.
 */
namespace Dk.Zentevia.Tax.R75.Model.DataElementer
{
    internal interface IDataElementVisitor
    {
        void Visit( BeloebData beloebData );

        void Visit( IdentifikationData identifikationData );

        void Visit( KvantumData kvantumData );

        void Visit( MarkeringData markeringData );

        void Visit( PeriodeData periodeData );

        void Visit( ProcentData procentData );

        void Visit( ReferenceData referenceData );
    }
}
