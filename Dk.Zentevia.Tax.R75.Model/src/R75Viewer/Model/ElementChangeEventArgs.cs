/*
 * Event data carrying one flag telling whether contents changed.
 */
using System;

namespace R75Viewer.Model
{
    public class ElementChangeEventArgs : EventArgs
    {
        public bool ContentsChanged { get; set; }
    }
}
