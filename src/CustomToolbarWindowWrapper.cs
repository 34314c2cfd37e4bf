/*
 * Wraps a ToolbarCustomWindow that shows one icon per entry of Tools, and turns the window's
 * events into wrapper events. Update rebuilds the window's children from Tools. It creates each
 * icon once per tool ID through ToolbarCustomIconFactory and reuses it from buttonCache, and Show
 * and ShowDialog call Update first. Dragging an icon out sends its ID under the "Tool.Id" format.
 * Incoming drags are accepted only for IDs listed in ValidTools, and a drop whose ID matches a
 * tool in Tools raises Removed. Closing only hides the window, so the same instance can be shown
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using BelraRio.Framework;


namespace BelraRio.Toolbox
{
    [AddIn("Toolbox.CustomToolbarWindow")]
    class CustomToolbarWindowWrapper : WindowWrapper, ICustomWindowWrapper
    {
        /// <summary>
        /// Data format name for a dragged tool's ID string. Window_DragOut writes it, and
        /// Window_Draging and Window_Droped read it.
        /// </summary>
        private const string toolFormatConst = "Tool.Id";
        private ToolbarCustomWindow window;
        /// <summary>
        /// Keyed by Tool.ID. Entries are only dropped on Dispose, so an icon is reused if its tool
        /// leaves Tools and later returns.
        /// </summary>
        private Dictionary<string, ToolbarCustomIcon> buttonCache;
        private List<Tool> tools;

        public CustomToolbarWindowWrapper()
        {
            this.window = new ToolbarCustomWindow();
            // Forces the window's control template to be applied now, before the window is ever
            // shown.
            this.window.ApplyTemplate();
            this.window.Draging += new EventHandler<DragEventArgs>(Window_Draging);
            this.window.DragOut += new EventHandler(Window_DragOut);
            this.window.Droped += new EventHandler<DragEventArgs>(Window_Droped);
            this.window.SetDefault += new EventHandler(Window_SetDefault);
            this.window.Closing += new System.ComponentModel.CancelEventHandler(Window_Closing);
            this.window.SwitchMultiLine += new EventHandler(Window_SwitchMultiLine);
            this.window.ElementDoubleClicked += new EventHandler(Window_ElementDoubleClicked);
            this.window.Title = SR.Get("Text.ToolboxCustomWindowTitle");
            this.window.IsSwitchVisible = true;
            this.tools = new List<Tool>();
            this.buttonCache = new Dictionary<string, ToolbarCustomIcon>();
        }

        public IList<Tool> Tools
        {
            get { return tools; }
        }

        /// <summary>
        /// IDs accepted on drag-over, compared ignoring case. While this is null, every incoming
        /// drag is refused.
        /// </summary>
        public IEnumerable<string> ValidTools { get; set; }

        public override Window Handle
        {
            get { return window; }
        }

        public bool SwitchEnable
        {
            get { return window.SwitchEnable; }
            set { window.SwitchEnable = value; }
        }

        public bool IsMultiLine
        {
            get { return window.IsMultiLine; }
            set { window.IsMultiLine = value; }
        }

        string lastToolId;
        /// <summary>
        /// True only for the duration of the DoDragDrop call, so drag-over and drop events raised
        /// during the window's own drag are ignored.
        /// </summary>
        bool isSelfDragging;
        void Window_DragOut(object sender, EventArgs e)
        {
            // Relies on sender being an icon added by Update, whose Tag holds the tool ID.
            ToolbarCustomIcon button = sender as ToolbarCustomIcon;
            lastToolId = button.Tag as string;
            DataObject data = new DataObject(toolFormatConst, lastToolId);

            isSelfDragging = true;
            IDragService dragService = Env.GetService<IDragService>();
            dragService.DoDragDrop(window, data, DragDropEffects.Copy);
            isSelfDragging = false;
        }

        void Window_Droped(object sender, DragEventArgs e)
        {
            // The drop is handled only when it carries a tool ID and is not the window's own drag.
            if (e.Data.GetDataPresent(toolFormatConst) && !isSelfDragging)
            {
                string toolId = e.Data.GetData(toolFormatConst) as string;
                // Tools must not hold two tools with the same ID, or SingleOrDefault throws. An
                // unknown ID gives null and nothing is raised.
                Tool tool = tools.SingleOrDefault(t=>t.ID == toolId);
                if(tool != null)
                    OnRemoved(tool, System.EventArgs.Empty);
            }
        }

        void Window_Draging(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(toolFormatConst) && !isSelfDragging)
            {
                string toolId = e.Data.GetData(toolFormatConst) as string;
                // For example, ValidTools {"Pen"} and a dragged ID "pen" compare equal ignoring
                // case, so the drag shows Copy.
                if (ValidTools != null 
                    && ValidTools.Any(t=>string.Compare(t,toolId,true)==0))
                {
                    e.Effects = DragDropEffects.Copy;
                    return;
                }
            }
            // Reached for the window's own drags, for data without a tool ID, for a null
            // ValidTools and for unlisted IDs.
            e.Effects = DragDropEffects.None;
        }

        void Window_SetDefault(object sender, EventArgs e)
        {
            OnRestored(this, EventArgs.Empty);
        }

        void Window_SwitchMultiLine(object sender, EventArgs e)
        {
            OnSwitchMultiLine(this, EventArgs.Empty);
        }

        bool isForceClosed = false;
        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closed is raised on every close request, even though the close is then cancelled and
            // the window only hidden.
            OnClosed(this, EventArgs.Empty);
            // isForceClosed is set only in Dispose. Until then, the window is hidden and kept for
            // reuse.
            if (!isForceClosed)
            {
                window.Hide();
                e.Cancel = true;
            }
        }


        public event EventHandler<CustomToolArgs> DoubleClick;
        private void OnDoubleClick(object sender, CustomToolArgs e)
        {
            if (this.DoubleClick != null)
            {
                this.DoubleClick(sender, e);
            }
        }

        public event EventHandler Removed;
        private void OnRemoved(object sender, EventArgs e)
        {
            if (this.Removed != null)
            {
                this.Removed(sender, e);
            }
        }

        public event EventHandler Restored;
        private void OnRestored(object sender, EventArgs e)
        {
            if (this.Restored != null)
            {
                this.Restored(sender, e);
            }
        }

        public event EventHandler SwitchMultiLine;
        private void OnSwitchMultiLine(object sender, EventArgs e)
        {
            if (this.SwitchMultiLine != null)
            {
                this.SwitchMultiLine(sender, e);
            }
        }

        void Window_ElementDoubleClicked(object sender, EventArgs e)
        {
            // Finds the tool whose cached icon is the clicked element, compared by reference. Only
            // the first match raises DoubleClick, and a click on an icon not cached for any
            // current tool raises nothing.
            foreach (var tool in Tools)
            {
                if (buttonCache.ContainsKey(tool.ID) && buttonCache[tool.ID] == sender)
                {
                    OnDoubleClick(this, new CustomToolArgs { ToolId = tool.ID });
                    break;
                }
            }
        }

        public IToolboxService Service { get; private set; }

        /// <summary>
        /// Only stores the service. Nothing else in this wrapper reads it.
        /// </summary>
        public void Initialize(IToolboxService service)
        {
            this.Service = service;
        }

        public override void Show(IWindowWrapper owner)
        {
            OnShowing(this, EventArgs.Empty);
            Update();
            // The owner is reset first, so showing without an owner drops any owner from an
            // earlier Show.
            window.Owner = null;
            if (owner != null)
            {
                window.Owner = owner.Handle;
            }
            window.Show();
        }

        public override bool? ShowDialog(IWindowWrapper owner)
        {
            OnShowing(this, EventArgs.Empty);
            Update();
            window.Owner = (owner != null) ? owner.Handle : null;
            return window.ShowDialog();
        }

        /// <summary>
        /// Only hides the window; it stays alive until Dispose.
        /// </summary>
        public override void Close()
        {
            this.window.Hide();
        }

        public void Update()
        {
            // The window is cleared and refilled in Tools order. For example, with Tools [A, B]
            // and only A cached, B's icon is created and both are added, A then B.
            window.Clear();
            foreach (var item in Tools)
            {
                if (!buttonCache.ContainsKey(item.ID))
                {
                    this.buttonCache.Add(item.ID, ToolbarCustomIconFactory.Create(item));
                }

                ToolbarCustomIcon button = buttonCache[item.ID];
                // A null icon from the factory stays cached under its ID, so that tool is skipped
                // on every later Update without calling the factory again.
                if (button != null)
                {
                    // Tag is rewritten on each update, because Window_DragOut reads the tool ID
                    // from it.
                    button.Tag = item.ID;
                    window.AddChild(button);
                }
            }
        }

        private bool disposed = false;
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    isForceClosed = true;
                    // Handlers are removed before the real Close, so Window_Closing neither raises
                    // Closed nor cancels this close.
                    window.Draging -= new EventHandler<DragEventArgs>(Window_Draging);
                    window.DragOut -= new EventHandler(Window_DragOut);
                    window.Droped -= new EventHandler<DragEventArgs>(Window_Droped);
                    window.SetDefault -= new System.EventHandler(Window_SetDefault);
                    window.Closing -= new System.ComponentModel.CancelEventHandler(Window_Closing);
                    window.SwitchMultiLine -= new System.EventHandler(Window_SwitchMultiLine);
                    window.Owner = null;
                    window.Close();
                    // After disposal the window, tools and cache are null, so no other member of
                    // the wrapper can be used.
                    window = null;

                    tools.Clear();
                    tools = null;
                    buttonCache.Clear();
                    buttonCache = null;
                }
                this.disposed = true;
                base.Dispose(disposing);
            }
        }      
    }
}
