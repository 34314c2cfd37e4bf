/*
 * Lets a click on the toolbox toolbar run a verb. Initialize stores the toolbox service, gets the
 * toolbar service from it and subscribes to that service's Click event. When a click arrives, a
 * VerbTool is executed through the verb service with its VerbID and Arguments, and any other kind
 * of tool is ignored. Dispose removes the subscription and drops both service references, so it
 * relies on Initialize having run first.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxToolbarMonitor")]
    internal class ToolboxToolbarMonitor : IToolboxComponent
    {
        private IToolboxToolbarService toolbarService;

        private bool disposed = false;

        public ToolboxToolbarMonitor()
        {
        }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            this.toolbarService = this.Service.GetService<IToolboxToolbarService>();
            this.toolbarService.Click += new EventHandler<ToolEventArgs>(ToolboxToolbarService_Click);
        }

        public IToolboxService Service
        {
            get;
            private set;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // A new delegate over the same instance method equals the one added in
                    // Initialize, so this removes that subscription.
                    this.toolbarService.Click -= new EventHandler<ToolEventArgs>(ToolboxToolbarService_Click);

                    this.toolbarService = null;
                    this.Service = null;
                }
                disposed = true;
            }
        }

        #region Private

        private void ToolboxToolbarService_Click(object sender, ToolEventArgs e)
        {
            // Clicks on tools that are not VerbTool fall through and do nothing.
            if (e.Tool is VerbTool)
            {
                VerbTool vt = (e.Tool as VerbTool);
                // The verb service is looked up again on every click rather than stored.
                IToolboxVerbService tvs = this.Service.GetService<IToolboxVerbService>();
                tvs.Execute(vt.VerbID, vt.Arguments);
            }
        }

        #endregion
    }
}
