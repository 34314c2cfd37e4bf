/*
 * Maintains the main toolbar. A ToolbarManager holds the ordered tool list, and a dictionary maps
 * each Tool to the button made by ToolbarButtonFactory. Add, Insert and Remove first raise
 * ToolChanging with a ToolChangedArgs and go ahead only if IsLegal is true after the handlers have
 * run; ToolChanged is raised afterwards. Button Fired events are turned into Click with the
 * matching Tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraRio.Framework;


namespace BelraRio.Toolbox
{
    [AddIn("Toolbox.ToolboxSparesServices.ToolboxToolbarService")]
    class ToolboxToolbarService : ToolboxSpareService, IToolboxToolbarService
    {
        private Dictionary<Tool, IToolbarButton> buttons;
        private ToolbarManager manager;

        public ToolboxToolbarService()
        {
            manager = new ToolbarManager();
            buttons = new Dictionary<Tool, IToolbarButton>();
        }

        #region IToolboxToolbarService Members

        public IEnumerable<Tool> Tools
        {
            get { return manager.Tools; }
        }

        public int IndexOf(string toolId)
        {
            return manager.GetIndex(toolId);
        }

        public int ToolCount
        {
            get { return manager.ToolCount; }
        }
        #region Event
        public event EventHandler<ToolEventArgs> Click;

        public event EventHandler<ToolChangedArgs> ToolChanging;
        public event EventHandler<ToolChangedArgs> ToolChanged;
        public event EventHandler StateUpdated;
        #endregion

        /// <summary>
        /// A tool whose ID is already present is ignored without any event. ToolChanging is given
        /// the count before the add, which is the slot the tool will take, and ToolChanged
        /// recomputes the same value as Count()-1. Example: with 3 tools, both events carry index
        /// 3.
        /// </summary>
        public void Add(Tool tool)
        {
            if (Tools.SingleOrDefault(t => t.ID == tool.ID) == null)
            {
                var changeArgs = new ToolChangedArgs(tool.ID, ToolChangeType.Add, Tools.Count());
                OnToolChanging(this, changeArgs);
                if (changeArgs.IsLegal)
                {
                    CreateButton(tool);
                    manager.AddTool(tool);
                    OnToolChanged(this, new ToolChangedArgs(tool.ID, ToolChangeType.Add, Tools.Count() - 1));
                }
            }
        }
        /// <summary>
        /// The index in both events is the tool's position before removal. The Fired handler is
        /// detached before the entry is dropped, so a removed button no longer raises Click.
        /// </summary>
        public void Remove(string id)
        {
            var tool = buttons.Keys.SingleOrDefault(t => t.ID == id);
            if (tool != null)
            {
                if (buttons.ContainsKey(tool))
                {
                    var del = manager.GetIndex(tool.ID);
                    var changeArgs = new ToolChangedArgs(id, ToolChangeType.Delete, del);
                    OnToolChanging(this, changeArgs);
                    if (changeArgs.IsLegal)
                    {
                        buttons[tool].Fired -= ToolbarBtn_Fired;
                        buttons.Remove(tool);
                        manager.Remove(tool.ID);
                        OnToolChanged(this, new ToolChangedArgs(id, ToolChangeType.Delete, del));
                    }
                }
            }
        }
        public void Clear()
        {
            // ToArray takes a snapshot because Remove changes the dictionary while it is being
            // enumerated. Any removal vetoed by a ToolChanging handler leaves that tool in place.
            foreach (var tool in buttons.Keys.ToArray())
            {
                this.Remove(tool.ID);
            }
        }
        /// <summary>
        /// Unlike Add, this does not check for a duplicate ID. The tool is appended to the manager
        /// and then moved from the last slot to the target slot. ToolChanged reports the index
        /// exactly as it was passed in.
        /// </summary>
        public void Insert(Tool tool, int index)
        {
            //unsafe change
            var changeArgs = new ToolChangedArgs(tool.ID, ToolChangeType.Add, index);
            this.OnToolChanging(this, changeArgs);
            if (!changeArgs.IsLegal)
                return;

            //do change
            manager.AddTool(tool);
            CreateButton(tool);

            // An index past the end is clamped to the last slot. Example: with 2 existing tools,
            // Insert(t, 5) moves slot 2 to slot 2, leaving t at the end, and Insert(t, 0) moves
            // slot 2 to slot 0.
            if (index > manager.ToolCount - 1)
            {
                manager.ChangePosition(Tools.Count() - 1, manager.ToolCount - 1);
            }
            else
            {
                manager.ChangePosition(Tools.Count() - 1, index);
            }

            //safe change
            this.OnToolChanged(this, new ToolChangedArgs(tool.ID, ToolChangeType.Add, index));
        }

        /// <summary>
        /// StateUpdated handlers receive null as the event args.
        /// </summary>
        public void UpdateStatus()
        {
            OnStateUpdated(this, null);
        }

        /// <summary>
        /// This reorders only the manager's list. The button map is untouched, and no ToolChanging
        /// or ToolChanged events are raised.
        /// </summary>
        public void ChangePosition(int sourceIndex, int desIndex)
        {
            manager.ChangePosition(sourceIndex, desIndex);
        }

        public IToolbarButton GetButton(string toolId)
        {
            Tool tool = buttons.Keys.SingleOrDefault(t => t.ID == toolId);
            if (tool != null)
                return buttons[tool];
            return null;
        }
        #endregion

        private void CreateButton(Tool tool)
        {
            
            IToolbarButton btn = ToolbarButtonFactory.Create(tool);
            btn.Fired += ToolbarBtn_Fired;
            buttons.Add(tool, btn);
        }

        /// <summary>
        /// The firing tool is found by comparing the sender with each stored button reference.
        /// Click is raised with this service as sender.
        /// </summary>
        private void ToolbarBtn_Fired(object sender, EventArgs args)
        {
            foreach (var tool in buttons.Keys)
            {
                if (buttons[tool] == sender)
                {
                    OnFired(this, new ToolEventArgs(tool));
                    break;
                }
            }
        }

        #region Event
        private void OnToolChanged(object sender, ToolChangedArgs e)
        {
            if (this.ToolChanged != null)
                ToolChanged(sender, e);
        }

        private void OnToolChanging(object sender, ToolChangedArgs e)
        {
            if (this.ToolChanging != null)
                ToolChanging(sender, e);
        }
        private void OnFired(object sender, ToolEventArgs arg)
        {
            if (Click != null)
                Click(sender, arg);
        }

        private void OnStateUpdated(object sender, EventArgs e)
        {
            if (StateUpdated != null)
                StateUpdated(sender, e);
        }
        #endregion
    }
}
