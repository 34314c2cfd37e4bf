/*
 * Places tools into named context menus through a ContextMenuManager and keeps the resulting menu
 * controls in step with verb state. Add registers a tool and hooks the Fired event of each
 * MenuVerbControl in that tool's tree. Each firing is mapped back to its tool and raised as Click.
 * UpdateStatus reads each VerbTool's verb from IToolboxVerbService to set the enabled and checked
 * flags, then derives the state of parent items from their children. UpdateContent copies each
 * tool's text onto its menu control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraRio.Framework;
using System.Windows.Controls;

namespace BelraRio.Toolbox
{
    [AddIn("Toolbox.ToolboxSparesServices.ContextMenuService")]
    internal class ToolboxContextMenuService : ToolboxSpareService, IToolboxContextMenuService
    { 
        /// <summary>
        /// Holds the tools, their menu controls and the named context menus; the public members
        /// here delegate their lookups to it.
        /// </summary>
        private ContextMenuManager manager;

        public ToolboxContextMenuService()
        {
            manager = new ContextMenuManager();
        }

        #region IToolboxContextMenuService 成員

        public IEnumerable<Tool> Tools
        {
            get
            {
                return manager.Tools;
            }
        }

        public int ToolCount
        {
            get
            {
                return manager.ToolCount;
            }
        }

        public event EventHandler<ToolEventArgs> Click;

        public void Add(string contextMenuName, Framework.Tool tool)
        {
            manager.AddMenuTool(contextMenuName, tool);
            // Binding must follow AddMenuTool because BindEvent looks up the control that the
            // manager has just created for the tool.
            BindEvent(tool);
        }

        public ContextMenu Get(string contextMenuName)
        {
            return manager.GetContextMenu(contextMenuName);
        }

        /// <summary>
        /// The loop walks every tool the manager holds, not only those in the named menu, but only
        /// the named menu's parent items are recomputed afterwards.
        /// </summary>
        public void UpdateStatus(string contextMenuName)
        {
            IToolboxVerbService vs = Service.GetService<IToolboxVerbService>();
            foreach (Tool tool in this.Tools)
            {
                VerbTool vt = tool as VerbTool;
                if (vt != null)
                {
                    // A VerbTool whose verb is found takes the verb's Enabled flag, and IsRuning
                    // decides the check mark for the tool's own Arguments.
                    MenuControl ctl = manager.GetMenuItem(tool);
                    IVerb verb = vs.GetVerb(vt.VerbID);
                    if (verb != null)
                    {
                        ctl.IsEnabled = verb.Enabled;
                        ctl.IsChecked = verb.IsRuning(vt.Arguments);
                    }
                    else//找不到verb
                    {
                        ctl.IsEnabled = false;
                        ctl.IsChecked = false;
                    }
                }
            }

            // Parent state is set after leaf state, so a submenu is enabled only when at least one
            // child ends up enabled; for example, a submenu whose three verbs are all disabled
            // becomes disabled.
            ContextMenu ctx = this.Get(contextMenuName);
            foreach (MenuControl item in ctx.Items)
            {
                if (item.Items.Count > 0)
                {                    
                    item.IsEnabled = QuerySubEnabledCount(item)>0;
                }
            }
        }

        public void UpdateContent()
        {
            foreach (Tool tool in this.Tools)
            {
                MenuControl menu = manager.GetMenuItem(tool);
                menu.Text = tool.Text;            
            }
        }

        /// <summary>
        /// Only the menu named NotifyMenu is searched, and every item whose VerbID matches is
        /// renamed; when that menu is not found, nothing changes.
        /// </summary>
        public void ModifyText(string VerbID, string newText)
        {
            ContextMenu ctx = this.Get("NotifyMenu");
            if (ctx != null)
            {
                for (int i = 0; i < ctx.Items.Count; i++)
                {
                    if (((MenuVerbControl)ctx.Items[i]).VerbID == VerbID)
                    {
                        ((MenuVerbControl)ctx.Items[i]).Text = newText;
                    }                
                }
            }
        }

        #endregion

        //遞迴查詢子選項啟動的數量
        private static int QuerySubEnabledCount(MenuControl ctl)
        {
            // Nested submenus are resolved depth first, so a child submenu's own flag is set
            // before it is counted here; leaf items keep the flag UpdateStatus gave them.
            int enabledCount = 0;
            foreach (MenuControl item in ctl.Items)
            {
                if (item.Items.Count > 0)
                {
                    item.IsEnabled = QuerySubEnabledCount(item)>0;
                }

                if (item.IsEnabled == true)
                {
                    enabledCount++;
                }
            }
            return enabledCount;
        }

        /// <summary>
        /// Recursion into ToolContainer children lets nested entries raise Click too; a tool whose
        /// control is not a MenuVerbControl gets no handler, but its children are still visited.
        /// </summary>
        private void BindEvent(Tool tool)
        {
            MenuControl ctl = manager.GetMenuItem(tool);
            if (ctl is MenuVerbControl)
            {
                ((MenuVerbControl)ctl).Fired += new EventHandler(MenuVerbControl_Fired);
            }

            if (tool is ToolContainer)
            { 
                foreach (Tool t in ((ToolContainer)tool).Tools)
                {
                    BindEvent(t);
                }
            }
        }

        private void MenuVerbControl_Fired(object sender, EventArgs e)
        {
            // The sender is matched against the control of each tool in manager.Tools; a sender
            // that matches none raises no Click.
            Tool tool = this.manager.Tools.SingleOrDefault(t => manager.GetMenuItem(t) == sender);
            if (tool != null)
            {
                OnClick(this, new ToolEventArgs(tool));
            }
        }

        private void OnClick(object sender, ToolEventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(sender,e);
            }
        }
    }
}
