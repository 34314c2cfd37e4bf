/*
 * Fills the toolbox context menus from the user's profile and runs verb tools picked from them.
 * Initialize reads the ContextMenu user setting and skips entries whose key is not NotifyMenu or
 * ToolboxMenu. For the remaining entries it resolves every tool reference, recursively for
 * containers, and adds the tool to that menu. Menu clicks are handled here, and Dispose detaches
 * the click handler.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Components.ToolboxContextMenuMonitor")]
    internal class ToolboxContextMenuMonitor : IToolboxComponent
    {
        #region Private fields

        /// <summary>
        /// Only these menu keys are filled; entries for any other key in the profile are skipped.
        /// </summary>
        private static readonly string[] contextMenuNames = new[] { "NotifyMenu", "ToolboxMenu" };
        private static readonly string configName = "ContextMenu";
        private bool disposed;

        #endregion

        #region Public methods

        public ToolboxContextMenuMonitor()
        {
        }

        public IToolboxService Service { get; private set; }

        public void Initialize(IToolboxService service)
        {
            Service = service;

            var contextMenuService = Service.GetService<IToolboxContextMenuService>();
            var profileService = Service.AppService.GetService<IProfileService>();

            var config = profileService.Get<AppContextMenuConfig>(SettingsType.User, configName);

            var toolService = Service.AppService.GetService<IToolService>();
            // Tools are added in the order the configuration yields them.
            foreach (var menuConfig in config.ContextMenuConfigs)
            {
                if (contextMenuNames.Contains(menuConfig.Key))
                {
                    foreach (var toolRef in menuConfig.ToolReferences)
                    {
                        contextMenuService.Add(menuConfig.Key, GetTool(toolService, toolRef));
                    }
                }
            }

            contextMenuService.Click += this.ToolboxContextMenuService_Click;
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
                    var contextMenuService = Service.GetService<IToolboxContextMenuService>();
                    contextMenuService.Click -= this.ToolboxContextMenuService_Click;
                    this.Service = null;
                }

                disposed = true;
            }
        }

        #endregion

        #region Private methods

        private void ToolboxContextMenuService_Click(object sender, ToolEventArgs e)
        {
            // Only verb tools react to a click: their VerbID and Arguments go to the toolbox verb
            // service. Any other tool type is ignored.
            if (e.Tool is VerbTool)
            {
                var verbTool = e.Tool as VerbTool;
                var verbService = Service.GetService<IToolboxVerbService>();
                verbService.Execute(verbTool.VerbID, verbTool.Arguments);
            }
        }

        /// <summary>
        /// Resolves a reference to a tool by ID. When the tool is a ToolContainer, each
        /// sub-reference is resolved the same way, depth first, and appended to the container's
        /// Tools, so nested references build nested menus.
        /// </summary>
        private Tool GetTool(IToolService toolService, ToolReference toolReference)
        {
            var tool = toolService.Get(toolReference.ID);

            if (tool is ToolContainer)
            {
                var toolContainer = (ToolContainer)tool;
                foreach (var subToolReference in toolReference.SubToolReferences)
                {
                    var t = GetTool(toolService, subToolReference);
                    toolContainer.Tools.Add(t);
                }
            }

            return tool;
        }
        #endregion
    }
}
