/*
 * Base class for toolbox verbs. The constructor fixes the verb's VerbID. Initialize keeps the
 * toolbox service and gets the verb service from it. Execute calls the subclass's ExecuteCore and
 * then raises Executed. The protected lookups reach services through the stored toolbox service,
 * so they work only after Initialize has run.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// Base of the toolbox verbs.
    /// </summary>
    abstract class ToolboxVerb : IToolboxVerb
    {
        #region Field

        /// <summary>
        /// Stays null until Initialize, and the two protected service lookups read it.
        /// </summary>
        private IToolboxService toolboxService;

        #endregion

        #region Constructor

        protected ToolboxVerb(VerbID verbID)
        {
            this.VerbID = verbID;
        }

        #endregion

        #region IToolboxVerb

        public VerbID VerbID { get; private set; }

        public IToolboxVerbService Service { get; private set; }

        /// <summary>
        /// True by default, and subclasses may override it.
        /// </summary>
        public virtual bool Enabled
        {
            get { return true; }
        }

        public event EventHandler<VerbExecutedEventArgs> Executed;

        public void Initialize(IToolboxService service)
        {
            this.toolboxService = service;
            this.Service = service.GetService<IToolboxVerbService>();
        }

        /// <summary>
        /// By default a verb never reports itself as running.
        /// </summary>
        public virtual bool IsRuning(object arg)
        {
            return false;
        }

        public void Execute(object arg)
        {
            // The IAction that ExecuteCore returns is discarded. If ExecuteCore throws, Executed
            // is not raised.
            ExecuteCore(arg);
            OnExecuted(this, new VerbExecutedEventArgs());
        }

        #endregion

        #region Protected

        protected abstract IAction ExecuteCore(object arg);

        /// <summary>
        /// Looks the service up on the toolbox service. The constraint limits it to spare services.
        /// </summary>
        protected T GetSpareService<T>() where T : IToolboxSpareService
        {
            return this.toolboxService.GetService<T>();
        }

        protected T GetWorkService<T>()
        {
            // Looks the service up one level higher, on the host application service that the
            // toolbox service exposes.
            return this.toolboxService.AppService.GetService<T>();
        }

        protected void OnExecuted(object sender, VerbExecutedEventArgs e)
        {
            // With no subscribers the event field is null, so this check keeps a raise from
            // throwing.
            if (this.Executed != null)
            {
                this.Executed(sender, e);
            }
        }

        #endregion
    }
}
