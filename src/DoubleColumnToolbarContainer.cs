/*
 * Lays out toolbar buttons in one or two columns, a main one and a deputy one, each pairing a
 * ToolbarContainer that handles drag, drop and right-click with a ToolbarButtonContainer that
 * holds the items. OnInitialized applies the template, looks up those four named parts and
 * re-raises their events as this control's own events. Items can be added, inserted, removed or
 * listed across both columns. When adding an element would make the control taller than the
 * screen's work area, one item moves over to the other column. Turning IsMultiLine on moves the
 * lower half of the main column into the deputy, and turning it off moves everything back. Every
 * member reads the template parts, so nothing here may be used before OnInitialized has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BelraRio.Framework;
using System.Windows;

namespace BelraRio.Toolbox
{
    public class DoubleColumnToolbarContainer : Control
    {
        #region private member

        /// <summary>
        /// Backs IsMultiLine and is only written through its setter, so the rebalancing in
        /// OnIsMultiLineChanged runs on every real change.
        /// </summary>
        private bool isMultiLine;

        #endregion

        static DoubleColumnToolbarContainer()
        {
            // Points the default style key at this type so the theme's style applies; its template
            // must contain the four named parts that OnInitialized looks up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleColumnToolbarContainer), new FrameworkPropertyMetadata(typeof(DoubleColumnToolbarContainer)));
        }

        #region public property

        /// <summary>
        /// The getter reads only the main drop target, but the setter writes both, so the two
        /// columns accept or refuse drops together.
        /// </summary>
        public bool IsCanDrop
        {
            get
            {
                return ToolbarContainer.AllowDrop;
            }
            set
            {
                ToolbarContainer.AllowDrop = DeputyToolbarContainer.AllowDrop = value;
            }
        }

        /// <summary>
        /// Returns the main column's drag index unless it is -1; otherwise it returns the deputy's
        /// value, which may itself be -1.
        /// </summary>
        public int CurrentDragIndex
        {
            get
            {
                if (ToolbarContainer.CurrentDragIndex != -1)
                {
                    return ToolbarContainer.CurrentDragIndex;
                }
                else
                {
                    return DeputyToolbarContainer.CurrentDragIndex;
                }
            }
        }

        /// <summary>
        /// Assigning the current value does nothing; a different value redistributes items between
        /// the columns and raises IsMultiLineChanged.
        /// </summary>
        public bool IsMultiLine
        {
            get
            {
                return isMultiLine;
            }
            set
            {
                if (isMultiLine != value)
                {
                    isMultiLine = value;
                    OnIsMultiLineChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool IsOverflowOpen
        {
            get
            {
                // Open if either column's overflow is open; the setter opens or closes both at
                // once.
                return ToolbarButtonContainer.IsOverflowOpen || DeputyToolbarButtonContainer.IsOverflowOpen;
            }
            set
            {
                ToolbarButtonContainer.IsOverflowOpen = DeputyToolbarButtonContainer.IsOverflowOpen = value;
            }
        }

        public bool IsDesigning
        {
            get
            {
                return ToolbarButtonContainer.IsDesigning;
            }
            set
            {
                // The getter reads only the main column; the setter keeps both columns in the same
                // state.
                ToolbarButtonContainer.IsDesigning = DeputyToolbarButtonContainer.IsDesigning = value;
            }
        }

        /// <summary>
        /// In multi-line mode this is the main column's item count, which is also where deputy
        /// items begin in Children; for example, 5 main items and 3 deputy items give 5, and
        /// Children indices 5 to 7 are the deputy items. In single-line mode it is -1.
        /// </summary>
        public int WrapIndex
        {
            get
            {
                if (IsMultiLine)
                {
                    return ToolbarButtonContainer.Items.Count;
                }
                return -1;
            }
        }

        public IEnumerable<UIElement> Children
        {
            get
            {
                // Builds a new list on each call, main items first and then deputy items; every
                // item must be a UIElement, or the cast in the foreach throws.
                List<UIElement> list = new List<UIElement>();
                foreach (UIElement element in ToolbarButtonContainer.Items)
                {
                    list.Add(element);
                }

                foreach (UIElement element in DeputyToolbarButtonContainer.Items)
                {
                    list.Add(element);
                }

                return list;
            }
        }

        /// <summary>
        /// This and the next three template parts are assigned in OnInitialized.
        /// </summary>
        private ToolbarContainer ToolbarContainer
        {
            get;
            set;
        }

        private ToolbarButtonContainer ToolbarButtonContainer
        {
            get;
            set;
        }

        private ToolbarContainer DeputyToolbarContainer
        {
            get;
            set;
        }

        private ToolbarButtonContainer DeputyToolbarButtonContainer
        {
            get;
            set;
        }

        #endregion

        #region public event

        public event EventHandler<DragEventArgs> Draging;

        public event EventHandler<DragEventArgs> DragLeaved;

        public event EventHandler<DragEventArgs> Droped;

        /// <summary>
        /// Unlike the drag, drop and right-click events, this event and ButtonDoubleClickd pass the
        /// raising button container as the sender, not this control.
        /// </summary>
        public event EventHandler ButtonDrag;

        public event EventHandler RightClicked;

        public event EventHandler IsMultiLineChanged;

        public event EventHandler ButtonDoubleClickd;

        #endregion

        #region public method

        public void Add(UIElement element)
        {
            // The target is not always the main column: Insert sends the element to the deputy
            // column whenever a drag is active there, and the index is then clamped to that
            // column's count.
            Insert(element, ToolbarButtonContainer.Items.Count);
        }

        public bool Contains(UIElement element)
        {
            return ToolbarButtonContainer.Contains(element) || DeputyToolbarButtonContainer.Contains(element);
        }

        public void Remove(UIElement element)
        {
            // Calls Remove on both columns, because callers do not say which column holds the
            // element.
            ToolbarButtonContainer.Remove(element);
            DeputyToolbarButtonContainer.Remove(element);
        }

        public void Clear()
        {
            ToolbarButtonContainer.Clear();
            DeputyToolbarButtonContainer.Clear();
        }

        public void Insert(UIElement element, int index)
        {
            // A deputy drag index above -1 means the drop is happening over the deputy column, so
            // the element goes there; otherwise it goes to the main column.
            if (DeputyToolbarContainer.CurrentDragIndex > -1)
            {
                InsertIntoDeputy(element, index);
                return;
            }
            InsertIntoMain(element, index);
        }

        public void Insert(UIElement element, int index, int lineIndex)
        {
            // A lineIndex of 0 selects the main column, and any other value selects the deputy.
            // For example, with 4 items in the main column, index 9 is clamped to 4, so the
            // element is appended.
            if (lineIndex == 0)
            {
                index = index > ToolbarButtonContainer.Items.Count ? ToolbarButtonContainer.Items.Count : index;//判断索引标，防止溢出
                InsertIntoMain(element, index);
            }
            else
            {
                index = index > DeputyToolbarButtonContainer.Items.Count ? DeputyToolbarButtonContainer.Items.Count : index;
                InsertIntoDeputy(element, index);
            }
        }

        #endregion

        #region protected method

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The template has to be applied before Template.FindName can find the named parts.
            this.ApplyTemplate();
            ToolbarContainer = this.FindControl<ToolbarContainer>("ToolbarContainer");
            DeputyToolbarContainer = this.FindControl<ToolbarContainer>("DeputyToolbarContainer");
            // Both columns are wired to the same handlers, so subscribers see a single stream of
            // events from this control.
            ToolbarContainer.Draging += new EventHandler<DragEventArgs>(ToolbarContainer_Draging);
            ToolbarContainer.Droped += new EventHandler<DragEventArgs>(ToolbarContainer_Droped);
            ToolbarContainer.DragLeaved += new EventHandler<DragEventArgs>(ToolbarContainer_DragLeaved);
            ToolbarContainer.RightClicked += new EventHandler(ToolbarContainer_RightClicked);
            DeputyToolbarContainer.Draging += new EventHandler<DragEventArgs>(ToolbarContainer_Draging);
            DeputyToolbarContainer.Droped += new EventHandler<DragEventArgs>(ToolbarContainer_Droped);
            DeputyToolbarContainer.DragLeaved += new EventHandler<DragEventArgs>(ToolbarContainer_DragLeaved);
            DeputyToolbarContainer.RightClicked += new EventHandler(ToolbarContainer_RightClicked);

            ToolbarButtonContainer = this.FindControl<ToolbarButtonContainer>("ToolbarButtonContainer");
            DeputyToolbarButtonContainer = this.FindControl<ToolbarButtonContainer>("DeputyToolbarButtonContainer");
            ToolbarButtonContainer.ButtonDraging += new EventHandler(ButtonContainer_ButtonDraging);
            ToolbarButtonContainer.ButtonDoubleClicked += new EventHandler(ButtonContainer_ButtonDoubleClicked);
            DeputyToolbarButtonContainer.ButtonDraging += new EventHandler(ButtonContainer_ButtonDraging);
            DeputyToolbarButtonContainer.ButtonDoubleClicked += new EventHandler(ButtonContainer_ButtonDoubleClicked);

        }


        #endregion


        #region private method

        private void InsertIntoMain(UIElement element, int index)
        {
            // Height is NaN when it has not been set explicitly, and the overflow comparison below
            // is then false, so no item moves.
            FrameworkElement tmpElement = element as FrameworkElement;//于按钮容器的宽度关系，只要比按钮的宽度即可，传入高度
            int btnCount = ToolbarButtonContainer.Items.Count;
            int deputyBtnCount = DeputyToolbarButtonContainer.Items.Count;
            if (tmpElement != null)
            {
                //判断添加后是否会溢出,且本列不满
                if (tmpElement.Height + this.ActualHeight > SystemParameters.WorkArea.Height && deputyBtnCount < btnCount)
                {
                    // If the control is not yet multi-line, setting IsMultiLine first runs
                    // SwitchToMultiLine, which moves the lower half of the items. The current last
                    // main item is then moved as well.
                    if (!IsMultiLine)
                    {
                        IsMultiLine = true;
                    }

                    //将最后一个按钮添加到另一个按钮集合中
                    object item = ToolbarButtonContainer.Items[ToolbarButtonContainer.Items.Count - 1];
                    ToolbarButtonContainer.Remove(item);
                    DeputyToolbarButtonContainer.Add(item, 0);//插入集合中的第一个位置
                }
            }
            
            // This clamp runs after any move, so the count may be one lower than when the method
            // was called.
            index = index > ToolbarButtonContainer.Items.Count ? ToolbarButtonContainer.Items.Count : index;//判断索引标，防止溢出
            ToolbarButtonContainer.Add(element, index);//替换打开的索引器位置
        }

        /// <summary>
        /// Mirrors InsertIntoMain: it moves the deputy's last item to the front of the main column,
        /// only when the main column holds fewer items. It never changes IsMultiLine.
        /// </summary>
        private void InsertIntoDeputy(UIElement element, int index)
        {
            FrameworkElement tmpElement = element as FrameworkElement;//于按钮容器的宽度关系，只要比按钮的宽度即可，传入高度
            int btnCount = ToolbarButtonContainer.Items.Count;
            int deputyBtnCount = DeputyToolbarButtonContainer.Items.Count;
            if (tmpElement != null)
            {
                //判断添加后是否会溢出,且本列不满
                if (tmpElement.Height + this.ActualHeight > SystemParameters.WorkArea.Height && btnCount < deputyBtnCount)
                {
                    object item = DeputyToolbarButtonContainer.Items[DeputyToolbarButtonContainer.Items.Count - 1];
                    DeputyToolbarButtonContainer.Remove(item);
                    ToolbarButtonContainer.Add(item, 0);
                }

            }

            index = index > DeputyToolbarButtonContainer.Items.Count ? DeputyToolbarButtonContainer.Items.Count : index;//判断索引标，防止溢出
            DeputyToolbarButtonContainer.Add(element, index);//替换打开的索引器位置
        }

        private void SwitchToMultiLine()
        {
            //将下方分页内容提取出来放到另一集合中
            int mid = (ToolbarButtonContainer.Items.Count + 1) / 2;
            List<object> list = new List<object>();
            for(int i = ToolbarButtonContainer.Items.Count,j=mid;j<i;j++)
            {
                object item = ToolbarButtonContainer.Items[j];
                list.Add(item);
            }
            foreach (object item in list)
            {
                ToolbarButtonContainer.Remove(item);
                DeputyToolbarButtonContainer.Add(item);
            }
        }

        /// <summary>
        /// Copies every deputy item into a list before moving any, then appends them in order after
        /// the main column's existing items.
        /// </summary>
        private void SwitchToSingleLine()
        {
            //将下方分页内容提取出来放到另一集合中
            List<object> list = new List<object>();
            for (int i = 0, j = DeputyToolbarButtonContainer.Items.Count; i < j; i++)
            {
                object item = DeputyToolbarButtonContainer.Items[i];
                list.Add(item);
            }
            foreach (object item in list)
            {
                DeputyToolbarButtonContainer.Remove(item);
                ToolbarButtonContainer.Add(item);
            }
        }

        #endregion

        #region private helper method

        private T FindControl<T>(string name)
        {
            // Returns default(T), which is null for these control types, when no element has that
            // name or it is not a T.
            object obj = Template.FindName(name, this);
            if (obj != null && obj is T)
            {
                return (T)obj;
            }
            return default(T);
        }

        #endregion

        #region event implement

        private void ToolbarContainer_Droped(object sender, DragEventArgs e)
        {
            // Drag, drop and right-click events are re-raised with this control as the sender, so
            // handlers cannot tell which column they came from.
            OnDroped(this, e);
        }

        private void ToolbarContainer_Draging(object sender, DragEventArgs e)
        {
            OnDraging(this, e);
        }

        private void ToolbarContainer_DragLeaved(object sender, DragEventArgs e)
        {
            OnDragLeaved(this, e);
        }

        private void ToolbarContainer_RightClicked(object sender, EventArgs e)
        {
            OnRightClicked(this, EventArgs.Empty);
        }

        private void ButtonContainer_ButtonDraging(object sender, EventArgs e)
        {
            // The original event arguments are dropped and EventArgs.Empty is passed instead.
            OnButtonDrag(sender, EventArgs.Empty); 
        }

        private void ButtonContainer_ButtonDoubleClicked(object sender, EventArgs e)
        {
            OnButtonDoubleClickd(sender, e);
        }

        private void OnDroped(object sender, DragEventArgs e)
        {
            if (Droped != null)
            {
                Droped(sender, e);
            }
        }

        private void OnDraging(object sender, DragEventArgs e)
        {
            if (Draging != null)
            {
                Draging(sender, e);
            }
        }

        private void OnDragLeaved(object sender, DragEventArgs e)
        {
            if (DragLeaved != null)
            {
                DragLeaved(sender, e);
            }
        }

        private void OnButtonDrag(object sender, EventArgs e)
        {
            if (ButtonDrag != null)
            {
                ButtonDrag(sender, e);
            }
        }

        private void OnRightClicked(object sender, EventArgs e)
        {
            if (RightClicked != null)
            {
                RightClicked(sender, e);
            }
        }

        private void OnButtonDoubleClickd(object sender, EventArgs e)
        {
            if(ButtonDoubleClickd != null)
            {
                ButtonDoubleClickd(sender,e);
            }
        }

        private void OnIsMultiLineChanged(object sender, EventArgs e)
        {
            // Items are redistributed before IsMultiLineChanged fires, so handlers see the final
            // layout.
            if (IsMultiLine)
            {
                SwitchToMultiLine();
            }
            else
            {
                SwitchToSingleLine();
            }
            if (IsMultiLineChanged != null)
            {
                IsMultiLineChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
