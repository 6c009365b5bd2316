/*
 * Event arguments carrying a single settable boolean value.
 */
using System;

namespace GameEvents
{
    public class BoolValue : EventArgs
    {
        public bool val { get; set; }
    }
}
