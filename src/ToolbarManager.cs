/*
 * Keeps the toolbar's tools in a list whose order is the toolbar order. Tools are looked up and
 * removed by tool ID and moved by index.
 */
using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The ordered tools of the toolbar.
    /// </summary>
    class ToolbarManager
    {
        private List<Tool> tools;

        public ToolbarManager()
        {
            this.tools = new List<Tool>();
        }

        public IEnumerable<Tool> Tools
        {
            get { return this.tools; }
        }

        public int ToolCount
        {
            get { return this.tools.Count; }
        }

        public void AddTool(Tool tool)
        {
            this.tools.Add(tool);
        }

        public void Remove(string id)
        {
            int index = GetIndex(id);
            if (index >= 0)
            {
                this.tools.RemoveAt(index);
            }
        }

        public int GetIndex(string id)
        {
            // Returns -1 when no tool has the ID. With duplicate IDs the first match wins, so
            // Remove takes out only that one.
            return this.tools.FindIndex(t => t.ID == id);
        }

        public void ChangePosition(int sourceIndex, int desIndex)
        {
            Tool tool = this.tools[sourceIndex];
            this.tools.RemoveAt(sourceIndex);
            // desIndex is applied after the removal. For example, moving index 0 to 2 in [A,B,C]
            // gives [B,C,A].
            this.tools.Insert(desIndex, tool);
        }
    }
}
