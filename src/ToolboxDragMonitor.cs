/*
 * Lets the user rearrange, add and remove toolbar buttons by drag and drop while the toolbox is in
 * design mode. A button drag carries the tool ID in the Tool.Id format. Drag-over accepts only IDs
 * listed in the ToolboxCustom application setting. A drop adds the tool if it is missing and moves
 * it to the index the window reports. The isSelfDrag and isSelfDrop flags tell ButtonDrag whether
 * its drag ended on this toolbox; if not, the tool is removed unless it is a hold tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("ToolboxComponents.ToolboxDragMonitor")]
    internal class ToolboxDragMonitor : IToolboxComponent
    {
        #region Private fields

        private static readonly string ToolDataFormat = "Tool.Id";
        /// <summary>
        /// True only while DoDragDrop runs for a drag started from a toolbar button here.
        /// </summary>
        private bool isSelfDrag;
        /// <summary>
        /// Set by the drop handler during such a drag, then read and cleared by ButtonDrag after
        /// DoDragDrop.
        /// </summary>
        private bool isSelfDrop;

        /// <summary>
        /// Its Tools may be dropped onto the toolbar, and its HoldTools are never removed by
        /// dragging them away.
        /// </summary>
        private ToolboxCustomConfig customConfig;

        private bool disposed;

        #endregion

        #region Public methods

        public ToolboxDragMonitor()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            this.Service = service;

            var profileService = this.Service.AppService.GetService<IProfileService>();
            this.customConfig = profileService.Get<ToolboxCustomConfig>(SettingsType.Application, "ToolboxCustom");

            var uiService = this.Service.GetService<IToolboxUIService>();

            var wrapper = uiService.Window;
            wrapper.Draging += this.ToolboxWindow_Draging;
            wrapper.Droped += this.ToolboxWindow_Droped;
            wrapper.ButtonDrag += this.ToolboxWindow_ButtonDrag;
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
                    var uiService = this.Service.GetService<IToolboxUIService>();
                    var wrapper = uiService.Window;
                    wrapper.Draging -= this.ToolboxWindow_Draging;
                    wrapper.Droped -= this.ToolboxWindow_Droped;
                    wrapper.ButtonDrag -= this.ToolboxWindow_ButtonDrag;
                    wrapper = null;

                    if (customConfig != null)
                    {
                        customConfig.Tools.Clear();
                        customConfig.HoldTools.Clear();
                        this.customConfig = null;
                    }
                    this.Service = null;
                }

                disposed = true;
            }
        }

        private void ToolboxWindow_ButtonDrag(object sender, EventArgs e)
        {
            var customService = this.Service.GetService<IToolboxCustomService>();
            var toolbarService = this.Service.GetService<IToolboxToolbarService>();
            var uiService = this.Service.GetService<IToolboxUIService>();

            if (customService.IsDesigning)
            {
                foreach (var tool in toolbarService.Tools)
                {
                    var btn = toolbarService.GetButton(tool.ID);
                    if (btn.Control == sender)
                    {
                        isSelfDrag = true;
                        isSelfDrop = false;
                        var data = new DataObject(ToolDataFormat, tool.ID);
                        var dragService = BelraRio.Env.GetService<IDragService>();

                        // The lines below read isSelfDrop as soon as this call returns, so they
                        // depend on the drop handler having run by then. isSelfDrag is cleared
                        // right after the call.
                        dragService.DoDragDrop(uiService.Window.Handle, data, DragDropEffects.Copy);
                        isSelfDrag = false;

                        // Example: a customisable tool dropped outside the toolbox is removed from
                        // the toolbar unless HoldTools lists it. A tool not in the custom Tools
                        // list is never removed this way.
                        if (!isSelfDrop)
                        {
                            // SingleOrDefault throws if a list holds the same ID more than once,
                            // so IDs in each list must be unique.
                            if (this.customConfig.Tools.SingleOrDefault(p => p.ID == tool.ID) != null)
                            {
                                if (this.customConfig.HoldTools.SingleOrDefault(t => tool.ID == t.ID) == null)
                                {
                                    toolbarService.Remove(tool.ID);
                                }
                            }
                        }

                        isSelfDrop = false;
                        break;
                    }
                }
            }
        }

        private void ToolboxWindow_Draging(object sender, DragEventArgs e)
        {
            // Only drags carrying a tool ID listed in the custom Tools get the Copy effect.
            // Everything else, including data without that format, is refused.
            if (e.Data.GetDataPresent(ToolDataFormat))
            {
                var id = e.Data.GetData(ToolDataFormat) as string;
                if (this.customConfig.Tools.SingleOrDefault(tool => tool.ID == id) != null)
                {
                    e.Effects = DragDropEffects.Copy;
                    return;
                }
            }
            e.Effects = DragDropEffects.None;
        }

        private void ToolboxWindow_Droped(object sender, DragEventArgs e)
        {
            var customService = this.Service.GetService<IToolboxCustomService>();
            var toolbarService = this.Service.GetService<IToolboxToolbarService>();
            var uiService = this.Service.GetService<IToolboxUIService>();
            var toolService = this.Service.AppService.GetService<IToolService>();
            var wrapper = uiService.Window;

            var panel = uiService.Window.GetPanel("Toolbar") as IMultiToolbarPanel;

            if (e.Data.GetDataPresent(ToolDataFormat))
            {
                var toolId = e.Data.GetData(ToolDataFormat) as string;
                var tool = toolService.Get(toolId);
                // A tool not yet on the toolbar is added first. Dropping from outside therefore
                // inserts the tool, and dropping an existing button moves it.
                var dropTool = toolbarService.Tools.SingleOrDefault(t => t.ID == toolId);

                if (dropTool == null)
                {
                    toolbarService.Add(tool);
                    dropTool = tool;
                }

                var dropIndex = panel.Children.ToList().IndexOf(toolbarService.GetButton(tool.ID).Control);
                var oriIndex = toolbarService.IndexOf(tool.ID);

                // On a multi-line toolbar, an index at or past WrapIndex is shifted back by
                // WrapIndex. For example, with WrapIndex 5, child 7 becomes 2.
                if (wrapper.IsMultiLine && dropIndex >= panel.WrapIndex)
                {
                    dropIndex -= panel.WrapIndex;
                }

                toolbarService.GetButton(dropTool.ID);

                // The move happens only when the window reports a drag index and both indexes were
                // found. A -1 from any of them leaves the order unchanged.
                if (wrapper.CurrentDragIndex != -1 && dropIndex != -1 && oriIndex != -1)
                {
                    var dropTo = dropIndex >= panel.WrapIndex && dropIndex < wrapper.CurrentDragIndex ? wrapper.CurrentDragIndex - 1 : wrapper.CurrentDragIndex;
                    var rmTool = toolbarService.Tools.ToList()[oriIndex];
                    toolbarService.Remove(rmTool.ID);
                    toolbarService.Insert(dropTool, dropTo);
                }

                // Tells ButtonDrag that this drop ended on the toolbox, so the tool is kept.
                if (isSelfDrag)
                {
                    isSelfDrop = true;
                }
            }
        }

        #endregion
    }
}
