/*
 * Null-aware equality: a null left equals only a null right; otherwise the delegate decides, even
 * when the right is null.
 */
using System;

namespace R75Viewer.Model
{
    public class AreEquals
    {
        public static bool AreEqual<T>(T left, T right, Func<T, T, bool> areEqual) where T : class
        {
            if (left == null)
                return right == null;

            return areEqual(left, right);
        }
    }
}
