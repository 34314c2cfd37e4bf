// Stands in for the BelraRio host program.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BelraRio.Framework
{
    /// <summary>
    /// The verbs of a workshop, found by group and id.
    /// </summary>
    public class VerbService : IVerbService
    {
        #region Field

        private readonly List<HostVerb> verbs = new List<HostVerb>();

        #endregion

        #region Constructor

        public VerbService(params VerbID[] ids)
        {
            foreach (VerbID id in ids)
            {
                this.verbs.Add(new HostVerb(id));
            }
        }

        #endregion

        #region IVerbService

        public IVerb GetVerb(VerbID id)
        {
            foreach (HostVerb verb in this.verbs)
            {
                if (verb.VerbID.Group == id.Group && verb.VerbID.Id == id.Id)
                {
                    return verb;
                }
            }
            return null;
        }

        public void Execute(VerbID id, object arg)
        {
            IVerb verb = GetVerb(id);
            if (verb != null && verb.Enabled)
            {
                verb.Execute(arg);
            }
        }

        #endregion
    }

    /// <summary>
    /// A verb of the host's whiteboard. The whiteboard itself is not part of the stand-in:
    /// running the verb traces that it ran and raises Executed.
    /// </summary>
    public class HostVerb : IVerb
    {
        public HostVerb(VerbID id)
        {
            this.VerbID = id;
        }

        public VerbID VerbID { get; private set; }

        public bool Enabled
        {
            get { return true; }
        }

        public event EventHandler<VerbExecutedEventArgs> Executed;

        public bool IsRuning(object arg)
        {
            return false;
        }

        public void Execute(object arg)
        {
            Trace.WriteLine("Host verb " + this.VerbID + " ran.");
            OnExecuted(this, new VerbExecutedEventArgs());
        }

        private void OnExecuted(object sender, VerbExecutedEventArgs e)
        {
            if (this.Executed != null)
            {
                this.Executed(sender, e);
            }
        }
    }
}
