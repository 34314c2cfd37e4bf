/*
 * Links the toolbox's visibility to its window. Initialize must run first: it takes the toolbox
 * service and its UI service and subscribes to VisibilityChanged and to the UI service's Showing
 * and Collapsing events. A visibility change calls Show or Collapse. On Showing or Collapsing, a
 * window wrapper is created if none exists and every toolbar button's control is added to its
 * ToolboxWindowControl. When that window closes, its control is cleared and the reference is
 * dropped, so the next Showing builds a new one.
 */
using System;
using System.Windows.Threading;
using BelraRio.Framework;
using System.Windows;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxCustomMonitor")]
    class ToolboxUIMonitor : IToolboxComponent
    {
        private bool disposed = false;
        private IToolboxUIService uiService;

        public ToolboxUIMonitor()
        {
        }

        #region IToolboxComponent Members

        public IToolboxService Service
        {
            get;
            private set;
        }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;
            uiService = Service.GetService<IToolboxUIService>();

            this.Service.VisibilityChanged += new EventHandler(ToolboxService_VisibilityChanged);
            uiService.Showing += new EventHandler(RestructWndIfNull);
            uiService.Collapsing += new EventHandler(RestructWndIfNull);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. Unsubscribing with new delegate
        /// instances works because delegate removal matches on target and method.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.Service.VisibilityChanged -= new EventHandler(ToolboxService_VisibilityChanged);
                    this.Service = null;

                    uiService.Showing -= new EventHandler(RestructWndIfNull);
                    uiService.Collapsing -= new EventHandler(RestructWndIfNull);

                    uiService = null;
                }
                disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// This runs on both Showing and Collapsing, and it adds every toolbar button's control
        /// each time, whether the window was just created or already existed.
        /// </summary>
        private void RestructWndIfNull(Object sender, EventArgs e)
        {
            IToolbarWindowWrapper wndWrapper;
            if (uiService.Window == null)
            {
                var newWrapper = new ToolBoxWindowWrapper();
                wndWrapper = newWrapper;
                uiService.Window = newWrapper;
                // Closed is hooked only on a newly created window, so each window gets one
                // handler.
                uiService.Window.Closed += ToolboxWnd_Closed;
            }
            else
            {
                wndWrapper = uiService.Window;
            }

            var toolbarService = Service.GetService<IToolboxToolbarService>();
            foreach (var tool in toolbarService.Tools)
            {
                var button = toolbarService.GetButton(tool.ID);
                (wndWrapper.Handle as ToolboxWindowControl).Add(button.Control);
            }

        }

        private void ToolboxWnd_Closed(object sender, EventArgs e)
        {
            // Clearing the control first releases the button controls from the closing window
            // before the reference is dropped.
            if (uiService.Window != null)
            {
                (uiService.Window.Handle as ToolboxWindowControl).Clear();
                uiService.Window = null;
            }
        }

        private void ToolboxService_VisibilityChanged(object sender, EventArgs e)
        {


            // Any value other than Visible collapses the UI. After showing, UpdateStatus raises
            // StateUpdated on the toolbar service.
            if (Service.Visibility == Visibility.Visible)
            {
                uiService.Show();
                Service.GetService<IToolboxToolbarService>().UpdateStatus();
            }
            else
            {
                uiService.Collapse();
            }
        }
    }
}
