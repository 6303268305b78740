/*
 * Routes each of the three view model kinds to a shared SelectDeep step. That step returns at once
 * for an entry that is already selected and otherwise loops over its child entries.
 */
using System.Collections.Generic;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    internal class SelectingViewModelVisitor : IViewModelVisitor
    {
        readonly List<BaseIndholdViewModel> _items = new List<BaseIndholdViewModel>();
        
        private void SelectDeep(BaseIndholdViewModel viewModel)
        {
            if (viewModel.Selected) return; 
            foreach (var item in viewModel.Indeks)
            {
            }
        }

        /// <summary>
        /// The Accept override in each view model passes itself to the matching Visit overload.
        /// </summary>
        public void Visit(IndholdViewModel viewModel)
        {
            SelectDeep(viewModel);
        }

        public void Visit(SekvensViewModel viewModel)
        {   
            SelectDeep(viewModel);
        }

        public void Visit(R75MainViewModel viewModel)
        {
            SelectDeep(viewModel);
        }
    }
}
