/*
 * Visitor with one Visit overload for each of the three index view model types.
 */
namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    internal interface IViewModelVisitor
    {
        void Visit(IndholdViewModel viewModel);
        void Visit(SekvensViewModel viewModel);
        void Visit(R75MainViewModel viewModel);
    }
}
