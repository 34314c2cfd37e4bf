/*
 * Each time the toolbox window is activated, the application's global message service is given
 * that window as its parent. The handler is attached to the window's Activated event in
 * Initialize. It is removed in Dispose, which uses the UI service stored during Initialize.
 */
using System;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.GlobalMessageWindowParentSetter")]
    internal class GlobalMessageWindowParentSetter : IToolboxComponent
    {
        #region Private fields

        private IToolboxUIService uiService;
        private bool disposed;

        #endregion

        #region Public methods

        public GlobalMessageWindowParentSetter()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;
            this.uiService = this.Service.GetService<IToolboxUIService>();
            this.uiService.Window.Handle.Activated += this.Handle_Activated;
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
                    this.uiService.Window.Handle.Activated -= this.Handle_Activated;
                    this.uiService = null;
                    this.Service = null;
                }

                disposed = true;
            }
        }

        #endregion

        #region Private methods

        private void Handle_Activated(object sender, EventArgs e)
        {
            // The message service is looked up on every activation rather than cached, so whatever
            // instance the application service returns at that moment receives the parent.
            var globalMessageService = this.Service.AppService.GetService<IGlobalMessageService>();
            globalMessageService.SetParent(this.uiService.Window);
        }

        #endregion
    }
}
