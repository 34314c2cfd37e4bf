// Stands in for the BelraRio host program.
using System;

namespace BelraRio.Framework
{
    /// <summary>
    /// A command that can be executed.
    /// </summary>
    public interface IVerb
    {
        bool Enabled { get; }

        event EventHandler<VerbExecutedEventArgs> Executed;

        bool IsRuning(object arg);

        void Execute(object arg);
    }
}
