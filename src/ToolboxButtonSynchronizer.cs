/*
 * Keeps the floating toolbox window, its custom-tools window and its sub-toolbars in step with the
 * stored settings. Initialize reads the system and user profiles, fills the sub-toolbars and the
 * main toolbar, positions the window, and then subscribes to toolbar, panel, window and draw-tool
 * events. Those handlers keep the panel's buttons matching the toolbar service's tool list, keep
 * the custom window listing the configured tools that are not on the toolbar, and refresh previews
 * when a draw tool updates. SaveToolbar writes the position and button order back when the custom
 * window or the toolbox closes. Dispose removes every subscription that Initialize made.
 */
namespace BelraRio.Toolbox
{
    using BelraRio;
    using BelraRio.Framework;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    [AddIn("Components.ToolboxButtonSynchronizer")]
    internal class ToolboxButtonSynchronizer : IToolboxComponent, IDisposable
    {
        private ICustomWindowWrapper customWindowWrapper;
        private IDrawToolService drawToolService;
        /// <summary>
        /// Passed to UpdateCustomWindowButton as forceUpdate. It is false while Initialize runs and
        /// true afterwards, so the custom window's Update is skipped only during start-up.
        /// </summary>
        private bool forecUpdateCustomWindow = false;
        private bool disposed;
        /// <summary>
        /// User-level settings: Tools lists the tools offered for customizing, and HoldTools lists
        /// tools kept out of the custom window and never removed by a panel removal.
        /// </summary>
        private ToolboxCustomConfig customConfig;
        private IToolboxSubToolbarService subToolbarService;
        private IToolboxPreviewService toolboxPreviewService;
        private IToolService toolService;
        /// <summary>
        /// Preview presenter factories found as add-ins; CreatePreviewPresenter uses the first one
        /// that supports a draw tool.
        /// </summary>
        private IPreviewPresenterCreator[] creators;

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            List<Tool> toolList = new List<Tool>();
            IToolboxUIService toolboxUIService = this.Service.GetService<IToolboxUIService>();
            IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
            IProfileService profileService = this.Service.AppService.GetService<IProfileService>();
            IToolbarWindowWrapper windowHandle = toolboxUIService.Window;

            this.subToolbarService = this.Service.GetService<IToolboxSubToolbarService>();
            this.toolService = this.Service.AppService.GetService<IToolService>();
            this.customWindowWrapper = toolboxUIService.GetWindow<ICustomWindowWrapper>();
            this.toolboxPreviewService = this.Service.GetService<IToolboxPreviewService>();
            this.drawToolService = this.Service.AppService.GetService<IDrawToolService>();
            this.creators = Env.GetAddIns<IPreviewPresenterCreator>();
            this.customWindowWrapper.Closed += new EventHandler(this.CustomWindowWrapper_Closed);
            this.drawToolService.ToolUpdated += new EventHandler(this.DrawToolService_Updated);

            this.Service.Closing += new EventHandler(this.ToolboxService_Closing);

            this.customConfig = profileService.Get<ToolboxCustomConfig>(SettingsType.User, "ToolboxCustom");
            // ValidTools is a deferred query, so it is re-evaluated against customConfig.Tools and
            // HoldTools each time it is enumerated, yielding the configured IDs that are not held.
            var holdToolId = from t in this.customConfig.HoldTools
                             select t.ID;
            this.customWindowWrapper.ValidTools =
                from t in this.customConfig.Tools
                where !holdToolId.Contains(t.ID)
                select t.ID;

            ToolboxSubToolConfig subToolConfig = profileService.Get<ToolboxSubToolConfig>(SettingsType.System, "ToolboxSubTool");
            SwapControl swapControl = toolboxUIService.GetControl<SwapControl>("Toolbox.SwapControl");
            IMultiToolbarPanel panel = windowHandle.GetPanel("Toolbar") as IMultiToolbarPanel;
            panel.ButtonRemoved += new EventHandler(this.ToolbarPanel_ButtonRemoved);

            // Each tool referenced by the system sub-toolbar config is resolved through the tool
            // service, and one sub-toolbar is added per group.
            foreach (SubToolbarConfig config in subToolConfig.Tools)
            {
                List<Tool> items = new List<Tool>();
                foreach (ToolReference reference in config.ToolReferences)
                {
                    Tool item = this.toolService.Get(reference.ID);
                    toolList.Add(item);
                    items.Add(item);
                }
                this.subToolbarService.AddSubToolbar(config.GroupID, items);
            }
            ToolboxConfig toolboxConfig = profileService.Get<ToolboxConfig>(SettingsType.System, "Toolbox");
            if (toolboxConfig != null)
            {
                // The window is shown at 0.01 opacity while buttons are loaded and it is moved,
                // and its previous opacity is restored afterwards, so these steps run on a shown
                // but nearly invisible window.
                double Opacity = windowHandle.Handle.Opacity;
                windowHandle.Handle.Opacity = 0.01;
                toolboxUIService.Show();

                this.LoadToolbar(toolboxConfig, toolboxToolbarService, toolboxUIService);
                toolboxUIService.Alignment = toolboxConfig.Alignment;
                double left = 0.0;
                // Left is a fraction of screen width: the distance from the left edge, or for
                // other alignments the gap on the right. For example, width 1920, Left 0.1 and a
                // 100-wide window give right 192 and left 1920 - 100 - 192 = 1628.
                if (toolboxUIService.Alignment == HorizontalAlignment.Left)
                {
                    left = SystemParameters.PrimaryScreenWidth * toolboxConfig.Left;
                }
                else
                {
                    double right = SystemParameters.PrimaryScreenWidth * toolboxConfig.Left;
                    left = (SystemParameters.PrimaryScreenWidth - windowHandle.Handle.Width) - right;
                }
                toolboxUIService.Location = new Point(left, SystemParameters.PrimaryScreenHeight * toolboxConfig.Top);
                // The swap control opens on the side opposite the toolbox's alignment.
                swapControl.Alignment = (toolboxUIService.Alignment == HorizontalAlignment.Left) ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                // IsHide is assigned only when true; otherwise the UI service's current state is
                // left as it is.
                if (toolboxConfig.IsHide)
                {
                    toolboxUIService.IsHide = toolboxConfig.IsHide;
                }
                windowHandle.Handle.Opacity = Opacity;
                swapControl.Owner = windowHandle.Handle;
                swapControl.Show();
            }

            // These handlers are subscribed only after LoadToolbar, so the tools it adds, whose
            // buttons it places on the panel itself, are not also handled here.
            toolboxToolbarService.ToolChanged += new EventHandler<ToolChangedArgs>(this.ToolboxToolbarService_ToolChanged);
            toolboxToolbarService.ToolChanging += new EventHandler<ToolChangedArgs>(this.ToolboxToolbarService_ToolChanging);

            // The first custom-window fill skips Update; the flag turns true at the end so that
            // later tool changes refresh the window.
            this.forecUpdateCustomWindow = false;
            this.UpdateCustomWindowButton(this.forecUpdateCustomWindow);
            this.CreateContent();

            toolboxToolbarService.UpdateStatus();

            this.forecUpdateCustomWindow = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes a second call do nothing.
            if (!this.disposed && disposing)
            {
                // Each handler added in Initialize is removed, with the toolbar and panel services
                // looked up again because they were not kept in fields.
                this.Service.Closing -= new EventHandler(this.ToolboxService_Closing);

                IToolboxUIService toolboxUIService = this.Service.GetService<IToolboxUIService>();
                IMultiToolbarPanel panel = toolboxUIService.Window.GetPanel("Toolbar") as IMultiToolbarPanel;
                panel.ButtonRemoved -= new EventHandler(this.ToolbarPanel_ButtonRemoved);

                IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
                toolboxToolbarService.ToolChanged -= new EventHandler<ToolChangedArgs>(this.ToolboxToolbarService_ToolChanged);
                toolboxToolbarService.ToolChanging -= new EventHandler<ToolChangedArgs>(this.ToolboxToolbarService_ToolChanging);
                toolboxToolbarService = null;

                this.drawToolService.ToolUpdated -= new EventHandler(this.DrawToolService_Updated);
                this.drawToolService = null;

                // Clearing both tool lists and then calling Update empties the custom window
                // before the references are dropped.
                if (this.customConfig != null)
                {
                    this.customConfig.Tools.Clear();
                    this.customConfig = null;
                }

                this.customWindowWrapper.Closed -= new EventHandler(this.CustomWindowWrapper_Closed);
                this.customWindowWrapper.Tools.Clear();
                this.customWindowWrapper.Update();
                this.customWindowWrapper = null;

                this.subToolbarService = null;
                this.toolboxPreviewService = null;
                this.toolService = null;
                this.creators = null;
            }
            this.disposed = true;
        }

        /// <summary>
        /// Adds each configured tool to the toolbar service, then places every button on the panel
        /// in service order: the row is the tool's position, and the column is 0 before MultiIndex
        /// and -1 from there on. A MultiIndex of -1 becomes the tool count, giving every button
        /// column 0. For example, MultiIndex 3 with five tools gives columns 0,0,0,-1,-1.
        /// </summary>
        private void LoadToolbar(ToolboxConfig config, IToolboxToolbarService toolbarService, IToolboxUIService ui)
        {
            foreach (ToolReference toolReference in config.Tools)
            {
                Tool tool = this.toolService.Get(toolReference.ID);
                toolbarService.Add(tool);
            }

            ui.Window.IsMultiLine = config.IsMultiLine;

            IToolbarWindowWrapper windowHandle = ui.Window;
            IMultiToolbarPanel panel = windowHandle.GetPanel("Toolbar") as IMultiToolbarPanel;
            int multiIndex = (config.MultiIndex == -1) ? toolbarService.Tools.Count() : config.MultiIndex;
            int row = 0;
            foreach (Tool tool in toolbarService.Tools)
            {
                int column = (row < multiIndex) ? 0 : -1;
                IToolbarButton button = toolbarService.GetButton(tool.ID);
                panel.Add(button.Control, row, column);
                row++;
            }
        }

        /// <summary>
        /// Writes position, hide and multi-line state, wrap index and button order into the system
        /// Toolbox config, creating one with an empty tool list if none is stored. Position is the
        /// inverse of Initialize: right-aligned at X 1628, width 100, on a 1920 screen stores (1920
        /// - 1628 - 100) / 1920 = 0.1.
        /// </summary>
        private void SaveToolbar()
        {
            IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
            IToolboxUIService toolboxUIService = this.Service.GetService<IToolboxUIService>();
            IProfileService profileService = this.Service.AppService.GetService<IProfileService>();
            IMultiToolbarPanel panel = toolboxUIService.Window.GetPanel("Toolbar") as IMultiToolbarPanel;
            ToolboxConfig toolboxConfig = profileService.Get<ToolboxConfig>(SettingsType.System, "Toolbox") ?? new ToolboxConfig { Tools = new List<ToolReference>() };
            toolboxConfig.Alignment = toolboxUIService.Alignment;
            if (toolboxUIService.Alignment == HorizontalAlignment.Left)
            {
                toolboxConfig.Left = toolboxUIService.Location.X / SystemParameters.PrimaryScreenWidth;
            }
            else
            {
                double right = (SystemParameters.PrimaryScreenWidth - toolboxUIService.Location.X) - toolboxUIService.Window.Handle.Width;
                toolboxConfig.Left = right / SystemParameters.PrimaryScreenWidth;
            }
            toolboxConfig.Top = toolboxUIService.Location.Y / SystemParameters.PrimaryScreenHeight;
            toolboxConfig.IsHide = toolboxUIService.IsHide;
            toolboxConfig.IsMultiLine = toolboxUIService.Window.IsMultiLine;
            toolboxConfig.MultiIndex = panel.WrapIndex;

            // The list is rebuilt only when the toolbar has tools, so an empty toolbar keeps the
            // previously saved list. Order follows the panel's children, not the service's list,
            // so rearranged buttons are saved in their visible order; children matching no toolbar
            // button are skipped.
            if ((toolboxToolbarService.Tools != null) && (toolboxToolbarService.Tools.Count() > 0))
            {
                toolboxConfig.Tools.Clear();

                foreach (UIElement element in panel.Children)
                {
                    foreach (Tool tool in toolboxToolbarService.Tools)
                    {
                        IToolbarButton button = toolboxToolbarService.GetButton(tool.ID);
                        if (element == button.Control)
                        {
                            ToolReference item = new ToolReference();
                            item.ID = tool.ID;
                            toolboxConfig.Tools.Add(item);
                        }
                    }
                }
            }

            profileService.Update(toolboxConfig, "Toolbox");
        }

        /// <summary>
        /// Gives preview content only to VerbTools that sit on a sub-toolbar and have a Preview
        /// value.
        /// </summary>
        private void CreateContent()
        {
            foreach (Tool tool in this.toolService.Tools)
            {
                if ((tool is VerbTool) && this.subToolbarService.ContainsButton(tool.ID))
                {
                    VerbTool verbTool = tool as VerbTool;
                    if (!string.IsNullOrEmpty(verbTool.Preview))
                    {
                        this.ProcessArguments(verbTool);
                    }
                }
            }
        }

        /// <summary>
        /// Arguments must split on commas into exactly two parts, a draw-tool group ID and a
        /// draw-tool ID; any other count means no preview.
        /// </summary>
        private void ProcessArguments(VerbTool verbTool)
        {
            string[] args = verbTool.Arguments.Split(',');
            if (args.Length == 2)
            {
                this.ProcessDrawTool(args, verbTool);
            }
        }

        /// <summary>
        /// Every draw tool whose group and ID match and whose Element is set gets a preview, so
        /// duplicate matches are each processed.
        /// </summary>
        private void ProcessDrawTool(string[] args, VerbTool verbTool)
        {
            foreach (DrawToolGroup group in this.drawToolService.Groups)
            {
                if (group.ID == args[0])
                {
                    foreach (DrawTool tool in group.Tools)
                    {
                        if ((tool.ID == args[1]) && (tool.Element != null))
                        {
                            this.CreatePreview(tool, verbTool);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The presenter is initialized once with the generation service. Its content replaces the
        /// button's only if the button is a Button at least as wide and tall as the presenter, and
        /// only then is it registered with the preview service that DrawToolService_Updated
        /// searches.
        /// </summary>
        private void CreatePreview(DrawTool drawTool, VerbTool verbTool)
        {
            IPreviewPresenter presenter = this.CreatePreviewPresenter(drawTool, verbTool.Preview);
            IGenerationService service = this.Service.AppService.GetService<IGenerationService>();
            if (presenter != null)
            {
                if (!presenter.IsInitialized)
                {
                    presenter.Initialize(service);
                }
                Button button = this.subToolbarService.GetButton(verbTool.ID) as Button;
                if ((button != null) && ((presenter.Size.Width <= button.Width) && (presenter.Size.Height <= button.Height)))
                {
                    this.subToolbarService.SetContent(verbTool.ID, presenter.Content);
                    this.toolboxPreviewService.Add(presenter);
                }
            }
        }

        /// <summary>
        /// Returns null when no creator supports the draw tool, which CreatePreview treats as no
        /// preview.
        /// </summary>
        private IPreviewPresenter CreatePreviewPresenter(DrawTool drawTool, string preview)
        {
            foreach (IPreviewPresenterCreator creator in this.creators)
            {
                if (creator.IsSupport(drawTool))
                {
                    return creator.Create(drawTool, preview);
                }
            }
            return null;
        }

        /// <summary>
        /// The sender is the removed button control. Its tool is removed from the toolbar service
        /// unless it is held, in which case nothing is removed.
        /// </summary>
        private void ToolbarPanel_ButtonRemoved(object sender, EventArgs e)
        {
            IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
            foreach (Tool tool in toolboxToolbarService.Tools)
            {
                IToolbarButton toolbarButton = toolboxToolbarService.GetButton(tool.ID);
                if (toolbarButton.Control == sender)
                {
                    if (this.customConfig.HoldTools.SingleOrDefault(h => h.ID == tool.ID) == null)
                    {
                        toolboxToolbarService.Remove(tool.ID);
                        return;
                    }
                }
            }
        }
        private void CustomWindowWrapper_Closed(object sender, EventArgs e)
        {
            this.SaveToolbar();
        }

        /// <summary>
        /// Refreshes the active draw tool's preview. SingleOrDefault expects at most one registered
        /// presenter per draw tool and throws if there are more.
        /// </summary>
        private void DrawToolService_Updated(object sender, EventArgs e)
        {
            IPreviewPresenter presenter = toolboxPreviewService.PreviewPresenters.SingleOrDefault(p => p.Tool == drawToolService.ActiveTool);
            if(presenter!=null)
                presenter.Update();
        }

        /// <summary>
        /// Runs before the toolbar service applies a change. In design mode, a change to a tool
        /// missing from the custom config is vetoed through IsLegal. For a delete, the tool's
        /// button is taken off the panel here.
        /// </summary>
        private void ToolboxToolbarService_ToolChanging(object sender, ToolChangedArgs e)
        {
            IToolboxCustomService toolboxCustomService = this.Service.GetService<IToolboxCustomService>();
            if (toolboxCustomService.IsDesigning)
            {
                if (this.customConfig.Tools.FirstOrDefault(tr => tr.ID == e.ToolId) == null)
                {
                    e.IsLegal = false;
                    return;
                }
            }
            if (e.Type == ToolChangeType.Delete)
            {
                IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
                IToolbarButton button = toolboxToolbarService.GetButton(e.ToolId);
                if (button != null)
                {
                    IToolboxUIService toolboxUIService = this.Service.GetService<IToolboxUIService>();
                    IToolbarWindowWrapper windowHandle = toolboxUIService.Window;
                    
                    IPanel panel = windowHandle.GetPanel("Toolbar");
                    panel.Remove(button.Control);
                }
            }
        }

        /// <summary>
        /// After an add during a drag (CurrentDragIndex &gt;= 0), the button is appended when
        /// StartChangeIndex is at or past the tool count, and inserted there otherwise. Without a
        /// drag it goes to row StartChangeIndex, in column 1 when multi-line and the index is past
        /// WrapIndex; for example, with WrapIndex 4, index 5 gives column 1 and index 4 gives
        /// column 0. Every change refreshes the custom window.
        /// </summary>
        private void ToolboxToolbarService_ToolChanged(object sender, ToolChangedArgs e)
        {
            IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
            if (e.Type == ToolChangeType.Add)
            {
                IToolbarButton button = toolboxToolbarService.GetButton(e.ToolId);
                if (button != null)
                {
                    IToolboxUIService toolboxUIService = this.Service.GetService<IToolboxUIService>();
                    IToolbarWindowWrapper windowHandle = toolboxUIService.Window;
                    IMultiToolbarPanel panel = windowHandle.GetPanel("Toolbar") as IMultiToolbarPanel;
                    if (toolboxUIService.Window.CurrentDragIndex >= 0)
                    {
                        if (e.StartChangeIndex >= toolboxToolbarService.Tools.ToList<Tool>().Count)
                            panel.Add(button.Control);
                        else
                            panel.Insert(button.Control, e.StartChangeIndex);
                    }
                    else
                    {
                        int column = (toolboxUIService.Window.IsMultiLine && (e.StartChangeIndex > panel.WrapIndex)) ? 1 : 0;
                        panel.Add(button.Control, e.StartChangeIndex, column);
                    }
                }
            }                
            this.UpdateCustomWindowButton(this.forecUpdateCustomWindow);
        }

        /// <summary>
        /// Saves once and detaches itself; Dispose removing the handler again does nothing, since
        /// removing an absent handler has no effect.
        /// </summary>
        private void ToolboxService_Closing(object sender, EventArgs e)
        {
            this.SaveToolbar();
            this.Service.Closing -= new EventHandler(this.ToolboxService_Closing);
        }

        /// <summary>
        /// Lists in the custom window every configured tool that is neither on the toolbar nor
        /// held, and calls Update only when forceUpdate is set.
        /// </summary>
        private void UpdateCustomWindowButton(bool forceUpdate)
        {
            IToolboxToolbarService toolboxToolbarService = this.Service.GetService<IToolboxToolbarService>();
            IToolService service = this.Service.AppService.GetService<IToolService>();
            IEnumerable<ToolReference> toolRefs =
                from r in this.customConfig.Tools
                where (null == toolboxToolbarService.Tools.SingleOrDefault(t => t.ID == r.ID)) && (null == this.customConfig.HoldTools.SingleOrDefault(t => t.ID == r.ID))
                select r;

            this.customWindowWrapper.Tools.Clear();
            foreach (ToolReference reference in toolRefs)
            {
                Tool tool = service.Get(reference.ID);
                this.customWindowWrapper.Tools.Add(tool);
            }
            if (forceUpdate)
            {
                this.customWindowWrapper.Update();
            }
            // Estimates the toolbar height as the first positive button height (or the last
            // button's height if none is positive) times the tool count plus one. SwitchEnable is
            // false when this exceeds the primary screen height; for example, 40 × (20 + 1) = 840
            // on a 1080 screen leaves it true.
            if (toolboxToolbarService.Tools.Count() > 0)
            {
                double height = 0.0;
                IToolbarButton button = null;
                foreach (Tool tool in toolboxToolbarService.Tools)
                {
                    button = toolboxToolbarService.GetButton(tool.ID);
                    if (button.Control.DesiredSize.Height > 0.0)
                    {
                        break;
                    }
                }
                height += button.Control.DesiredSize.Height * (toolboxToolbarService.Tools.Count() + 1);
                this.customWindowWrapper.SwitchEnable = !(height > SystemParameters.PrimaryScreenHeight);
            }
            IToolboxUIService toolboxUIService = this.Service.GetService<IToolboxUIService>();
            this.customWindowWrapper.IsMultiLine = toolboxUIService.Window.IsMultiLine;
        }
    }
}
