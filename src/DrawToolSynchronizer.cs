/*
 * Tidies the toolbox whenever the application's draw-tool service raises ToolChanged. The
 * sub-toolbar is closed if the active group offers at most one tool, and then the toolbar and the
 * sub-toolbar both refresh their status. The handler is attached in Initialize and removed in
 * Dispose, which relies on the draw-tool service fetched there.
 */
using System;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("ToolboxComponents.DrawToolSynchronizer")]
    internal class DrawToolSynchronizer : IToolboxComponent
    {
        #region Private fields

        private IDrawToolService drawToolService;
        private bool disposed;

        #endregion

        #region Public methods

        public DrawToolSynchronizer()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            this.drawToolService = this.Service.AppService.GetService<IDrawToolService>();
            this.drawToolService.ToolChanged += this.DrawToolService_ToolChanged;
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
                    this.drawToolService.ToolChanged -= this.DrawToolService_ToolChanged;
                    this.drawToolService = null;
                    this.Service = null;
                }

                disposed = true;
            }
        }

        #endregion

        private void DrawToolService_ToolChanged(object sender, EventArgs e)
        {
            this.UpdateStatus();
        }

        private void UpdateStatus()
        {
            var subToolbarService = this.Service.GetService<IToolboxSubToolbarService>();
            // A group with zero or one tool leaves nothing to choose between, so its sub-toolbar
            // is closed. A null active group is treated the same way.
            if (this.drawToolService.ActiveGroup == null || this.drawToolService.ActiveGroup.Tools.Count <= 1)
            {
                subToolbarService.CloseSubToolbar();
            }

            // The toolbar refreshes before the sub-toolbar. Both refresh even when the sub-toolbar
            // was just closed.
            var toolbarService = this.Service.GetService<IToolboxToolbarService>();
            toolbarService.UpdateStatus();

            subToolbarService.UpdateStatus();
        }
    }
}
