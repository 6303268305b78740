/*
 * Compares two lists element by element at the same index with a caller-supplied equality, after
 * checking that the counts match. HasSameOrderedContent needs both lists non-null; the other
 * method first treats two nulls as equal and one null as unequal.
 */
using System;
using System.Collections.Generic;

namespace R75Viewer.Model
{
	public class Lists
	{
		public static bool HasSameOrderedContent<T>(IList<T> left, IList<T> right, Func<T, T, bool> areEqual)
		{
			bool hasSameNumberOfElements = left.Count.Equals(right.Count);
			if (!hasSameNumberOfElements)
			{
				return false;
			}
			for (int i = 0; i < left.Count; i++)
			{
				T leftElement = left[i];
				T rightElement = right[i];
				if (!areEqual(leftElement, rightElement))
				{
					return false;
				}
			}
			return true;
		}

		public static bool IsNullOrHasSameOrderedContent<T>(IList<T> left, IList<T> right, Func<T, T, bool> areEqual)
		{
			if (left == null)
			{
				return right == null;
			}
			if (right == null)
			{
				return false;
			}
			return HasSameOrderedContent(left, right, areEqual);
		}
	}
}
