/*
 * Keeps context menus keyed by name and maps each added tool to the menu item built for it.
 * AddMenuTool creates the named menu on first use and appends an item from CreateMenuItem.
 * CreateMenuItem recurses into tool containers, so nested tools get nested items and their own map
 * entries. Lookups by name or by tool return null when nothing matches.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The toolbox context menus by name, and the menu item of every tool in them.
    /// </summary>
    public class ContextMenuManager
    {
        private Dictionary<string, ContextMenu> menus;
        /// <summary>
        /// Every tool passed to CreateMenuItem gets one entry, nested ones included. Dictionary.Add
        /// throws if the same tool is added twice, even under another menu.
        /// </summary>
        private Dictionary<Tool, MenuControl> items;

        public ContextMenuManager()
        {
            this.menus = new Dictionary<string, ContextMenu>();
            this.items = new Dictionary<Tool, MenuControl>();
        }

        /// <summary>
        /// The tools of all menus, those inside tool containers included.
        /// </summary>
        public IEnumerable<Tool> Tools
        {
            get { return this.items.Keys; }
        }

        public int ToolCount
        {
            get { return this.items.Count; }
        }

        public void AddMenuTool(string menuName, Tool tool)
        {
            if (!this.menus.ContainsKey(menuName))
            {
                this.menus.Add(menuName, new ContextMenu());
            }
            this.menus[menuName].Items.Add(this.CreateMenuItem(tool));
        }

        public ContextMenu GetContextMenu(string menuName)
        {
            ContextMenu menu;
            // TryGetValue leaves menu null for an unknown name, so callers get null rather than an
            // exception.
            this.menus.TryGetValue(menuName, out menu);
            return menu;
        }

        public MenuControl GetMenuItem(Tool tool)
        {
            MenuControl item;
            this.items.TryGetValue(tool, out item);
            return item;
        }

        private MenuControl CreateMenuItem(Tool tool)
        {
            VerbTool verbTool = tool as VerbTool;
            // Verb tools get an item that carries the bare Id of the verb. All other tools get a
            // plain item.
            MenuControl item = verbTool != null ? new MenuVerbControl(verbTool.VerbID.Id) : new MenuControl();
            item.Text = tool.Text;
            this.items.Add(tool, item);

            ToolContainer container = tool as ToolContainer;
            if (container != null)
            {
                foreach (Tool subTool in container.Tools)
                {
                    item.Items.Add(this.CreateMenuItem(subTool));
                }
            }
            return item;
        }
    }
}
