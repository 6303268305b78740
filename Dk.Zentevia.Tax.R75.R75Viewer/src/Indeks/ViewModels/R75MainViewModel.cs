/*
 * Builds the root index view model from an R75 document and sets the starting tree state. The
 * first top-level entry is expanded; if it has at least two children, the second child is
 * expanded, and that child's first entry is expanded and selected.
 */
using System;
using System.Linq;
using Dk.Zentevia.Tax.R75.Model;
using log4net;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    internal class R75MainViewModel : BaseIndholdViewModel
    {
        public R75MainViewModel(R75Document doc)
        : base(null)
        {
            PopulateIndeks(doc.IndholdElements);
            // The emptiness check runs only after PopulateIndeks has processed the elements, and
            // Indeks.First() below depends on it.
            if (!doc.IndholdElements.Any()) throw new InvalidOperationException("Empty R75 document returned from skat");
            var generel = Indeks.First();
            generel.Expanded = true;
            if (generel.Indeks.Count >= 2)
            {
                generel.Indeks[1].Expanded = true;
                if (generel.Indeks[1].Indeks.Any())
                {
                    var firstItem = generel.Indeks[1].Indeks[0];
                    firstItem.Expanded = true;
                    firstItem.Selected = true;
                }
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(R75MainViewModel));

        public override void Accept(IViewModelVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
