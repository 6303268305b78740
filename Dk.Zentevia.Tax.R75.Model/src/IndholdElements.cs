/*
 * Walks a tree of IndholdElement nodes lazily, depth first, and filters it by a predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.Model
{
    internal class IndholdElements
    {
        //Depth first find
        internal static IEnumerable<IndholdElement> FindElements(IEnumerable<IndholdElement> elements, Func<IndholdElement, bool> predicate)
        {
            // Children are yielded before their parent (post-order): for a matching parent P with
            // a matching child C, the sequence is C then P.
            foreach (var element in elements)
            {
                var subElements = FindElements(element.IndholdElements, predicate);
                foreach (var subElement in subElements)
                {
                    yield return subElement;
                }

                if (predicate(element))
                {
                    yield return element;
                }
            }
        }

        internal static IEnumerable<SekvensIndholdElement> FindSekvensIndholdElementsRecursive(IEnumerable<IndholdElement> elements)
        {
            // Keeps only SekvensIndholdElement nodes, at any depth, in the same post-order.
            return FindElements(elements, element => element is SekvensIndholdElement).Cast<SekvensIndholdElement>();
        }
    }
}
