using System;

namespace GameEvents
{
    /// <summary>
    /// Event data carrying a single int.
    /// </summary>
    public class IntValue : EventArgs
    {
        public int val { get; set; }
    }
}
