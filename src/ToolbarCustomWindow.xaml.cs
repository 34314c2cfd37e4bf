/*
 * Code-behind for the customise window, which shows tool icons in IconPanel and turns user
 * gestures into events. A left press on an icon raises ElementDoubleClicked on the second click;
 * otherwise it arms a drag from the press point. A move past the system drag distance then raises
 * DragOut once, with the icon as sender. Drags that enter, move over or drop on the window raise
 * Draging and Droped. The SwitchBox and set-default clicks are passed on as SwitchMultiLine and
 * SetDefault.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The customise window: the icons of the tools that can be dragged onto the toolbar.
    /// </summary>
    public partial class ToolbarCustomWindow : Window
    {
        #region private member

        /// <summary>
        /// The icon armed for a drag, or null. It is set on each press and cleared on a double
        /// click, on release, or once DragOut has been raised.
        /// </summary>
        private ToolbarCustomIcon dragIcon;
        private Point dragStart;

        #endregion

        public ToolbarCustomWindow()
        {
            InitializeComponent();
        }

        #region public property

        public bool IsMultiLine
        {
            // IsChecked is a nullable bool, so the comparison reads an indeterminate null state as
            // false.
            get { return this.SwitchBox.IsChecked == true; }
            set { this.SwitchBox.IsChecked = value; }
        }

        public bool IsSwitchVisible
        {
            // Write-only. Hiding uses Collapsed, so the box takes no layout space.
            set { this.SwitchBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool SwitchEnable
        {
            get { return this.SwitchBox.IsEnabled; }
            set { this.SwitchBox.IsEnabled = value; }
        }

        #endregion

        #region public event

        public event EventHandler<DragEventArgs> Draging;

        public event EventHandler<DragEventArgs> Droped;

        public event EventHandler DragOut;

        public event EventHandler ElementDoubleClicked;

        public event EventHandler SetDefault;

        public event EventHandler SwitchMultiLine;

        #endregion

        #region public method

        public void AddChild(ToolbarCustomIcon icon)
        {
            this.IconPanel.Items.Add(icon);
        }

        public void Clear()
        {
            this.IconPanel.Items.Clear();
        }

        #endregion

        #region protected method

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            this.OnDraging(this, e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            this.OnDraging(this, e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            this.OnDroped(this, e);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // The press is not marked handled here, so controls in the window still receive it.
            // ContainerFromElement returns null for a press outside any icon, which disarms the
            // drag.
            this.dragIcon = this.IconPanel.ContainerFromElement((DependencyObject)e.OriginalSource) as ToolbarCustomIcon;
            if (this.dragIcon != null && e.ClickCount == 2)
            {
                this.OnElementDoubleClicked(this.dragIcon, EventArgs.Empty);
                // Cleared so that the second press of a double click cannot start a drag.
                this.dragIcon = null;
            }
            // Recorded on every press, even one off any icon, but used only while dragIcon is set.
            this.dragStart = e.GetPosition(this);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (this.dragIcon != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // Example: if the system minimum is 4, a press at (20,20) and a move to (25,21)
                // give an offset X of 5, which is above it, so DragOut is raised. A move to
                // (23,22) would not raise it.
                Vector offset = e.GetPosition(this) - this.dragStart;
                if (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    ToolbarCustomIcon icon = this.dragIcon;
                    // Cleared before raising the event, so one press yields at most one DragOut
                    // even if the handler starts a modal drag.
                    this.dragIcon = null;
                    this.OnDragOut(icon, EventArgs.Empty);
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            this.dragIcon = null;
        }

        #endregion

        #region event implement

        private void SetDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            this.OnSetDefault(this, EventArgs.Empty);
        }

        private void SwitchBox_Click(object sender, RoutedEventArgs e)
        {
            this.OnSwitchMultiLine(this, EventArgs.Empty);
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

        private void OnDragOut(object sender, EventArgs e)
        {
            if (this.DragOut != null)
            {
                this.DragOut(sender, e);
            }
        }

        private void OnElementDoubleClicked(object sender, EventArgs e)
        {
            if (this.ElementDoubleClicked != null)
            {
                this.ElementDoubleClicked(sender, e);
            }
        }

        private void OnSetDefault(object sender, EventArgs e)
        {
            if (this.SetDefault != null)
            {
                this.SetDefault(sender, e);
            }
        }

        private void OnSwitchMultiLine(object sender, EventArgs e)
        {
            if (this.SwitchMultiLine != null)
            {
                this.SwitchMultiLine(sender, e);
            }
        }

        #endregion
    }
}
