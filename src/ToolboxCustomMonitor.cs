/*
 * Drives the toolbox's design mode, in which a separate custom window offers tools that can be
 * added to the toolbar. Initialize subscribes to the toolbox's visibility changes, to the custom
 * window's double-click, restore, close and multi-line switch events, and to the custom service's
 * IsDesigningChanged and Reset events; Dispose removes the same handlers. Entering design mode
 * positions and shows the custom window and enables the toolbar buttons, while leaving it turns
 * off drop and refreshes toolbar status. While designing, the window hides and reappears with the
 * toolbox, and closing it ends design mode.
 */
using System;
using System.Linq;
using BelraRio.Framework;
using System.Windows;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxCustomMonitor")]
    internal class ToolboxCustomMonitor: IToolboxComponent
    {
        private IToolboxCustomService toolboxCustomService = null;
        private ICustomWindowWrapper customWindowWrapper;
        /// <summary>
        /// Set once LanguageUpdate has rebuilt the custom window's tool list, so the rebuild
        /// happens only on the first entry into design mode after Initialize.
        /// </summary>
        private bool isUpdated = false;
        /// <summary>
        /// True while the custom window is hidden by a visibility change during design mode; the
        /// next visibility change consults it to decide whether to show the window again.
        /// </summary>
        private bool isSelfHide = false;

        public ToolboxCustomMonitor()
        {
        }

        /// <summary>
        /// Must run before any handler fires, since every handler uses Service and the stored
        /// references; both flags are also reset here.
        /// </summary>
        public void Initialize(IToolboxService service)
        {
            this.Service = service;
            isUpdated = false;
            isSelfHide = false;
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            this.toolboxCustomService = this.Service.GetService<IToolboxCustomService>();
            this.Service.VisibilityChanged += new EventHandler(Service_VisibilityChanged);

            this.customWindowWrapper = ui.GetWindow<ICustomWindowWrapper>();
            this.customWindowWrapper.DoubleClick += new EventHandler<CustomToolArgs>(this.CustomWindowWrapper_DoubleClick);
            this.customWindowWrapper.Restored += new EventHandler(this.CustomWindowWrapper_Restored);
            this.customWindowWrapper.Closed += new EventHandler(this.CustomWindowWrapper_Closed);
            this.customWindowWrapper.SwitchMultiLine += new EventHandler(CustomWindowWrapper_SwitchMultiLine);
            this.toolboxCustomService.IsDesigningChanged += new EventHandler(ToolboxCustomService_IsDesigningChanged);
            this.toolboxCustomService.Reset += new EventHandler(ToolboxCustomService_Reset);
        }

        private bool disposed = false;
        /// <summary>
        /// The handlers are removed with fresh delegates, which still match because delegate
        /// equality compares the target and the method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.Service.VisibilityChanged -= new EventHandler(Service_VisibilityChanged);

                    this.customWindowWrapper.DoubleClick -= new EventHandler<CustomToolArgs>(this.CustomWindowWrapper_DoubleClick);
                    this.customWindowWrapper.Restored -= new EventHandler(this.CustomWindowWrapper_Restored);
                    this.customWindowWrapper.Closed -= new EventHandler(this.CustomWindowWrapper_Closed);
                    this.toolboxCustomService.Reset -= new EventHandler(ToolboxCustomService_Reset);
                    this.customWindowWrapper.SwitchMultiLine -= new EventHandler(CustomWindowWrapper_SwitchMultiLine);
                    this.toolboxCustomService.IsDesigningChanged -= new EventHandler(ToolboxCustomService_IsDesigningChanged);
                    this.customWindowWrapper = null;                    
                    this.toolboxCustomService = null;
                    this.Service = null;
                }
                disposed = true;
            }
        }

        #region IToolboxComponent

        public IToolboxService Service
        {
            get;
            private set;
        }

        #endregion

        #region Service event

        private void Service_VisibilityChanged(object sender, EventArgs e)
        {
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();

            // The window is reshown only when the toolbox becomes Visible, this class hid the
            // window itself, and design is still on. Any other change during design hides the
            // window and sets isSelfHide; for example, hiding the toolbox hides the window, and
            // the next change to Visible shows it again.
            if (this.Service.Visibility == System.Windows.Visibility.Visible && isSelfHide == true && toolboxCustomService.IsDesigning == true)
            {
                isSelfHide = false;
                // ShowActivated is switched off only for this Show call, so the window appears
                // without taking focus, and is then switched back on.
                customWindowWrapper.Handle.ShowActivated = false;
                customWindowWrapper.Show(ui.Window);
                customWindowWrapper.Handle.ShowActivated = true;
            }
            else if (toolboxCustomService.IsDesigning == true)
            {
                customWindowWrapper.Handle.Hide();
                isSelfHide = true;
            }
        }

        #endregion

        #region CustomWindowWrapper event

        private void CustomWindowWrapper_Closed(object sender, EventArgs e)
        {
            // Setting the flag to false raises IsDesigningChanged only if design was on, which
            // runs the leave-design branch of ToolboxCustomService_IsDesigningChanged.
            toolboxCustomService.IsDesigning = false;
        }

        /// <summary>
        /// Remembers which toolbar line the next balanced insert goes to: 0 means the first line
        /// and any other value the second. It keeps its value across double-clicks.
        /// </summary>
        int lineIndex;
        private void CustomWindowWrapper_DoubleClick(object sender, CustomToolArgs e)
        {            
            IToolService toolService = this.Service.AppService.GetService<IToolService>();
            IToolboxToolbarService ts = this.Service.GetService<IToolboxToolbarService>();
            Tool tool = toolService.Get(e.ToolId);
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            IToolbarWindowWrapper wrapper = ui.Window;
            IMultiToolbarPanel panel = wrapper.GetPanel("Toolbar") as IMultiToolbarPanel;
            // In single-line mode the tool is simply appended to the toolbar.
            if (ui.Window.IsMultiLine == false)
            {
                ts.Add(tool);
            }
            else
            {
                int pos;
                int count = panel.Children.Count();
                if ((double)count / 2 != panel.WrapIndex)
                {
                    lineIndex = (panel.WrapIndex < ((double)count / 2)) ? 0 : 1;
                }
                if (lineIndex == 0)
                {
                    pos = panel.WrapIndex;
                }
                else
                {
                    // For the second line, the position is WrapIndex + 1 when WrapIndex equals the
                    // child count, and otherwise ToolCount, the end of the toolbar.
                    pos = (panel.WrapIndex == panel.Children.Count()) ? panel.WrapIndex + 1 : ts.ToolCount;
                }
                ts.Insert(tool, pos);
                // Flips the remembered line so balanced panels alternate: after a first-line
                // insert it becomes -1, which the branch above treats as the second line, and
                // after a second-line insert it goes back to 0.
                lineIndex = (lineIndex == 0) ? -1 : 0;
            }
        }

        private void CustomWindowWrapper_Restored(object sender, EventArgs e)
        {
            // ResetTool raises the service's Reset event, which ToolboxCustomService_Reset below
            // handles, before the custom window's multi-line flag is synced.
            this.toolboxCustomService.ResetTool();
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            UpdateCustomWindow(ui);
        }


        #endregion

        #region ToolboxCustomService event

        /// <summary>
        /// Rebuilds the toolbar from the shared Toolbox profile: it clears the toolbar, re-adds
        /// each referenced tool in stored order, then returns to single-line mode. Without a stored
        /// config the toolbar stays empty.
        /// </summary>
        private void ToolboxCustomService_Reset(object sender, EventArgs e)
        {
            IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
            toolboxToolbarService.Clear();
            IProfileService profileService = this.Service.AppService.GetService<IProfileService>();
            IToolService toolService = this.Service.AppService.GetService<IToolService>();
            ToolboxConfig config = profileService.Get<ToolboxConfig>(SettingsType.Shared, "Toolbox");
            if (config != null)
            {
                foreach (ToolReference tr in config.Tools)
                {
                    Tool tool = toolService.Get(tr.ID);
                    toolboxToolbarService.Add(tool);
                }
            }
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            if (ui.Window.IsMultiLine == true)
            {
                ui.Window.IsMultiLine = false;
            }
        }

        #endregion

        private void CustomWindowWrapper_SwitchMultiLine(object sender, EventArgs e)
        {
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            // Toggles the toolbox window between single-line and multi-line, then mirrors the new
            // state onto the custom window.
            ui.Window.IsMultiLine = !ui.Window.IsMultiLine;
            UpdateCustomWindow(ui);
        }

        private void ToolboxCustomService_IsDesigningChanged(object sender, EventArgs e)
        {
            IToolboxToolbarService toolbar = this.Service.GetService<IToolboxToolbarService>();
            IToolboxSubToolbarService subToolbar = this.Service.GetService<IToolboxSubToolbarService>();
            IToolboxUIService ui = this.Service.GetService<IToolboxUIService>();
            IToolbarWindowWrapper wrapper = ui.Window;
            IToolService toolService = this.Service.AppService.GetService<IToolService>();
            IMultiToolbarPanel panel = wrapper.GetPanel("Toolbar") as IMultiToolbarPanel;

            if (toolboxCustomService.IsDesigning)
            {
                // Entering design closes any open sub toolbar and lets tools be dropped onto the
                // toolbar window.
                subToolbar.CloseSubToolbar();
                wrapper.AllowDrop = true;
                LanguageUpdate(toolService);
                customWindowWrapper.Handle.ShowActivated = false;
                
                // The window is placed 140 from the top and 100 in from the side the toolbox is
                // aligned to; for example, with a screen 1920 wide, a window 300 wide and right
                // alignment, Left is 1920 - 300 - 100 = 1520.
                double width = SystemParameters.PrimaryScreenWidth;
                if (ui.Alignment == HorizontalAlignment.Left)
                {
                    customWindowWrapper.Handle.Left = 100;
                    customWindowWrapper.Handle.Top = 140;
                }
                else
                {
                    customWindowWrapper.Handle.Left = width - customWindowWrapper.Handle.Width - 100;
                    customWindowWrapper.Handle.Top = 140;
                }                
                customWindowWrapper.Show(ui.Window);
                customWindowWrapper.Handle.ShowActivated = true;

                // Every toolbar button that exists is enabled while designing, whatever its verb
                // state; on leaving design, the else branch calls UpdateStatus.
                foreach (Tool tool in toolbar.Tools)
                {
                    IToolbarButton button = toolbar.GetButton(tool.ID);
                    if (button != null)
                    {
                        button.Enabled = true;
                    }
                }
            }
            else
            {
                wrapper.AllowDrop = false;
                toolbar.UpdateStatus();
            }
            // The panel flag is set in both branches, so it follows the service's value.
            panel.IsDesigning = toolboxCustomService.IsDesigning;
        }

        //控制panel是否為multi模式
        private void UpdateCustomWindow(IToolboxUIService ui)
        {
            customWindowWrapper.IsMultiLine = ui.Window.IsMultiLine;
        }

        /// <summary>
        /// Replaces each tool in the custom window with the tool IToolService returns for the same
        /// ID, then redraws. The ToArray snapshot is needed because the list is cleared before the
        /// tools are re-added.
        /// </summary>
        private void LanguageUpdate(IToolService toolService)
        {
            if (!isUpdated)
            {
                Tool[] tools = customWindowWrapper.Tools.ToArray();
                customWindowWrapper.Tools.Clear();
                foreach (var tool in tools)
                {
                    var t = toolService.Get(tool.ID);
                    customWindowWrapper.Tools.Add(t);
                }

                customWindowWrapper.Update();
                isUpdated = true;
            }
        }
    }
}
