/*
 * Brings sub-toolbar buttons in line with their verbs after each StateUpdated event of the
 * sub-toolbar service. The handler defers the work with a 1 ms dispatcher timer that stops itself
 * on its first tick. When it fires, outside design mode, each verb tool's button takes Enabled
 * from its verb and Checked from whether the verb runs with the tool's arguments. Buttons whose
 * verb is not found are left untouched.
 */
using System;
using System.Windows.Threading;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxSubToolbarUpdateSynchronizer")]
    internal class ToolboxSubToolbarUpdateSynchronizer : IToolboxComponent
    {
        #region Private fields

        private IToolboxSubToolbarService subToolBarService;
        private bool disposed;

        #endregion

        #region Public methods

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            this.subToolBarService = this.Service.GetService<IToolboxSubToolbarService>();
            this.subToolBarService.StateUpdated += this.SubToolBarService_StateUpdated;

            // Resetting the flag lets a disposed instance be initialised again and disposed once
            // more.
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
                    this.subToolBarService.StateUpdated -= this.SubToolBarService_StateUpdated;
                    this.subToolBarService = null;
                    this.Service = null;
                }

                disposed = true;
            }
        }

        #endregion

        private void SubToolBarService_StateUpdated(object sender, EventArgs e)
        {
            // A new timer is created per event, so several events in quick succession each
            // schedule their own pass.
            var dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1);
            dispatcherTimer.Tick += (s, evenArgs) =>
                {
                    var sTimer = s as DispatcherTimer;
                    sTimer.Stop();

                    // Service is null once Dispose has run, so a tick that fires after disposal
                    // does nothing.
                    if (this.Service != null)
                    {
                        var customService = this.Service.GetService<IToolboxCustomService>();

                        // No button is touched while the toolbox is being designed.
                        if (!customService.IsDesigning)
                        {
                            var verbService = this.Service.GetService<IToolboxVerbService>();

                            foreach (var t in this.subToolBarService.Tools)
                            {
                                // Tools that are not verb tools have no verb state to mirror and
                                // are skipped.
                                var vt = t as VerbTool;

                                if (vt != null)
                                {
                                    var btn = this.subToolBarService.GetButton(vt.ID);
                                    var verb = verbService.GetVerb(vt.VerbID);
                                    if (verb != null)
                                    {
                                        btn.Enabled = verb.Enabled;
                                        btn.Checked = verb.IsRuning(vt.Arguments);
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
