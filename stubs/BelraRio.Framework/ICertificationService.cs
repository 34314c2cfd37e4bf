// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// The host's licence check.
    /// </summary>
    public interface ICertificationService
    {
        bool IsReady { get; }

        event EventHandler Updated;

        bool IsValid(string product, string feature);
    }
}
