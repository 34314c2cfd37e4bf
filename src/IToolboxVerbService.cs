/*
 * Declares the spare service that registers toolbox verbs, looks them up by VerbID, executes them
 * with an argument and raises Executed.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The verbs of the toolbox.
    /// </summary>
    public interface IToolboxVerbService : IToolboxSpareService
    {
        event EventHandler<VerbExecutedEventArgs> Executed;

        void Add(IToolboxVerb verb);

        IToolboxVerb GetVerb(VerbID verbID);

        void Execute(VerbID verbID, object args);
    }
}
