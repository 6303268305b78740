/*
 * A single-method sink for arguments. TArgs is contravariant, so broader handlers fit.
 */
namespace Dk.Zentevia.Tax.R75.Model
{
    public interface INotifier<in TArgs>
    {
        void Notify( TArgs args );
    }
}
