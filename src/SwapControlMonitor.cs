/*
 * Drives the swap control that moves the toolbox between the left and right screen edges.
 * Initialize fetches the control by the ID SwapControlCreator registers. It then wires the
 * control's click, closing and load events, plus the UI service's alignment and window-visibility
 * events. A click passes the foreground on, flips the alignment and moves the toolbox across. The
 * control always shows the opposite side and follows the window's visibility.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("")]
    internal class SwapControlMonitor : IToolboxComponent
    {
        private SwapControl control;
        private bool disposed;

        public SwapControlMonitor()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;
            var uiService = this.Service.GetService<IToolboxUIService>();
            uiService.AlignmentChanged += this.UIService_AlignmentChanged;

            uiService.Window.Handle.IsVisibleChanged += this.Handle_IsVisibleChanged;


            control = uiService.GetControl<SwapControl>("Toolbox.SwapControl");

            control.Clicked += this.SwapControl_Clicked;
            control.Closing += this.SwapControl_Closing;
            control.Loaded += this.Control_Loaded;
        }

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
                    var uiService = this.Service.GetService<IToolboxUIService>();
                    uiService.AlignmentChanged -= this.UIService_AlignmentChanged;
                    uiService.Window.Handle.IsVisibleChanged -= this.Handle_IsVisibleChanged;

                    control.Clicked -= this.SwapControl_Clicked;
                    control.Closing -= this.SwapControl_Closing;
                    control.Loaded -= this.Control_Loaded;
                    control = null;

                    this.Service = null;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Hiding or showing the toolbox window hides or shows the swap control with it.
        /// </summary>
        private void Handle_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var ui = this.Service.GetService<IToolboxUIService>();
            var visibility = ui.Window.Handle.Visibility;
            if (control.Visibility != visibility)
            {
                control.Visibility = visibility;
            }
        }
        #endregion

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Set after loading, so that later showings of the control do not take activation from
            // other windows.
            control.ShowActivated = false;
        }

        private void SwapControl_Clicked(object sender, EventArgs e)
        {
            // The window after the swap control in Z-order is brought to the foreground, so the
            // click does not leave focus on the control.
            var window = new WindowInteropHelper(control);
            var next = Win32.GetNextWindow(window.Handle, 2 /*GW_HWNDNEXT */);
            Win32.SetForegroundWindow(next);

            var ui = this.Service.GetService<IToolboxUIService>();
            var width = ui.Window.Size.Width;
            // x comes from the old alignment. Moving from left to right on a 1920-wide primary
            // screen with a 300-wide toolbox gives x = 1620, and moving to the left gives 0. Y is
            // kept.
            var x = ui.Alignment == HorizontalAlignment.Left ? SystemParameters.PrimaryScreenWidth - width : 0;

            ui.Alignment = ui.Alignment == HorizontalAlignment.Left ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            ui.Location = new Point(x, ui.Location.Y);
            control.Alignment = ui.Alignment == HorizontalAlignment.Left ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        private void UIService_AlignmentChanged(object sender, EventArgs e)
        {
            var ui = this.Service.GetService<IToolboxUIService>();
            control.Alignment = ui.Alignment == HorizontalAlignment.Left ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        private void SwapControl_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled until this monitor is disposed, so the control can only close
            // after Dispose has run.
            e.Cancel = !this.disposed;
        }
    }
}
