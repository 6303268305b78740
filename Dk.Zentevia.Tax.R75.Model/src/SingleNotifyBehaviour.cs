using System;

namespace Dk.Zentevia.Tax.R75.Model
{
    /// <summary>
    /// A view model holds one notifier: only a NullNotifier (or none) may be replaced.
    /// </summary>
    internal static class SingleNotifyBehaviour
    {
        internal static void CheckSetterIsValid<TArgs>(INotifier<TArgs> current, INotifier<TArgs> value)
        {
            if (current != null && !(current is NullNotifier<TArgs>))
            {
                throw new InvalidOperationException("A notifier is already set");
            }
        }
    }
}
