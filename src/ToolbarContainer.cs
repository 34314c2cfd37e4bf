/*
 * A WPF ContentControl, holding a ToolbarButtonContainer, that turns drag-and-drop over it into
 * events carrying a drop index. Drag enter, drag over and drop recompute CurrentDragIndex before
 * raising Draging or Droped, so handlers read a fresh index. Drag leave, and the end of a drop,
 * reset the index to -1. A right mouse release raises RightClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The drop target around a toolbar button container.
    /// </summary>
    public class ToolbarContainer : ContentControl
    {
        static ToolbarContainer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarContainer), new FrameworkPropertyMetadata(typeof(ToolbarContainer)));
        }

        public ToolbarContainer()
        {
            this.CurrentDragIndex = -1;
        }

        #region public property

        /// <summary>
        /// The index at which the dragged item would be dropped; -1 when nothing is dragged over the container.
        /// </summary>
        public int CurrentDragIndex { get; private set; }

        #endregion

        #region public event

        public event EventHandler<DragEventArgs> Draging;

        public event EventHandler<DragEventArgs> Droped;

        public event EventHandler<DragEventArgs> DragLeaved;

        public event EventHandler RightClicked;

        #endregion

        #region protected method

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            this.UpdateDragIndex(e);
            this.OnDraging(this, e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            this.UpdateDragIndex(e);
            this.OnDraging(this, e);
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            this.CurrentDragIndex = -1;
            this.OnDragLeaved(this, e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            this.UpdateDragIndex(e);
            this.OnDroped(this, e);
            // Reset only after the handlers have run, so Droped handlers still see the drop index.
            this.CurrentDragIndex = -1;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            this.OnRightClicked(this, EventArgs.Empty);
        }

        #endregion

        #region private method

        // The drop index is the number of buttons whose middle lies above the mouse.
        private void UpdateDragIndex(DragEventArgs e)
        {
            // Content must be a ToolbarButtonContainer whose items are UIElements. Otherwise the
            // as-cast gives null or the foreach cast fails.
            ToolbarButtonContainer container = this.Content as ToolbarButtonContainer;
            int index = 0;
            foreach (UIElement element in container.Items)
            {
                // GetPosition(element) is measured from each button's top, so Y is past the middle
                // only for buttons above the mouse. Example: three 46-high buttons are stacked and
                // the mouse is 60 below the first one's top. Their Y values of 60, 14 and -32
                // against 23 count only the first, so the index is 1. With no buttons the index
                // stays 0.
                if (e.GetPosition(element).Y > element.RenderSize.Height / 2)
                {
                    index++;
                }
            }
            this.CurrentDragIndex = index;
        }

        private void OnDraging(object sender, DragEventArgs e)
        {
            if (this.Draging != null)
            {
                this.Draging(sender, e);
            }
        }

        private void OnDroped(object sender, DragEventArgs e)
        {
            if (this.Droped != null)
            {
                this.Droped(sender, e);
            }
        }

        private void OnDragLeaved(object sender, DragEventArgs e)
        {
            if (this.DragLeaved != null)
            {
                this.DragLeaved(sender, e);
            }
        }

        private void OnRightClicked(object sender, EventArgs e)
        {
            if (this.RightClicked != null)
            {
                this.RightClicked(sender, e);
            }
        }

        #endregion
    }
}
