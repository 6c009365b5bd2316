using System;

namespace GameEvents
{
    /// <summary>
    /// Event data carrying a single float.
    /// </summary>
    public class FloatValue : EventArgs
    {
        public float val { get; set; }
    }
}
