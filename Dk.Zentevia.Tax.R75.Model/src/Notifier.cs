/*
 * Wraps a single handler behind INotifier so callers raise notifications through Notify;
 * NullNotifier is a no-op implementation for when nothing should be notified.
 */
using System;

namespace Dk.Zentevia.Tax.R75.Model
{
    public delegate void ElementChangedEventHandler( object sender, ElementChangeEventArgs e );

    public delegate void NotifyEventHandler<in TArgs>( TArgs e );

    public class Notifier<TArgs> : INotifier<TArgs>
    {
        private readonly NotifyEventHandler<TArgs> _eventHandler;

        /// <summary>
        /// A null handler is rejected at construction with InvalidOperationException.
        /// </summary>
        public Notifier(NotifyEventHandler<TArgs> eventHandler)
        {
            if (eventHandler == null)
            {
                throw new InvalidOperationException("eventHandler==null");
            }

            _eventHandler = eventHandler;
        }

        public void Notify(TArgs args)
        {
            _eventHandler?.Invoke(args);
        }
    }

    public class NullNotifier<TArgs> : INotifier<TArgs>
    {
        public void Notify(TArgs args)
        {
            // Do nothing...
        }
    }
}
