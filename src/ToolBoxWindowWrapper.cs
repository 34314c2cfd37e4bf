/*
 * Wraps a ToolboxWindowControl as a window wrapper and exposes two named panels built over parts
 * of that control. The constructor creates the control, subscribes to its events and registers
 * "Toolbar" and "SubToolbar" in pads; GetPanel then looks them up by name. Activation events are
 * forwarded to the base OnActive and OnDeactive with the wrapper as sender. Drag events are
 * relayed with their original DragEventArgs. Most properties read or write the control directly.
 */
using System;
using System.Collections.Generic;
using BelraRio.Framework;
using System.Windows;


namespace BelraRio.Toolbox
{
    [AddIn("WindowWrapper.ToolBoxWindowWrapper")]
    sealed class ToolBoxWindowWrapper : WindowWrapper, IToolbarWindowWrapper
    {
        ToolboxWindowControl control;
        /// <summary>
        /// Keys are set once in the constructor; a second Add of the same key would throw.
        /// </summary>
        Dictionary<string, IPanel> pads;

        public ToolBoxWindowWrapper()
        {
            pads = new Dictionary<string, IPanel>();
            control = new ToolboxWindowControl();
            this.control.Activated += new EventHandler(Control_Activated);
            this.control.Deactivated += new EventHandler(Control_Deactivated);
            this.control.PreActived += new EventHandler(Control_PreActived);
            this.control.Draging += new EventHandler<DragEventArgs>(Control_Draging);
            this.control.Droped += new EventHandler<DragEventArgs>(Control_Droped);
            this.control.ButtonDrag += new EventHandler(Control_ButtonDrag);

            // Filled only after the control exists, because both panels wrap parts of it.
            pads.Add("Toolbar", new ToolbarPanel(control.Toolbar));
            pads.Add("SubToolbar", new UIPanel(control.SubToolbarPanel));
        }

        public IEnumerable<IPanel> Pads
        {
            get { return pads.Values; }
        }

        public int PadCount
        {
            get { return pads.Count; }
        }

        /// <summary>
        /// 获取一个值, 表示当前窗口的句柄
        /// </summary>
        public override Window Handle
        {
            get { return this.control; }
        }

        public int CurrentDragIndex
        {
            get { return this.control.CurrentDragIndex; }
        }

        public bool AllowDrop
        {
            get { return control.IsCanDrop; }
            set { this.control.IsCanDrop = value; }
        }

        /// <summary>
        /// Reading returns the control's display rectangle size, while writing goes to the base, so
        /// a value read back can differ from the value just set.
        /// </summary>
        public override Size Size
        {
            get
            {
                return this.control.DisplayRect.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        public bool IsMultiLine
        {
            get { return this.control.IsMultiLine; }
            set { this.control.IsMultiLine = value; }
        }

        public event EventHandler PreActived;
        private void OnPreActived(object sender, EventArgs e)
        {
            if (this.PreActived != null)
            {
                this.PreActived(sender, e);
            }
        }

        public event EventHandler<DragEventArgs> Draging;
        private void OnDraging(object sender, DragEventArgs e)
        {
            if (this.Draging != null)
            {
                this.Draging(sender, e);
            }
        }

        public event EventHandler<DragEventArgs> Droped;
        private void OnDroped(object sender, DragEventArgs e)
        {
            if (this.Droped != null)
            {
                this.Droped(sender, e);
            }
        }

        public event EventHandler<DragEventArgs> DragLeaved;
        private void OnDragLeaved(object sender, DragEventArgs e)
        {
            if (this.DragLeaved != null)
            {
                this.DragLeaved(sender, e);
            }
        }

        public event EventHandler ButtonDrag;
        /// <summary>
        /// Unlike the other relays, this passes the control's original sender through rather than
        /// the wrapper.
        /// </summary>
        void OnButtonDrag(object sender, EventArgs e)
        {
            if (this.ButtonDrag != null)
            {
                this.ButtonDrag(sender, e);
            }
        }

        #region IToolBoxWindow 成员

        public IToolboxService Service { get; private set; }
        public void Initialize(IToolboxService service)
        {
            this.Service = service;
        }

        public override void Show(IWindowWrapper owner)
        {
            // Requires a non-null owner, since its Handle is read directly. Unlike the custom
            // toolbar wrapper, no Showing event or content update happens here.
            this.control.Owner = owner.Handle;
            this.control.Show();
        }

        public override void Close()
        {
            // Really closes the control, rather than hiding it.
            this.control.Close();
        }

        #endregion

        private bool disposed;
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // base.Dispose runs in the finally block even if closing the control throws. In
                // that case disposed stays false.
                try
                {
                    if (disposing && this.control != null)
                    {
                        control.Close();
                        control = null;
                    }
                    this.disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// The lookup uses the dictionary's default, case-sensitive comparer. For example,
        /// "Toolbar" yields the ToolbarPanel, while "toolbar" or "Menu" yields null.
        /// </summary>
        public IPanel GetPanel(string name)
        {
            if (pads.ContainsKey(name))
                return pads[name];

            return null;
        }

        // 事件处理
        void Control_Activated(object sender, EventArgs e)
        {
            this.OnActive(this, EventArgs.Empty);
        }

        void Control_Deactivated(object sender, EventArgs e)
        {
            this.OnDeactive(this, EventArgs.Empty);
        }

        void Control_PreActived(object sender, EventArgs e)
        {
            this.OnPreActived(this, EventArgs.Empty);
        }

        void Control_Loaded(object sender, EventArgs e)
        {
            pads.Add("Toolbar", new ToolbarPanel(control.Toolbar));
            pads.Add("SubToolbar", new UIPanel(control.SubToolbarPanel));
        }

        void Control_ButtonDrag(object sender, EventArgs e)
        {
            this.OnButtonDrag(sender, e);
        }

        void Control_Draging(object sender, DragEventArgs e)
        {
            // The same DragEventArgs object is passed on, so a handler that sets Effects changes
            // the result of the control's drag.
            this.OnDraging(this, e);
        }

        void Control_Droped(object sender, DragEventArgs e)
        {
            this.OnDroped(this, e);
        }
    }
}
