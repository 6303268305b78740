/*
 * Compares two references: a null left matches only a null right; otherwise areEqual decides, even
 * when right is null.
 */
using System;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class AreEquals
    {
        public static bool AreEqual<T>(T left, T right, Func<T, T, bool> areEqual) where T : class
        {
            if (left == null) return right == null;
            return areEqual(left, right);
        }
    }
}
