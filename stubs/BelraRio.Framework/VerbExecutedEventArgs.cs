// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// Raised after a verb has run.
    /// </summary>
    public class VerbExecutedEventArgs : EventArgs
    {
    }
}
