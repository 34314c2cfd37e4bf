/*
 * Keeps sub-toolbar groups and their buttons, with only one group open at a time. AddSubToolbar
 * records each tool under a group id in a SubToolbarManager, creates a sub-button for it through
 * ToolbarButtonFactory, and keeps the pair in a Tool-to-button dictionary. When a button fires, it
 * is mapped back to its Tool and re-raised as Click with ToolEventArgs. OpenSubToolbar always
 * closes the current group first, then opens the requested group if it is known. ActiveGroup is
 * empty whenever no group is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraRio.Framework;

namespace BelraRio.Toolbox
{
    [AddIn("Toolbox.ToolboxSparesServices.ToolboxSubToolbarService")]
    class ToolboxSubToolbarService : ToolboxSpareService, IToolboxSubToolbarService
    {

        private SubToolbarManager manager;
        /// <summary>
        /// Holds every tool added through AddSubToolbar, across all groups. It is used for lookups
        /// by ID and to map a firing button back to its tool.
        /// </summary>
        private Dictionary<Tool, IToolbarButton> subToolButtons;

        public ToolboxSubToolbarService()
        {
            subToolButtons = new Dictionary<Tool, IToolbarButton>();
            manager = new SubToolbarManager();
            ActiveGroup = string.Empty;
        }

        #region IToolboxSubToolbarService Members

        public int ToolCount
        {
            get { return subToolButtons.Keys.Count; }
        }

        public IEnumerable<Tool> Tools
        {
            get { return subToolButtons.Keys; }
        }

        public string ActiveGroup
        {
            get;
            private set;
        }

        public IEnumerable<string> Groups
        {
            get { return manager.Groups; }
        }

        public int GroupCount
        {
            get { return manager.Groups.Count(); }
        }

        #region Event 
        public event EventHandler<ToolEventArgs> Click;
        public event EventHandler Showing;
        public event EventHandler Shown;
        public event EventHandler Closing;
        public event EventHandler Closed;
        public event EventHandler StateUpdated;
        #endregion

        /// <summary>
        /// The group is created on first use. If a Tool already in subToolButtons is passed again,
        /// even under another group, Dictionary.Add throws ArgumentException after the button is
        /// wired and manager.AddTool has already run for it.
        /// </summary>
        public void AddSubToolbar(string groupID, List<Tool> tools)
        {
            if (!manager.Contains(groupID))
            {
                manager.AddGroup(groupID);
            }

            foreach (var tool in tools)
            {
                var btn = ToolbarButtonFactory.CreateSubButton(tool);
                btn.Fired += Control_Fired;
                manager.AddTool(groupID, tool);
                subToolButtons.Add(tool, btn);
            }
        }

        public IEnumerable<Tool> GetSubToolbar(string groupID)
        {
            return manager.GetTools(groupID);
        }

        /// <summary>
        /// Closing and Closed always fire first, even when groupID is unknown; in that case
        /// ActiveGroup stays empty and Showing/Shown do not fire. Example: with "A" open,
        /// OpenSubToolbar("B") for an unknown "B" leaves nothing open.
        /// </summary>
        public void OpenSubToolbar(string groupID)
        {
            CloseSubToolbar();
            if (manager.Contains(groupID))
            {
                OnOpening(this, EventArgs.Empty);
                ActiveGroup = groupID;
                OnOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Closing and Closed are raised even when no group is open.
        /// </summary>
        public void CloseSubToolbar()
        {
            OnClosing(this, EventArgs.Empty);
            ActiveGroup = string.Empty;
            OnClosed(this, EventArgs.Empty);
        }

        /// <summary>
        /// StateUpdated handlers receive null rather than EventArgs.Empty as the event args.
        /// </summary>
        public void UpdateStatus()
        {
            OnStateUpdated(this, null);
        }

        public IToolbarButton GetButton(string toolID)
        {
            // SingleOrDefault returns null when no tool matches, and throws
            // InvalidOperationException if two registered tools share the same ID.
            var tool = subToolButtons.Keys.SingleOrDefault(t => t.ID == toolID);
            if (tool != null)
                return subToolButtons[tool];
            return null;
        }

        public bool ContainsButton(string toolID)
        {
            return subToolButtons.Keys.SingleOrDefault(t => t.ID == toolID) != null;
        }

        /// <summary>
        /// Only a WPF Button gets the new content. A matching tool whose button is not a Button is
        /// passed over and the loop goes on, and the first match that is a Button ends the search.
        /// </summary>
        public void SetContent(string ToolID, System.Windows.FrameworkElement content)
        {
            foreach (var tool in this.subToolButtons.Keys)
            {
                var temp = this.subToolButtons[tool];
                if (tool.ID == ToolID && temp is System.Windows.Controls.Button)
                {
                    var btn = temp as System.Windows.Controls.Button;
                    btn.Content = content;

                    break;
                }
            }
        }

        #endregion

        #region Event
        private void OnFired(object sender, ToolEventArgs e)
        {
            if (Click != null)
                Click(sender, e);
        }

        /// <summary>
        /// The firing tool is found by comparing the sender with each stored button reference.
        /// Click is raised with this service as sender, not the button.
        /// </summary>
        private void Control_Fired(object sender, EventArgs args)
        {
            foreach (var tool in subToolButtons.Keys)
            {
                if (sender == subToolButtons[tool])
                {
                    this.OnFired(this, new ToolEventArgs(tool));
                    break;
                }
            }
        }

        private void OnOpening(object sender, EventArgs e)
        {
            if (Showing != null)
                Showing(sender, e);
        }

        private void OnClosing(object sender, EventArgs e)
        {
            if (Closing != null)
                Closing(sender, e);
        }

        private void OnOpened(object sender, EventArgs e)
        {
            if (Shown != null)
                Shown(sender, e);
        }
        private void OnClosed(object sender, EventArgs e)
        {
            if (Closed != null)
                Closed(sender, e);
        }
        private void OnStateUpdated(object sender, EventArgs e)
        {
            if (StateUpdated != null)
                StateUpdated(sender, e);
        }
        #endregion
    }
}
