/*
 * Brings main toolbar buttons in line with their verbs after each StateUpdated event of the
 * toolbar service. Each event schedules a self-stopping 1 ms dispatcher timer. When it fires, if
 * the component is not disposed and the toolbox is not in design mode, each verb tool's button
 * takes Enabled from its verb and Checked from IsRuning with the tool's arguments. Unlike the
 * sub-toolbar synchroniser, a button whose verb cannot be found is disabled.
 */
using System;
using System.Windows.Threading;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxToolbarUpdateSynchronizer")]
    internal class ToolboxToolbarUpdateSynchronizer : IToolboxComponent
    {
        #region Private fields

        private IToolboxToolbarService toolBarService;
        private bool disposed;

        #endregion

        #region Public methods 

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            this.toolBarService = this.Service.GetService<IToolboxToolbarService>();
            this.toolBarService.StateUpdated += this.ToolBarService_StateUpdated;

            // Cleared on each Initialize, so the Dispose guard applies again after
            // re-initialisation.
            this.disposed = false;
        }

        #endregion

        #region Dispose methods

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.toolBarService.StateUpdated -= this.ToolBarService_StateUpdated;
                    this.toolBarService = null;
                    this.Service = null;
                }

                disposed = true;
            }
        }
        #endregion

        private void ToolBarService_StateUpdated(object sender, EventArgs e)
        {
            // The refresh runs on a later dispatcher pass rather than inside the event, so
            // whatever raised StateUpdated finishes first.
            var dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1);
            dispatcherTimer.Tick += (s, evenArgs) =>
                {
                    var sTimer = s as DispatcherTimer;
                    sTimer.Stop();

                    // A tick after Dispose finds Service null and skips the refresh.
                    if (this.Service != null)
                    {
                        var customService = this.Service.GetService<IToolboxCustomService>();

                        if (!customService.IsDesigning)
                        {
                            var verbService = this.Service.GetService<IToolboxVerbService>();

                            foreach (var t in this.toolBarService.Tools)
                            {
                                // Only VerbTool buttons are synchronised; other tools keep their
                                // state.
                                if (t is VerbTool)
                                {
                                    var vt = (VerbTool)t;
                                    var btn = this.toolBarService.GetButton(vt.ID);

                                    var verb = verbService.GetVerb(vt.VerbID);
                                    if (verb != null)
                                    {
                                        btn.Enabled = verb.Enabled;
                                        btn.Checked = verb.IsRuning(vt.Arguments);
                                    }
                                    else
                                    {
                                        // An unknown verb disables the button, and its Checked
                                        // state is left as it was.
                                        btn.Enabled = false;
                                    }
                                }
                            }
                        }
                    }
                };
            dispatcherTimer.Start();
        }
    }
}
