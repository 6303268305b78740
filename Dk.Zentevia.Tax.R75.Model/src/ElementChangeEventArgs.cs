/*
 * Event data carrying a single flag, ContentsChanged, set by whoever raises the event.
 */
using System;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class ElementChangeEventArgs : EventArgs
    {
        public bool ContentsChanged { get; set; }
    }
}
