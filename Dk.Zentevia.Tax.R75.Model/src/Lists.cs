/*
 * Compares two lists position by position with a caller-supplied item comparison, optionally
 * allowing null lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class Lists
    {
        /// <summary>
        /// Both lists must be non-null; a count mismatch returns false before any item is compared,
        /// and [a, b] against [b, a] is false.
        /// </summary>
        public static bool HasSameOrderedContent<T>(IList<T> left, IList<T> right, Func<T, T, bool> areEqual)
        {
            if (!left.Count.Equals(right.Count))
            {
                return false;
            }

            for (int i = 0; i < left.Count; i++)
            {
                T leftListItem = left[i];
                T rightListItem = right[i];

                if (!areEqual(leftListItem, rightListItem))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Two null lists are equal; a single null list is not equal to a non-null one.
        /// </summary>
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
