/*
 * Shows and hides the sub toolbar control in the toolbox window's SubToolbar panel, following the
 * sub toolbar service. Initialize adds the control collapsed and subscribes to the service's
 * Shown, Closing and Click events. On Shown the control is refilled with the buttons of the active
 * group and made visible; on Closing it is collapsed again. A click on a VerbTool is executed
 * through IToolboxVerbService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraRio.Framework;
using System.Windows;


namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxSubToolbarMonitor")]
    internal class ToolboxSubToolbarMonitor: IToolboxComponent
    {
        private IToolboxSubToolbarService subToolbarService;

        private bool disposed = false;

        public ToolboxSubToolbarMonitor()
        { 
        }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            this.subToolbarService = this.Service.GetService<IToolboxSubToolbarService>();
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            // Each handler looks the control up again by this key instead of keeping a field for
            // it.
            SubToolBarControl control = ui.GetControl<SubToolBarControl>("Toolbox.SubTool");
            IToolbarWindowWrapper wrapper = ui.Window; 
            IPanel p = wrapper.GetPanel("SubToolbar");
            p.Add(control);
            // The control starts collapsed; only the Shown handler makes it visible.
            control.Visibility = Visibility.Collapsed;

            this.subToolbarService.Shown += new EventHandler(ToolboxSubToolbarService_Opened);
            this.subToolbarService.Closing += new EventHandler(ToolboxSubToolbarService_Closing);
            this.subToolbarService.Click += new EventHandler<ToolEventArgs>(ToolboxSubToolbarService_Click);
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

        /// <summary>
        /// Unsubscribes the three handlers and drops the references; the disposed flag makes a
        /// second call do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.subToolbarService.Shown -= new EventHandler(ToolboxSubToolbarService_Opened);
                    this.subToolbarService.Closing -= new EventHandler(ToolboxSubToolbarService_Closing);
                    this.subToolbarService.Click -= new EventHandler<ToolEventArgs>(ToolboxSubToolbarService_Click);

                    this.subToolbarService = null;
                    this.Service = null;
                }
                disposed = true;
            }
        }

        #region Private

        private void ToolboxSubToolbarService_Click(object sender, ToolEventArgs e)
        {
            // Tools that are not VerbTools are ignored; for a VerbTool, its VerbID and Arguments
            // are passed to the verb service.
            if (e.Tool is VerbTool)
            {
                VerbTool vt = (e.Tool as VerbTool);
                IToolboxVerbService tvs = this.Service.GetService<IToolboxVerbService>();
                tvs.Execute(vt.VerbID, vt.Arguments);
            }
        }

        private void ToolboxSubToolbarService_Closing(object sender, EventArgs e)
        {
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            SubToolBarControl control = ui.GetControl<SubToolBarControl>("Toolbox.SubTool");
            control.Visibility = Visibility.Collapsed;
        }

        private void ToolboxSubToolbarService_Opened(object sender, EventArgs e)
        {
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            SubToolBarControl control = ui.GetControl<SubToolBarControl>("Toolbox.SubTool");
            IEnumerable<Tool> tools = subToolbarService.GetSubToolbar(subToolbarService.ActiveGroup);
            // Clearing first makes the control hold only the active group's buttons; a tool with
            // no button, or whose button has no control, is skipped.
            control.Clear();
            foreach (var tool in tools)
            {
                IToolbarButton button = subToolbarService.GetButton(tool.ID);
                if (button != null && button.Control != null)
                {
                    control.Add(button.Control);
                }
            }
            IToolbarWindowWrapper wrapper = ui.Window;    
            IPanel p = wrapper.GetPanel("SubToolbar");
            // The control is added back only when the panel no longer holds it, so it is never
            // inserted twice.
            if (!p.Contains(control))
            {
               p.Add(control);
            }
            control.Visibility = Visibility.Visible;
         }

        #endregion
    }
}
