/*
 * Refreshes toolbar state after each verb runs. Initialize stores the toolbox service and
 * subscribes to the verb service's Executed event. Each event asks the toolbar and sub-toolbar
 * services to update their status unless the toolbox is in design mode. Dispose unsubscribes and
 * clears both references, and does so only once.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.VerbSynchronizer")]
    class VerbSynchronizer : IToolboxComponent
    {
        IToolboxVerbService verbService;

        public VerbSynchronizer()
        { }

        public IToolboxService Service { get; private set; }

        /// <summary>
        /// Must be called before any verb executes, because the Executed handler reads Service.
        /// </summary>
        public void Initialize(IToolboxService service)
        {
            Service = service;
            verbService = Service.GetService<IToolboxVerbService>();
            verbService.Executed += VerbService_Executed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed = false;
        /// <summary>
        /// The disposed flag turns every Dispose call after the first into a no-op.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    verbService.Executed -= VerbService_Executed;
                    verbService = null;
                    Service = null;
                }
                disposed = true;
            }
        }

        private void VerbService_Executed(object sender, VerbExecutedEventArgs e)
        {
            IToolboxCustomService custom = Service.GetService<IToolboxCustomService>();
            // While design mode is on, which CustomVerb sets, status updates are skipped entirely.
            if (!custom.IsDesigning)
            {
                IToolboxToolbarService toolbar = Service.GetService<IToolboxToolbarService>();
                toolbar.UpdateStatus();
                IToolboxSubToolbarService submenu = Service.GetService<IToolboxSubToolbarService>();
                submenu.UpdateStatus();
            }
        }
    }
}
