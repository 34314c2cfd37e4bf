/*
 * Shows the notify-icon context menu when the UI service reports a notify-icon event. Before
 * showing, it sets the ShowToolbox item's text: the show text when the toolbox is collapsed, the
 * hide text otherwise. It then refreshes the NotifyMenu status and passes the menu to the UI
 * service to display. Initialize subscribes and Dispose unsubscribes through the stored UI
 * service.
 */
using System;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxNotifyButtonMonitor")]
    internal class ToolboxNotifyButtonMonitor : IToolboxComponent
    {
        #region Private fields

        /// <summary>
        /// Both texts are fetched once, when the class is first used.
        /// </summary>
        private static readonly string showmenuText = SR.Get("Text.ToolboxShowToolbox");
        private static readonly string hidemenuText = SR.Get("Text.ToolboxHideToolbox");

        private static readonly string notifyMenuName = "NotifyMenu";
        private static readonly VerbID minimizeVerbID = new VerbID("Toolbox", "ShowToolbox");

        private bool disposed;
        private IToolboxUIService uiService;

        #endregion

        #region Public methods 

        public ToolboxNotifyButtonMonitor()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            Service = service;
            uiService = this.Service.GetService<IToolboxUIService>();

            uiService.NotifyIconFired += this.UIService_NotifyIconFired;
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
                    uiService.NotifyIconFired -= this.UIService_NotifyIconFired;
                    uiService = null;
                    this.Service = null;
                }

                disposed = true;
            }
        }
        #endregion

        #region Private methods

        private void UIService_NotifyIconFired(object sender, EventArgs e)
        {
            var contextMenuService = this.Service.GetService<IToolboxContextMenuService>();

            // Only Collapsed counts as hidden here, so Hidden and Visible both get the hide text.
            contextMenuService.ModifyText(minimizeVerbID.Id, this.Service.Visibility == System.Windows.Visibility.Collapsed ? showmenuText : hidemenuText);

            var cMenu = contextMenuService.Get(notifyMenuName);
            // Status is refreshed after the text change and before showing, so the menu opens with
            // current state.
            contextMenuService.UpdateStatus(notifyMenuName);

            uiService.NotifyIconShow(cMenu);
        }
        #endregion
    }
}
