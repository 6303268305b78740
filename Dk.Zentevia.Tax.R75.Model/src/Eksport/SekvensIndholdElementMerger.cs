/*
 * Merges sequence content elements that share an ID by adding the selected amounts of the later
 * elements into the first element's amounts, pairing them by position in OrderingId order. Merge
 * groups the input, and DoMerge handles each group with more than one element.
 */
namespace Dk.Zentevia.Tax.R75.Model.Eksport {
    using System.Collections.Generic;
    using System.Linq;

    using Dk.Zentevia.Tax.R75.Model.DataElementer;

    internal class SekvensIndholdElementMerger {
        /// <summary>
        /// The loop runs over to's count, so from must have at least as many entries.
        /// </summary>
        private void MergeBeloeb(IList<BeloebData> to, IList<BeloebData> from) {
            for (var i = 0; i < to.Count; i++) {
                to[i].Beloeb += from[i].Beloeb;
            }
        }

        private IList<BeloebData> BeloebOfInterest(SekvensIndholdElement e) {
            return e.DataElementer.Where(x => x is BeloebData).Cast<BeloebData>().Where(x => x.Valgt).OrderBy(x => x.OrderingId).ToList();
        }

        internal virtual SekvensIndholdElement DoMerge(IList<SekvensIndholdElement> elements) {
            var first = elements[0];
            var firstBeloeb = BeloebOfInterest(first);
            foreach (var element in elements.Skip(1)) {
                var otherBeloeb = BeloebOfInterest(element);
                MergeBeloeb(firstBeloeb, otherBeloeb);
            }
            // Only the first element's amount objects are changed and returned; the rest are
            // dropped from the output.
            return first;
        }

        internal IEnumerable<SekvensIndholdElement> Merge(IEnumerable<SekvensIndholdElement> elements) {
            // GroupBy keeps the order in which each ID first appears, so output follows input
            // order.
            var groupBy = elements.GroupBy(x => x.ID);
            foreach (var gr in groupBy) {
                if (gr.Count() == 1) {
                    yield return gr.First();
                } else {
                    var elementsToMerge = gr.ToArray();
                    yield return DoMerge(elementsToMerge);
                }
            }
        }
    }
}
