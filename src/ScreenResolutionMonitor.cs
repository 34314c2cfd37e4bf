/*
 * Re-places the toolbox window whenever Windows reports a display settings change. The handler
 * sets the swap control opposite the window's alignment and moves the window to that edge of the
 * work area. It then centres the window vertically, hides it, and shows it again after 100 ms.
 * DisplaySettingsChanged is a static event, so Dispose must run to detach this instance.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("")]
    internal class ScreenResolutionMonitor : IToolboxComponent
    {
        #region Private fields

        private bool disposed;
        private SwapControl swapControl;

        #endregion

        #region Public methods

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            var ui = this.Service.GetService<IToolboxUIService>();
            this.swapControl = ui.GetControl<SwapControl>("Toolbox.SwapControl");

            SystemEvents.DisplaySettingsChanged += this.SystemEvents_DisplaySettingsChanged;
        }

        #endregion

        #region Private methods

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            var ui = this.Service.GetService<IToolboxUIService>();
            // The swap control always takes the side away from the window. This handler does not
            // change the alignment itself; it only re-applies the matching side to the control.
            this.swapControl.Alignment = ui.Alignment == HorizontalAlignment.Left ? HorizontalAlignment.Right : HorizontalAlignment.Left;

            var workArea = SystemParameters.WorkArea.Size;
            double x = 0;

            if (ui.Alignment == HorizontalAlignment.Right)
            {
                // Example: a 1920-wide work area and a 300-wide window give x = 1620, flush with
                // the right edge. Left alignment keeps x at 0.
                x = workArea.Width - ui.Window.Handle.Width;
            }

            // Example: a 1040-high work area and a 400-high window give y = 320.
            var y = (workArea.Height - ui.Window.Handle.Height) / 2;

            ui.Location = new Point(x, y);

            // The timer stops itself on its first tick, so the window is shown once, about 100 ms
            // after being hidden.
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(100);
            ui.Window.Handle.Hide();
            timer.Tick += (s, ee) =>
                {
                    timer.Stop();
                    ui.Window.Handle.Show();
                };
            timer.Start();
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
            if (!this.disposed)
            {
                this.disposed = true;

                if (disposing)
                {
                    SystemEvents.DisplaySettingsChanged -= this.SystemEvents_DisplaySettingsChanged;
                    this.swapControl = null;
                    this.Service = null;
                }
            }
        }

        #endregion
    }
}
