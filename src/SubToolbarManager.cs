/*
 * Keeps sub-toolbar groups in two structures: a list that preserves the order in which groups were
 * added, and a dictionary from each group ID to its tool list. AddGroup must run for an ID before
 * AddTool or GetTools is called with it.
 */
using System.Collections.Generic;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The sub-toolbar groups with their tools, in the order they were added.
    /// </summary>
    class SubToolbarManager
    {
        private List<string> groups;
        private Dictionary<string, List<Tool>> tools;

        public SubToolbarManager()
        {
            this.groups = new List<string>();
            this.tools = new Dictionary<string, List<Tool>>();
        }

        public IEnumerable<string> Groups
        {
            get { return this.groups; }
        }

        public bool Contains(string groupID)
        {
            return this.tools.ContainsKey(groupID);
        }

        public void AddGroup(string groupID)
        {
            this.groups.Add(groupID);
            // Adding a group ID that is already present throws here, after the list Add has
            // already run.
            this.tools.Add(groupID, new List<Tool>());
        }

        public void AddTool(string groupID, Tool tool)
        {
            // The indexer throws KeyNotFoundException for a group that was never added; callers
            // can check with Contains first.
            this.tools[groupID].Add(tool);
        }

        public IEnumerable<Tool> GetTools(string groupID)
        {
            // The stored list itself is returned, not a copy.
            return this.tools[groupID];
        }
    }
}
