/*
 * Searches a tree of content elements, where each element's children are its Indeks sequence.
 * FindElements walks depth first and yields matching children before their parent, lazily as the
 * result is enumerated; the second method uses it to collect every SekvensIndholdElement.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace R75Viewer.Model
{
	internal class IndholdElements
	{
		internal static IEnumerable<IndholdElement> FindElements(IEnumerable<IndholdElement> elements, Func<IndholdElement, bool> predicate)
		{
			foreach (var indholdElement in elements)
			{
				var subElements = FindElements(indholdElement.Indeks, predicate);
				foreach (var element in subElements)
				{
					yield return element;
				}
				if (predicate(indholdElement))
				{
					yield return indholdElement;
				}
			}
		}

		internal static IEnumerable<SekvensIndholdElement> FindSekvensIndholdElementsRecursive(IEnumerable<IndholdElement> elements)
		{
			return FindElements(elements, element => element is SekvensIndholdElement).Cast<SekvensIndholdElement>();
		}
		
	}
}
